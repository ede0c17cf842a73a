using System.Windows;

namespace SM
{
    /// <summary>
    /// The main program: the bootstrapper builds the parts and shows the shell, or, when the
    /// scheduled task starts it with the ActiveCare switch, runs the ActiveCare toaster alone.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new Bootstrapper().Run(e.Args);
        }
    }
}
