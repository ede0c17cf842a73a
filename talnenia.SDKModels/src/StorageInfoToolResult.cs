/*
 * Reads the storage report's logical drives into a LogicalDriveList. Also describes one physical
 * drive, whose size stays nullable.
 */
using System;
using Newtonsoft.Json.Linq;
using talnenia.Controller;

namespace talnenia.SDKModels
{
    public class StorageInfoToolResult : ToolResultModelBase
    {
        public LogicalDriveList LDrives { get; private set; }

        public StorageInfoToolResult(object RawResult) : base(RawResult) { }

        public override void Deserialize()
        {
            base.Deserialize();

            // A report that is not a JSON object leaves LDrives null rather than empty.
            if (RawData is JObject)
                LDrives = new LogicalDriveList(RawData.logical_drives);
        }
    }

    /// <summary>
    /// One physical drive; TotalSpace stays null when the report gives no size.
    /// </summary>
    public class PDriveItem
    {
        public Int64? TotalSpace { get; }

        public PDriveItem(dynamic drive)
        {
            TotalSpace = drive.total_space;
        }
    }
}
