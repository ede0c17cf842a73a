/*
 * Declares a WPF view that MEF exports under a contract name, creating a fresh instance for each
 * import, and whose data context is set when MEF injects the view model through a private
 * property.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using talnenia.Infrastructure;
using SM.Tools.Wizards.ViewModels;

namespace SM.Tools.Wizards
{
    [Export("NetBoosterOptimizeView")]
    [ViewExport(RegionName = "WorkspaceRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NetBoosterControl : UserControl
    {
        #region Constructors
        public NetBoosterControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// MEF assigns this after the constructor, so XAML bindings see the view model only then;
        /// the getter returns null whenever DataContext holds another type.
        /// </summary>
        [Import]
        private NetBoosterOptimizeViewModel ViewModel
        {
            get { return DataContext as NetBoosterOptimizeViewModel; }
            set { DataContext = value; }
        }
        #endregion
    }
}
