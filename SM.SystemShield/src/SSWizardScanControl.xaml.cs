/*
 * Scan wizard view, built anew for each request (NonShared) into MainRegion; MEF imports its view
 * model, which becomes the DataContext the XAML binds to.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;
using SM.SystemShield.ViewModels;

namespace SM.SystemShield
{
    /// <summary>
    /// The scan wizard; SSWizardScanSelectedEvent starts the scan in its view model.
    /// </summary>
    [Export("SSWizardScanControl"), ViewExport(RegionName = "MainRegion"),
    PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SSWizardScanControl : UserControl
    {
        public SSWizardScanControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter stores the imported model as DataContext; the getter gives null if the
        /// DataContext holds anything else.
        /// </summary>
        [Import]
        SSWizardScanViewModel ViewModel
        {
            get { return DataContext as SSWizardScanViewModel; }
            set { DataContext = value; }
        }
    }
}
