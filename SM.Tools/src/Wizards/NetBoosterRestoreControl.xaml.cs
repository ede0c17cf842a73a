/*
 * WPF view exported through MEF, with a new instance for each import; MEF injects its view model,
 * which becomes the DataContext for the XAML bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using SM.Tools.Wizards.ViewModels;
using talnenia.Infrastructure;

namespace SM.Tools.Wizards
{
    [Export("NetBoosterRestoreView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ViewExport(RegionName = "WorkspaceRegion")]
    public partial class NetBoosterRestoreControl : UserControl
    {
        public NetBoosterRestoreControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this private import after construction; the getter yields null whenever
        /// DataContext holds another type.
        /// </summary>
        [Import]
        private NetBoosterRestoreViewModel ViewModel
        {
            get { return DataContext as NetBoosterRestoreViewModel; }
            set { DataContext = value; }
        }
    }
}
