using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Practices.Prism.Events;
using Newtonsoft.Json.Linq;
using SM.Tools;
using SM.Tools.Wizards.ViewModels;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Infrastructure;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Xunit;

// The Toolbox and its tool wizards (SM.Tools) on a simulated PC written by each test. The view
// models that post to the WPF dispatcher (cleaner wizard results, Memory Mechanic, Program
// Accelerator, the Net Tuner's display) cannot run under Mono: those jobs are run through the
// models they call.
[Collection("Engine")]
public class ToolsTests : IDisposable
{
    private readonly EngineSandbox m_Sandbox = new EngineSandbox(@"{
        '290': { 'smartscreen_status': 'Prompt', 'telemetry_enabled': true, 'wifisense_enabled': false, 'wudo_enabled': false },
        '190': { 'drives': [
            { 'drive': 'C:', 'file_fragmentation': 12, 'fragmented_files': 340, 'defragmented_files': 300, 'defragmented_files_size': 1000 },
            { 'drive': 'D:', 'file_fragmentation': 3, 'fragmented_files': 20, 'defragmented_files': 15, 'defragmented_files_size': 500 },
            { 'drive': 'E:', 'file_fragmentation': 40, 'fragmented_files': 90, 'defragmented_files': 60 } ] } }", true);
    private readonly EventAggregator m_Events = new EventAggregator();

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    private static void WaitFor(Func<bool> condition)
    {
        Assert.True(SpinWait.SpinUntil(condition, 10000));
    }

    // The event aggregator holds its subscribers weakly, so they are methods of the test.
    private readonly List<int> m_Repaired = new List<int>();
    private int? m_ProgramAcceleratorAction;

    private void OnRepaired(int toolId)
    {
        lock (m_Repaired)
            m_Repaired.Add(toolId);
    }

    private bool WasRepaired(ToolEnum toolId)
    {
        lock (m_Repaired)
            return m_Repaired.Contains((int)toolId);
    }

    private void OnProgramAcceleratorSelected(int actionId)
    {
        m_ProgramAcceleratorAction = actionId;
    }

    // The Toolbox buttons open the cleaner wizard on their tool, and the other tools through the
    // event their view model waits for.
    [Fact]
    public void ToolboxButtonsOpenTheirTools()
    {
        var wizard = new WizardParentViewModel(m_Events, null);
        var toolbox = new ToolsViewModel(m_Events, wizard, new AdvancedUninstallerViewModel(m_Events), new WindowsDialogs());
        m_Events.GetEvent<ProgramAcceleratorSelectedEvent>().Subscribe(OnProgramAcceleratorSelected);

        toolbox.RegistryCleanupCommand.Execute(null);
        Assert.Equal(ToolEnum.RegCleanerToolID, wizard.ToolId);
        Assert.True(wizard.IsAnalyzeState);
        Assert.Equal("Registry Tuner", wizard.TxtHeaderToolName);

        toolbox.DiskDefragCommand.Execute(null);
        Assert.Equal(0, m_ProgramAcceleratorAction);
        toolbox.ProgramAcceleratorCommand.Execute(null);
        Assert.Equal(1, m_ProgramAcceleratorAction);
    }

    // The dashboard cards' "Open tool" opens the cleaner wizard on the card's tool, and the
    // NetBooster card NetBooster's own wizard.
    [Fact]
    public void DashboardOpenToolOpensTheWizardOfTheCard()
    {
        var wizard = new WizardParentViewModel(m_Events, null);
        var optimize = new OptimizeProbe(m_Events);

        m_Events.GetEvent<WizardSelectedEvent>().Publish((int)ToolEnum.SecurityOptimizer);
        Assert.Equal(ToolEnum.SecurityOptimizerToolID, wizard.ToolId);
        Assert.True(wizard.IsAnalyzeState);
        Assert.False(optimize.InitialState);

        m_Events.GetEvent<WizardSelectedEvent>().Publish((int)ToolEnum.NetValueBost);
        Assert.True(optimize.InitialState);
        Assert.Equal(ToolEnum.SecurityOptimizerToolID, wizard.ToolId);
    }

