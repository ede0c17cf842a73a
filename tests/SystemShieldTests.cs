/*
 * Builds a scan folder holding a clean text file, a clean file in a sub folder and the EICAR test
 * file beside it, then scans it with AVScanner. Detection events are collected along with the last
 * progress figures. The quarantine is read back across all its storages, and the tests check what
 * the stored first action, exclusions, quarantine screen, history screen and tray program do with
 * those results. Each scan needs Init before ScanDirectory, and detection handlers must be
 * attached before the scan starts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Prism.Events;
using SM.SystemShield;
using SM.SystemShield.ViewModels;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using vsecqrt;
using Xunit;
using Resources = talnenia.Resources.Resources.Resources;

/// <summary>
/// System Shield's on-demand scan through AVScanner on the antivirus engine stand-in, the quarantine
/// it fills, and the history screen's rows. The settings store and the quarantine live in a
/// sandbox folder.
/// </summary>
[Collection("Engine")]
public class SystemShieldTests : IDisposable
{
    // Built from two parts so that no file of the repository holds the test string whole.
    static readonly string Eicar = @"X5O!P%@AP[4\PZX54(P^)7CC)7}$" + "EICAR-STANDARD-ANTIVIRUS-TEST-FILE!$H+H*";

    /// <summary>
    /// Field initializers run before the constructor body, so the sandbox folder already exists
    /// when the constructor writes into it; xUnit gives each test its own instance.
    /// </summary>
    readonly EngineSandbox m_Sandbox = new EngineSandbox("{}");
    readonly string m_ScanFolder;
    readonly string m_Infected;

    public SystemShieldTests()
    {
        m_ScanFolder = Path.Combine(m_Sandbox.Folder, "scan");
        Directory.CreateDirectory(Path.Combine(m_ScanFolder, "sub"));
        File.WriteAllText(Path.Combine(m_ScanFolder, "notes.txt"), "nothing to see");
        File.WriteAllText(Path.Combine(m_ScanFolder, "sub", "tool.exe"), "MZ clean");
        m_Infected = Path.Combine(m_ScanFolder, "sub", "test.com");
        File.WriteAllText(m_Infected, Eicar);
    }

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    /// <summary>
    /// The counts hold the values from the last progress callback as scanned, detected and
    /// neutralized; for the default folder that is 3, 1, 1.
    /// </summary>
    List<SSModel> Scan(out int[] counts)
    {
        var detections = new List<SSModel>();
        // The callback overwrites this array on each call, so only its final values are kept.
        var last = new int[3];
        using (var scanner = new AVScanner())
        {
            Assert.True(scanner.Init((name, scanned, detected, neutralized) =>
            {
                last[0] = scanned; last[1] = detected; last[2] = neutralized;
                return 0;
            }));
            // Attached before ScanDirectory, so every detection raised during the scan lands in
            // the list.
            scanner.AVDetectionEvent += detections.Add;
            scanner.ScanDirectory(m_ScanFolder);
        }
        // The scanner has been disposed by now; the callback's array is handed out as it stood
        // after the scan.
        counts = last;
        return detections;
    }

    static List<CVSEQuarantineItem> Quarantine()
    {
        var manager = new CVSEQuarantineManager();
        // A new manager on each call reads the quarantine's current contents, and the items of all
        // storages are flattened into one list.
        return manager.Cast<CVSEQuarantineStorage>().SelectMany(s => s.Cast<CVSEQuarantineItem>()).ToList();
    }

    // The tray program, built beside the tests as beside the main program, run under mono with the
    // sandbox's store and registry: protection is switched on, but the licence refuses System
    // Shield, so it ends at once.
    [Fact]
    public void TrayEndsAtOnceWithoutTheLicence()
    {
        // Protection is switched on in the store before the process starts, so the tray does not
        // end just because it is off.
        UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSEnableRealTimeProtectionIsChecked, true.ToString(), true);
        string tray = Path.Combine(Path.GetDirectoryName(typeof(ActiveProtection).Assembly.Location), TaskSchedulerConstants.SSActionExecutableName);
        // Setting EnvironmentVariables requires UseShellExecute to be false.
        var start = new ProcessStartInfo("mono", "\"" + tray + "\"") { UseShellExecute = false };
        // The child process is pointed at the sandbox's store, registry and home folder, not at
        // those of the user running the tests.
        start.EnvironmentVariables["TALNENIA_USERDB"] = Path.Combine(m_Sandbox.Folder, "UserDB.json");
        start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(m_Sandbox.Folder, "registry");
        start.EnvironmentVariables["HOME"] = m_Sandbox.Folder;
        using (Process process = Process.Start(start))
        {
            // After 30 seconds a hung tray is killed so it does not outlive the test; only then
            // does the test fail.
            bool ended = process.WaitForExit(30000);
            if (!ended)
                process.Kill();
            Assert.True(ended);
            Assert.Equal(0, process.ExitCode);
        }
    }

    [Fact]
    public void FolderScanQuarantinesTheEicarFile()
    {
        int[] counts;
        var detection = Assert.Single(Scan(out counts));

        // Three files scanned, one detected and one neutralized: only test.com is infected, and
        // the default first action deals with it.
        Assert.Equal(new[] { 3, 1, 1 }, counts);
        Assert.Equal(m_Infected, detection.FileName);
        Assert.Equal("Virus", detection.DetectionType);
        Assert.Equal(Resources.SS_Action_Quarantined, detection.ActionTaken);
        Assert.False(File.Exists(m_Infected));
        // The quarantine item is named by the file's original path, which is what the screen's
        // rows are keyed by below.
        Assert.Equal(m_Infected, Assert.Single(Quarantine()).Name);
    }

    [Fact]
    public void QuarantineScreenRestoresOrDeletesTheQuarantinedFileOfARow()
    {
        string second = Path.Combine(m_ScanFolder, "second.com");
        File.WriteAllText(second, Eicar);
        int[] counts;
        // A second EICAR file directly in the scan folder gives two detections and two quarantine
        // items.
        Assert.Equal(2, Scan(out counts).Count);

        // The rows as the screen's listing builds them; the listing hands them over through the
        // WPF dispatcher (which Mono lacks), so the screen's action on one row is called directly.
        var rows = Quarantine().ToDictionary(i => i.Name, i => new SSQuarantineModel { Name = i.Name, Reason = i.Reason, Owner = i.Owner, Date = i.Date, SizeH = i.SizeH, SizeL = i.SizeL });
        var screen = new SSQuarantineViewModel(new EventAggregator());
        MethodInfo action = typeof(SSQuarantineViewModel).GetMethod("QuarantineItem", BindingFlags.NonPublic | BindingFlags.Instance);
        Type actions = typeof(SSQuarantineViewModel).GetNestedType("QuarantineActions", BindingFlags.NonPublic);
        // Calls the screen's private action on one row, with the nested enum value parsed from its
        // name; the bool is whether the action succeeded.
        Func<string, string, bool> take = (file, name) => (bool)action.Invoke(screen, new[] { rows[file], Enum.Parse(actions, name) });

        Assert.True(take(m_Infected, "Restore"));
        // Restore writes the original contents back at the original path.
        Assert.Equal(Eicar, File.ReadAllText(m_Infected));
        Assert.True(take(second, "Delete"));
        Assert.False(File.Exists(second));
        // After one restore and one delete the quarantine is empty.
        Assert.Empty(Quarantine());
        // A row whose item has left the quarantine finds nothing to act on.
        Assert.False(take(second, "Delete"));
    }

    [Fact]
    public void TheStoredFirstActionAndExclusionsRuleTheScan()
    {
        // Index 2 of the infection-action combo is Delete.
        UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSFirstActionComboBoxIdx, "2", true);
        int[] counts;
        var detection = Assert.Single(Scan(out counts));
        Assert.Equal(Resources.SS_Action_Deleted, detection.ActionTaken);
        Assert.False(File.Exists(m_Infected));
        Assert.Empty(Quarantine());

        // The file is written again, and the sub folder holding it is excluded and saved before
        // the next scan.
        File.WriteAllText(m_Infected, Eicar);
        UserDBController.Instance.UserData.SSExclusionFolderPath = new[] { Path.Combine(m_ScanFolder, "sub") };
        UserDBController.Instance.SaveUserData();
        Assert.Empty(Scan(out counts));
        // Only notes.txt is scanned: the excluded sub folder is skipped whole, clean tool.exe
        // included, and the infected file stays in place.
        Assert.Equal(1, counts[0]);
        Assert.True(File.Exists(m_Infected));
    }

    [Fact]
    public void HistoryListsSystemShieldRowsNewestFirstAndFiltersByType()
    {
        var store = UserDBController.Instance;
        // Two System Shield rows, from January and February, plus a row of another tool id that
        // the screen must leave out; dates are stored as tick strings.
        store.InsertHistory(ControllerConstants.SystemShieldToolId, Resources.SS_Action_Blocked, "1", Resources.SS_RealTimeProtection, new DateTime(2024, 1, 1).Ticks.ToString(), "");
        store.InsertHistory(ControllerConstants.SystemShieldToolId, Resources.SS_Action_Restored, "2", Resources.SS_Action_ProcessQuarantine, new DateTime(2024, 2, 1).Ticks.ToString(), "");
        store.InsertHistory("7", "Registry Cleaner", "5", "Repair", new DateTime(2024, 3, 1).Ticks.ToString(), "");

        var history = new SSHistoryViewModel();
        // The February row comes before the January one, and the other tool's row does not appear.
        Assert.Equal(new[] { Resources.SS_Action_ProcessQuarantine, Resources.SS_RealTimeProtection }, history.HistoryItems.Select(i => i.Name));
        // The action text gets the third argument of its row in brackets.
        Assert.Equal(Resources.SS_Action_Restored + " (2)", history.HistoryItems[0].Action);

        history.FilterIndex = 1;
        // With FilterIndex 1 only the real-time protection row is left.
        Assert.Equal(Resources.SS_RealTimeProtection, Assert.Single(history.HistoryItems).Name);
        // False because the filtered list still holds a row.
        Assert.False(history.NoInfectionsFound);
    }
}
