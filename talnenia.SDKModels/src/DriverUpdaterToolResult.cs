/*
 * Turns a driver update tool's raw result into list-view rows: PopulateViewColumns binds five
 * column headers to named data fields, and DeserializeItems wraps each update_found entry as a
 * DriverUpdaterItem and records the count.
 */
namespace talnenia.SDKModels
{
    public class DriverUpdaterToolResult : ToolResultModelBase
    {
        public DriverUpdaterToolResult(object RawResult) : base(RawResult)
        {
        }

        public override void PopulateViewColumns()
        {
            ColumnList = new ListViewColumnList
            {
                new ListViewColumn {Header = "Driver Model", DataField = "DriverModel"},
                new ListViewColumn {Header = "Manufacturer", DataField = "Manufacturer"},
                new ListViewColumn {Header = "Published Date", DataField = "PublishedDate"},
                new ListViewColumn {Header= "Download Size", DataField= "DownloadSize"},
                new ListViewColumn {Header = "Description", DataField = "DriverDescription"}
            };
        }

        public override void DeserializeItems()
        {
            base.DeserializeItems();
            // With no update_found, ItemsFound is left as it was, since it is only set after the
            // loop.
            if (RawData.update_found == null)
                return;

            foreach (var item in RawData.update_found)
            {
                Items.Add(new DriverUpdaterItem(item));
            }
            // Counts all of Items, including anything the base call added.
            ItemsFound = Items.Count;
        }
    }
}
