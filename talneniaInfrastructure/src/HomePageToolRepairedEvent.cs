using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: int, the id (ToolEnum) of the tool that repaired
    /// </summary>
    public class HomePageToolRepairedEvent : CompositePresentationEvent<int>
    {
    }
}
