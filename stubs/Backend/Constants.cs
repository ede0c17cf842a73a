// Stand-in for the back-end SDK's constant classes (talnenia.Controller ControllerTables,
// UserDataTableColumns, ControllerConstants and talnenia.Controller.TUDs.TUDConstants): table
// names, setting keys and the few values the callers show.
using System.IO;

namespace talnenia.Controller
{
    /// <summary>
    /// Names of the tables of the user settings store (UserDBController).
    /// </summary>
    public static partial class ControllerTables
    {
        public const string UserSettingsTable = "UserSettingsTable";
        public const string HomePageTable = "HomePageTable";
        public const string SSExclusionExtensionTable = "SSExclusionExtensionTable";
        public const string InternetExclusionTable = "InternetExclusionTable";
        public const string ExclusionTable = "ExclusionTable";
        public const string WizardToolSelection = "WizardToolSelection";
        public const string StartupOptimizerKeepOnTable = "StartupOptimizerKeepOnTable";
        public const string RegistrySafetyNet = "RegistrySafetyNet";
        public const string JunkFilePatternsTable = "JunkFilePatternsTable";
        public const string ActiveCareInternetTools = "ActiveCareInternetTools";
        public const string ActiveCareWindowsTools = "ActiveCareWindowsTools";
    }

    /// <summary>
    /// Keys of the single settings kept in the tables.
    /// </summary>
    public static partial class UserDataTableColumns
    {
        public const string SSSelectedDrivesList = "SSSelectedDrivesList";
        public const string SSFullScanDateTime = "SSFullScanDateTime";
        public const string DeleteDontPromptAgainChecked = "DeleteDontPromptAgainChecked";
        public const string RestoreDontPromptAgainChecked = "RestoreDontPromptAgainChecked";
        public const string SSShowProgrsssDuringAVUpdatesIsChecked = "SSShowProgrsssDuringAVUpdatesIsChecked";
        public const string TUDsDownloadDate = "TUDsDownloadDate";
        public const string PostUrlRequest = "PostUrlRequest";
        public const string PostUrlResponse = "PostUrlResponse";
        public const string SSEnableRealTimeProtectionIsChecked = "SSEnableRealTimeProtectionIsChecked";
        public const string SSScanOnlyDangerousFilesIsChecked = "SSScanOnlyDangerousFilesIsChecked";
        public const string SSScanAllFilesIsChecked = "SSScanAllFilesIsChecked";
        public const string SSUseArtificialIntelligenceIsChecked = "SSUseArtificialIntelligenceIsChecked";
        public const string SSDetectMacroVariantsIsChecked = "SSDetectMacroVariantsIsChecked";
        public const string SSIgnoreRemoteTemplatesIsChecked = "SSIgnoreRemoteTemplatesIsChecked";
        public const string SSScanPackedExecutablesIsChecked = "SSScanPackedExecutablesIsChecked";
        public const string SSDisplayMessageInfectionFoundIsChecked = "SSDisplayMessageInfectionFoundIsChecked";
        public const string SSStartSSAtStartupIsChecked = "SSStartSSAtStartupIsChecked";
        public const string SSShowStatusIconInTrayIsChecked = "SSShowStatusIconInTrayIsChecked";
        public const string SSAutoDownloadDefs = "SSAutoDownloadDefs";
        public const string SSFirstActionComboBoxIdx = "SSFirstActionComboBoxIdx";
        public const string SSSecondActionComboBoxIdx = "SSSecondActionComboBoxIdx";
        public const string SSThirdActionComboBoxIdx = "SSThirdActionComboBoxIdx";
        public const string SSFourthActionComboBoxIdx = "SSFourthActionComboBoxIdx";
        public const string SSCheckForUpdatesIdx = "SSCheckForUpdatesIdx";
        public const string ShowHintsAndTips = "ShowHintsAndTips";
        public const string SOSnapshot = "SOSnapshot";
        public const string ShowInstallSystemShieldDialog = "ShowInstallSystemShieldDialog";
        public const string DisplaySummaryAfterRepair = "DisplaySummaryAfterRepair";
        public const string InternetJunkCannotCleanOverlayDontPromptAgain = "InternetJunkCannotCleanOverlayDontPromptAgain";
        public const string LastAnalyzeRunTime = "LastAnalyzeRunTime";
        public const string PromptBeforeRepair = "PromptBeforeRepair";
        public const string CreditHideToolExpiryDate = "CreditHideToolExpiryDate";
        public const string HideToolExpiryDate = "HideToolExpiryDate";
        public const string SMFirewallMonitor = "SMFirewallMonitor";
        public const string SaveUndo = "SaveUndo";
        public const string DisplayDesktopMessages = "DisplayDesktopMessages";
        public const string InternetFilesDelete = "InternetFilesDelete";
        public const string InternetFilesIncinerate = "InternetFilesIncinerate";
        public const string AutoExcludeRegistry = "AutoExcludeRegistry";
        public const string ShowProgressACAnalysis = "ShowProgressACAnalysis";
        public const string ShowProgressACRepairs = "ShowProgressACRepairs";
        public const string DontRunBetweenCheckbox = "DontRunBetweenCheckbox";
        public const string DontRunStartIdx = "DontRunStartIdx";
        public const string DontRunEndIdx = "DontRunEndIdx";
        public const string TimeFrameFrequencyIndex = "TimeFrameFrequencyIndex";
        public const string AutoDetectProxyIsChecked = "AutoDetectProxyIsChecked";
        public const string DontUseProxyIsChecked = "DontUseProxyIsChecked";
        public const string UseSpecificProxyIsChecked = "UseSpecificProxyIsChecked";
        public const string ProxyServerTxt = "ProxyServerTxt";
        public const string ProxyPortTxt = "ProxyPortTxt";
        public const string ProxyRequiresAuthenticationChecked = "ProxyRequiresAuthenticationChecked";
        public const string ProxyUserNameTxt = "ProxyUserNameTxt";
        public const string ProxyPasswordTxt = "ProxyPasswordTxt";
        public const string ACLastTimeRunTicks = "ACLastTimeRunTicks";
    }

