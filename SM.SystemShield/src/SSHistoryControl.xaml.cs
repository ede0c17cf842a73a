/*
 * Detection history view, exported through MEF for MainRegion, with a new instance for each
 * import. Its imported view model becomes the DataContext, and a header size handler keeps columns
 * from shrinking.
 */
using System.Windows.Controls;
using Microsoft.Practices.Prism.Logging;
using System.ComponentModel.Composition;
using talnenia.Infrastructure;
using System.Windows;
using SM.SystemShield.ViewModels;

namespace SM.SystemShield
{
    [Export("SSHistoryControl"), ViewExport(RegionName = "MainRegion"),
    PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SSHistoryControl : UserControl
    {
        public SSHistoryControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter stores the view model as DataContext; the getter returns null if DataContext
        /// holds another type.
        /// </summary>
        [Import]
        SSHistoryViewModel ViewModel
        {
            get { return DataContext as SSHistoryViewModel; }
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
    }
}
