using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: int, the id (ToolEnum) of the tool to analyze again
    /// </summary>
    public class ReanalyzeSelectedToolEvent : CompositePresentationEvent<int>
    {
    }
}
