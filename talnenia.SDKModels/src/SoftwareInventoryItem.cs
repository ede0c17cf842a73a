/*
 * Reads one installed program's list columns from its raw JSON object, after the base item has
 * read its own fields.
 */
using Newtonsoft.Json.Linq;
using talnenia.Controller;

namespace talnenia.SDKModels
{
    /// <summary>
    /// One installed program; the properties are the columns of the inventory list.
    /// </summary>
    public class SoftwareInventoryItem : BaseProblemItem
    {
        public string Publisher { get; private set; }
        public string InstallDate { get; private set; }
        public string EstimatedSizeString { get; private set; }
        public string Version { get; private set; }

        public SoftwareInventoryItem(object item) : base(item) { }

        public override void Deserialize()
        {
            base.Deserialize();

            if (RawData is JObject)
            {
                Publisher = RawData.publisher;
                InstallDate = (string)RawData.install_date;
                Version = RawData.version;
                // A missing size reads as 0. It is stored in the inherited SpaceOccupied, and the
                // formatted size string is built from that value.
                SpaceOccupied = (long?)RawData.size ?? 0;
                EstimatedSizeString = Utils.FormatBytes(SpaceOccupied);
                // Each program counts as exactly one found item.
                ItemsFound = 1;
            }
        }
    }
}
