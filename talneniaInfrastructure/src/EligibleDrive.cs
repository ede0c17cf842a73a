namespace talnenia.Infrastructure
{
    /// <summary>
    /// One entry of a wizard's drive combo box (Drive Scrubber, Search and Recover).
    /// </summary>
    public class EligibleDrive
    {
        public string DriveName { get; set; }
    }
}
