using System;
using SM;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using Xunit;

// ActiveCare's decision to run, as the toaster asks it (a view model built with no aggregator),
// from the settings the ActiveCare page and Options store.
[Collection("Engine")]
public class ActiveCareTests : IDisposable
{
    private readonly EngineSandbox m_Sandbox = new EngineSandbox("{}");

    public void Dispose()
    {
        m_Sandbox.Dispose();
    }

    private static void Store(string column, object value)
    {
        UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, column, value.ToString());
    }

    [Fact]
    public void ActiveCareIsSetUpOnceATaskIsOn()
    {
        var activeCare = new ActiveCareViewModel(null);
        Assert.False(activeCare.IsActiveCareSettingEnabled());

        Store(UserDataTableColumns.ACOptimizeStartup, true);

        Assert.True(activeCare.IsActiveCareSettingEnabled());
        Assert.True(activeCare.IsOptimizeStartup);
        Assert.False(activeCare.IsPCCleanupRegistry);
    }

    [Theory]
    [InlineData(0, null, false)]   // frequency off
    [InlineData(3, null, true)]    // every 12 hours, never run
    [InlineData(3, 13.0, true)]    // last run 13 hours ago
    [InlineData(3, 11.0, false)]   // last run 11 hours ago
    public void ARunWaitsForTheChosenFrequency(int frequencyIndex, double? hoursSinceLastRun, bool ready)
    {
        Store(UserDataTableColumns.TimeFrameFrequencyIndex, frequencyIndex);
        if (hoursSinceLastRun.HasValue)
            Store(UserDataTableColumns.ACLastTimeRunTicks, Utils.DateTimeNow.AddHours(-hoursSinceLastRun.Value).Ticks);

        Assert.Equal(ready, new ActiveCareViewModel(null).IsActiveCareReadyToRun());
    }

    [Fact]
    public void NoRunInsideTheDontRunHours()
    {
        int hour = Utils.DateTimeNow.Hour;
        Store(UserDataTableColumns.TimeFrameFrequencyIndex, 1);
        Store(UserDataTableColumns.DontRunBetweenCheckbox, true);
        var activeCare = new ActiveCareViewModel(null);

        // From this hour to the next.
        Store(UserDataTableColumns.DontRunStartIdx, hour);
        Store(UserDataTableColumns.DontRunEndIdx, (hour + 1) % 24);
        Assert.False(activeCare.IsActiveCareReadyToRun());

        // From the next hour round midnight to this one: this hour is outside.
        Store(UserDataTableColumns.DontRunStartIdx, (hour + 1) % 24);
        Store(UserDataTableColumns.DontRunEndIdx, hour);
        Assert.True(activeCare.IsActiveCareReadyToRun());

        Store(UserDataTableColumns.DontRunBetweenCheckbox, false);
        Store(UserDataTableColumns.DontRunStartIdx, hour);
        Store(UserDataTableColumns.DontRunEndIdx, (hour + 1) % 24);
        Assert.True(activeCare.IsActiveCareReadyToRun());
    }
}
