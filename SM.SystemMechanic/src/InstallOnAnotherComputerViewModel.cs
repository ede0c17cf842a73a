using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using talnenia.Controller;
using talnenia.Controller.SQLite;

namespace SM.SystemMechanic
{
    /// <summary>
    /// "Install on another computer" panel of the main control: the stored activation key to enter
    /// on the other computer.
    /// </summary>
    public class InstallOnAnotherComputerViewModel : NotificationObject
    {
        public InstallOnAnotherComputerViewModel(IEventAggregator eventAggregator)
        {
            ActivationKey = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.SerialNumber);
        }

        public string ActivationKey { get; private set; }
    }
}
