namespace talnenia.Common
{
    /// <summary>
    /// Values start at 1, so a default(LicenseState) of 0 matches none of the named states.
    /// </summary>
    public enum LicenseState
    {
        /// <summary>
        /// Represents a valid license.
        /// </summary>
        Active = 1,
        /// <summary>
        /// Represents an expired license.
        /// </summary>
        Expired = 2,
        /// <summary>
        /// Represents no license key.
        /// </summary>
        NoKey = 3,
        /// <summary>
        /// Represents the free scan-only product.
        /// </summary>
        Scan = 4,
    };

    /// <summary>
    /// The numeric values may be stored or passed elsewhere, so existing members must not be
    /// renumbered.
    /// </summary>
    public enum ProfileEnum { unknown = 0, recommended = 1, recommended_tcp = 2, original_tcp = 3, default_tcp = 4, recommended_dns = 5,
                                premium_account = 6, all_drives = 7, system_drive = 8, deep = 9, wizard = 10, datadefrag = 11, diskdefrag = 12,
        activecare = 13,
        // The callers use the member names as profile names (ToString), so every member keeps a
        // value of its own.
        advanced, other, AUTOMATIC, OPTIMIZER, REALTIME, HomePage, FirstTimeOnly, Start, Repair, Recommended,
        RecommendedSelected, AllSelected, NoneSelected, Standard, Normal, Expert, Express, Maximum, Optimal,
        Current, Default, Quick, Aggressive, DiskDefragment, ProgramAccelerator, QuickQuad, PCTuneup, Companion };

    public enum InstallType
    {
        /// <summary>
        /// InstallWithUI follows on as 2.
        /// </summary>
        InstallSilently = 1,
        InstallWithUI,
    };

    public enum SortDirection
    {
        Ascending,
        Descending,
        ASC = Ascending,
        DESC = Descending,
    };

    /// <summary>
    /// This enum is based off the Tools Manager Services Constants 
    /// We will use the tools info file in the regkey and determine the tool id in the TOOLS_MANAGER service.
    /// But we need to check for the new tools uninstall/missing that can be displayed under
    /// the AntiVirus tab.
    /// </summary>
    public enum ToolEnumExtension
    {
        /// <summary>
        /// These IDs continue the numbering of the tools manager service, so they must not clash
        /// with the tool IDs it already uses.
        /// </summary>
        AVMissingToolId     = 541,
        AVDefsToolId        = 542,
        AVUninstallToolId   = 543
    }
}
