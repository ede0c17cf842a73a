using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: int, 0 or the id of the tool whose options to show
    /// </summary>
    public class OptionsSelectedEvent : CompositePresentationEvent<int>
    {
    }
}
