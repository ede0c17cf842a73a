using talnenia.SDKCommon;
using Newtonsoft.Json;

namespace talnenia.SDKModels
{
    public class ReliabilityToolModel : ToolModelBase
    {
        #region Constructor
        public ReliabilityToolModel(object toolResult)
            : base(toolResult)
        { }
        #endregion

        #region Model Functions
        /// <summary>
        /// Ties this tool's raw output to ReliabilityToolResult.
        /// </summary>
        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new ReliabilityToolResult(RawResult);
        }

        /// <summary>
        /// Passes an empty string as the fourth argument of the base overload. The cast holds
        /// because GetResultModel builds a ReliabilityToolResult.
        /// </summary>
        public ReliabilityToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            return (ReliabilityToolResult)PerformAction(action, Profile, SaveResult, "");
        }
        #endregion
    }
}
