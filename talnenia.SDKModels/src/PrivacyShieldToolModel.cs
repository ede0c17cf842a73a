/*
 * Builds privacy shield results and sends option-driven actions to the tool's Normal profile.
 * PerformPrivacyShieldAction adds only the non-null arguments to a JSON object, so options left
 * unset are left out of the object instead of being sent as null. It then passes the JSON text in
 * place of a profile argument.
 */
using Newtonsoft.Json.Linq;
using talnenia.Common;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public class PrivacyShieldToolModel : ToolModelBase
    {
        public PrivacyShieldToolModel(object toolResult) : base(toolResult) { }

        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new PrivacyShieldToolResult(RawResult);
        }

        public PrivacyShieldToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            return (PrivacyShieldToolResult)this.PerformAction(action, Profile, SaveResult, "");
        }

        public PrivacyShieldToolResult PerformPrivacyShieldAction(ActionEnum action, bool? disable_wifisense, string smart_mode,bool? disable_telemetry, bool? disable_wudo, bool SaveResult)
        {
            string defaultProfile = ProfileEnum.Normal.ToString();
            dynamic options = new JObject();
            if (disable_telemetry != null)
                options["disable_telemetry"] = disable_telemetry;
            if (disable_wifisense != null)
                options["disable_wifisense"] = disable_wifisense;
            if (smart_mode != null)
                options["smart_screen"] = smart_mode;
            if (disable_wudo != null)
                options["disable_wudo"] = disable_wudo;

            return (PrivacyShieldToolResult)Profiles[defaultProfile].PerformAction(action, options.ToString(), SaveResult, "");
        }
    }
}
