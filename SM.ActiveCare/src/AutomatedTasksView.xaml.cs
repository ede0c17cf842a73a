/*
 * View exported into the main region and created anew for each import; MEF injects its view model,
 * which becomes the binding context.
 */
using System.ComponentModel.Composition;
using talnenia.Infrastructure;

namespace SM.ActiveCare
{
    [ViewExport(RegionName = "MainRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("AutomatedTasksView")]
    public partial class AutomatedTasksView
    {
        public AutomatedTasksView()
        {
            InitializeComponent();
        }

        [Import]
        ActiveCareViewModel ViewModel
        {
            // Yields null if DataContext holds another type.
            get { return DataContext as ActiveCareViewModel; }
            set { DataContext = value; }
        }
    }
}
