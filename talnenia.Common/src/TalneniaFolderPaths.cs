using System;
using System.IO;

namespace talnenia.Common
{
    /// <summary>
    /// Folders and files of the installation, shared by the main program, the updater and the
    /// scheduled tasks.
    /// </summary>
    public static class TalneniaFolderPaths
    {
        public static string SystemMechanicExecutableName = "SystemMechanic.exe";

        /// <summary>
        /// The application folder: talnenia.Common.dll sits beside the main program and the updater.
        /// </summary>
        public static string AppLocation = Path.GetDirectoryName(typeof(TalneniaFolderPaths).Assembly.Location);

        public static string AppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "talnenia");
        public static string SmartUpdaterFolder = Path.Combine(AppDataFolder, "Updater");
        public static string TempLogFolderPath = Path.Combine(Path.GetTempPath(), "talnenia");
        public static string DSLinuxISOFile = Path.Combine(AppDataFolder, "DriveScrubber", "DSLinux.iso");
    }
}
