/*
 * Result of the system restore tool, adding nothing to its base.
 */
namespace talnenia.SDKModels
{
    public class SystemRestoreToolResult : ToolResultModelBase
    {
        public SystemRestoreToolResult(object RawResult) : base(RawResult) { }
    }
}
