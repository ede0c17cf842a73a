/*
 * A user control whose DataContext is set to the RealTimeStatusViewModel that MEF imports; the
 * Shared policy gives one instance per container.
 */
using System.Windows;
using System.Windows.Controls;
using talnenia.Infrastructure;
using System.ComponentModel.Composition;

namespace SM.LiveBoost {
    /// <summary>
    /// Interaction logic for RealTimeStatusView.xaml
    /// </summary>
    [Export("RealTimeStatusView")]
    [ViewExport(RegionName = "MainRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class RealTimeStatusView : UserControl
    {
        public RealTimeStatusView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this import after the constructor runs, so bindings have no data context until
        /// composition.
        /// </summary>
        [Import]
        private RealTimeStatusViewModel ViewModel
        {
            get
            {
                // Yields null if DataContext is unset or holds another type.
                return DataContext as RealTimeStatusViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
