/*
 * Registers the memory information model in the tool map and turns its raw results into memory
 * figures ready for display. GetResultModel wraps each raw result in MemInfoToolResult. Its
 * Deserialize keeps the memory load as an integer and formats each of the six byte counts with
 * Utils.FormatBytes.
 */
using System;
using Newtonsoft.Json.Linq;
using talnenia.Controller;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public static partial class SDKModel
    {
        /// <summary>
        /// The assignment returns the type, so initialising this field is what puts the entry in
        /// ToolsMap.
        /// </summary>
        static readonly Type memInfoModel = ToolsMap[ToolEnum.MemInfo] = typeof(MemInfoToolModel);
    }

    /// <summary>
    /// Memory information (System Info); its results are MemInfoToolResult.
    /// </summary>
    public class MemInfoToolModel : ToolModelBase
    {
        public MemInfoToolModel(object toolResult) : base(toolResult) { }

        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new MemInfoToolResult(RawResult);
        }
    }

    /// <summary>
    /// Physical, virtual and page-file memory, total and free, and the share of memory in use.
    /// </summary>
    public class MemInfoToolResult : ToolResultModelBase
    {
        public int MemoryLoad { get; private set; }
        public string PhysicalTotalFmt { get; private set; }
        public string PhysicalFreeFmt { get; private set; }
        public string VirtualTotalFmt { get; private set; }
        public string VirtualFreeFmt { get; private set; }
        public string PagefileTotalFmt { get; private set; }
        public string PagefileFreeFmt { get; private set; }

        public MemInfoToolResult(object RawResult) : base(RawResult) { }

        public override void Deserialize()
        {
            base.Deserialize();

            if (RawData is JObject)
            {
                // A missing or null memory_load reads as 0.
                MemoryLoad = (int?)RawData.memory_load ?? 0;
                // Byte counts are cast to long?, so a missing field reaches FormatBytes as null;
                // FormatBytes decides how that is shown.
                PhysicalTotalFmt = Utils.FormatBytes((long?)RawData.physical_total);
                PhysicalFreeFmt = Utils.FormatBytes((long?)RawData.physical_free);
                VirtualTotalFmt = Utils.FormatBytes((long?)RawData.virtual_total);
                VirtualFreeFmt = Utils.FormatBytes((long?)RawData.virtual_free);
                PagefileTotalFmt = Utils.FormatBytes((long?)RawData.pagefile_total);
                PagefileFreeFmt = Utils.FormatBytes((long?)RawData.pagefile_free);
            }
        }
    }
}
