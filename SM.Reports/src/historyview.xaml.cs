/*
 * A WPF user control whose HistoryViewModel arrives by MEF property import and is stored directly
 * as its DataContext, so the XAML bindings resolve against it.
 */
namespace SM.Reports
{
    #region using directives

    using ViewModels;
    using System.ComponentModel.Composition;
    using talnenia.Infrastructure;
    using System.Windows.Controls;

    #endregion

    public partial class HistoryView : UserControl
    {
        /// <summary>
        /// HistoryViewModel
        /// </summary>
        [Import]
        private HistoryViewModel ViewModel
        {
            get
            {
                // The as cast returns null if DataContext holds anything other than a
                // HistoryViewModel.
                return this.DataContext as HistoryViewModel;
            }

            set
            {
                // MEF sets this after construction.
                this.DataContext = value;
            }
        }

        /// <summary>
        /// HistoryView()
        /// </summary>
        public HistoryView()
        {
            // Runs before the import is set.
            InitializeComponent();
        }
    }
}
