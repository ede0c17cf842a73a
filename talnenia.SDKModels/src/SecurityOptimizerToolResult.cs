using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// Result of a Security Optimizer scan operation.
    /// </summary>
    public class SecurityOptimizerToolResult : ToolResultModelBase
    {
        public SecurityOptimizerToolResult(object RawResult):
            base(RawResult)
        {
        }

        /// <summary>
        /// Base sub-tool parsing is not called here, so only SecurityOptimizerSubToolResult entries
        /// are added.
        /// </summary>
        public override void DeserializeTools()
        {
            //Sub tool type is different for Security Optimizer. 
            //And data is stored in an array rather tha a list. 
            //So we need a custom logic.
            if (RawData.tools is JArray)
            {
                foreach (var tool in RawData.tools)
                {
                    Tools.Add(new SecurityOptimizerSubToolResult(tool));
                }
            }
        }
    }
}
