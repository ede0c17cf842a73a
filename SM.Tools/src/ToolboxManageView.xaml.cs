/*
 * Uses the same MEF pattern for the ToolboxManageView contract: each import gets a fresh
 * UserControl, shown in MainRegion and bound to an injected ToolsViewModel.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;

namespace SM.Tools
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ViewExport(RegionName = "MainRegion")]
    [Export("ToolboxManageView")]
    public partial class ToolboxManageView : UserControl
    {
        public ToolboxManageView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// MEF sets this after the constructor runs, so bindings start out empty.
        /// </summary>
        [Import]
        private ToolsViewModel ViewModel
        {
            get { return this.DataContext as ToolsViewModel; }
            set { this.DataContext = value; }
        }
    }
}
