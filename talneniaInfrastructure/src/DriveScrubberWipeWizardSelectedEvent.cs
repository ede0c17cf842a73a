using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// Opens the Drive Scrubber wipe wizard. payload: int
    /// </summary>
    public class DriveScrubberWipeWizardSelectedEvent : CompositePresentationEvent<int>
    {
    }
}
