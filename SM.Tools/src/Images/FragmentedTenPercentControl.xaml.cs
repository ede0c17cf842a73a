/*
 * A WPF user control that does nothing in code beyond loading its XAML.
 */
using System.Windows.Controls;
namespace SM.Tools.Images
{
    /// <summary>
    /// Interaction logic for FragmentedTenPercentControl.xaml
    /// </summary>
    public partial class FragmentedTenPercentControl : UserControl
    {
        public FragmentedTenPercentControl()
        {
            // Creates the elements declared in the markup, so this runs first in construction.
            InitializeComponent();
        }
    }
}
