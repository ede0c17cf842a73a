/*
 * Code-behind for the LiveBoost menu, exported through MEF with attributes naming MenuToolRegion
 * and the sort hint "200", and created NonShared, so each import gets a new instance. MEF then
 * assigns the imported view model through the private ViewModel property, which keeps it only as
 * DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using global::SM.LiveBoost;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

namespace SM.LiveBoost
{
    [Export("LiveBoostMenu")]
    [ViewSortHint("200")]
    [ViewExport(RegionName = "MenuToolRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LiveBoostMenu : UserControl
    {
        [Import]
        private LiveBoostMenuViewModel ViewModel
        {
            get { return DataContext as LiveBoostMenuViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// MEF fills property imports after the constructor returns, so DataContext is still unset
        /// while InitializeComponent runs.
        /// </summary>
        public LiveBoostMenu()
        {
            
            InitializeComponent();
        }
    }
}
