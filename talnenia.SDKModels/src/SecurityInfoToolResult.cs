using System;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// The security products found (antivirus, anti-spyware, firewall) and the Windows firewall
    /// state.
    /// </summary>
    public class SecurityInfoToolResult : ToolResultModelBase
    {
        public AntivirusItemList AVList { get; private set; }
        public AntiSpywareItemList ASList { get; private set; }
        public FirewallItemList FWList { get; private set; }
        public bool? WindowsFwEnabled { get; private set; }
        public bool? WindowsFwUseDomainPolicy { get; private set; }

        public SecurityInfoToolResult(object RawResult) : base(RawResult) { }

        public override void Deserialize()
        {
            base.Deserialize();

            if (RawData is JObject)
            {
                AVList = new AntivirusItemList(RawData.antivirus);
                ASList = new AntiSpywareItemList(RawData.antispyware);
                FWList = new FirewallItemList(RawData.firewall);
                WindowsFwEnabled = RawData.windows_fw_enabled;
                WindowsFwUseDomainPolicy = RawData.windows_fw_use_domain_policy;
            }
        }
    }

    /// <summary>
    /// One antivirus product, read like AntiSpywareItem.
    /// </summary>
    public class AntivirusItem
    {
        public string DisplayName { get; }
        public SecurityProductState State { get; }

        public AntivirusItem(dynamic item)
        {
            this.DisplayName = item.display_name;
            this.State = (SecurityProductState)item.state;
        }
    }

    /// <summary>
    /// One firewall product; Enabled stays null when the report gives no enabled value.
    /// </summary>
    public class FirewallItem
    {
        public Nullable<bool> Enabled { get; }

        public FirewallItem(dynamic item)
        {
            this.Enabled = item.enabled;
        }
    }
}
