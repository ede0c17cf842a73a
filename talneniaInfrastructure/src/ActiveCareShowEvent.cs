using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: int; shows the ActiveCare toaster
    /// </summary>
    public class ActiveCareShowEvent : CompositePresentationEvent<int>
    {
    }
}
