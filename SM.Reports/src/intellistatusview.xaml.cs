/*
 * A WPF user control exported under the name IntelliStatusView for the Reports_PCStatusRegion
 * region, with the NonShared policy giving each import a fresh instance. MEF injects a
 * PCStatusTabViewModel into the private ViewModel property, whose setter makes it the DataContext
 * that the XAML binds to.
 */
using System.Windows.Controls;

namespace SM.Reports
{
    using ViewModels;
    using System.ComponentModel.Composition;
    using talnenia.Infrastructure;

    /// <summary>
    /// Interaction logic for IntelliStatusView.xaml
    /// </summary>
    [Export("IntelliStatusView")]
    [ViewExport(RegionName = "Reports_PCStatusRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class IntelliStatusView : UserControl
    {
        /// <summary>
        /// PCStatusTabViewModel
        /// </summary>
        [Import]
        private PCStatusTabViewModel ViewModel
        {
            get
            {
                // Returns null when DataContext is unset or is not a PCStatusTabViewModel.
                return this.DataContext as PCStatusTabViewModel;
            }

            set
            {
                // Replacing DataContext re-evaluates every binding in the view.
                this.DataContext = value;
            }
        }

        /// <summary>
        /// IntelliStatusView()
        /// </summary>
        public IntelliStatusView()
        {
            // The XAML loads here, before MEF assigns the view model.
            InitializeComponent();
        }
    }
}
