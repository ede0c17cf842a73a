/*
 * Connects the net booster tool to its result and option types, and adds shortcuts for scanning,
 * repairing and tuning. The two tuning calls run in the Expert profile and pass a small JSON
 * document, built from a fresh object, as the second argument of that profile's PerformAction.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class NetBoosterToolModel : ToolModelBase
    {
        public NetBoosterToolModel(object toolResult): base(toolResult)
        {
            
        }

        /// <summary>
        /// Results from this tool are built as net booster results, which the casts in the methods
        /// below depend on.
        /// </summary>
        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new NetBoosterToolResult(RawResult);
        }

        internal override ToolOptionsBase ParseOptions(dynamic options)
        {
            return new NetBoosterOptions(options);
        }

        public NetBoosterToolResult PerformAction(talnenia.SDKCommon.ActionEnum action, string Profile, bool SaveResult)
        {
            return (NetBoosterToolResult)PerformAction(action, Profile, SaveResult, "");
        }

        /// <summary>
        /// This runs a scan with the given profile first and saves it. The repair runs on that
        /// scan's result, in that profile, only when it reported no error. Otherwise this returns
        /// null.
        /// </summary>
        public NetBoosterToolResult PerformRepair(string ProfileName,bool SaveResult)
        {
            // The scan always saves its result; SaveResult only governs the repair step.
            ToolResultModelBase toolResult = PerformAction( talnenia.SDKCommon.ActionEnum.Scan, ProfileName, true);
            if (toolResult.ErrorCode == talnenia.SDKCommon.ErrorEnum.None)
            {
                return (NetBoosterToolResult)PerformRepair(toolResult, SaveResult, "");
            }
            return null;
        }

        public NetBoosterToolResult PerformNetTunerTCPAction(talnenia.SDKCommon.ActionEnum action, dynamic settings, bool SaveResult)
        {
            string profile = Common.ProfileEnum.Expert.ToString();
            dynamic json = new JObject();
            // The settings are serialized to JSON and nested under tcp_properties.
            json["tcp_properties"] = JToken.FromObject(settings);
            return (NetBoosterToolResult)Profiles[profile].PerformAction(action, json.ToString(), SaveResult, "");
        }

        public NetBoosterToolResult PerformNetTunerDNSAction(talnenia.SDKCommon.ActionEnum action, bool SaveResult)
        {
            string profile = Common.ProfileEnum.Expert.ToString();
            dynamic json = new JObject();
            // The request carries only a repair_dns flag set to true, with no other settings.
            json["repair_dns"] = true;
            return (NetBoosterToolResult)Profiles[profile].PerformAction(action, json.ToString(), SaveResult, "");
        }
    }
}
