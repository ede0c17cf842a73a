/*
 * A Prism aggregator event whose subscribers receive an int payload.
 */
using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    public class ActivateNowSelectedEvent : CompositePresentationEvent<int>
    {
    }
}
