/*
 * A WPF user control whose code adds no behavior beyond what its XAML declares.
 */
using System.Windows.Controls;
namespace SM.Tools.Images
{
    /// <summary>
    /// Interaction logic for FragmentedSeventyPercentControl.xaml
    /// </summary>
    public partial class FragmentedSeventyPercentControl : UserControl
    {
        public FragmentedSeventyPercentControl()
        {
            // Builds the control's content from its XAML; without this call it shows nothing.
            InitializeComponent();
        }

    }
}
