/*
 * WPF user control code-behind; its visual content is declared in XAML and built by
 * InitializeComponent in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SM.Dashboard  
{
    public partial class FirstTimeUseInfo : System.Windows.Controls.UserControl
    {
        public FirstTimeUseInfo()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    } 
}
