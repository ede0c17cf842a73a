using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: int
    /// </summary>
    public class FirewallReportSelectedEvent : CompositePresentationEvent<int>
    {
    }
}
