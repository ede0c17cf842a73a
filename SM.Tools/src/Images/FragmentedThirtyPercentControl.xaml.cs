/*
 * A WPF user control whose appearance comes wholly from XAML, with no code-behind behavior.
 */
using System.Windows.Controls;
namespace SM.Tools.Images
{
    /// <summary>
    /// Interaction logic for FragmentedThirtyPercentControl.xaml
    /// </summary>
    public partial class FragmentedThirtyPercentControl : UserControl
    {
        public FragmentedThirtyPercentControl()
        {
            // Loads the markup content; skipping this leaves the control empty when shown.
            InitializeComponent();
        }
    }
}
