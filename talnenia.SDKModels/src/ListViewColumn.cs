/*
 * Defines list view columns, each pairing a header with the data field it shows.
 */
using System.Collections.ObjectModel;

namespace talnenia.SDKModels
{
    public class ListViewColumn
    {
        public string Header { get; set; }

        public string DataField { get; set; }
    }

    public class ListViewColumnList : ObservableCollection<ListViewColumn>
    { }
}
