using System.Reflection;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using talnenia.Controller;

namespace SM.SystemMechanic
{
    /// <summary>
    /// About panel of the main control. MainUserControlViewModel creates one each time the panel
    /// opens and closes it with its own CloseButtonCommand.
    /// </summary>
    public class AboutControlViewModel : NotificationObject
    {
        public AboutControlViewModel(IEventAggregator eventAggregator)
        {
            ProductName = EntitlementController.GetProductName();
            Version = Assembly.GetEntryAssembly() == null ? string.Empty : Assembly.GetEntryAssembly().GetName().Version.ToString();
        }

        public string ProductName { get; private set; }

        public string Version { get; private set; }
    }
}