    // Opening the cleaner wizard puts back the parts the user left out last time (that an analysis
    // covers only the selected parts is SDKModelsTests' rule).
    [Fact]
    public void CleanerWizardPutsBackThePartsSavedAsSelected()
    {
        UserDBController.Instance.InsertValue(ControllerTables.WizardToolSelection, ((int)ToolEnum.WinCleanerRecycleBinToolID).ToString(), false);
        var wizard = new WizardParentViewModel(m_Events, null);
        ToolModelBase recycleBin = SDKModel.Tools[ToolEnum.WindowsCleanerToolID].Profiles["AllSelected"].Tools[ToolEnum.WinCleanerRecycleBinToolID];
        try
        {
            wizard.Init(ToolEnum.WindowsCleanerToolID);
            Assert.False(recycleBin.IsSelected);
            Assert.True(wizard.IsAnalyzeEnabled);
        }
        finally
        {
            recycleBin.IsSelected = true;
        }
    }

    [Fact]
    public void AdvancedUninstallerListsSortsAndUninstallsTheSelectedProgram()
    {
        var uninstaller = new AdvancedUninstallerViewModel(m_Events);
        uninstaller.PerformToolAction(false);
        Assert.Equal(2, uninstaller.InventoryItems.Count);

        uninstaller.SortDescendingCommand.Execute("Name");
        Assert.Equal(new[] { "Old Toolbar", "Example Photo Viewer" }, uninstaller.InventoryItems.Select(i => i.DisplayName).ToArray());

        uninstaller.SelectedItem = uninstaller.InventoryItems[0];
        uninstaller.UninstallCommand.Execute(null);
        WaitFor(() => !uninstaller.IsProgressState && uninstaller.InventoryItems != null && uninstaller.InventoryItems.Count == 1);
        Assert.Equal("Example Photo Viewer", uninstaller.InventoryItems[0].DisplayName);
        Assert.Single(JObject.Parse(File.ReadAllText(m_Sandbox.StateFile))["pc"]["250"]["items"]);
    }

    // A drive counts toward the defrag totals only with all three figures (E: lacks its size).
    [Fact]
    public void DefragTotalsCountOnlyTheDrivesWithAllTheirFigures()
    {
        var defrag = (DiskDefragToolModel)SDKModel.Tools[ToolEnum.DiskDefragToolID];
        var result = defrag.PerformDefragAction(ActionEnum.Analyze, new List<string> { "C:", "D:", "E:" }, "DiskDefragment", false);
        Assert.Equal(3, result.Items.Count);
        Assert.Equal(360, result.FragmentedFiles);
        Assert.Equal(315, result.DeFragmentedFiles);
        Assert.Equal(1500, result.DeFragmentedFilesSize);
    }

    // The view models keep the tool's last result in resultModel, set when a run has returned.
    private class OptimizeProbe : NetBoosterOptimizeViewModel
    {
        public OptimizeProbe(IEventAggregator events) : base(null, events) { }
        public object Result { get { return resultModel; } }
    }

    private class RestoreProbe : NetBoosterRestoreViewModel
    {
        public RestoreProbe(IEventAggregator events) : base(null, events) { }
        public object Result { get { return resultModel; } }
    }

    [Fact]
    public void NetBoosterOptimizeShowsItsResultAndTellsTheDashboard()
    {
        m_Events.GetEvent<HomePageToolRepairedEvent>().Subscribe(OnRepaired);
        var optimize = new OptimizeProbe(m_Events);
        m_Events.GetEvent<NetBoosterOptimizeSelectedEvent>().Publish(0);
        Assert.True(optimize.InitialState);

        optimize.OptimizeButtonCommand.Execute(null);
        Assert.True(optimize.NetBoosterConfirm);
        optimize.OptimizeOKButtonCommand.Execute(null);
        WaitFor(() => optimize.Result != null);
        Assert.True(optimize.OptimizeResultsState);
        Assert.False(optimize.NetBoosterConfirm);
        Assert.True(WasRepaired(ToolEnum.NetBoosterToolID));
        NetBoosterToolResult read = NetTunerRead();
        Assert.Equal(2000, read.CurrentTCP.InitialRTO);
        Assert.Equal(3000, read.OriginalTCP.InitialRTO);
    }

