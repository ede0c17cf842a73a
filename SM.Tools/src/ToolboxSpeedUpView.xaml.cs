/*
 * Code-behind for a view that MEF exports into the main region, creating a fresh instance per
 * import. The ToolsViewModel it imports becomes its DataContext for data binding.
 */
#region

using System.ComponentModel.Composition;
using System.ComponentModel.Design;
using System.Windows;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Events;
using IContainer = System.ComponentModel.IContainer;

#endregion

namespace SM.Tools
{
    [ViewExport(RegionName = "MainRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("ToolboxSpeedUpView")]
    public partial class ToolboxSpeedUpView
    {
        public ToolboxSpeedUpView()
        {
            InitializeComponent();
        }

        #region ViewModel

        [Import]
        private ToolsViewModel ViewModel
        {
            // Returns null if the DataContext holds anything other than a ToolsViewModel.
            get { return DataContext as ToolsViewModel; }
            set { DataContext = value; }
        }

        #endregion
    }
}
