/*
 * A WPF user control whose code only loads the content declared in its XAML.
 */
using System.Windows.Controls;
namespace SM.Tools.Images
{
    /// <summary>
    /// Interaction logic for MemoryDefragAnimationControl.xaml
    /// </summary>
    public partial class MemoryDefragAnimationControl : UserControl
    {
        public MemoryDefragAnimationControl()
        {
            // Builds the XAML-defined elements; any visual content depends on this call.
            InitializeComponent();
        }
    }
}
