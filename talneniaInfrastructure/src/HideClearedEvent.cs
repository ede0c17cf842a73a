using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: int
    /// </summary>
    public class HideClearedEvent : CompositePresentationEvent<int>
    {
    }
}
