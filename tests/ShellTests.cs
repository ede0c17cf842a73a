using System;
using System.Reflection;
using Microsoft.Practices.Prism.Events;
using talnenia.Infrastructure.Utils;
using Xunit;

// The activation panel as MainUserControlViewModel opens it (a new SerialNumberValidationViewModel,
// then OnActivateNowEvent) and as its Activate button runs it: the key is refused and the panel
// shows an error with the key entry still open. The main program's views and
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
        // Mono has no Windows Internet API: the connectivity check refuses first (code 1, error one).
        Assert.True(panel.ErrorOneState);
        Assert.True(panel.SerialNumberDisplayState);
        Assert.True(panel.IsActivationEnabled);
        Assert.False(closed);

        // Past that check, the licence back end's refusal comes back as code 4, the fourth error screen.
        MethodInfo check = typeof(SerialNumberValidationViewModel).GetMethod("CheckForSerialNumber", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Equal(4, check.Invoke(panel, new object[] { "ABCDEFGHIJKLMNOP", "" }));
    }
}
