/*
 * MEF-exported user control for the workspace region; each import creates a new instance, and the
 * imported view model becomes its data context.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;
using SM.Tools.Wizards.ViewModels;

namespace SM.Tools.Wizards {

    [Export("AdvancedUninstallerView")]
    [ViewExport(RegionName = "WorkspaceRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AdvancedUninstallerControl : UserControl {

        public AdvancedUninstallerControl() {
            InitializeComponent();
        }

        /// <summary>
        /// MEF fills this after the constructor runs, so DataContext is unset until composition;
        /// the getter yields null for other types.
        /// </summary>
        [Import]
        private AdvancedUninstallerViewModel ViewModel {
            get { return DataContext as AdvancedUninstallerViewModel; }
            set { DataContext = value; }
        }
    }
}
