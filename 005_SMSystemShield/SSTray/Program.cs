// The System Shield tray's start (SSTray.exe): runs 005's real-time protection and keeps running
// while it is on; ends at once when it does not start (as without the System Shield licence).
// The tray's notification window is not in the tree.
using System.Threading;

namespace SM.SystemShield.Tray
{
    internal static class Program
    {
        private static readonly ActiveProtection s_Protection = new ActiveProtection();

        private static void Main()
        {
            if (s_Protection.Init(detected => 0))
                Thread.Sleep(Timeout.Infinite);
        }
    }
}
