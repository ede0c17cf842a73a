/*
 * Wraps driver updater tool results. GetResultModel wraps a raw result in DriverUpdaterToolResult,
 * and PerformAction forwards to the base overload with an empty final argument and casts what it
 * returns to that type.
 */
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public class DriverUpdaterToolModel : ToolModelBase
    {
        public DriverUpdaterToolModel(object toolResult) : base(toolResult)
        {

        }

        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new DriverUpdaterToolResult(RawResult);
        }

        public DriverUpdaterToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            return (DriverUpdaterToolResult)PerformAction(action, Profile, SaveResult, "");
        }

    }
}
