using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: the window that asks for the About panel
    /// </summary>
    public class AboutWindowSelectedEvent : CompositePresentationEvent<object>
    {
    }
}
