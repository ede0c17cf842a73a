/*
 * Holds the privacy settings read from a privacy shield result and turns the SmartScreen status
 * text into a number.
 */
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public class PrivacyShieldToolResult : ToolResultModelBase
    {
        private string m_smartscreen_status_str;

        // Off = 0, Prompt = 1, RequireAdmin = 2
        public int smartscreen_status
        {
            get
            {
                // Any other text, including null, maps to 2, the same as RequireAdmin. For
                // example, "Prompt" gives 1 and "Off" gives 0.
                switch (m_smartscreen_status_str)
                {
                    case "RequireAdmin":
                        return 2;

                    case "Prompt":
                        return 1;

                    case "Off":
                        return 0;

                    default:
                        return 2;
                }
            }

            private set
            {
            }
        }

        public bool? telemetry_enabled { get; private set; }

        public bool? wifisense_enabled { get; private set; }
        public bool? wudo_enabled { get; private set; }

        public PrivacyShieldToolResult(object RawResult) : base(RawResult) { }

        public override void Deserialize()
        {
            base.Deserialize();

            // Fix results and empty data skip these fields. The nullable flags stay null, and
            // smartscreen_status reads 2.
            if (RawData == null || this.Action == ActionEnum.Fix)
            {
                return;
            }

            m_smartscreen_status_str = RawData.smartscreen_status;
            telemetry_enabled = RawData.telemetry_enabled;
            wifisense_enabled = RawData.wifisense_enabled;
            wudo_enabled = RawData.wudo_enabled;
        }
    }
}
