using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// A search lists the deleted files found as SearchRecoverItems; a recovery counts the files it
    /// brought back.
    /// </summary>
    public class SearchRecoverToolResult : ToolResultModelBase
    {
        public SearchRecoverToolResult(object RawResult) : base(RawResult)
        {
        }

        public long FilesRecovered
        {
            get { return ItemsRemoved; }
        }

        public override void DeserializeItems()
        {
            base.DeserializeItems();
            if (!(RawData.items is JArray))
                return;

            foreach (dynamic item in RawData.items)
            {
                Items.Add(new SearchRecoverItem(item));
            }
        }
    }
}
