/*
 * WPF code-behind for the wipe wizard view, exported through MEF as one shared instance and
 * registered for MainRegion. MEF injects the view model through the imported property, which
 * stores it as DataContext for XAML bindings.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Media;
using SM.DriveScrubber;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using talnenia.Infrastructure;
using SM.DriveScrubber.ViewModels;

namespace SM.DriveScrubber
{
    /// <summary>
    /// Interaction logic for the Drive Scrubber wipe wizard
    /// </summary>
    [Export("DriveScrubberWipeWizardControl"), PartCreationPolicy(CreationPolicy.Shared), ViewExport(RegionName = "MainRegion")]
    public partial class DriveScrubberWipeWizardControl
    {
        public DriveScrubberWipeWizardControl()
        {
            InitializeComponent();
        }

        [Import]
        DriveScrubberWipeWizardViewModel ViewModel
        {
            // The as cast yields null when DataContext holds any other type.
            get { return DataContext as DriveScrubberWipeWizardViewModel; }
            set { DataContext = value; }
        }

    }
}
