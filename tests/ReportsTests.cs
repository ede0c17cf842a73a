/*
 * Tests the history tab and the PC status tab of the reports over a simulated PC. The history test
 * stores one older update row, runs a real registry repair, and has the tab load its rows through
 * HistorySelectedEvent. The status test calls the startup worker through reflection and reads the
 * counts, the name lists and the visibility flags it sets.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Prism.Events;
using SM.Reports.ViewModels;
using talnenia.Controller.SQLite;
using talnenia.Infrastructure;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Xunit;

// The reports (SM.Reports): the history tab's rows and the PC status counts, on a simulated PC.
[Collection("Engine")]
public class ReportsTests : IDisposable
{
    /// <summary>
    /// bool.ToString gives "True" or "False", so it is lowered to make a JSON literal.
    /// </summary>
    private static string Item(string name, int category, bool running)
    {
        return "{ 'display_name': '" + name + "', 'category': " + category + ", 'enabled': true, 'file_exists': true, 'is_running': " + running.ToString().ToLower() + " }";
    }

    /// <summary>
    /// There are five startup items, one in each category 0 to 4. Three of them are running:
    /// Toolbar, Audio and Print spooler.
    /// </summary>
    private readonly EngineSandbox m_Sandbox = new EngineSandbox(@"{
        '6010': { 'items': [ { 'display_name': 'HKCU\\Software\\Classes\\.abc', 'root': 1, 'key': 'Software\\Classes\\.abc', 'problem': 'Missing file', 'problem_type': 1 } ] },
        '8010': { 'items': [ " + Item("Toolbar", 0, true) + ", " + Item("Updater", 3, false) + ", " + Item("Audio", 1, true) + @" ] },
        '8050': { 'items': [ " + Item("Print spooler", 2, true) + ", " + Item("Sync", 4, false) + " ] } }");

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    [Fact]
    public void HistoryTabListsTheRepairsOfTheStoreNewestFirst()
    {
        // Dated one day back, so the repair made now must list before it.
        UserDBController.Instance.InsertHistory("TUDsDefsToolId", "Tune-up definitions updated", "1", "Update", DateTime.Now.AddDays(-1).Ticks.ToString(), "Update");
        ToolModelBase registry = SDKModel.Tools[ToolEnum.RegCleanerToolID];
        // "ActiveCare" is the value the tab later shows as the row's Type.
        var repair = (ToolResultModelBase)registry.PerformRepair((ToolResultModelBase)registry.PerformAnalysis("recommended", false), true, "ActiveCare");
        var aggregator = new EventAggregator();
        var history = new HistoryViewModel(aggregator);

        // Publishing the selection event is what makes the tab load its rows from the store.
        aggregator.GetEvent<HistorySelectedEvent>().Publish(0);

        Assert.Equal(new[] { repair.ShortName, "Tune-up definitions updated" }, history.History.Select(h => h.Action).ToArray());
        Assert.Equal(new[] { "ActiveCare", "Update" }, history.History.Select(h => h.Type).ToArray());
        Assert.Equal(repair.TimeStamp, history.History[0].Date);
    }

    [Fact]
    public void PCStatusCountsTheStartupProgramsByCategoryAndRunning()
    {
        var status = new PCStatusTabViewModel(null, new EventAggregator());

        // The worker of the startup section; the refresh that starts it resets the page through
        // the WPF dispatcher, which Mono lacks.
        typeof(PCStatusTabViewModel).GetMethod("StartupInfoAnalyze", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(status, null);

        // Each category holds one item, so every count here is 0 or 1.
        Assert.Equal(new[] { 1, 1, 0 }, new[] { status.Txt_StCatDangerousR, status.Txt_StCatSystemR, status.Txt_StCatDangerous });
        Assert.Equal("Updater\n", status.Txt_StCatUnnecessaryList);
        Assert.Equal(1, status.Txt_StCatNecessaryR);
        Assert.Equal("Sync\n", status.Txt_StCatOptionalList);
        // 3 running out of the 5 items across both tools.
        Assert.Equal(3, status.Txt_TotalRunningPrograms);
        Assert.Equal(5, status.Txt_TotalStartupItems);
        // The button shows only for a category that has items.
        Assert.True(status.Btn_Unnecessary_Visible);
        Assert.False(status.Btn_Unknown_Visible);
        Assert.False(status.Grid_AnalysisInProgressVisibility);
    }
}
