using System.Windows.Controls;

namespace SM.SystemMechanic
{
    /// <summary>
    /// The activation panel. Its DataContext is MainUserControlViewModel.SerialNumberVM (a
    /// talnenia.Infrastructure.Utils.SerialNumberValidationViewModel), bound in MainUserControl.xaml,
    /// which shows the panel while ActivateNow is true and closes it with CloseButtonCommand.
    /// </summary>
    public partial class SerialNumberValidationView : UserControl
    {
        public SerialNumberValidationView()
        {
            InitializeComponent();
        }
    }
}
