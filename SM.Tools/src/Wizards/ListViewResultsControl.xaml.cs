using System.Windows.Controls;

namespace SM.Tools.Wizards
{
	/// <summary>
	/// Interaction logic for ListViewResultsControl.xaml
	/// </summary>
	public partial class ListViewResultsControl : UserControl
	{
		public ListViewResultsControl()
		{
			// InitializeComponent assigns the listView field; code using it must run afterwards.
			this.InitializeComponent();
		}
	}
}
