/*
 * A single shared WPF window whose bindings read the view model that MEF injects into it.
 */
using System.Windows;
using System.ComponentModel.Composition;

namespace SM.SystemMechanic
{
    [Export("ActiveCareToaster")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ActiveCareToaster : Window
    {
        public ActiveCareToaster()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this import, and the setter stores the view model as the window's DataContext.
        /// </summary>
        [Import]
        private ActiveCareToasterViewModel ViewModel
        {
            get { return this.DataContext as ActiveCareToasterViewModel; }
            set { this.DataContext = value; }
        }
    }
}
