/*
 * Shared MEF view registered for MenuRegion; its public imported Model property stores the
 * MenuControlViewModel in DataContext, so the menu XAML binds to that view model.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;

namespace SM.SystemMechanic
{
    /// <summary>
    /// Interaction logic for MenuControl.xaml
    /// </summary>
    [Export("MenuControl")]
    [ViewExport(RegionName = "MenuRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MenuControl : UserControl
    {
        public MenuControl()
        {
            InitializeComponent();
        }

        [Import]
        public MenuControlViewModel Model
        {
            get { return DataContext as MenuControlViewModel; }
            set { DataContext = value; }
        }
    }
}
