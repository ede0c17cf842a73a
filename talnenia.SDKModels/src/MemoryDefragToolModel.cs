using Newtonsoft.Json.Linq;
using talnenia.Controller;

namespace talnenia.SDKModels
{
    /// <summary>
    /// Memory Mechanic; its results are MemoryDefragToolResult.
    /// </summary>
    public class MemoryDefragToolModel : ToolModelBase
    {
        public MemoryDefragToolModel(object toolResult) : base(toolResult) { }

        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new MemoryDefragToolResult(RawResult);
        }
    }

    /// <summary>
    /// The memory figures of an analysis, and after a repair the memory recovered.
    /// </summary>
    public class MemoryDefragToolResult : ToolResultModelBase
    {
        public int MemoryLoad { get; private set; }
        public long TotalMemory { get; private set; }
        public long RecoveredMemory { get; private set; }
        public string TotalMemoryFmt { get; private set; }
        public string AvailableMemoryFmt { get; private set; }
        public string MemoryInUseFmt { get; private set; }
        public string RecoveredMemoryFmt { get; private set; }

        public MemoryDefragToolResult(object RawResult) : base(RawResult) { }

        public override void Deserialize()
        {
            base.Deserialize();

            if (RawData is JObject)
            {
                MemoryLoad = (int?)RawData.memory_load ?? 0;
                TotalMemory = (long?)RawData.total_memory ?? 0;
                long available = (long?)RawData.available_memory ?? 0;
                RecoveredMemory = (long?)RawData.recovered_memory ?? 0;
                TotalMemoryFmt = Utils.FormatBytes(TotalMemory);
                AvailableMemoryFmt = Utils.FormatBytes(available);
                MemoryInUseFmt = Utils.FormatBytes(TotalMemory - available);
                // Empty when nothing was recovered, as the memory card and Memory Mechanic read it.
                RecoveredMemoryFmt = RecoveredMemory > 0 ? Utils.FormatBytes(RecoveredMemory) : string.Empty;
            }
        }
    }
}
