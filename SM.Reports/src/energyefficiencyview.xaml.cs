/*
 * A WPF user control exported through MEF under the name EnergyEfficiencyView and tagged for
 * MainRegion; the NonShared policy gives every import its own new instance.
 */
using System.Windows.Controls;

namespace SM.Reports
{
    using System.ComponentModel.Composition;
    using talnenia.Infrastructure;

    /// <summary>
    /// Interaction logic for EnergyEfficiencyView.xaml
    /// </summary>
    [Export("EnergyEfficiencyView")]
    [ViewExport(RegionName = "MainRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class EnergyEfficiencyView : UserControl
    {
        /// <summary>
        /// EnergyEfficiencyView()
        /// </summary>
        public EnergyEfficiencyView()
        {
            // Builds the XAML content; with no view model import, its DataContext is whatever WPF
            // inherits from the parent.
            InitializeComponent();
        }
    }
}