    /// <summary>
    /// Other setting keys, history tool ids and the command lines of LiveBoost's filter driver.
    /// </summary>
    public static partial class ControllerConstants
    {
        public const string TUDsDefsToolId = "TUDsDefsToolId";
        public const string MACAddress = "MACAddress";
        public const string TUDsUploadDate = "TUDsUploadDate";
        public const string AppUpdateToolId = "AppUpdateToolId";
        public const string SystemShieldToolId = "SystemShieldToolId";
        public const string AVDefsUpdateTime = "AVDefsUpdateTime";
        public const string AVEngineGUID = "AVEngineGUID";
        public const string EmailAddress = "EmailAddress";
        public const string IsEmailActivation = "IsEmailActivation";
        public const string CrossProcessEventName = "CrossProcessEventName";
        public const string Language = "Language";
        public const string PeakPerformance = "PeakPerformance";
        public const string PowerSense = "PowerSense";
        public const string SerialNumber = "SerialNumber";
        public const string RepairCount = "RepairCount";
        public const string SafetyNetPrefix = "SafetyNetPrefix";
        // Processes and arguments that RealTimeStatusViewModel runs to install and start the
        // PDFsFilter driver (the same CMD.EXE "/c net ..." form as the installer helper's).
        public const string RUNDLL32Exe = "rundll32.exe";
        public const string PDFsFilterInf = "setupapi.dll,InstallHinfSection DefaultInstall 132 PDFsFilter.inf";
        public const string CommandExe = "CMD.EXE";
        public const string NetStartPDFsFilter = "/c net start PDFsFilter";
    }
}

namespace talnenia.Controller.TUDs
{
    /// <summary>
    /// Where the tune-up definitions are downloaded to, and their file names.
    /// </summary>
    public static partial class TUDConstants
    {
        public static readonly string TUDsFolderPath = Path.Combine(Controller.DataFolder, "TUDs");
        public const string _TUDINI = "TUDs.ini";
        public const string _TUDCAB = "TUDs.cab";
        public const string _TUDSIZip = "TUDs.zip";
    }
}
