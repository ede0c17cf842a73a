using System;
using System.Linq;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using SM.LiveBoost;
using Xunit;

/// <summary>
/// LiveBoost's toggles (SM's RealTimeStatusViewModel, which holds WPF fields and does not load
/// under Mono) through the calls it makes. AcceleWrite goes to the engine: EnableAll / DisableAll
/// in the QuickQuad profile, then its status read (Data in the Default profile), where AcceleWrite
/// counts as on when a system drive has it enabled. OptiCore, RAMJet and PowerSense go to the
/// governor library through SM's LBGovernorWrapper; its stand-in keeps their state beside the
/// store.
/// </summary>
[Collection("Engine")]
public class LiveBoostTests : IDisposable
{
    private readonly EngineSandbox m_Sandbox = new EngineSandbox(@"{ '180': {
        'driver_installed': true, 'fragments_prevented_since_reset': 12, 'fragments_prevented_since_install': 340,
        'items': [ { 'drive': 'C:', 'system_drive': true, 'enabled': false }, { 'drive': 'D:', 'system_drive': false, 'enabled': false } ] } }");

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    private static AcceleWriteToolModel Tool
    {
        get { return (AcceleWriteToolModel)SDKModel.Tools[ToolEnum.AcceleWrite]; }
    }

    private static bool IsAcceleWriteOn()
    {
        AcceleWriteToolResult status = Tool.PerformAction(ActionEnum.Data, "Default", false);
        Assert.Equal(340, status.FragmentsPreventedSinceInstall);
        return status.Items.Cast<AcceleWriteItem>().Any(i => i.IsSystemDrive.Value && i.Enabled.Value);
    }

    [Fact]
    public void AcceleWriteToggleShowsInTheNextStatus()
    {
        Assert.False(IsAcceleWriteOn());

        Tool.PerformAction(ActionEnum.EnableAll, "QuickQuad", false);
        Assert.True(IsAcceleWriteOn());

        Tool.PerformAction(ActionEnum.DisableAll, "QuickQuad", false);
        Assert.False(IsAcceleWriteOn());
    }

    /// <summary>
    /// OptiCore's switch as InvokeOptiCore sets it and ApplyEntitlement reads it back.
    /// </summary>
    [Fact]
    public void OptiCoreToggleReadsBackFromTheGovernor()
    {
        Assert.True(LBGovernorWrapper.SetProBalanceEnabled(false));
        Assert.False(LBGovernorWrapper.IsProBalanceEnabled());

        Assert.True(LBGovernorWrapper.SetProBalanceEnabled(true));
        Assert.True(LBGovernorWrapper.IsProBalanceEnabled());
    }
}
