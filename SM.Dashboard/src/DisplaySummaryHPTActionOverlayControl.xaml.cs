/*
 * WPF user control code-behind; the constructor only builds the content declared in the matching
 * XAML file.
 */
using System.Windows;
using System.Windows.Controls;

namespace SM.Dashboard
{
    public partial class DisplaySummaryHPTActionOverlayControl : System.Windows.Controls.UserControl
    {
        public DisplaySummaryHPTActionOverlayControl()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
