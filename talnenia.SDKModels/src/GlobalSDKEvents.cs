/*
 * Static events broadcast that a tool's windows were updated or that a tool action's pending state
 * changed; subscribers get the tool ID, and firing with no handlers does nothing.
 */
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public static class GlobalSDKEvents
    {
        public static event WindowsUpdatedHandler WindowsUpdatedEvent;

        public static event PendingActionHandler PendingActionEvent;

        public static void FireWindowsUpdatedEvent(ToolEnum toolId)
        {
            WindowsUpdatedEvent?.Invoke(toolId);
        }

        public static void FirePendingActionEvent(ToolEnum toolId, ActionEnum action, bool pending)
        {
            PendingActionEvent?.Invoke(toolId, action, pending);
        }
    }
}
