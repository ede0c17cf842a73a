/*
 * WPF view that MEF creates anew for each import, exported as ToolboxCleanView for MainRegion,
 * then given a ToolsViewModel as its data context.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;

namespace SM.Tools
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ViewExport(RegionName = "MainRegion")]
    [Export("ToolboxCleanView")]
    public partial class ToolboxCleanView : UserControl
    {
        public ToolboxCleanView()
        {
            this.InitializeComponent();
        }

        [Import]
        private ToolsViewModel ViewModel
        {
            // Yields null if DataContext holds some other type.
            get { return this.DataContext as ToolsViewModel; }
            set { this.DataContext = value; }
        }
    }
}
