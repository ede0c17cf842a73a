using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: int, the id (ToolEnum) of the tool whose wizard to open
    /// </summary>
    public class WizardSelectedEvent : CompositePresentationEvent<int>
    {
    }
}
