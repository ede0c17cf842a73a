using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;
using SM.InternetSecurity.ViewModels;

namespace SM.InternetSecurity
{
    /// <summary>
    /// The firewall status page the menu's Firewall entry opens; FirewallReportSelectedEvent,
    /// published after the page is shown, runs the status check.
    /// </summary>
    [Export("FirewallView"), ViewExport(RegionName = "MainRegion"),
    PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FirewallView : UserControl
    {
        public FirewallView()
        {
            InitializeComponent();
        }

        [Import]
        FirewallViewModel ViewModel
        {
            get { return DataContext as FirewallViewModel; }
            set { DataContext = value; }
        }
    }
}
