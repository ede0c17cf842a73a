/*
 * Reads a connection repair tool's raw JSON result after the base deserialization and exposes
 * whether a connection is available.
 */
using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class ConnectionRepairToolResult : ToolResultModelBase
    {
        public bool ConnectionAvailable { get; set; }

        public ConnectionRepairToolResult(object RawResult)
          : base(RawResult)
        {
        }

        public override void Deserialize()
        {
            base.Deserialize();

            if (RawData is JObject)
            {
                // When the key is missing or holds an object or array, the flag keeps its previous
                // value, which is false by default.
                if (RawData.connection_available is JValue)
                    ConnectionAvailable = (bool)RawData.connection_available;
            }
        }
    }
}
