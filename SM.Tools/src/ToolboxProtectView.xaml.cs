/*
 * WPF view, created fresh for each import and exported as ToolboxProtectView for MainRegion, whose
 * XAML binds to a ToolsViewModel that MEF places in DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;

namespace SM.Tools
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ViewExport(RegionName = "MainRegion")]
    [Export("ToolboxProtectView")]
    public partial class ToolboxProtectView : UserControl
    {
        public ToolboxProtectView()
        {
            this.InitializeComponent();
        }

        [Import]
        private ToolsViewModel ViewModel
        {
            get { return this.DataContext as ToolsViewModel; }
            // Storing the view model in DataContext is what lets the XAML bindings reach it.
            set { this.DataContext = value; }
        }
    }
}
