namespace talnenia.Infrastructure
{
    /// <summary>
    /// Names of the regions: the shell holds ClassicRegion, ClassicUIView holds WorkspaceRegion,
    /// MainUserControl holds MenuRegion and MainRegion.
    /// </summary>
    public static class RegionNames
    {
        public const string ClassicRegion = "ClassicRegion";
        public const string WorkspaceRegion = "WorkspaceRegion";
        public const string MenuRegion = "MenuRegion";
        public const string MainRegion = "MainRegion";
        public const string MenuToolRegion = "MenuToolRegion";
        public const string Reports_HistoryRegion = "Reports_HistoryRegion";
    }
}
