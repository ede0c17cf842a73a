/*
 * Quarantine list view, exported through MEF for MainRegion, with a new instance for each import.
 * It uses the imported view model as its DataContext, keeps column headers at least 100 pixels
 * wide, and passes header clicks to the view model for sorting.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Logging;
using System.ComponentModel.Composition;
using talnenia.Controller;
using talnenia.Infrastructure;
using SM.SystemShield.ViewModels;

namespace SM.SystemShield
{
    [Export("SSQuarantineControl"), ViewExport(RegionName = "MainRegion"),
    PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SSQuarantineControl : UserControl
    {
        public SSQuarantineControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter stores the view model as DataContext, which is how bindings and the sort
        /// handler reach it.
        /// </summary>
        [Import]
        SSQuarantineViewModel ViewModel
        {
            get { return DataContext as SSQuarantineViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        ///     Set the minimum width for the ColumnHeaders to be 100 Pixel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="sizeChangedEventArgs"></param>
        void HandleNameColumnHeaderSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            // A width of exactly 100 also triggers the reset. Dragging a column to 80 snaps it
            // back to 100.
            if (sizeChangedEventArgs.NewSize.Width <= 100)
            {
                sizeChangedEventArgs.Handled = true;
                ((GridViewColumnHeader)sender).Column.Width = 100;
            }
        }
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                var headerClicked = e.OriginalSource as GridViewColumnHeader;
                // Clicks whose original source is not a column header are ignored.
                if (headerClicked == null)
                {
                    return;
                }

                // The header's text is the sort key passed to the view model. Null header content
                // or a missing view model throws, and the catch below logs the error.
                ViewModel.SortHandler(headerClicked.Content.ToString());
            }
            catch (Exception ex)
            {
                Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.None, true);
            }
        }
    }
}
