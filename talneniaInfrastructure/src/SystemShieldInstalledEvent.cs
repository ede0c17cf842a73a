using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: int, 0 when the engine installed, 1 when it failed
    /// </summary>
    public class SystemShieldInstalledEvent : CompositePresentationEvent<int>
    {
    }
}
