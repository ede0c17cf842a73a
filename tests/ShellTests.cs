using System;
using Microsoft.Practices.Prism.Events;
using talnenia.Infrastructure.Utils;
using Xunit;

// The activation panel as MainUserControlViewModel opens it (a new SerialNumberValidationViewModel,
// then OnActivateNowEvent) and as its Activate button runs it: the key is refused (here already by
// the connectivity check, which finds no Windows Internet API; on Windows by the licence back end)
// and the panel shows an error with the key entry still open. The main program's views and
// OptionsViewModel load WPF and cannot run here.
[Collection("Engine")]
public class ShellTests : IDisposable
{
    private readonly EngineSandbox m_Sandbox = new EngineSandbox("{}");

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    [Fact]
    public void ActivationPanelShowsTheRefusalAndActivatesNothing()
    {
        var panel = new SerialNumberValidationViewModel(new EventAggregator());
        bool closed = false;
        panel.CloseSerialNumberUI += () => closed = true;

        panel.OnActivateNowEvent();
        Assert.True(panel.SerialNumberDisplayState);

        panel.SerialNumber = "ABCD-EFGH-IJKL-MNOP";
        panel.SerialNumberActivationCommand.Execute(null);

        Assert.False(panel.SuccessDisplayState);
        Assert.True(panel.ErrorOneState || panel.ErrorTwoState || panel.ErrorFourState || panel.ErrorSixState);
        Assert.True(panel.SerialNumberDisplayState);
        Assert.True(panel.IsActivationEnabled);
        Assert.False(closed);
    }
}
