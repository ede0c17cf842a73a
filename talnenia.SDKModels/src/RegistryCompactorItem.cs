/*
 * Reads one registry hive entry. After the base deserialization, and only when the raw data is a
 * JSON object, it copies current_size, hive, prospective_size and percent into read-only nullable
 * properties, which otherwise stay null.
 */
using talnenia.SDKCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class RegistryCompactorItem : BaseProblemItem
    {

        // Properties

        public long? CurrentSize { get; private set; }

        public string HiveName { get; private set; }

        public long? ProspectiveSize { get; private set; }

        public long? FragmentationPercent { get; private set; }

        public RegistryCompactorItem(object item) : base(item)
        {
        }

        public override void Deserialize()
        {
            base.Deserialize();

            if (RawData is JObject)
            {
                CurrentSize = RawData.current_size;

                HiveName = RawData.hive;

                ProspectiveSize = RawData.prospective_size;

                // The percent is held as a whole number, which RegistryCompactorToolResult
                // averages across hives.
                FragmentationPercent = RawData.percent;
            }
        }
    }
}
