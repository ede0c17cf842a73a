using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// payload: string, the path to scan (empty for the default scan)
    /// </summary>
    public class SSWizardScanSelectedEvent : CompositePresentationEvent<string>
    {
    }
}
