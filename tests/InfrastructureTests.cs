/*
 * Covers the pipe message the updater sends to the running program, and the back-navigation
 * history of SM.AppContext. The sandbox has an empty PC, since neither test uses tool state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using talnenia.Common;
using talnenia.Infrastructure;
using Xunit;

[Collection("Engine")]
public class InfrastructureTests : IDisposable
{
    /// <summary>
    /// With onDefaultPC false, "{}" gives the PC no tool state at all.
    /// </summary>
    private readonly EngineSandbox m_Sandbox = new EngineSandbox("{}");

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    // The updater tells the running program about new definitions through CommonUtil's pipe
    // message; the program's MessagingServer hands it on, and CloseServer ends the server.
    [Fact]
    public void PipeMessageReachesTheMessagingServer()
    {
        var server = new MessagingServer();
        // A unique message, so a stray message on the pipe cannot set the event.
        string sent = "message " + Guid.NewGuid();
        var arrived = new ManualResetEvent(false);
        // StartServer blocks while it serves, so it runs on its own thread.
        var serverThread = new Thread(() => server.StartServer(message =>
        {
            if (message == sent)
            {
                arrived.Set();
            }
        }));
        serverThread.Start();

        CommonUtil.SendPipeMessage(sent);

        // Waits up to 10 seconds for the callback.
        Assert.True(arrived.WaitOne(10000));
        server.CloseServer();
        // The join shows that StartServer returned after CloseServer.
        Assert.True(serverThread.Join(10000));
    }

    // Options opened from a wizard goes back to the wizard, then to the dashboard.
    [Fact]
    public void ShowPreviousViewGoesBackThroughTheScreensShown()
    {
        var shown = new List<string>();
        // Names resolve to themselves, and each display is recorded as "region:view".
        SM.AppContext.InitializeNavigation(name => name, (region, view) => shown.Add(region + ":" + view));
        string callbackView = null;

        // Displaying Overview shows MainUserControl in the workspace, then Overview in the main
        // region, and passes the view name to the callback.
        SM.AppContext.DisplayView("Overview", view => callbackView = view, true);
        SM.AppContext.DisplayFullView("WizardParentControl");
        SM.AppContext.DisplayFullView("SMOptionsControl");
        // The first back step returns to the wizard. The second returns to MainUserControl and
        // Overview.
        SM.AppContext.ShowPreviousView();
        SM.AppContext.ShowPreviousView();

        Assert.Equal("Overview", callbackView);
        Assert.Equal(new[]
        {
            "WorkspaceRegion:MainUserControl", "MainRegion:Overview",
            "WorkspaceRegion:WizardParentControl", "WorkspaceRegion:SMOptionsControl",
            "WorkspaceRegion:WizardParentControl",
            "WorkspaceRegion:MainUserControl", "MainRegion:Overview"
        }, shown);
    }
}
