/*
 * Wraps an OS-info tool so its raw results come back as OSInfoToolResult objects. The typed
 * PerformAction passes an empty final argument to the base overload and casts what it returns.
 */
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public class OSInfoToolModel : ToolModelBase
    {
        public OSInfoToolModel(object toolResult) : base(toolResult) { }

        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new OSInfoToolResult(RawResult);
        }

        public OSInfoToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            return (OSInfoToolResult)this.PerformAction(action, Profile, SaveResult, "");
        }
    }
}
