/*
 * Makes the PC cleaner tool turn its raw results into PCCleanerToolResult objects.
 */
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public class PCCleanerToolModel : ToolModelBase
    {
        public PCCleanerToolModel(object tool) : base(tool) { }

        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new PCCleanerToolResult(RawResult);
        }
    }
}
