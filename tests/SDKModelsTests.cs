/*
 * Runs the registry cleaner tool model from SDKModel.Tools through analysis, repair, rollback,
 * saved and malformed results against a simulated PC whose state holds three registry keys: two in
 * the first entry and one in the second. It also covers store side effects: the safety-net copy,
 * the startup keep-on table and an event fired with no subscriber. The tool model is one shared
 * instance, so any selection a test changes on it is put back in a finally block.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Xunit;

// The tool runs of the SDK models (talnenia.SDKModels) on a simulated PC: the tools are those of
// the engine's default file, the PC state is written by each test.
[Collection("Engine")]
public class SDKModelsTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so every test starts from this same
    /// three-key state and a fresh store.
    /// </summary>
    private readonly EngineSandbox m_Sandbox = new EngineSandbox(@"{
        '6010': { 'items': [
            { 'display_name': 'HKCU\\Software\\Classes\\.abc', 'root': 1, 'key': 'Software\\Classes\\.abc', 'problem': 'Missing file', 'problem_type': 1 },
            { 'display_name': 'HKCU\\Software\\Classes\\.xyz', 'root': 1, 'key': 'Software\\Classes\\.xyz', 'problem': 'Missing file', 'problem_type': 1 } ] },
        '6050': { 'items': [
            { 'display_name': 'HKLM\\Uninstall\\OldTool', 'root': 2, 'key': 'Uninstall\\OldTool', 'problem': 'Not installed', 'problem_type': 0 } ] } }");

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    /// <summary>
    /// Returns the shared model each time, not a copy, so IsSelected changes made through it
    /// outlive the test that made them.
    /// </summary>
    private static ToolModelBase Registry
    {
        get { return SDKModel.Tools[ToolEnum.RegCleanerToolID]; }
    }

    /// <summary>
    /// Flattens the items of every sub-tool in the result and sorts their key names, so the
    /// assertions do not depend on the order of sub-tools or items; a non-registry item would fail
    /// the cast.
    /// </summary>
    private static string[] Keys(ToolResultModelBase result)
    {
        return result.Tools.SelectMany(t => t.Items).Cast<RegistryCleanerItem>().Select(i => i.KeyName).OrderBy(k => k).ToArray();
    }

    [Fact]
    public void AnalysisListsTheItemsOfTheSelectedSubToolsWithTheirCounts()
    {
        int itemsReported = 0;
        // The handler is attached before either analysis, so it counts the items reported by both
        // runs.
        ToolItemFoundEventHandler onItem = (tool, e) => itemsReported++;
        ToolModelBase uninstaller = Registry.Profiles["recommended"].Tools[ToolEnum.RegCleanerUninstaller];
        Registry.ItemFound += onItem;
        try
        {
            var result = (RegistryCleanerToolResult)Registry.PerformAnalysis("recommended", false);
            Assert.Equal(new[] { "Software\\Classes\\.abc", "Software\\Classes\\.xyz", "Uninstall\\OldTool" }, Keys(result));
            Assert.Equal(3, result.ItemsFound);
            // Per sub-tool counts in the result's order: two file-reference keys, then the one
            // uninstall key, adding up to the 3 found.
            Assert.Equal(new long[] { 2, 1 }, result.Tools.Select(t => t.ItemsFound).ToArray());

            uninstaller.IsSelected = false;
            result = (RegistryCleanerToolResult)Registry.PerformAnalysis("recommended", false);
            Assert.Equal(new[] { ToolEnum.RegCleanerFileRef }, result.Tools.Select(t => t.ToolID).ToArray());
            Assert.Equal(2, result.ItemsFound);
            // 5 is 3 from the first analysis plus 2 from the second, so ItemFound fires once per
            // item on each run, and the deselected sub-tool adds nothing.
            Assert.Equal(5, itemsReported);
        }
        finally
        {
            // Restoring the selection here stops later tests on the shared model from losing the
            // uninstaller's items.
            uninstaller.IsSelected = true;
            Registry.ItemFound -= onItem;
        }
    }

    [Fact]
    public void RepairRemovesOnlyTheSelectedItemsFromTheNextAnalysis()
    {
        var analysis = (RegistryCleanerToolResult)Registry.PerformAnalysis("recommended", false);
        // Items carry their own selection in the analysis result, and the repair reads it from
        // that result.
        analysis.Tools.SelectMany(t => t.Items).Cast<RegistryCleanerItem>().Single(i => i.KeyName == "Software\\Classes\\.xyz").IsSelected = false;
        // The wizard's list shows a sub-tool's items through its results wrapper.
        analysis.Tools[ToolEnum.RegCleanerFileRef].GetToolResultWrapper(ToolEnum.RegCleanerFileRef);

        ToolResultModelBase repair = Registry.PerformRepair(analysis, false);

        Assert.Equal(ActionEnum.Repair, repair.Action);
        // Of the three keys, .xyz is deselected, so 2 are removed and it alone shows up in the
        // next analysis.
        Assert.Equal(2, repair.ItemsRemoved);
        Assert.Equal(new[] { "Software\\Classes\\.xyz" }, Keys(Registry.PerformAnalysis("recommended", false)));
    }

    [Fact]
    public void RollbackPutsTheRepairedItemsBack()
    {
        ToolResultModelBase repair = Registry.PerformRepair(Registry.PerformAnalysis("recommended", false), false);

        // Rollback takes the repair result, which names the three keys it removed.
        Registry.Rollback(repair);

        Assert.Equal(3, Registry.PerformAnalysis("recommended", false).ItemsFound);
    }

    [Fact]
    public void SavedAnalysisIsReadBackAsTheToolsResult()
    {
        // The true argument stores the result, and ReadToolResult finds it under the same action
        // and profile.
        Registry.PerformAnalysis("recommended", true);

        ToolResultModelBase read = Registry.ReadToolResult(ActionEnum.Analyze, "recommended");

        Assert.IsType<RegistryCleanerToolResult>(read);
        Assert.Equal(3, read.ItemsFound);
        Assert.Equal(new[] { "Software\\Classes\\.abc", "Software\\Classes\\.xyz", "Uninstall\\OldTool" }, Keys(read));
    }

    [Fact]
    public void SavedScanKeepsASafetyNetCopyWhenTheOptionsUndoFlagIsOn()
    {
        // The options page stores the flag under the registry cleaner's enum name.
        UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SaveUndo + ToolEnum.RegCleanerToolID.ToString(), true);

        // The safety-net copy is written only because the flag was inserted first; its value is
        // the saved result as JSON.
        Registry.PerformAnalysis("recommended", true);

        var copy = UserDBController.Instance.UserData.RegistrySafetyNet.Single();
        Assert.Equal("1", copy.Name);
        Assert.Equal(3, (int)JObject.Parse(copy.Value)["items_found"]);
    }

    // A startup item moved off keep-on leaves the keep-on table.
    [Fact]
    public void StartupItemLeavesTheKeepOnTableWhenKeepOnIsCleared()
    {
        var item = new StartupFileItem(JObject.Parse("{ 'display_name': 'Toolbar' }"));
        // The item is built from JSON holding only a display name, and that name is what the
        // keep-on table rows are matched on.
        item.ToolResultSelectionHandle = (selected, isSelected) => { };

        item.KeepONRadioButton = true;
        Assert.Contains(UserDBController.Instance.UserData.StartupOptimizerKeepOnTable, e => e.Name == "Toolbar");
        item.KeepONRadioButton = false;
        Assert.DoesNotContain(UserDBController.Instance.UserData.StartupOptimizerKeepOnTable, e => e.Name == "Toolbar");
    }

    [Fact]
    public void WindowsUpdatedEventFiresWithoutASubscriber()
    {
        // Passes as long as firing with no handler attached throws nothing.
        GlobalSDKEvents.FireWindowsUpdatedEvent(ToolEnum.NotATool);
    }

    [Fact]
    public void MalformedResultConvertsToNull()
    {
        // The JSON breaks off after "items_found", and the conversion returns null instead of
        // throwing.
        Assert.Null(Registry.ConvertToToolResult("{\"tool_id\": 60, \"items_found\": "));
    }
}
