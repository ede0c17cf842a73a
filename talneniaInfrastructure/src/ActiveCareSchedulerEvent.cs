using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: int; starts a scheduled ActiveCare run
    /// </summary>
    public class ActiveCareSchedulerEvent : CompositePresentationEvent<int>
    {
    }
}
