using System.Windows.Controls;
using System.Windows.Media.Animation;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using System.Windows;
using System.Windows.Automation;

namespace SM.LiveBoost
{
    public partial class ManagePowerSenseView : UserControl
    {

        /// <summary>
        /// Holds only the designer-generated initialisation; the page content is defined in the
        /// XAML.
        /// </summary>
        public ManagePowerSenseView()
        {
            InitializeComponent();
        }
    }
}