    [Fact]
    public void NetBoosterRestoreToWindowsDefaultShowsItsResult()
    {
        var restore = new RestoreProbe(m_Events);
        m_Events.GetEvent<NetBoosterRestoreSelectedEvent>().Publish(0);
        Assert.True(restore.RadioRestoreOriginal);

        restore.RadioRestoreOriginal = false;
        restore.RestoreButtonCommand.Execute(null);
        restore.OptimizeOKButtonCommand.Execute(null);
        WaitFor(() => restore.Result != null);
        Assert.True(restore.RestoreResultsWindowsState);
        Assert.False(restore.RestoreResultsState);
        Assert.Equal(3, NetTunerRead().CurrentTCP.RCV_WIN_AUTO_TUN);
    }

    // The settings as the Net Tuner reads them.
    private static NetBoosterToolResult NetTunerRead()
    {
        return ((NetBoosterToolModel)SDKModel.Tools[ToolEnum.NetBoosterToolID]).PerformAction(ActionEnum.Analyze, "Optimal", false);
    }

    private class NetTunerProbe : NetTunerViewModel
    {
        public NetTunerProbe(IEventAggregator events) : base(null, events) { }
        public dynamic Settings { get { return tcpSettings; } }
        public string Mode { get { return m_OptMode.ToString(); } }
    }

    // Apply sends the typed numbers as text and every other setting as its code; after the write
    // the settings are read once more, and the reads stop there.
    [Fact]
    public void NetTunerApplySendsSettingCodesThenReadsTheSettingsOnce()
    {
        var tuner = new NetTunerProbe(m_Events);
        int ends = 0;
        ToolActionEventHandler onEnd = (tool, e) => Interlocked.Increment(ref ends);
        ToolModelBase netBooster = SDKModel.Tools[ToolEnum.NetBoosterToolID];
        netBooster.ActionEnd += onEnd;
        try
        {
            m_Events.GetEvent<NetTunerSelectedEvent>().Publish(0);
            WaitFor(() => ends == 1);

            tuner.TCP_MTU_Value = "1400";
            tuner.TCP_ECN_CAPABILITY_idx = 2;
            tuner.TCP_RCV_WIN_AUTO_TUN_idx = 3;
            tuner.ApplyButtonCommand.Execute(null);
            Assert.Equal("WriteCurrentSettings", tuner.Mode);
            Assert.True(tuner.NetBoosterConfirm);
            Assert.Equal("1400", (string)tuner.Settings.TCP_MTU_Value);
            Assert.Equal(2, (int)tuner.Settings.TCP_ECN_CAPABILITY);
            Assert.Equal(3, (int)tuner.Settings.TCP_RCV_WIN_AUTO_TUN);

            tuner.OptimizeOKButtonCommand.Execute(null);
            WaitFor(() => ends >= 3 && netBooster.ReadToolResult(ActionEnum.Repair, "Expert") != null);
            Thread.Sleep(300);
            Assert.Equal(3, ends);
            Assert.Equal("ReadCurrentSettings", tuner.Mode);
        }
        finally
        {
            netBooster.ActionEnd -= onEnd;
        }
    }

    // On = index 0, off = 1; SmartScreen "Prompt" = 1. The tool counts as repaired once
    // telemetry, Wi-Fi Sense and peer delivery are all off.
    [Fact]
    public void PrivacyShieldShowsTheSettingsAndReportsRepairedWhenAllAreOff()
    {
        m_Events.GetEvent<HomePageToolRepairedEvent>().Subscribe(OnRepaired);
        var shield = new PrivacyShieldViewModel(null, m_Events);
        shield.ToolModel = (PrivacyShieldToolModel)SDKModel.Tools[ToolEnum.PrivacyShieldToolID];
        shield.PerformToolAction();
        Assert.Equal(0, shield.TelemetryIdx);
        Assert.Equal(1, shield.WifiSenseIdx);
        Assert.Equal(1, shield.WUDOIdx);
        Assert.Equal(1, shield.SmartScreenIdx);

        shield.TelemetryIdx = 1;
        WaitFor(() => WasRepaired(ToolEnum.PrivacyShieldToolID));
        Assert.NotNull(shield.ToolModel.ReadToolResult(ActionEnum.Apply, "Normal"));
    }

