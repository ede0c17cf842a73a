using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: bool, true while a run must not be left through the menu
    /// </summary>
    public class MenuLockUnlockEvent : CompositePresentationEvent<bool>
    {
    }
}
