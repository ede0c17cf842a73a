using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: string
    /// </summary>
    public class AppCloseEvent : CompositePresentationEvent<string>
    {
    }
}
