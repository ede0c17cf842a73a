/*
 * Code-behind for a user control whose content comes entirely from its XAML, loaded by
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace talnenia.SmartUpdater.Resources
{
    public partial class GearShort20x20px : UserControl
    {
        public GearShort20x20px()
        {
            this.InitializeComponent();
        }
    }
}
