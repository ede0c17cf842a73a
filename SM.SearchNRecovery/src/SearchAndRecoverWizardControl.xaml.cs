/*
 * A WPF control that MEF exports as one shared instance, marked with ViewExport for "MainRegion".
 * MEF injects its view model, which becomes the DataContext, and a header handler keeps grid
 * columns at least 100 wide.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using talnenia.Infrastructure;
using SM.SearchNRecovery.ViewModels;

namespace SM.SearchNRecovery
{
    [ViewExport(RegionName = "MainRegion")]
    [Export("SearchAndRecoverWizardControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SearchAndRecoverWizardControl : UserControl
    {
        public SearchAndRecoverWizardControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF fills this through the setter after construction, so DataContext holds the view
        /// model; the getter gives null if DataContext is another type.
        /// </summary>
        [Import]
        SearchNRecoveryViewModel ViewModel
        {
            get { return DataContext as SearchNRecoveryViewModel; }
            set { DataContext = value; }

        }

        private void HandleNameColumnHeaderSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            // I'll set the min-width of columns to 100 here.

            if (sizeChangedEventArgs.NewSize.Width <= 100)
            {

                // Example: dragging a header to 80 wide resets the column to 100; exactly 100 also
                // resets. The sender must be a GridViewColumnHeader or the cast throws.
                sizeChangedEventArgs.Handled = true;


                ((GridViewColumnHeader)sender).Column.Width = 100;

            }
        }



    }
}
