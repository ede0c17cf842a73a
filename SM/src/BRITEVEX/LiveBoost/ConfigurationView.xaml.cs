/*
 * WPF control shared as one MEF part for MainRegion; its imported view model becomes the
 * DataContext for bindings.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;

namespace BRITEVEX.LiveBoost
{
    [ViewExport(RegionName = "MainRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ConfigurationView : UserControl
    {
        public ConfigurationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this after construction; the getter yields null when DataContext holds another
        /// type.
        /// </summary>
        [Import]
        RealTimeStatusViewModel ViewModel
        {
            get { return DataContext as RealTimeStatusViewModel; }
            set { DataContext = value; }
        }
    }
}
