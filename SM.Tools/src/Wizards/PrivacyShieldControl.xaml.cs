/*
 * Code-behind for a WPF control that MEF exports as "PrivacyShieldView", one new instance per
 * request, tagged for the workspace region; its imported view model becomes the DataContext.
 */
using talnenia.Infrastructure;
using SM.Tools.Wizards.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace SM.Tools.Wizards
{
    /// <summary>
    /// Interaction logic for PrivacyShieldControl.xaml
    /// </summary>
    [ViewExport(RegionName = "WorkspaceRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("PrivacyShieldView")]
    public partial class PrivacyShieldControl : UserControl
    {
        /// <summary>
        /// MEF sets this after the constructor runs, so bindings see the view model only then; the
        /// getter returns null for any other DataContext type.
        /// </summary>
        [Import]
        private PrivacyShieldViewModel ViewModel
        {
            get { return (DataContext as PrivacyShieldViewModel); }
            set { DataContext = value; } 
        }

        public PrivacyShieldControl()
        {
            InitializeComponent();
        }
    }
}
