using System.ComponentModel.Composition;
using System.Windows.Controls;
using SM.Tools.Wizards.ViewModels;
using talnenia.Infrastructure;
using System;
using System.Windows;
using System.Security.AccessControl;

namespace SM.Tools.Wizards {
    /// <summary>
    /// Interaction logic for MemoryMechanicControl.xaml
    /// Holds all the variables for the child views,  First display screen, Results and in Progress.
    /// </summary>
    [Export("MemoryMechanicView")]
    [ViewExport(RegionName = "WorkspaceRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MemoryMechanicControl : UserControl {
        /// <summary>
        /// Export is NonShared, so each resolve builds a new control with its own view model.
        /// </summary>
        public MemoryMechanicControl() {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this private property when it composes the control, so the imported view model
        /// becomes the DataContext that the XAML bindings resolve against.
        /// </summary>
        [Import]
        private MemoryMechanicViewModel ViewModel {
            get { return DataContext as MemoryMechanicViewModel; }
            set { DataContext = value; }
        }

    }
}
