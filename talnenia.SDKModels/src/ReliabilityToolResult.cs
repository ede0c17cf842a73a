/*
 * Holds a reliability report as two lists, one of reliability events and one of stability index
 * values. Each list is built from the raw member of the same name once the base deserialization
 * has run.
 */
using talnenia.SDKCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class ReliabilityToolResult : ToolResultModelBase
    {
        #region Fields
        public ReliabilityItemList reliability_events;
        public StabilityIndexValueList stability_index_values;
        #endregion

        #region Constructor
        public ReliabilityToolResult(object RawResult) : base(RawResult)
        {

        }
        #endregion

        #region Model Base Functions
        public override void Deserialize()
        {
            base.Deserialize();

            // For anything but a JObject both lists stay null, so callers must check them before use.
            if (!(RawData is JObject))
            {
                return;
            }
            // Each call builds both lists again and replaces any earlier instances.
            reliability_events = new ReliabilityItemList(RawData.reliability_events);

            stability_index_values = new StabilityIndexValueList(RawData.stability_index_values);
        }
        #endregion

    }
}
