/*
 * Holds the fixed file names and a command-line switch used by the updater. The fields are static
 * but not readonly, so any code can reassign them at runtime.
 */
namespace talnenia.Common
{
    /// <summary>
    /// Constants used by Smart Updater
    /// </summary>
    public static class SmartUpdaterConstants
    {
        public static string talneniaUpdaterFile = "Update.exe";
        public static string SmartUpdaterLogFile = "SMXSmartUpdaterLog.txt";
        public static string FileCommunicator = "FileCommunicator.talnenia";
        public static string ProductsListXML = "ProductsUpdateInfo.xml";
        public static string InstallUpdateBatchScript = "InstallUpdate.bat";
        /// <summary>
        /// This is a separate batch script name from the one above, used for forced installs.
        /// </summary>
        public static string ForceInstallUpdateBatchScript = "ForceInstallUpdate.bat";
        public static string InstallUpdateISS = "update.iss";
        public static string TaskSchedulerParam = "-scheduler";
    }
}
