/*
 * A WPF user control with no logic of its own; its XAML markup holds everything.
 */
using System.Windows.Controls;
namespace SM.Tools.Images
{
    /// <summary>
    /// Interaction logic for FragmentedSixtyPercentControl.xaml
    /// </summary>
    public partial class FragmentedSixtyPercentControl : UserControl
    {
        public FragmentedSixtyPercentControl()
        {
            // Loads and connects the XAML-defined content; it must run before the control is
            // displayed.
            InitializeComponent();
        }
    }
}
