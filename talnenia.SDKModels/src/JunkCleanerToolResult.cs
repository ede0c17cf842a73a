using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// Junk cleaner result: one JunkCleanerSubToolResult per file mask.
    /// </summary>
    public class JunkCleanerToolResult : ToolResultModelBase
    {
        public JunkCleanerToolResult(object RawResult) : base(RawResult) { }

        public override void DeserializeTools()
        {
            // The masks all carry tool id 5010, so they are not looked up in the tool list.
            if (RawData.tools is JArray)
            {
                foreach (var tool in RawData.tools)
                {
                    Tools.Add(new JunkCleanerSubToolResult(tool));
                }
            }
        }
    }
}