    // Program Accelerator asks for the drives that the storage information lists (C:\ on the
    // shipped PC) by their letter: the analysis covers only those, a repair defragments them.
    [Fact]
    public void ProgramAcceleratorAnalysesTheShippedDrivesAndDefragmentsThem()
    {
        var storage = ((StorageInfoToolModel)SDKModel.Tools[ToolEnum.StorageInfoToolID]).PerformAction(ActionEnum.Analyze, "recommended", false);
        List<string> drives = storage.LDrives.Select(d => d.Drive.Remove(2)).ToList();
        var defrag = (DiskDefragToolModel)SDKModel.Tools[ToolEnum.DiskDefragToolID];
        Assert.Equal(new[] { "C:" }, defrag.PerformDefragAction(ActionEnum.Analyze, drives, "DiskDefragment", false).Items.Cast<DiskDefragItem>().Select(d => d.Drive));

        var repaired = (DiskDefragItem)Assert.Single(defrag.PerformDefragAction(ActionEnum.Repair, drives, "DiskDefragment", false).Items);
        Assert.Equal(340, repaired.DeFragmentedFilesAndFolders);
        Assert.Equal(0, repaired.FileFragmentation);
    }

    // PC Cleanup lists the Internet items under Internet Cleanup, each counting one, so the
    // wizard's filter keeps them for the clean.
    [Fact]
    public void PCCleanupCountsEachInternetItem()
    {
        ToolResultModelBase internet = SDKModel.Tools[ToolEnum.PCCleanerToolID].PerformAnalysis("AllSelected", false).Tools[ToolEnum.InternetCleanerToolID];
        Assert.Equal(new[] { "1", "1", "1" }, internet.Items.Select(i => i.ItemsCount));
    }

    // An Internet item excluded as the wizard's Exclude does is left out of the next analysis.
    [Fact]
    public void InternetCleanupLeavesOutTheExcludedItem()
    {
        ToolModelBase cleaner = SDKModel.Tools[ToolEnum.InternetCleanerToolID];
        UserDBController.Instance.InsertValue(ControllerTables.InternetExclusionTable, "1", "Browser cookies", true);
        Assert.Equal(new[] { "Browser cache: data_1", "Browser cache: data_2" }, cleaner.PerformAnalysis("AllSelected", false).Items.Select(i => i.DisplayName));
    }

    // An Internet item the user excludes leaves the tab's list, which the clean sends with the
    // parts' lists; the wizard's clean (run here through its tool) then leaves that item.
    [Fact]
    public void ExcludedInternetItemIsLeftByTheClean()
    {
        var wizard = new WizardParentViewModel(m_Events, null);
        ToolModelBase cleaner = SDKModel.Tools[ToolEnum.InternetCleanerToolID];
        ToolResultModelBase tab = cleaner.PerformAnalysis("RecommendedSelected", false);
        Assert.Equal(3, tab.Items.Count);
        typeof(WizardParentViewModel).GetMethod("DeleteToolItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, new object[] { tab, tab.Items[0] });

        cleaner.PerformRepair(tab, false);

        Assert.Equal(1, cleaner.PerformAnalysis("RecommendedSelected", false).ItemsFound);
    }

    // By size in bytes, 512 KB < 9 MB < 10 MB (by their texts "10 MB" came first).
    [Fact]
    public void AdvancedUninstallerSortsBySizeInBytes()
    {
        JObject state = JObject.Parse(File.ReadAllText(m_Sandbox.StateFile));
        state["pc"]["250"]["items"] = JArray.Parse("[{ 'display_name': 'Ten', 'size': 10485760 }, { 'display_name': 'Half', 'size': 524288 }, { 'display_name': 'Nine', 'size': 9437184 }]");
        File.WriteAllText(m_Sandbox.StateFile, state.ToString());
        var uninstaller = new AdvancedUninstallerViewModel(m_Events);
        uninstaller.PerformToolAction(false);

        uninstaller.SortAscendingCommand.Execute("Size");

        Assert.Equal(new[] { "Half", "Nine", "Ten" }, uninstaller.InventoryItems.Select(i => i.DisplayName).ToArray());
    }
}
