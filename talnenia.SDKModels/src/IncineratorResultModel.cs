/*
 * Holds incinerator state read from a raw result. Deserialize first runs the base Deserialize,
 * then copies the installed, enabled, context menu, send-to, incinerate-now and wipe settings from
 * named fields of the dynamic RawData into properties that only this class can set.
 */
using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class IncineratorResultModel : ToolResultModelBase
    {
        public IncineratorResultModel(object RawResult) : base(RawResult)
        {

        }

        public bool? IsInstalled { get; private set; }

        public bool? IsEnabled { get; private set; }

        public bool? RecycleBinCtxMenu { get; private set; }
        public bool? SentToIncinerator { get; private set; }
        public bool? SentToContextMenu { get; private set; }
        public bool? InciterateNow { get; private set; }

        public int? WipePass { get; private set; }
        public WipeMethodEnum WipeMethod { get; private set; }
        public string WipePattern { get; private set; }

        public override void Deserialize()
        {
            base.Deserialize();

            // Fields are read only when RawData is a JObject and ErrorCode is SUCESS. Otherwise
            // every property keeps its default, so the bool? and int? ones stay null.
            if (RawData != null && RawData is JObject && ErrorCode == SDKCommon.ErrorEnum.SUCESS)
            {
                // A field that is missing or has the wrong type makes its dynamic cast throw. The
                // empty catch then stops reading there, so properties set before that field keep
                // their values and later ones keep their defaults.
                try
                {
                    IsInstalled = (bool)RawData.is_installed;
                    IsEnabled = (bool)RawData.enabled;

                    RecycleBinCtxMenu = (bool)RawData.rb_enabled;
                    SentToIncinerator = (bool)RawData.send_to;
                    SentToContextMenu = (bool)RawData.send_to_context;
                    InciterateNow = (bool)RawData.inc_now;

                    WipePass = RawData.wipe_pass;
                    WipeMethod = (WipeMethodEnum)RawData.wipe_method;
                    WipePattern = RawData.wipe_pattern;
                }
                catch { }
            }

        }

    }
}
