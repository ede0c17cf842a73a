using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using talnenia.Controller;
using talnenia.Controller.SQLite;

namespace SM.SystemMechanic
{
    /// <summary>
    /// Activation-key panel of the main control: shows the stored activation key.
    /// </summary>
    public class ActivationOverlayControlViewModel : NotificationObject
    {
        public ActivationOverlayControlViewModel(IEventAggregator eventAggregator)
        {
            ActivationKey = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.SerialNumber);
        }

        public string ActivationKey { get; private set; }
    }
}
