/*
 * Runs cleanup around an installer's pre-install and post-uninstall steps. It removes product
 * folders, registry keys and values, leftover install records, and a bundled antivirus engine's
 * services, MSI registrations, folders and keys. PreInstall and PostUninstall each run a fixed
 * list of private steps through ExecuteAction, which logs every step and swallows its exception so
 * the later steps still run. Folder removal goes through CanDeleteFolder, which guards special
 * system folders. External commands (taskkill, net stop, msiexec, a cleaner batch file and a tool
 * beside the assembly) go through ExecuteProcess. All steps append to one log file under %TEMP%,
 * whose folder the constructor creates.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

namespace SMInstallerHelper
{
	/// <summary>
	/// Holds the product ID given at construction. The {0} registry templates and the
	/// current-product cleanup read it; the static paths are shared by all instances.
	/// </summary>
	public class InstallerHelper
	{
        // Internal constants for executing a process
        #region InternalConstants

        #region FolderNames
        private const string _talneniaFolderName = @"talnenia";
        private const string _talneniaGvrFolderName = @"talneniaGovernor";
        private const string _SMFolderName = @"System Mechanic";
        #endregion // End FolderNames

        #region RegistryKeysConsts
        private const string _InstallInfoKeyBase = @"software\{0}"; // software\UN.GUID
        /// <summary>
        /// GetioloInstallInfoKeyPath formats this with fInstallerProdID. On 64-bit Windows it is
        /// opened in the 32-bit view, first to read SMX_TARGETDIR and later to delete the whole
        /// tree, so both uses must stay in the same view.
        /// </summary>
        private const string _InstallInfoKey = @"software\{0}\install"; // software\UN.GUID\install
        private const string _talneniaBaseKey = @"software\talnenia";
        private const string _uninstallKeyBase = @"software\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// IsProdIDInstalled formats this and the InstallShield_ variant below with a product ID;
        /// either key existing in either registry view counts as installed.
        /// </summary>
        private const string _talneniaUninstallKeyBase = @"software\Microsoft\Windows\CurrentVersion\Uninstall\{0}"; // software\Microsoft\Windows\CurrentVersion\Uninstall\{PROD.GUID}
        private const string _ISUninstallKeyBase = @"software\Microsoft\Windows\CurrentVersion\Uninstall\InstallShield_{0}"; // software\Microsoft\Windows\CurrentVersion\Uninstall\InstallShield_{PROD.GUID}
        private const string _talneniaGovernorKey = @"software\talnenia\Governor";
        private const string _talneniaEntitlementInfoKey = @"software\talnenia\entinf";
        #endregion // End RegistryKeysConsts

        #region RegistryValues
        /// <summary>
        /// Value under the install-info key that holds the install folder;
        /// GetioloApplicationInstallFolder reads it.
        /// </summary>
        private const string _talneniaAppPathRegValName = "SMX_TARGETDIR";
        #endregion // End RegistryValues

        #region ClearNotificationArea

        /// <summary>
        /// Looked up beside the executing assembly and run only for a product ID that has no
        /// uninstall entry.
        /// </summary>
        private const string _WinZapExeName = @"WinZap.exe";
        /// <summary>
        /// {0} takes the product ID, so an ID of {X} gives the arguments "TWG! {X}".
        /// </summary>
        private const string _WinZapArgsBase = @"TWG! {0}";

        #endregion // End ClearNotificationArea

        #region ClearTrayIconCache

        /// <summary>
        /// TempLogFolderPath is %TEMP%\ plus _talneniaFolderName. The constructor creates it so that
        /// InstallLogFile can be appended to.
        /// </summary>
        private static string TempLogFolderPath = Path.Combine(Path.GetTempPath(), _talneniaFolderName);
        private static string InstallLogFile = Path.Combine(TempLogFolderPath, @"InstallLog.txt");
        private static string TempInstallFolder = Path.Combine(TempLogFolderPath, @"install");
        /// <summary>
        /// ClearTrayIconCache runs the cleaner batch only when this file exists.
        /// </summary>
        private static string _CanClearCacheFileName = Path.Combine(TempInstallFolder, "canclearcache.txt");
        /// <summary>
        /// Resolved next to this assembly's own location, not the working directory, so launching
        /// from another folder still finds it.
        /// </summary>
        private static string ClearNotificationAreaBat = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Notification_Area_Cleaner.bat");

        private const string _REG_KEY_MS_CURRVER = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion";
        private const string _REG_KEY_MS_CURRVER_ALT = "Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion";
        private const string _REG_KEY_MS_CLASSES_CURVER_ALT = "Software\\Classes\\Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion";

        /// <summary>
        /// Key paths for ClearCacheKeyValues, which opens them writable and deletes the two values
        /// named below if present.
        /// </summary>
        private const string _TrayNotifyKey1 = "Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion\\TrayNotify\\";
        private const string _TrayNotifyKey2 = "Software\\Classes\\Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion\\TrayNotify\\";
        private const string _TrayNotifyKey3 = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\TrayNotify\\";

        private const string _TrayNotifyCacheValue1 = "IconStreams";
        private const string _TrayNotifyCacheValue2 = "PastIconsStream";

        private static string talneniaAppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "talnenia");
        #endregion // End ClearTrayIconCache

        #region GetappPath

        /// <summary>
        /// CleanupOldFiles deletes this file through DeleteFile.
        /// </summary>
        private static string talneniaAppDBFile = Path.Combine(talneniaAppDataFolder, "TalneniaDB.idb");

        #endregion GetappPath

        #region UnInstallAVEngine

        /// <summary>
        /// MSI product codes of the engine components. CleanupSSRegistryAndAVEngine passes the
        /// first three to UnRegisterAVEngine, and DeleteAVRegistries removes the uninstall keys of
        /// all four.
        /// </summary>
        private const string _CRYPTO_ENGINE_GUID = "{D4A6E342-907C-4CEF-96CC-FC2F4990DC9C}";
        private const string _COMMON_ENGINE_GUID = "{D5A6E342-907C-4CEF-96CC-FC2F4990DC9C}";
        private const string _UI_ENGINE_GUID = "{1E5E7177-5156-4541-B8D5-B0C7E9064329}";
        private const string _SCANNER_ENGINE_GUID = "{31DBAD4A-BA6D-4F9D-8AB0-2F6C7B0612A4}";

        private static string CommandExe = "CMD.EXE";
        private static string StopAVQrtsService = "/c net stop vseqrts";
        private static string StopAVAmpsService = "/c net stop vseamps";
        private static string StopAVDspsService = "/c net stop vsedsps";
        private static string StopAVAmpseDriver = "/c net stop ampse";
        private static string StopAVAmpDriver = "/c net stop amp";

        /// <summary>
        /// Each entry is an argument string for CMD.EXE, run in array order: services and drivers
        /// are stopped first, then the service executables are run with /remove. /c makes cmd exit
        /// after its command, so the wait in ExecuteProcess can return.
        /// </summary>
        private static string[] UninstallAVServices =
    {        
        StopAVQrtsService,
        StopAVAmpsService,
        StopAVDspsService,
        StopAVAmpseDriver,
        StopAVAmpDriver,
        @"/c ""C:\Program Files\Common Files\Commtouch\AntiVirus5\vseqrts.exe"" /remove",
        @"/c ""C:\Program Files\Common Files\Commtouch\AntiVirus5\vsedsps.exe"" /remove",
        @"/c ""C:\Program Files\Common Files\Commtouch\AntiVirus5\vseamps.exe"" /remove",
        @"/c ""C:\Program Files\Common Files\Authentium\AntiVirus5\vseamps.exe"" /remove",
        @"/c ""C:\Program Files\Common Files\Authentium\AntiVirus5\vseamps.exe"" /remove",
        @"/c ""C:\Program Files\Common Files\Authentium\AntiVirus5\vseamps.exe"" /remove"
    };

        /// <summary>
        /// Deleted after the engine is uninstalled. CanDeleteFolder lets exactly these strings
        /// through without a talneniaFolders segment, because its AVFolders.Contains check is an
        /// exact, case-sensitive match.
        /// </summary>
        private static string[] AVFolders =
            {
                    @"C:\Program Files (x86)\Common Files\Commtouch",
                    @"C:\Program Files\Common Files\Commtouch",
                    @"C:\Program Files (x86)\Common Files\Authentium",
                    @"C:\Program Files\Common Files\Authentium"   
                };

        #endregion UnInstallAVEngine

        #endregion End Internal constants for executing process

        /// <summary>
        /// An empty ID makes GetioloInstallInfoKeyPath return "", so the install-folder and
        /// install-props steps then do nothing.
        /// </summary>
        private string fInstallerProdID = "";

        /// <summary>
        /// Each name is wrapped in separators so that only a whole path component matches.
        /// "\talnenia\" matches "C:\ProgramData\talnenia\" but not "C:\ProgramData\talneniaX\". A path
        /// must therefore end with a separator to match its last folder.
        /// </summary>
        private string[] talneniaFolders = 
        {
            System.IO.Path.DirectorySeparatorChar + _talneniaFolderName + System.IO.Path.DirectorySeparatorChar,
            System.IO.Path.DirectorySeparatorChar + _talneniaGvrFolderName + System.IO.Path.DirectorySeparatorChar,
            System.IO.Path.DirectorySeparatorChar + _SMFolderName + System.IO.Path.DirectorySeparatorChar
        };

        /// <summary>
        /// ClearPreviousInstallerProdInfo clears install records for these IDs during pre-install,
        /// before the current ID is cleared.
        /// </summary>
        private string[] talneniaPrevInstallerProdCodes =
        {
            "{49DCB5CB-235B-4A14-BD8E-1E9FC1B0311C}" // IA2015/ST_SMX PROD GUID
        };

		/// <summary>
		/// The folder is created before the first Log call, so that the log file can be appended
		/// to; Log would otherwise silently drop every message.
		/// </summary>
		public InstallerHelper(string installerProdID)
		{
            fInstallerProdID = installerProdID;
            if (!Directory.Exists(TempLogFolderPath))
            {
                Directory.CreateDirectory(TempLogFolderPath);
            }
            Log("InstallerHelper Called");
		}

        public void PreInstall()
        {
            PreInstallCleanup();
        }

        public void PostUninstall()
        {
            PostCleanup();
        }

        public void Log(string message)
        {
            try
            {
                // The file is opened, appended to and closed on each call. Any failure, such as a
                // missing folder or a locked file, is ignored so that logging never stops a
                // cleanup step.
                File.AppendAllText(InstallLogFile, DateTime.Now.ToString() + ": " + message + Environment.NewLine);
            }
            catch
            { }
        }

        /// <summary>
        /// Appends ex.ToString(), which includes the stack trace and any inner exceptions.
        /// </summary>
        private void Log(string message, Exception ex)
        {
            Log(message + " : " + ex.ToString());
        }

        private void PreInstallCleanup()
        {
            Log("Pre Cleanup starting");
            // Leftover install records are cleared before the antivirus engine is removed.
            ExecuteAction(ClearAllInstallProdInfo);
            ExecuteAction(CleanupSSRegistryAndAVEngine);
            Log("Pre Cleanup finished");
        }

        private void PostCleanup()
        {
            Log("Post Cleanup starting");
            // Folder removal runs before the registry steps. RemoveApplicationTargetFolderAndFiles
            // reads the install folder from the install-info key, and RemoveInstallPropsFromReg
            // deletes that key two steps later, so swapping them would leave the application
            // folder behind.
            ExecuteAction(RemoveGovernorProgramDataFolderAndFiles);
            ExecuteAction(RemoveGovernorUserDataFolderAndFiles);
            ExecuteAction(RemoveioloProgramDataFolderAndFiles);
            ExecuteAction(RemoveioloUserDataFolderAndFiles);
            ExecuteAction(RemoveApplicationTargetFolderAndFiles);
            ExecuteAction(RemoveGovernorRegKeyAndValues);
            ExecuteAction(RemoveInstallPropsFromReg);
            ExecuteAction(RemoveEntitlementInfoFromReg);
            ExecuteAction(RemoveioloBaseKeyFromReg);
            ExecuteAction(ClearTrayIconCache);
            ExecuteAction(ClearCurrentInstallerProdInfo);
            // The same engine cleanup as in pre-install runs last, after the product's own files
            // and keys are gone.
            ExecuteAction(CleanupSSRegistryAndAVEngine);
            Log("Post Cleanup finished");
        }

        /// <summary>
        /// Isolates each step: an exception is logged with the method's signature (e.g. "Void
        /// ClearTrayIconCache()") and does not reach the caller, so the next step in the sequence
        /// still runs.
        /// </summary>
        private void ExecuteAction(Action action)
        {
            try
            {
                Log("Executing action: " + action.Method.ToString());
                action();
                Log(action.Method.ToString() + " finished.");
            }
            catch (Exception e)
            {
                Log(action.Method.ToString() + " Failed:", e);
            }
        }

        /// <summary>
        /// Returns the path with a trailing separator, reusing whatever separator style the path
        /// already has. Examples: "C:/a" gives "C:/a/", "abc" gives "abc\", a path already ending
        /// in "\" or "/" is returned unchanged, and null or "" gives ".\". The final "" is returned
        /// only if an exception occurs.
        /// </summary>
        private string EnsureTerminatingDirectorySeparator(string aPath)
        {
            try
            {
                if (String.IsNullOrEmpty(aPath))
                {
                    aPath = "";
                }

                int pathLength = aPath.Length;

                if (pathLength == 0)
                {
                    return "." + Path.DirectorySeparatorChar;
                }

                char finalChar = aPath[pathLength - 1];

                if ((finalChar == Path.DirectorySeparatorChar) || (finalChar == Path.AltDirectorySeparatorChar))
                {
                    return aPath;
                }

                int lastDirSeparatorChar = aPath.LastIndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });

                if (lastDirSeparatorChar >= 0)
                {
                    // Appends the same character found at the last separator, so mixed-style paths
                    // keep their style.
                    return aPath + aPath[lastDirSeparatorChar];
                }

                return aPath + Path.DirectorySeparatorChar;
            }
            catch (Exception e)
            {
                Log("EnsureTerminatingDirectorySeparator Exception: ", e);
            }
            return "";
        }

        /// <summary>
        /// string.Contains is ordinal and case-sensitive, so "\Talnenia\" does not match "\talnenia\".
        /// </summary>
        private bool FolderPathContainsTalneniaPath(string aFolderPathToCheck)
        {
            // A null argument throws here; CanDeleteFolder always passes the separator-terminated
            // form, which is never null.
            bool isTalneniaPath = talneniaFolders.Any(x => aFolderPathToCheck.Contains(x));
            Log(String.Format("Result of \"FolderPathContainsTalneniaPath\" for \"{0}\" = {1}", aFolderPathToCheck, isTalneniaPath.ToString()));
            return isTalneniaPath;
        }

        /// <summary>
        /// Returns false if the path is 4 characters or fewer (e.g. "C:\a"). It also returns false
        /// if the path equals a forbidden folder, compared case-insensitively with a trailing
        /// separator. A path that merely contains a forbidden folder is allowed only if it has an
        /// talneniaFolders segment or is one of AVFolders. Example: "C:\ProgramData\talnenia"
        /// contains CommonApplicationData and "\talnenia\", so it is allowed. Any exception,
        /// including a null argument, gives false.
        /// </summary>
        private bool CanDeleteFolder(string aFolderName)
        {
            bool canDeleteFolder = true;
            try
            {
                // Normalized once so every comparison below is made against the trailing-separator
                // form.
                string FolderToCheckWithSeparator = EnsureTerminatingDirectorySeparator(aFolderName);

                // Prevent deleting folders that are too close to root if the flow is out of control
                if (aFolderName.Length <= 4)
                {
                    canDeleteFolder = false; // Really should probably never go above 5
                }
                string curFolderWithSeparator = "";

                // Rebuilt on each call. Directory.GetParent on the user profile adds the folder
                // holding all profiles, e.g. "C:\Users" for "C:\Users\name".
                string[] ForbiddenFolders =
                {
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory),
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles),
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86),
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms),
                    Environment.GetFolderPath(Environment.SpecialFolder.System),
                    Environment.GetFolderPath(Environment.SpecialFolder.SystemX86),
                    Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                    Environment.GetFolderPath(Environment.SpecialFolder.Startup),
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup),
                    Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)).ToString()
                };

                // Loop Through Folders
                foreach (string s in ForbiddenFolders)
                {
                    curFolderWithSeparator = EnsureTerminatingDirectorySeparator(s);
                    // An exact match, ignoring case and trailing separator: "c:\windows" equals
                    // "C:\Windows\", so the Windows folder itself is refused.
                    if (FolderToCheckWithSeparator.Equals(curFolderWithSeparator, StringComparison.OrdinalIgnoreCase))
                    {
                        canDeleteFolder = false;
                        break;
                    }
                }

                // This check is case-sensitive. If any special folder resolves to "", Contains("")
                // is true, so every path then needs an talneniaFolders segment. The antivirus
                // engine's own folders (AVFolders) need none.
                if (canDeleteFolder && ForbiddenFolders.Any(x => aFolderName.Contains(x)) && !AVFolders.Contains(aFolderName))
                {
                    // Example: "C:\ProgramData\talneniaX" normalizes to
                    // "C:\ProgramData\talneniaX\", which contains no talneniaFolders entry, so it
                    // is refused.
                    if (!FolderPathContainsTalneniaPath(FolderToCheckWithSeparator))
                    {
                        canDeleteFolder = false;
                    }
                }

                Log(String.Format("Result of \"CanDeleteFolder\" for \"{0}\" = {1}", aFolderName, canDeleteFolder.ToString()));
            }
            catch (Exception e)
            {
                Log("CanDeleteFolder Exception: ", e);
                canDeleteFolder = false; // Cannot be sure of any of this so just return false
            }
            return canDeleteFolder;
        }


        // This just checks folder level, file level will need to be handled independently
        public void DeleteFolder(string folderName)
        {
            if (CanDeleteFolder(folderName))
            {
                DirectoryInfo thisFolder = new DirectoryInfo(folderName);
                // The overload returns false after logging its own failure, so "Deleted folder" is
                // logged only on success.
                if (DeleteFolder(thisFolder))
                {
                    Log("Deleted folder: " + folderName);
                }
            }
            else
            {
                Log("Cannot delete folder: " + folderName);
            }
        }

        /// <summary>
        /// Clears ReadOnly on this directory and its files and recurses into subdirectories before
        /// Delete(true), because a recursive delete fails on read-only entries. A child's false
        /// result is not checked: the parent's Delete(true) then tries to remove whatever is left,
        /// and any error is logged and returns false.
        /// </summary>
        private bool DeleteFolder(DirectoryInfo di)
        {
            try
            {
                di.Attributes &= ~FileAttributes.ReadOnly;
                foreach (DirectoryInfo subDir in di.EnumerateDirectories())
                {
                    try
                    {
                        DeleteFolder(subDir);
                    }
                    catch (Exception e)
                    {
                        Log("DeleteFolder loop Failed: " + di.FullName);
                        Log("DeleteFolder loop Exception: ", e);
                    }
                }
                foreach (FileInfo file in di.EnumerateFiles())
                {
                    file.Attributes &= ~FileAttributes.ReadOnly;
                }
                di.Delete(true);
                return true;
            }
            catch (Exception e)
            {
                Log("DeleteFolder Failed: " + di.FullName);
                Log("DeleteFolder Exception: ", e);
            }
            return false;
        }

        private void RemoveioloProgramDataFolderAndFiles()
        {
            // Path.Combine leaves no trailing separator, e.g. "C:\ProgramData\talnenia".
            // CanDeleteFolder adds one, so the path contains "\talnenia\" and passes even though
            // it lies under CommonApplicationData.
            string talneniaProgramDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), _talneniaFolderName);
            DeleteFolder(talneniaProgramDataFolder);
        }

        private void RemoveioloUserDataFolderAndFiles()
        {
            // Under the user profile; it passes the guard the same way, through its "\talnenia\"
            // segment.
            string talneniaUserDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), _talneniaFolderName);
            DeleteFolder(talneniaUserDataFolder);
        }

        private void RemoveGovernorProgramDataFolderAndFiles()
        {
            // The Governor folder name is its own talneniaFolders entry, so it passes the guard by
            // the same route.
            string talneniaGovernorProgramDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), _talneniaGvrFolderName);
            DeleteFolder(talneniaGovernorProgramDataFolder);
        }

        private void RemoveGovernorUserDataFolderAndFiles()
        {
            string talneniaGovernorUserDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), _talneniaGvrFolderName);
            DeleteFolder(talneniaGovernorUserDataFolder);
        }

        /// <summary>
        /// Returns "" when no product ID was given, which callers treat as "skip"; an ID of {X}
        /// gives "software\{X}\install".
        /// </summary>
        private string GetioloInstallInfoKeyPath()
        {
            string installInfoKeyPath = "";
            try
            {
                if (!String.IsNullOrEmpty(fInstallerProdID))
                {
                    installInfoKeyPath = String.Format(_InstallInfoKey, fInstallerProdID);
                }

            }
            catch (Exception e)
            {
                Log("GetioloInstallInfoKeyPath Exception: ", e);
            }
            return installInfoKeyPath;
        }

        /// <summary>
        /// Reads SMX_TARGETDIR and appends _SMFolderName when the value does not already contain it
        /// (case-sensitive), e.g. "D:\Apps" becomes Path.Combine("D:\Apps", _SMFolderName). It
        /// returns "" if the ID, key or value is absent; a missing value throws and is logged.
        /// </summary>
        private string GetioloApplicationInstallFolder()
        {
            string appInstallFolder = "";
            try
            {
                RegistryKey baseRegistryKey;
                if (Environment.Is64BitOperatingSystem)
                {
                    // On 64-bit Windows the 32-bit view is used, the same view
                    // RemoveInstallPropsFromReg deletes from.
                    baseRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }
                else
                {
                    baseRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                }
                if (baseRegistryKey != null)
                {
                    string installInfoKeyPath = GetioloInstallInfoKeyPath();
                    if (!String.IsNullOrEmpty(installInfoKeyPath))
                    {
                        RegistryKey talneniaAppInstallInfoKey = baseRegistryKey.OpenSubKey(installInfoKeyPath);
                        if (talneniaAppInstallInfoKey != null)
                        {
                            appInstallFolder = talneniaAppInstallInfoKey.GetValue(_talneniaAppPathRegValName).ToString();
                            if (!String.IsNullOrEmpty(appInstallFolder) && (!appInstallFolder.Contains(_SMFolderName)))
                            {
                                appInstallFolder = Path.Combine(appInstallFolder, _SMFolderName);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("GetioloApplicationInstallFolder Exception: ", e);
            }
            return appInstallFolder;
        }


        private void RemoveApplicationTargetFolderAndFiles()
        {
            try
            {
                // Clean the main folder
                string talneniaAppInstallFolder = GetioloApplicationInstallFolder();
                // Directory.Exists("") is false, so an unresolved folder is skipped without
                // calling DeleteFolder.
                if (Directory.Exists(talneniaAppInstallFolder))
                {
                    DeleteFolder(talneniaAppInstallFolder);
                }
            }
            catch (Exception e)
            {
                Log("RemoveApplicationTargetFolderAndFiles Exception: ", e);
            }
        }

        /// <summary>
        /// Deletes only in the default view. DeleteSubKeyTree with one argument throws when the key
        /// is missing, so an absent key shows up as a logged exception rather than a silent no-op.
        /// </summary>
        private void RemoveGovernorRegKeyAndValues()
        {
            try
            {
                RegistryKey LM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                if (LM != null)
                {
                    LM.DeleteSubKeyTree(_talneniaGovernorKey);
                }
            }
            catch (Exception e)
            {
                Log("RemoveGovernorRegKeyAndValues Exception: ", e);
            }
        }


        /// <summary>
        /// Must run after RemoveApplicationTargetFolderAndFiles, which still needs the
        /// SMX_TARGETDIR value stored under this key.
        /// </summary>
        private void RemoveInstallPropsFromReg()
        {
            try
            {
                RegistryKey baseRegistryKey;
                if (Environment.Is64BitOperatingSystem)
                {
                    baseRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }
                else
                {
                    baseRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                }
                if (baseRegistryKey != null)
                {
                    var installInfoKeyPath = GetioloInstallInfoKeyPath();
                    if (!String.IsNullOrEmpty(installInfoKeyPath))
                    {
                        baseRegistryKey.DeleteSubKeyTree(installInfoKeyPath);
                    }
                }
            }
            catch (Exception e)
            {
                Log("RemoveInstallPropsFromReg Exception: ", e);
            }
        }

        /// <summary>
        /// Tries both registry views in separate try blocks, so a missing key in one view does not
        /// skip the other. On 32-bit Windows both views are the same key, so the second attempt
        /// normally logs a not-found exception.
        /// </summary>
        private void RemoveEntitlementInfoFromReg()
        {
            try
            {
                RegistryKey LM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                if (LM != null)
                {
                    LM.DeleteSubKeyTree(_talneniaEntitlementInfoKey);
                }
            }
            catch (Exception e)
            {
                Log("RemoveEntitlementInfoFromReg default Exception: ", e);
            }
            try
            {
                RegistryKey LM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (LM != null)
                {
                    LM.DeleteSubKeyTree(_talneniaEntitlementInfoKey);
                }
            }
            catch (Exception e)
            {
                Log("RemoveEntitlementInfoFromReg 32-bit Exception: ", e);
            }
        }

        /// <summary>
        /// Removes the whole software\talnenia tree in both views; this also covers the Governor
        /// and entinf subkeys removed by earlier steps, and the test key.
        /// </summary>
        private void RemoveioloBaseKeyFromReg()
        {
            try
            {
                RegistryKey LM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (LM != null)
                {
                    LM.DeleteSubKeyTree(_talneniaBaseKey);
                }
            }
            catch (Exception e)
            {
                Log("RemoveioloBaseKeyFromReg 32-bit Exception: ", e);
            }
            try
            {
                RegistryKey LM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                if (LM != null)
                {
                    LM.DeleteSubKeyTree(_talneniaBaseKey);
                }
            }
            catch (Exception e)
            {
                Log("RemoveioloBaseKeyFromReg default Exception: ", e);
            }
        }

        /// <summary>
        /// Opens the key writable and checks the value names before each DeleteValue, since
        /// DeleteValue with one argument throws when the value is missing. cacheValueToClean
        /// records which value is being handled, so the error log names it.
        /// </summary>
        private void ClearCacheKeyValues(RegistryHive aRootKey, string aKeyToClean)
        {
            string cacheValueToClean = "";
            try
            {
                RegistryKey rootKey = RegistryKey.OpenBaseKey(aRootKey, RegistryView.Default);
                if (rootKey != null)
                {
                    Log(String.Format("ClearCacheKeyValues : Checking whether tray notify key \"{0}\" exists.", aKeyToClean));
                    RegistryKey keyToClean = rootKey.OpenSubKey(aKeyToClean, true);
                    if (keyToClean != null)
                    {
                        cacheValueToClean = _TrayNotifyCacheValue1;
                        Log(String.Format("ClearCacheKeyValues : Checking whether cache value \"{0}\" exists in key \"{1}\"", cacheValueToClean, aKeyToClean));
                        if (keyToClean.GetValueNames().Contains(cacheValueToClean))
                        {
                            Log(String.Format("ClearCacheKeyValues : Attempting to delete cache value \"{0}\" from key \"{1}\"", cacheValueToClean, aKeyToClean));
                            keyToClean.DeleteValue(cacheValueToClean);
                        }
                        cacheValueToClean = _TrayNotifyCacheValue2;
                        Log(String.Format("ClearCacheKeyValues : Checking whether cache value \"{0}\" exists in key \"{1}\"", cacheValueToClean, aKeyToClean));
                        if (keyToClean.GetValueNames().Contains(cacheValueToClean))
                        {
                            Log(String.Format("ClearCacheKeyValues : Attempting to delete cache value \"{0}\" from key \"{1}\"", cacheValueToClean, aKeyToClean));
                            keyToClean.DeleteValue(cacheValueToClean);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log(String.Format("ClearCacheKeyValues : There was an error cleaning cache value \"{0}\" from key \"{1}\"", cacheValueToClean, aKeyToClean), e);
            }
        }


        /// <summary>
        /// The batch file runs only when both the indicator file and the batch file exist; it is
        /// waited on like the other external commands.
        /// </summary>
        private void ClearTrayIconCache()
        {
            if (File.Exists(_CanClearCacheFileName))
            {
                Log(String.Format("ClearTrayIconCache : \"CanClear\" indicator file \"{0}\" exists, attempting to clear cache.", _CanClearCacheFileName));
                if (File.Exists(ClearNotificationAreaBat))
                {
                    ExecuteProcess(ClearNotificationAreaBat, "", true);
                }
            }
            else
            {
                Log(String.Format("ClearTrayIconCache : \"CanClear\" indicator file \"{0}\" did not exist.", _CanClearCacheFileName));
            }
        }

        /// <summary>
        /// Checks both the default and the 32-bit view, so on 64-bit Windows an entry written by a
        /// 32-bit installer is also found. The second block ORs into the first result, so a hit in
        /// either view gives true even if the other view throws.
        /// </summary>
        private bool IsProdIDInstalled(string aProdID)
        {
            bool isInstalled = false; 
            try
            {
                RegistryKey _LM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                if (_LM != null)
                {
                    RegistryKey talneniaUninstallKey = _LM.OpenSubKey(String.Format(_talneniaUninstallKeyBase, aProdID));
                    RegistryKey ISUninstallKey = _LM.OpenSubKey(String.Format(_ISUninstallKeyBase, aProdID));
                    isInstalled = (talneniaUninstallKey != null) || (ISUninstallKey != null);
                }
            }
            catch (Exception e)
            {
                Log("IsProdIDInstalled Exception: ", e);
            }
            try
            {
                RegistryKey _LM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (_LM != null)
                {
                    RegistryKey talneniaUninstallKey = _LM.OpenSubKey(String.Format(_talneniaUninstallKeyBase, aProdID));
                    RegistryKey ISUninstallKey = _LM.OpenSubKey(String.Format(_ISUninstallKeyBase, aProdID));
                    isInstalled = isInstalled || (talneniaUninstallKey != null) || (ISUninstallKey != null);
                }
            }
            catch (Exception e)
            {
                Log("IsProdIDInstalled Exception: ", e);
            }
            Log(String.Format("Result of \"IsProdIDInstalled\" for \"{0}\" = {1}", aProdID, isInstalled.ToString()));
            return isInstalled;
        }

        /// <summary>
        /// WinZap is run only when the ID has no uninstall entry in either view, so records of a
        /// product that is still installed are left alone.
        /// </summary>
        private void ClearInstallInfoForProdID(string aProdID)
        {
            if (!IsProdIDInstalled(aProdID))
            {
                string pathToWinZap = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), _WinZapExeName);
                if (File.Exists(pathToWinZap))
                {
                    string winZapArgs = String.Format(_WinZapArgsBase, aProdID);
                    ExecuteProcess(pathToWinZap, winZapArgs, true);
                }
            }
        }

        private void ClearCurrentInstallerProdInfo()
        {
            ClearInstallInfoForProdID(fInstallerProdID);
        }

        private void ClearPreviousInstallerProdInfo()
        {
            foreach (string prodID in talneniaPrevInstallerProdCodes)
            {
                ClearInstallInfoForProdID(prodID);
            }
        }

        /// <summary>
        /// Previous IDs are cleared first, then the current one.
        /// </summary>
        private void ClearAllInstallProdInfo()
        {
            ClearPreviousInstallerProdInfo();
            ClearCurrentInstallerProdInfo();
        }


        private void CleanupOldFiles()
        {
            DeleteFile(talneniaAppDBFile);
        }

        /// <summary>
        /// Clears ReadOnly first because File.Delete refuses read-only files. Returns false when
        /// the file is missing or deletion fails.
        /// </summary>
        private bool DeleteFile(string fileName)
        {
            try
            {
                if (System.IO.File.Exists(fileName))
                {
                    var attributes = System.IO.File.GetAttributes(fileName);
                    if ((attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                    {
                        attributes &= ~System.IO.FileAttributes.ReadOnly;
                        System.IO.File.SetAttributes(fileName, attributes);
                    }
                    System.IO.File.Delete(fileName);
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                Log("CommonUtil DeleteFile", ex);
            }
            return false;
        }

        /// <summary>
        /// Order matters: processes are killed, services stopped and removed, the engine components
        /// uninstalled, then after a pause the folders and registry keys are deleted. Each callee
        /// logs its own errors, so one failed command does not stop the rest.
        /// </summary>
        private void CleanupSSRegistryAndAVEngine()
        {
            string[] AVGUIDs =
            {
                _CRYPTO_ENGINE_GUID,
                _COMMON_ENGINE_GUID,
                _UI_ENGINE_GUID
            };

            try
            {
                KillProcesses();
                foreach (string serviceArg in UninstallAVServices)
                {
                    ExecuteProcess(CommandExe, serviceArg, true);
                }
                foreach (string engineGUID in AVGUIDs)
                {
                    UnRegisterAVEngine(engineGUID);
                }
                // Five-second pause so that files held by just-stopped services and processes can
                // be released before the folders are deleted.
                System.Threading.Thread.Sleep(5000);
                foreach (string folder in AVFolders)
                {
                    DeleteFolder(folder);
                }
                DeleteAVRegistries();
            }
            catch
            {
            }
        }

        private void KillProcesses()
        {
            // The first call has no /F, so taskkill only asks running instances to close; the
            // forced kills that follow end any that are still running.
            ExecuteProcess("Taskkill", "/IM SystemMechanic.exe /FI \"Status eq RUNNING\"", true);
            // Wildcard filter that force-ends every process whose image name starts with
            // "talnenia".
            ExecuteProcess("Taskkill", "/F /FI \"IMAGENAME eq talnenia*\"", true);
            ExecuteProcess("Taskkill", "/F /IM talneniaToolService.exe", true);
            ExecuteProcess("Taskkill", "/F /IM SystemMechanic.exe", true);
            ExecuteProcess("Taskkill", "/F /IM SysMech.exe", true);
        }

        /// <summary>
        /// Each path is removed in both registry views through DeleteRegistries; keys that are
        /// absent only produce logged exceptions.
        /// </summary>
        public void DeleteAVRegistries()
        {
            DeleteRegistries("SOFTWARE\\talnenia\\test");
            DeleteRegistries("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + _COMMON_ENGINE_GUID); // 1
            DeleteRegistries("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + _CRYPTO_ENGINE_GUID); // 2
            DeleteRegistries("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + _SCANNER_ENGINE_GUID); // 3
            DeleteRegistries("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + _UI_ENGINE_GUID); // 4
            DeleteRegistries("SOFTWARE\\Classes\\Installer\\Products\\243E6A5DC709FEC469CCCFF29409CDC9"); //5 
            DeleteRegistries("SOFTWARE\\Classes\\Installer\\Products\\A4DABD13D6ABD9F4A80BF2C6B760214A"); // 6
            DeleteRegistries("SOFTWARE\\Commtouch"); // 7
            DeleteRegistries("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Installer\\UserData\\S-1-5-18\\Products\\243E6A5DC709FEC469CCCFF29409CDC9"); // 8
            DeleteRegistries("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Installer\\UserData\\S-1-5-18\\Products\\A4DABD13D6ABD9F4A80BF2C6B760214A"); // 9
        }

        /// <summary>
        /// Tries the 32-bit view, then the default view, each in its own try so a missing key in
        /// one view does not skip the other.
        /// </summary>
        private void DeleteRegistries(string regKeyPath)
        {
            try
            {
                RegistryKey LM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (LM != null)
                {
                    LM.DeleteSubKeyTree(regKeyPath);
                }
            }
            catch (Exception e)
            {
                Log("RemoveioloBaseKeyFromReg 32-bit Exception: ", e);
            }
            try
            {
                RegistryKey LM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                if (LM != null)
                {
                    LM.DeleteSubKeyTree(regKeyPath);
                }
            }
            catch (Exception e)
            {
                Log("RemoveioloBaseKeyFromReg default Exception: ", e);
            }
        }

        /// <summary>
        /// Acts only if the engine's uninstall key exists. The UI engine only has that key deleted;
        /// the other GUIDs are uninstalled quietly with msiexec /x and a verbose log.
        /// Registry.LocalMachine follows the process's own view, not the RegistryView opened on the
        /// line above.
        /// </summary>
        private void UnRegisterAVEngine(string engineGuid)
        {
            string Uninstaller = "Msiexec";
            try
            {
                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    string uninstallKeyPath = _uninstallKeyBase + "\\";

                    using (RegistryKey parentKey = Registry.LocalMachine.OpenSubKey(uninstallKeyPath, true))
                    {
                        if (parentKey != null)
                        {
                            string subKeyPath = uninstallKeyPath + engineGuid + "\\";
                            RegistryKey engineKey = Registry.LocalMachine.OpenSubKey(subKeyPath, true);
                            if (engineKey != null)
                            {
                                if (_UI_ENGINE_GUID.Equals(engineGuid))
                                {
                                    parentKey.DeleteSubKeyTree(_UI_ENGINE_GUID);
                                }
                                else
                                {
                                    string LogFile = Path.Combine(TempLogFolderPath, "AVEngineUnisntLog.txt");
                                    // Example: /q /l*v "%TEMP%\talnenia\AVEngineUnisntLog.txt"
                                    // /x{guid}. msiexec overwrites the log, so only the last
                                    // engine's log remains.
                                    string Args = string.Format(@"/q /l*v ""{0}"" /x{1}", LogFile, engineGuid);
                                    ExecuteProcess(Uninstaller, Args, true);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("UnInstallAVEngine UnRegisterAVEngine Exception : ", e);
            }
        }

        /// <summary>
        /// Returns the exit code when waiting, 0 when not waiting or when start fails; only
        /// positive exit codes are logged. The five-minute WaitForExit keeps a hung tool from
        /// blocking cleanup forever.
        /// </summary>
        private int ExecuteProcess(string executable, string arguments, bool aWaitForExit, ProcessWindowStyle aWindowStyle = ProcessWindowStyle.Hidden)
        {
            int ret = 0;

            try
            {
                Process process = Process.Start(new ProcessStartInfo(executable)
                {
                    Arguments = arguments,
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardError = false,
                    RedirectStandardOutput = false,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    Verb = "runas"
                });
                if (aWaitForExit)
                {
                    process.WaitForExit(300000); // 5 minutes just in case
                    ret = process.ExitCode;
                    if (ret > 0)
                    {
                        Log(String.Format("ExecuteProcess : Process \"{0}\" returned {1}", executable, ret.ToString()));
                    }
                }
                else
                {
                    ret = 0;
                }
            }
            catch (Exception e)
            {
                Log(String.Format("ExecuteProcess : Failed executable: {0}, Args {1}", executable, arguments));
                Log(String.Format("Error in class {0}. {1}", e.InnerException, e.Message));
            }
            return ret;
        }

	}
}
