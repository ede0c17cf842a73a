using System.Threading;

namespace SM.SystemShield
{
    /// <summary>
    /// What the System Shield tray is told when protection ends, whether switched off here or by
    /// an expired product: a named event that the tray process waits on.
    /// </summary>
    public static class ProductExpiredBehavior
    {
        public const string SSTrayRTPEventName = "SSTrayRTPEvent";

        public static void SetSSTrayRTPEvent()
        {
            using (var trayEvent = new EventWaitHandle(false, EventResetMode.AutoReset, SSTrayRTPEventName))
            {
                trayEvent.Set();
            }
        }
    }
}
