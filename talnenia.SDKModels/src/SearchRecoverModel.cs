using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using talnenia.Common;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    /// <summary>
    /// Search and Recover: finds the deleted files on a drive and recovers the selected ones into a
    /// folder. Both run in the recommended profile and block until the engine is done.
    /// </summary>
    public class SearchRecoverModel : ToolModelBase
    {
        /// <summary>
        /// One call per deleted file the search finds.
        /// </summary>
        public event SRFileFoundEventHandler OnFileFound;

        public SearchRecoverModel(object toolResult) : base(toolResult)
        {
            ItemFound += SearchRecoverModel_ItemFound;
        }

        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new SearchRecoverToolResult(RawResult);
        }

        public SearchRecoverToolResult Analyze(string drive, bool smartScan, bool strongScan)
        {
            JObject data = new JObject();
            data["drive"] = drive;
            data["smart_scan"] = smartScan;
            data["strong_scan"] = strongScan;
            return (SearchRecoverToolResult)Profiles[ProfileEnum.recommended.ToString()].PerformAction(ActionEnum.Analyze, data.ToString());
        }

        /// <summary>
        /// Recovers the selected items of a search result into saveFolder.
        /// </summary>
        public SearchRecoverToolResult Recover(SearchRecoverToolResult result, string saveFolder)
        {
            JObject data = new JObject();
            data["selected_items"] = JObject.Parse(JsonConvert.SerializeObject(result.GetSelectedItems()));
            data["save_folder"] = saveFolder;
            return (SearchRecoverToolResult)Profiles[ProfileEnum.recommended.ToString()].PerformAction(ActionEnum.Repair, data.ToString());
        }

        /// <summary>
        /// The engine's item-found call names only the file's path; the found item itself comes
        /// with the search result.
        /// </summary>
        private void SearchRecoverModel_ItemFound(ToolModelBase tool, ItemEventArgs e)
        {
            if (e.Action == (int)ActionEnum.Analyze && OnFileFound != null)
                OnFileFound(new SRFileFound(null));
        }
    }

    public static partial class SDKModel
    {
        static readonly Type searchRecoverModel = ToolsMap[ToolEnum.SearchRecoverToolID] = typeof(SearchRecoverModel);
    }
}
