/*
 * Code-behind for the PowerSense management view, exported with a MainRegion attribute and created
 * Shared, so one instance is reused wherever it is imported. MEF assigns the imported view model
 * through the private ViewModel property after construction, storing it only as DataContext.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using System.Windows;
using System.Windows.Automation;
using System.ComponentModel.Composition;

namespace SM.LiveBoost
{
    /// <summary>
    /// Shows the PowerSense profiles that RealTimeStatusViewModel reads from the governor.
    /// </summary>
    [Export("ManagePowerSenseView")]
    [ViewExport(RegionName = "MainRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ManagePowerSenseView : UserControl
    {
        [Import]
        private RealTimeStatusViewModel ViewModel
        {
            get { return DataContext as RealTimeStatusViewModel; }
            set { DataContext = value; }
        }

        public ManagePowerSenseView()
        {
            InitializeComponent();
        }
    }
}
