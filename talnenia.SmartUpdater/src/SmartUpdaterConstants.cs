/*
 * Holds the file names, folders, command-line switches and installer command lines that the
 * updater code shares. Every member is a static field rather than a const. The folder paths are
 * therefore computed once, on first use of the class, from the machine-wide CommonApplicationData
 * folder, and the MSI command lines are built from those paths at the same moment.
 */
using System;
using System.IO;

namespace talnenia.SmartUpdater
{
    public static class SmartUpdaterConstants
    {
        #region "Vars"

        /// <summary>
        /// The file that DownloadUpdate fetches from the entitlement's base update URL itself.
        /// </summary>
        public static string talneniaUpdaterFile = "Update.exe";
        /// <summary>
        /// The app that Relocator runs, downloaded from the same URL directory as Update.exe.
        /// </summary>
        public static string talneniaUpdaterAppFile = "SMUpdater.exe";
        public static string AVLogFile = "AVLog.txt";
        public static string InstallUpdateBatchScript = "InstallUpdate.bat";
        public static string ForceInstallUpdateBatchScript = "ForceInstallUpdate.bat";
        public static string InstallUpdateISS = "update.iss";

        /// <summary>
        /// Every folder below is rooted here, so changing this moves them all.
        /// </summary>
        public static string AppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "talnenia");
        public static string SmartUpdaterFolder = Path.Combine(AppDataFolder, "Updater");
        public static string DefsFolder = Path.Combine(AppDataFolder, "Updater", "Defs");
        public static string LogsFolder = Path.Combine(AppDataFolder, "logs");
        /// <summary>
        /// Command-line switches whose text must match exactly what the callers compare against.
        /// </summary>
        public static string SchedulerCheckForUpdate = "-scheduler";
        public static string AppCheckForUpdate = "-appCheckForUpdate";
        public static string ManualCheckForUpdate = "-manualCheckForUpdate";
        public static string AVDefs = "-avdefs";
        public static string InstallAVEngine = "-installAVEngine";
        public static string UnInstallAVEngine = "-unInstallAVEngine";
        public static string TUDs = "-tuds";
        public static string PostUrlRequest = "-postUrlRequest";
        public static string SystemMechanicExecutableName = "SystemMechanic.exe";
        public static string SMAppGuid = @"Global\{62E00C9A-F0A1-4A6E-AF91-A22FC33AA7BB}";
        public static string SmartUpdaterGuid = @"Global\{F64F9C3F-2C14-4693-9CBF-61932B6ABC68}";
        public static string SSDefsIni = "ssdefs.ini";
        public static string AVDefsIni = "AVDefs.ini";
        public static string AVEngineMSI = "avsdk5-2.msi";
        public static string MSIExec = "Msiexec";
        /// <summary>
        /// Static initializers run in textual order, so LogsFolder and DefsFolder must stay
        /// declared above this line or they would be null here. The result reads /l*v, then the
        /// quoted log path, then /i with the quoted MSI path, then /qn /norestart, that is, a
        /// verbose log, a silent install and no reboot.
        /// </summary>
        public static string AVEngineInstallCommandLine = @"/l*v " + "\"" + LogsFolder + "\\" + AVLogFile + "\"" + " /i " + "\"" + DefsFolder + "\\" + AVEngineMSI + "\"" + " /qn /norestart";
        /// <summary>
        /// Uninstalls the same MSI path quietly with /x.
        /// </summary>
        public static string AVEngineUnInstallCommandLine = @"/quiet /x " + DefsFolder + "\\" + AVEngineMSI;
        /// <summary>
        /// Relative names with a forward slash, for example x64/avsdk5-2.msi.
        /// </summary>
        public static string AVEnginex64MSI = "x64/" + AVEngineMSI;
        public static string AVEnginex86MSI = "x86/" + AVEngineMSI;

        public static double UpdateWaitTime = 600000; //600 seconds or 10 mins
        #endregion
    }
}
