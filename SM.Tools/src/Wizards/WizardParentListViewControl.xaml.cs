/*
 * A WPF view exported through MEF, with a new instance created for each request, whose imported
 * view model becomes its DataContext so the XAML bindings resolve against it.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using talnenia.Infrastructure;
using SM.Tools.Wizards.ViewModels;

namespace SM.Tools.Wizards
{
    [Export("WizardParentListViewControl")]
    [ViewExport(RegionName = "WorkspaceRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WizardParentListViewControl : UserControl
    {
        public WizardParentListViewControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this private property, and the setter stores the view model in DataContext.
        /// </summary>
        [Import]
        WizardParentListViewModel ViewModel
        {
            // Returns null when DataContext holds anything other than a WizardParentListViewModel.
            get { return this.DataContext as WizardParentListViewModel; }
            set { this.DataContext = value; }
        }
    }
}
