using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: int; hides the ActiveCare toaster
    /// </summary>
    public class ActiveCareHideEvent : CompositePresentationEvent<int>
    {
    }
}
