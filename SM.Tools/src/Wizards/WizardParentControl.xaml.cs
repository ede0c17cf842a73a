/*
 * MEF-exported workspace-region control; each import creates a new instance, whose data context is
 * the imported parent view model.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;
using SM.Tools.Wizards.ViewModels;

namespace SM.Tools.Wizards {

    [Export("WizardParentControl")]
    [ViewExport(RegionName = "WorkspaceRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WizardParentControl : UserControl {
    
        public WizardParentControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Composition assigns this after construction, so bindings resolve only then; a
        /// DataContext of another type reads back as null.
        /// </summary>
        [Import]
        private WizardParentViewModel ViewModel {
            get { return DataContext as WizardParentViewModel; }
            set { DataContext = value; }
        }
    }
}
