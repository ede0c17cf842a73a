using talnenia.SDKCommon;
using talnenia.SDKController;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class SecurityInfoToolModel : ToolModelBase
    {
        public SecurityInfoToolModel(object toolResult) : base(toolResult)
        {
        }

        /// <summary>
        /// Every raw result from this tool is wrapped as a SecurityInfoToolResult, which the cast
        /// in PerformAction relies on.
        /// </summary>
        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new SecurityInfoToolResult(RawResult);
        }

        /// <summary>
        /// Perform query/delete security info problem in cleaner
        /// </summary>
        /// <param name="action">action to perform</param>
        /// <param name="Profile">target profile name</param>
        /// <param name="SaveResult">whether to keep the result</param>
        public SecurityInfoToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            // Passes an empty string as the extra argument and casts the base result to
            // SecurityInfoToolResult.
            return (SecurityInfoToolResult)PerformAction(action, Profile, SaveResult, "");
        }
    }
}
