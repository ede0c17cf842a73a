using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// One drive of the raw "items" array of an AcceleWrite result.
    /// </summary>
    public class AcceleWriteItem : BaseProblemItem
    {
        public bool? IsSystemDrive { get; private set; }

        public bool? Enabled { get; private set; }

        public AcceleWriteItem(object item) : base(item)
        {
        }

        public override void Deserialize()
        {
            base.Deserialize();

            if (RawData is JObject)
            {
                IsSystemDrive = RawData.system_drive;
                Enabled = RawData.enabled;
            }
        }
    }
}
