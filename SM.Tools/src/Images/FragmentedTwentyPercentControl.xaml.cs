/*
 * A WPF user control carrying no code logic; its XAML alone defines what appears.
 */
using System.Windows.Controls;
namespace SM.Tools.Images
{
    /// <summary>
    /// Interaction logic for FragmentedTwentyPercentControl.xaml
    /// </summary>
    public partial class FragmentedTwentyPercentControl : UserControl
    {
        public FragmentedTwentyPercentControl()
        {
            // Instantiates the XAML-declared elements; without this the control renders no
            // content.
            InitializeComponent();
        }
    }
}
