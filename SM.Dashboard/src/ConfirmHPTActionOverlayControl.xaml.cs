/*
 * WPF user control code-behind; its content comes from the paired XAML, which the constructor
 * builds through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace SM.Dashboard
{
    public partial class ConfirmHPTActionOverlayControl : System.Windows.Controls.UserControl
    {
        public ConfirmHPTActionOverlayControl()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
