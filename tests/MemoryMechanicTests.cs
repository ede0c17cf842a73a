using System;
using talnenia.Common;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Xunit;

/// <summary>
/// Memory Mechanic (SM.Tools) on a simulated PC with 500 MB that an optimization can free. The view
/// model's worker sets the figures on the WPF dispatcher and does not load under Mono: the test
/// makes its two calls (analysis, then the repair, in the first profile of Maximum / Recommended /
/// Express the tool has) and reads the figures the screen shows from their results.
/// </summary>
[Collection("Engine")]
public class MemoryMechanicTests : IDisposable
{
    private readonly EngineSandbox m_Sandbox = new EngineSandbox(@"{ '140': {
        'health_score': 2, 'memory_load': 75, 'total_memory': 8589934592, 'available_memory': 2147483648,
        'items': [ { 'process': 'browser.exe', 'size': 314572800 }, { 'process': 'updater.exe', 'size': 209715200 } ] } }");

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    [Fact]
    public void OptimizeRecoversTheMemoryTheAnalysisFound()
    {
        ToolModelBase tool = SDKModel.Tools[ToolEnum.MemoryMechanicToolID];
        string profile = ProfileEnum.Maximum.ToString();

        var analysis = (MemoryDefragToolResult)tool.PerformAnalysis(profile, false);
        Assert.Equal(2, analysis.HealthScore);
        Assert.Equal(75, analysis.MemoryLoad);
        Assert.Equal("6 GB", analysis.MemoryInUseFmt);
        Assert.Equal("", analysis.RecoveredMemoryFmt);

        var optimized = (MemoryDefragToolResult)tool.PerformAction(ActionEnum.Repair, profile, false);
        Assert.Equal(524288000, optimized.RecoveredMemory);
        Assert.Equal("500 MB", optimized.RecoveredMemoryFmt);
        Assert.Equal(69, optimized.MemoryLoad);
        Assert.Equal("5.51 GB", optimized.MemoryInUseFmt);

        var again = (MemoryDefragToolResult)tool.PerformAnalysis(profile, false);
        Assert.Equal(0, again.ItemsFound);
        Assert.Equal("", again.RecoveredMemoryFmt);
    }
}
