using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;
using SM.SystemShield.ViewModels;

namespace SM.SystemShield
{
    /// <summary>
    /// The add / edit dialog of an excluded extension, shown in Options' SSExcludeExtensionDialogRegion
    /// while the settings view model's IsAddFileExtension is set.
    /// </summary>
    [Export("SSExcludeExtensionDialog"), ViewExport(RegionName = "SSExcludeExtensionDialogRegion"),
    PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SSExcludeExtensionDialog : UserControl
    {
        public SSExcludeExtensionDialog()
        {
            InitializeComponent();
        }

        [Import]
        SSProSettingsViewModel ViewModel
        {
            get { return DataContext as SSProSettingsViewModel; }
            set { DataContext = value; }
        }
    }
}
