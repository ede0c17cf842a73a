/*
 * Exports one shared view for the main region and keeps its imported view model in DataContext.
 */
using System.ComponentModel.Composition;
using talnenia.Infrastructure;
using SM.DriveScrubber.ViewModels;

namespace SM.DriveScrubber
{
    /// <summary>
    /// Wizard Control
    /// </summary>
    [Export("DSCreateBootableUSBWizardControl"), PartCreationPolicy(CreationPolicy.Shared), ViewExport(RegionName = "MainRegion")]
    public partial class DSCreateBootableUSBWizardControl
    {
        public DSCreateBootableUSBWizardControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this private import, making the view model the binding source; the getter
        /// yields null if DataContext holds another type.
        /// </summary>
        [Import]
        private DriveScrubberBootableUSBWizardViewModel ViewModel
        {
            get
            {
                return DataContext as DriveScrubberBootableUSBWizardViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
