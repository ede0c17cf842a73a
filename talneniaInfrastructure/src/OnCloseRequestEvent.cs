namespace talnenia.Infrastructure.Events
{
    /// <summary>
    /// Asks the owner of a panel to close it.
    /// </summary>
    public delegate void OnCloseRequestEvent();
}
