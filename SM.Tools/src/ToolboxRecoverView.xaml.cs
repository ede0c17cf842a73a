/*
 * Code-behind for a view that MEF exports into the main region, creating a new instance per
 * import. Its imported ToolsViewModel is stored as the DataContext that the markup binds to.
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
    [Export("ToolboxRecoverView")]
    public partial class ToolboxRecoverView
    {
        public ToolboxRecoverView()
        {
            InitializeComponent();
        }

        #region ViewModel

        [Import]
        private ToolsViewModel ViewModel
        {
            get { return DataContext as ToolsViewModel; }
            // MEF sets this after the constructor runs, so bindings see the view model only once
            // the import is satisfied.
            set { DataContext = value; }
        }

        #endregion
    }
}
