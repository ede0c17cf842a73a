/*
 * A WPF user control with no code-side behavior, built entirely from its XAML.
 */
using System.Windows.Controls;
namespace SM.Tools.Images
{
    /// <summary>
    /// Interaction logic for FragmentedZeroPercentControl.xaml
    /// </summary>
    public partial class FragmentedZeroPercentControl : UserControl
    {
        public FragmentedZeroPercentControl()
        {
            // Loads the paired markup into this instance before it is displayed.
            InitializeComponent();
        }
    }
}
