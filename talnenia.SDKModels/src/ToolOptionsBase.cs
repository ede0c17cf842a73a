/*
 * Reads the repair credit from a JSON options object. The constructor deep-clones the input,
 * deserializes from the copy, then drops it, so RawData is null once construction ends.
 */
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class ToolOptionsBase
    {
        protected internal dynamic RawData;

        public int RepairCredit { get; set; }

        public ToolOptionsBase(dynamic options)
        {
            RawData = (JObject)options.DeepClone();
            // An override of Deserialize runs here, before the body of a derived constructor.
            this.Deserialize();
            this.RawData = null;
        }

        public virtual void Deserialize()
        {
            if (this.RawData is JObject)
            {
                // If repair_credit is absent or not a plain value, RepairCredit stays 0.
                if (this.RawData.repair_credit is JValue)
                    this.RepairCredit = (int)this.RawData.repair_credit;
            }
        }
    }
}
