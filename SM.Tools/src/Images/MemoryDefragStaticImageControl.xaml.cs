/*
 * Code-behind for a WPF control with no logic or state of its own.
 */
using System.Windows.Controls;
using System.Windows;

namespace SM.Tools.Images
{
    /// <summary>
    /// Interaction logic for MemoryDefragStaticImageControl.xaml
    /// </summary>
    public partial class MemoryDefragStaticImageControl : UserControl
    {
        public MemoryDefragStaticImageControl()
        {
            // Loads the XAML-defined content; without this call the control shows nothing.
            this.InitializeComponent();
        }
    }
}
