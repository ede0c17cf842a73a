/*
 * Empty view model for the wizard's progress view, with no state.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace SM.Tools.Wizards.ViewModels
{
    public class WizardProgressViewModel : NotificationObject
    {
        public WizardProgressViewModel()
        {
        }
    }
}
