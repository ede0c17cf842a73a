/*
 * Drives the Drive Scrubber wipe wizard through its two confirmation overlays on a simulated PC.
 * The test hands the wizard its tool, its progress handler and its drive list itself. The wipe
 * runs in the background, so the test waits for the history row the tool writes. It then reads the
 * state file to see which files are left.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Practices.Prism.Events;
using Newtonsoft.Json.Linq;
using SM.DriveScrubber.ViewModels;
using talnenia.Controller.SQLite;
using talnenia.Infrastructure;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Xunit;

/// <summary>
/// Drive Scrubber's wipe wizard (SM.DriveScrubber) on a simulated PC whose drives E: and F: hold
/// files. The licence back end keeps the wizard from opening, so the test sets what its opening
/// sets (the tool, its progress handler, the drives).
/// </summary>
[Collection("Engine")]
public class DriveScrubberTests : IDisposable
{
    /// <summary>
    /// Two files on E: and one on F:. Only E: is wiped, so F:'s file must stay.
    /// </summary>
    private readonly EngineSandbox m_Sandbox = new EngineSandbox(@"{ '500': { 'usb_drives': [], 'items': [
        { 'drive': 'E', 'file': 'E:\\tax\\2023.pdf', 'size': 4096 },
        { 'drive': 'E', 'file': 'E:\\photos\\passport.jpg', 'size': 8192 },
        { 'drive': 'F', 'file': 'F:\\backup.zip', 'size': 1024 } ] } }");

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    /// <summary>
    /// Reads the simulated PC's file list back from disk, since the wipe rewrites the state file.
    /// </summary>
    private string[] FilesLeft()
    {
        return JObject.Parse(File.ReadAllText(m_Sandbox.StateFile))["pc"]["500"]["items"].Select(i => (string)i["file"]).ToArray();
    }

    [Fact]
    public void WipeRunsAfterBothConfirmationsAndOverwritesOnlyTheChosenDrive()
    {
        var events = new EventAggregator();
        var wizard = new DriveScrubberWipeWizardViewModel(events);
        // Publishing the selection event alone does not give the wizard a tool, which is why the
        // next lines set it by hand.
        events.GetEvent<DriveScrubberWipeWizardSelectedEvent>().Publish(0);
        Assert.Null(wizard.ToolModel);

        wizard.ToolModel = (DriveScrubberToolModel)SDKModel.Tools[ToolEnum.DriveScrubberToolID];
        // Binds the wizard's non-public handler by name. CreateDelegate throws if no such method
        // exists.
        var progress = (ToolProgressEventHandler)Delegate.CreateDelegate(typeof(ToolProgressEventHandler), wizard, "ToolModel_ActionProgress");
        wizard.ToolModel.ActionProgress += progress;
        wizard.EligibleDriveList = new ObservableCollection<EligibleDrive> { new EligibleDrive { DriveName = "F:\\" }, new EligibleDrive { DriveName = "E:\\" } };
        // Index 1 picks E:\ from the list [F:\, E:\].
        wizard.EligibleDriveListIdx = 1;

        wizard.WipeCommand.Execute(null);
        Assert.True(wizard.FirstWipeConfirmationOverlay);
        wizard.FirstConfirmCommand.Execute(null);
        Assert.True(wizard.FinalWipeConfirmationOverlay);
        // Both overlays have been shown but nothing is wiped yet.
        Assert.Equal(3, FilesLeft().Length);

        wizard.FinalConfirmCommand.Execute(null);
        Assert.True(wizard.InProgressState);
        // A history row for tool "500" appears only when the wipe ends. The wait gives up after 10
        // seconds.
        Assert.True(SpinWait.SpinUntil(() => UserDBController.Instance.SelectHistory().Any(h => h.ToolId == "500"), 10000));
        Assert.Equal(new[] { "F:\\backup.zip" }, FilesLeft());
        // The count of 2 is the two files that were on E:.
        Assert.Equal("2", UserDBController.Instance.SelectHistory().Single(h => h.ToolId == "500").Count);
        Assert.Equal(100, wizard.TotalProgress);
        // The tool is shared through SDKModel.Tools, so the handler is removed to keep later tests
        // from calling into this wizard.
        wizard.ToolModel.ActionProgress -= progress;
    }
}
