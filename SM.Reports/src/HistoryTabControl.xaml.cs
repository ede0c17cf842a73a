/*
 * A WPF user control, exported as one shared MEF part for the reports history region, whose
 * MEF-imported view model becomes its DataContext.
 */
using talnenia.Infrastructure;
using SM.Reports.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace SM.Reports
{
	
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export("HistoryTabControl")]
	[ViewExport(RegionName = "Reports_HistoryRegion")]
	public partial class HistoryTabControl : UserControl
	{
        /// <summary>
        /// The view model lives only in DataContext, so XAML bindings see it; the getter returns
        /// null whenever DataContext holds another type.
        /// </summary>
        [Import]
        HistoryViewModel ViewModel
        {
            get
            {
                return this.DataContext as HistoryViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
        
        public HistoryTabControl()
		{
			this.InitializeComponent();
		}
	}
}
