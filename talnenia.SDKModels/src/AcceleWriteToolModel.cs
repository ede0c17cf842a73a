using System;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public static partial class SDKModel
    {
        static readonly Type acceleWriteModel = ToolsMap[ToolEnum.AcceleWrite] = typeof(AcceleWriteToolModel);
    }

    /// <summary>
    /// AcceleWrite (the file-fragmentation prevention driver): Data reads its counters and drives,
    /// EnableAll and DisableAll switch it on every drive.
    /// </summary>
    public class AcceleWriteToolModel : ToolModelBase
    {
        public AcceleWriteToolModel(object toolResult)
            : base(toolResult)
        {
        }

        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new AcceleWriteToolResult(RawResult);
        }

        new public AcceleWriteToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            return (AcceleWriteToolResult)PerformAction(action, Profile, SaveResult, "");
        }
    }
}
