using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: bool
    /// </summary>
    public class RepairSelectedEvent : CompositePresentationEvent<bool>
    {
    }
}
