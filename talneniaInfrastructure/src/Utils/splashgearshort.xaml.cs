using System.Windows.Controls;

namespace talnenia.Infrastructure.Utils
{
    /// <summary>
    /// Interaction logic for SplashGearShort.xaml
    /// </summary>
    public partial class SplashGearShort : UserControl
    {
        /// <summary>
        /// Loads the gear animation defined in the XAML.
        /// </summary>
        public SplashGearShort()
        {
            InitializeComponent();
        }
    }
}
