// The System Shield tray's start (SSTray.exe): runs SM.SystemShield's real-time protection while it
// is switched on, until the settings screen sets the tray's event; ends at once when it is switched
// off or does not start (as without the System Shield licence). The tray's notification window is
// not in the tree.
using System.Threading;
using talnenia.Controller;
using talnenia.Controller.SQLite;

namespace SM.SystemShield.Tray
{
    internal static class Program
    {
        private static readonly ActiveProtection s_Protection = new ActiveProtection();

        private static void Main()
        {
            if (!UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSEnableRealTimeProtectionIsChecked))
                return;
            if (!s_Protection.Init(detected => 0))
                return;
            using (var trayEvent = new EventWaitHandle(false, EventResetMode.AutoReset, ProductExpiredBehavior.SSTrayRTPEventName))
                trayEvent.WaitOne();
            s_Protection.Dispose();
        }
    }
}
