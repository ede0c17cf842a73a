using System;
using System.IO;
using System.Threading;
using Microsoft.Practices.Prism.Events;
using Newtonsoft.Json.Linq;
using SM.InternetSecurity.ViewModels;
using Xunit;
using Resources = talnenia.Resources.Resources.Resources;

/// <summary>
/// The firewall page (SM.InternetSecurity's FirewallViewModel) on a simulated PC whose Windows
/// firewall is on and that has no other firewall.
/// </summary>
[Collection("Engine")]
public class FirewallTests : IDisposable
{
    private readonly EngineSandbox m_Sandbox = new EngineSandbox(@"{ '7060': {
        'antivirus': [], 'antispyware': [], 'firewall': [], 'windows_fw_enabled': true, 'windows_fw_use_domain_policy': false } }");

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    private bool WindowsFirewallOn()
    {
        return (bool)JObject.Parse(File.ReadAllText(m_Sandbox.StateFile))["pc"]["7060"]["windows_fw_enabled"];
    }

    // Turning monitoring on reads the status; the page's button turns the firewall off and on,
    // and the status read after each shows it.
    [Fact]
    public void MonitoringShowsTheStatusAndTheButtonTurnsTheFirewallOffAndOn()
    {
        var page = new FirewallViewModel(null, new EventAggregator());

        page.Btn_FW_Monitoring_Command.Execute(null);
        Assert.True(page.SMFirewallMonitor);
        Assert.Equal("Green", page.Txt_DetectedFw_Color);
        Assert.Equal(Resources.GeneralProperty_Disable, page.Btn_FW_Control_Content);

        page.Btn_FW_Control_Command.Execute(null);
        Assert.True(SpinWait.SpinUntil(() => page.Txt_DetectedFw_Color == "Red", 10000));
        Assert.True(page.FirewallDisabledControl_Visibility);
        Assert.Equal(Resources.GeneralProperty_Enable, page.Btn_FW_Control_Content);
        Assert.False(WindowsFirewallOn());

        page.Btn_FW_Control_Command.Execute(null);
        Assert.True(SpinWait.SpinUntil(() => page.Txt_DetectedFw_Color == "Green", 10000));
        Assert.True(WindowsFirewallOn());
    }

    private void SetFirewalls(string firewalls, bool windowsFirewallOn)
    {
        JObject state = JObject.Parse(File.ReadAllText(m_Sandbox.StateFile));
        state["pc"]["7060"]["firewall"] = JArray.Parse(firewalls);
        state["pc"]["7060"]["windows_fw_enabled"] = windowsFirewallOn;
        File.WriteAllText(m_Sandbox.StateFile, state.ToString());
    }

    // An enabled third-party firewall counts as protection only while the check reports it:
    // once it is gone, the refresh shows the Windows firewall off.
    [Fact]
    public void AThirdPartyFirewallCountsOnlyWhileTheCheckReportsIt()
    {
        SetFirewalls("[ { 'enabled': true } ]", false);
        var page = new FirewallViewModel(null, new EventAggregator());
        page.Btn_FW_Monitoring_Command.Execute(null);
        Assert.Equal("Green", page.Txt_DetectedFw_Color);

        SetFirewalls("[]", false);
        page.Link_RefreshFWStatusCommand.Execute(null);
        Assert.True(SpinWait.SpinUntil(() => page.Txt_DetectedFw_Color == "Red", 10000));
        Assert.True(page.FirewallDisabledControl_Visibility);
    }
}
