/*
 * Shared MEF view registered for ClassicRegion. Its private imported ViewModel property stores the
 * shared MainUserControlViewModel export in DataContext, so the XAML bindings resolve against that
 * instance.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;

namespace SM.SystemMechanic
{
    [Export("ClassicUIView")]
    [ViewExport(RegionName = "ClassicRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ClassicUIView : UserControl
    {
        public ClassicUIView()
        {
            InitializeComponent();
        }

        [Import]
        MainUserControlViewModel ViewModel
        {
            get { return DataContext as MainUserControlViewModel; }
            set { DataContext = value; }
        }
    }
}
