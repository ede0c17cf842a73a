/*
 * A WPF user control that MEF exports under a contract name, creating a new instance for each
 * import, with its view model injected by MEF as the DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;
using SM.Tools.Wizards.ViewModels;

namespace SM.Tools.Wizards
{
    [Export("NetTunerView")]
    [ViewExport(RegionName = "WorkspaceRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NetBoosterAdvancedSettingsControl : UserControl
    {
        public NetBoosterAdvancedSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this private property after construction, so DataContext is unset until
        /// composition; the getter returns null if DataContext holds another type.
        /// </summary>
        [Import]
        private NetTunerViewModel ViewModel
        {
            get { return this.DataContext as NetTunerViewModel; }
            set { this.DataContext = value; }
        }
    }
}
