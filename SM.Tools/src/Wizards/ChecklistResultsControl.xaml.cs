using System.Windows.Controls;

namespace SM.Tools.Wizards
{
	/// <summary>
	/// Interaction logic for ChecklistResultsControl.xaml
	/// </summary>
	public partial class ChecklistResultsControl : UserControl
	{
		public ChecklistResultsControl()
		{
			// Named elements such as SelectorDeselectcheckBox and both overlays stay null until
			// this call.
			this.InitializeComponent();
		}
	}
}
