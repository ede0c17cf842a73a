/*
 * Reads AcceleWrite's result from the engine's raw JSON: Deserialize takes the shared fields from
 * the base, then the two counters and the driver flag, each left null when absent.
 * DeserializeItems wraps each entry of the items array in an AcceleWriteItem, which reads its own
 * drive fields.
 */
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// AcceleWrite's counters, whether its driver is installed, and one item per drive.
    /// </summary>
    public class AcceleWriteToolResult : ToolResultModelBase
    {
        public long? FragmentsPreventedSinceReset { get; private set; }

        public long? FragmentsPreventedSinceInstall { get; private set; }

        public bool? IsDriverInstalled { get; private set; }

        public AcceleWriteToolResult(object RawResult) : base(RawResult)
        {
        }

        public override void Deserialize()
        {
            base.Deserialize();

            if (RawData is JObject)
            {
                FragmentsPreventedSinceReset = RawData.fragments_prevented_since_reset;
                FragmentsPreventedSinceInstall = RawData.fragments_prevented_since_install;
                IsDriverInstalled = RawData.driver_installed;
            }
        }

        public override void DeserializeItems()
        {
            base.DeserializeItems();

            // With no items array, nothing is added beyond what base.DeserializeItems put in
            // Items.
            if (RawData.items == null)
                return;

            foreach (var drive in RawData.items)
            {
                this.Items.Add(new AcceleWriteItem(drive));
            }
        }
    }
}
