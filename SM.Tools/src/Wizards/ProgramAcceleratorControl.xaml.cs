/*
 * Code-behind for a WPF control exported through MEF as "ProgramAcceleratorView" and tagged for
 * the workspace region; NonShared creation gives each import its own instance, and the view model
 * reaches bindings through DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SM.Tools.Wizards.ViewModels;
using talnenia.Infrastructure;

namespace SM.Tools.Wizards
{
    /// <summary>
    /// Interaction logic for ProgramAcceleratorControl.xaml
    /// </summary>
    [ViewExport(RegionName = "WorkspaceRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("ProgramAcceleratorView")]
    public partial class ProgramAcceleratorControl : UserControl
    {
        /// <summary>
        /// MEF assigns this after construction, making the view model the DataContext; reading it
        /// back yields null if DataContext holds anything else.
        /// </summary>
        [Import]
        private ProgramAcceleratorViewModel ViewModel
        {
            get { return (DataContext as ProgramAcceleratorViewModel); }
            set { DataContext = value; }
        }

        public ProgramAcceleratorControl()
        {
            InitializeComponent();
        }
    }
}
