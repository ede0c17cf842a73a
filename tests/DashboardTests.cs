/*
 * Runs the Analyze home-page tool over a simulated PC given as tool state in JSON. Each test
 * analyzes, then reads the saved result back with ReadToolResult, which is what the dashboard's
 * cards show. Repairs go through PerformRepair, and a fresh analysis afterwards shows what changed
 * on the PC. The hide test checks the expiry entry that UpdateHomePageResult writes to the
 * settings table. The tool comes from the static SDKModel.Tools, so it is shared across tests, and
 * each test gets a new sandbox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Xunit;

// The dashboard (SM.Dashboard) loads WPF, so these run the home-page tool as OverviewViewModel does
// (RunAnalyze, PerformToolRepair) and check what its card, rating and hide rules read.
[Collection("Engine")]
public class DashboardTests : IDisposable
{
    /// <summary>
    /// The profile name is used both as the key into Tool.Profiles and in the key of the saved
    /// result.
    /// </summary>
    private static readonly string HomePage = ProfileEnum.HomePage.ToString();
    /// <summary>
    /// Newtonsoft accepts JSON in single quotes. In the generated items, the regular C# string
    /// "\\\\" becomes "\\", which JSON reads as one backslash, so the files are C:\cache\f1 to
    /// C:\cache\f25. Each has 300000 bytes.
    /// </summary>
    private readonly EngineSandbox m_Sandbox = new EngineSandbox(@"{
        '30': { 'chrome_running': true },
        '31000': { 'items': [" + string.Join(",", Enumerable.Range(1, 25).Select(i => "{ 'file': 'C:\\\\cache\\\\f" + i + "', 'size': 300000 }")) + @"] },
        '6010': { 'items': [ { 'display_name': 'HKCU\\Software\\Classes\\.abc', 'root': 1, 'key': 'Software\\Classes\\.abc', 'problem': 'Missing file', 'problem_type': 1 } ] },
        '140': { 'health_score': 2, 'memory_load': 71, 'total_memory': 8589934592, 'available_memory': 2491416576, 'items': [ { 'process': 'browser.exe', 'size': 314572800 } ] },
        '190': { 'drives': [ { 'drive': 'C:', 'fragmented_files': 340, 'overdue': -1 } ] },
        '400': { 'optimal_tcp_configuration': false, 'current_tcp': { 'initial_rto': 3000 }, 'optimal_tcp': { 'initial_rto': 2000 } } }");

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    /// <summary>
    /// Looked up on each use from the shared tool table, cast to the home-page model.
    /// </summary>
    private static HomePageToolModel Tool
    {
        get { return (HomePageToolModel)SDKModel.Tools[ToolEnum.Analyze]; }
    }

    /// <summary>
    /// Reading back after PerformAnalysis checks what was stored, not only what the call returned.
    /// </summary>
    private static HomePageToolResult AnalyzeAndRead()
    {
        Tool.PerformAnalysis(HomePage, true, "");
        return (HomePageToolResult)Tool.ReadToolResult(ActionEnum.Analyze, HomePage);
    }

    [Fact]
    public void SavedHomePageAnalysisGivesEachCardItsResult()
    {
        HomePageToolResult result = AnalyzeAndRead();

        // Junk card: count and size of the cleaner's sub-tools, and the browsers that block it.
        var internet = Assert.IsType<InternetCleanerToolModel.InternetCleanerToolResult>(result.Tools[ToolEnum.InternetCleaner]);
        // 25 generated cache files at 300000 bytes each give 7,500,000 bytes.
        Assert.Equal(25, internet.ItemsFound);
        Assert.Equal(25 * 300000, internet.SpaceOccupied);
        Assert.True(internet.IsChromeRunning);
        Assert.False(internet.IsFirefoxRunning);
        // Memory card: the load, with nothing recovered yet.
        var memory = Assert.IsType<MemoryDefragToolResult>(result.Tools[ToolEnum.MemoryDefrag]);
        // 71 comes straight from memory_load in the state for tool '140'.
        Assert.Equal(71, memory.MemoryLoad);
        Assert.True(string.IsNullOrEmpty(memory.RecoveredMemoryFmt));
        Assert.Equal(2, memory.HealthScore);
        // Defrag card: the first drive's overdue mark.
        var defrag = Assert.IsType<DiskDefragToolResult>(result.Tools[ToolEnum.DiskDefrag]);
        // The overdue value of -1 comes through unchanged from the state for tool '190'.
        Assert.Equal(-1, ((DiskDefragItem)defrag.Items[0]).Overdue);
        // The single registry entry in the state for tool '6010'.
        Assert.Equal(1, result.Tools[ToolEnum.RegCleaner].ItemsFound);
    }

    // A card whose tool has no saved result stays empty; the other cards are still read.
    [Fact]
    public void HomePageReadLeavesACardEmptyWhenItsToolHasNoSavedResult()
    {
        Tool.PerformAnalysis(HomePage, true, "");
        ToolModelBase memory = Tool.Profiles[HomePage].Tools.First(t => t.ToolID == ToolEnum.MemoryDefrag);
        // The saved result is stored under the tool id, "_" and the active profile name in the
        // tool's DBTable, so deleting that entry removes only the memory card's result.
        UserDBController.Instance.DeleteValue(memory.DBTable, memory.ToolID + "_" + memory.ActiveProfileName);

        var result = (HomePageToolResult)Tool.ReadToolResult(ActionEnum.Analyze, HomePage);
        Assert.Null(result.Tools[ToolEnum.MemoryDefrag]);
        Assert.Equal(1, result.Tools[ToolEnum.RegCleaner].ItemsFound);
    }

    [Fact]
    public void RepairOfAllDoesWhatEachToolsRepairDoes()
    {
        // The expected load of 67 is (8589934592 − 2491416576 − 314572800) / 8589934592, about
        // 67.3%, once browser.exe's bytes are freed. Before the repair it was 71.
        Tool.PerformRepair(AnalyzeAndRead(), true, "");
        HomePageToolResult after = AnalyzeAndRead();

        // The ended process's memory is free, the drive defragmented, the optimal settings applied.
        Assert.Equal(67, ((MemoryDefragToolResult)after.Tools[ToolEnum.MemoryDefrag]).MemoryLoad);
        Assert.Equal(0, ((DiskDefragItem)after.Tools[ToolEnum.DiskDefrag].Items[0]).FragmentedFiles);
        var netBooster = (NetBoosterToolResult)after.Tools[ToolEnum.NetBoosterToolID];
        Assert.True(netBooster.OptimalTCPConfiguration);
        // The current initial_rto moves from 3000 to the optimal 2000.
        Assert.Equal(2000, netBooster.CurrentTCP.InitialRTO);
    }

    [Fact]
    public void RepairOfSelectedCardsLeavesTheUntickedOnesAndCountsEachRemovalOnItsTool()
    {
        HomePageToolResult analysis = AnalyzeAndRead();
        // Unticking a card leaves that tool out of the repair of all cards.
        analysis.Tools[ToolEnum.MemoryDefrag].IsSelected = false;
        var repair = (HomePageToolResult)Tool.PerformRepair(analysis, true, "");

        HomePageToolResult after = AnalyzeAndRead();
        Assert.Equal(71, ((MemoryDefragToolResult)after.Tools[ToolEnum.MemoryDefrag]).MemoryLoad);
        // browser.exe is still found, because memory was not repaired.
        Assert.Equal(1, after.Tools[ToolEnum.MemoryDefrag].ItemsFound);
        // The removal count is held on the cache sub-tool inside the cleaner's card of the repair
        // result, not on the card itself.
        Assert.Equal(25, repair.Tools[ToolEnum.InternetCleaner].Tools[ToolEnum.InetCacheFilesToolID].ItemsRemoved);
        Assert.Equal(0, after.Tools[ToolEnum.InternetCleaner].ItemsFound);
    }

    [Fact]
    public void RepairHidesEachRepairedCardForItsCreditAndKeepsTheCancelledOne()
    {
        HomePageToolResult analysis = AnalyzeAndRead();
        var repair = (HomePageToolResult)Tool.PerformRepair(analysis, true, "");

        // Taken before the call, so it bounds the expiry from below in the range check.
        DateTime before = Utils.DateTimeNow;
        // The list names the cards to keep, here the registry card. Every other repaired card is
        // hidden and dropped from repair.Tools.
        repair.UpdateHomePageResult(new List<ToolEnum> { ToolEnum.RegCleaner });

        // The card is hidden for the home page's 24 hours of repair credit, under the key the
        // dashboard's UseSavedToolResult reads.
        string hiddenUntil = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.CreditHideToolExpiryDate + "_" + (int)ToolEnum.InternetCleaner);
        // The expiry must fall 24 hours after the call, between the two clock readings.
        Assert.InRange(Utils.ConvertToDate(hiddenUntil), before.AddHours(24), Utils.DateTimeNow.AddHours(24));
        Assert.True(string.IsNullOrEmpty(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.CreditHideToolExpiryDate + "_" + (int)ToolEnum.RegCleaner)));
        Assert.Equal(new[] { ToolEnum.RegCleanerToolID }, repair.Tools.Select(t => t.ToolID).ToArray());
    }
}
