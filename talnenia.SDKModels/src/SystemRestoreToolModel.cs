/*
 * Adapts the shared tool model to system restore: raw results are wrapped as
 * SystemRestoreToolResult, and the action call returns that type.
 */
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public class SystemRestoreToolModel : ToolModelBase
    {
        public SystemRestoreToolModel(object toolResult) : base(toolResult)
        {
        }

        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new SystemRestoreToolResult(RawResult);
        }

        public new SystemRestoreToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            // Passes an empty final argument to the base overload, then casts its result; the cast
            // relies on GetResultModel above.
            return ((SystemRestoreToolResult)this.PerformAction(action, Profile, SaveResult, ""));
        }
    }
}
