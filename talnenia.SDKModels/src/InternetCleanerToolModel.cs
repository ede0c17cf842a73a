/*
 * Registers the internet cleaner's model in the tool map and reads its results into one running
 * flag per browser. When SDKModel's static fields are initialised, the field in this part of
 * SDKModel maps this tool id to InternetCleanerToolModel. GetResultModel wraps each raw result in
 * the nested result class, and its Deserialize fills the five flags.
 */
using System;
using Newtonsoft.Json.Linq;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public static partial class SDKModel
    {
        /// <summary>
        /// The assignment's value is the type itself, so this field's initialiser is what adds the
        /// map entry.
        /// </summary>
        static readonly Type internetCleanerModel = ToolsMap[ToolEnum.InternetCleanerToolID] = typeof(InternetCleanerToolModel);
    }

    /// <summary>
    /// Internet junk cleaner; its results also tell which browsers were running, since their junk
    /// cannot be removed while they run.
    /// </summary>
    public class InternetCleanerToolModel : ToolModelBase
    {
        public InternetCleanerToolModel(object toolResult) : base(toolResult) { }

        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new InternetCleanerToolResult(RawResult);
        }

        public class InternetCleanerToolResult : ToolResultModelBase
        {
            public bool IsChromeRunning { get; private set; }
            public bool IsEdgeRunning { get; private set; }
            public bool IsFirefoxRunning { get; private set; }
            public bool IsIERunning { get; private set; }
            public bool IsOperaRunning { get; private set; }

            public InternetCleanerToolResult(object RawResult) : base(RawResult) { }

            public override void Deserialize()
            {
                base.Deserialize();

                if (RawData is JObject)
                {
                    // A missing or null browser field reads as not running, because of the
                    // nullable cast and ?? false.
                    IsChromeRunning = (bool?)RawData.chrome_running ?? false;
                    IsEdgeRunning = (bool?)RawData.edge_running ?? false;
                    IsFirefoxRunning = (bool?)RawData.firefox_running ?? false;
                    IsIERunning = (bool?)RawData.ie_running ?? false;
                    IsOperaRunning = (bool?)RawData.opera_running ?? false;
                }
            }
        }
    }
}
