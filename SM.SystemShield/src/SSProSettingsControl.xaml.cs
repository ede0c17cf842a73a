using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;
using SM.SystemShield.ViewModels;

namespace SM.SystemShield
{
    /// <summary>
    /// The System Shield page of Options, shown in its SystemShieldRegion; OptionsSelectedEvent
    /// loads the stored settings into the view model.
    /// </summary>
    [Export("SSProSettingsControl"), ViewExport(RegionName = "SystemShieldRegion"),
    PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SSProSettingsControl : UserControl
    {
        public SSProSettingsControl()
        {
            InitializeComponent();
        }

        [Import]
        SSProSettingsViewModel ViewModel
        {
            get { return DataContext as SSProSettingsViewModel; }
            set { DataContext = value; }
        }
    }
}
