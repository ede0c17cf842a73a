using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public static class GlobalSDKEvents
    {
        public static event WindowsUpdatedHandler WindowsUpdatedEvent;

        public static event PendingActionHandler PendingActionEvent;

        public static void FireWindowsUpdatedEvent(ToolEnum toolId)
        {
            // This throws if nothing is subscribed, because the event is never checked for null.
            WindowsUpdatedEvent(toolId);
        }

        public static void FirePendingActionEvent(ToolEnum toolId, ActionEnum action, bool pending)
        {
            PendingActionEvent?.Invoke(toolId, action, pending);
        }
    }
}
