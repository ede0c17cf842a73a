using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: int, 0 definitions updated, 1 update failed, 2 show, 3 scan, 4 settings
    /// </summary>
    public class SystemShieldUpdateEvent : CompositePresentationEvent<int>
    {
    }
}
