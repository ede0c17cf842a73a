/*
 * Downloads and applies antivirus definition updates, and installs or uninstalls the engine's MSI
 * package. UpdateDefs fetches a server INI that names the current version and a chain INI. It
 * walks the chain of definition files from the local version to the entry whose next id is Current
 * and downloads each file into the defs folder. It then hands the list to AVDefsDownloader to
 * apply and deletes the files. When the downloader can't initialize, the engine is installed
 * first. Installing runs msiexec and then records the engine's product code under an uninstall
 * registry key, which uninstalling later reads back. Status and history go to the user database
 * and a pipe message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using SM.SystemShield;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace talnenia.SmartUpdater
{
    public class AVDownloader
    {
        /// <summary>
        /// Full local paths of the definition files fetched in the current run, in chain order;
        /// they are applied together, then deleted, and their count is written to history.
        /// </summary>
        private List<string> DefList = new List<string>();
        /// <summary>
        /// Kept in a field rather than a local so that StopDownload can dispose the instance
        /// UpdateDefs is using.
        /// </summary>
        private AVDefsDownloader DefsDownloader;
        /// <summary>
        /// Section prefix for chain entries: version 7 maps to section def.7, with keys def.7.name,
        /// def.7.nextId, def.7.SHA256 and def.7.size.
        /// </summary>
        private const string AV_DEF = "def.";
        /// <summary>
        /// Section of the server INI that holds CurVersion and CurDefsFile.
        /// </summary>
        private const string SS_DEFS = "defs";

        /// <summary>
        /// Returns true when definitions are current or were applied, including after the fallback
        /// in the catch block. Returns false when the server INI, the engine or the local version
        /// is unavailable, or when the fallback fails.
        /// </summary>
        public bool UpdateDefs()
        {
            string avDefsUrl = "";
            IniFileReader avIniReader = null;
            string downloadFile = Path.Combine(SmartUpdaterConstants.DefsFolder, SmartUpdaterConstants.SSDefsIni);
            try
            {
                if (!Directory.Exists(SmartUpdaterConstants.DefsFolder))
                {
                    Directory.CreateDirectory(SmartUpdaterConstants.DefsFolder);
                }

                // The server INI is downloaded again on every run; its presence afterwards is the
                // only test that the download worked.
                UpdaterUtil.DownloadFile(BackendConstants.AVDefsURL, downloadFile);
                if (File.Exists(downloadFile))
                {
                    IniFileReader ssIni = new IniFileReader(downloadFile);
                    string curDefsVer = ssIni.GetEntryValue(SS_DEFS, "CurVersion");
                    string curDefsFile = ssIni.GetEntryValue(SS_DEFS, "CurDefsFile");

                    using (DefsDownloader = new AVDefsDownloader())
                    {
                        // A failed Init is taken to mean the engine is missing: the engine is
                        // installed and Init is retried once, and a second failure gives false.
                        if (!DefsDownloader.Init())
                        {
                            if (InstallAVEngine())
                            {
                                DefsDownloader = new AVDefsDownloader();
                                if (!DefsDownloader.Init())
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }

                        string localDefsVer = DefsDownloader.GetDefVersion();
                        // An empty local version stops the update without sending a failure pipe
                        // message.
                        if (string.IsNullOrEmpty(localDefsVer))
                        {
                            return false;
                        }
                        
                        // Files are downloaded when the server version is missing or differs from
                        // the local one in any way, not only when it is newer. Equal versions skip
                        // straight to the status update.
                        if (string.IsNullOrEmpty(curDefsVer) || !localDefsVer.Equals(curDefsVer))
                        {
                            // The base URL is CurDefsFile up to and including its last '/':
                            // a/b/chain.ini gives a/b/, and a value with no '/' gives an empty
                            // base.
                            avDefsUrl = curDefsFile.Substring(0, curDefsFile.LastIndexOf('/') + 1);

                            // Reset so that only this run's files are applied and counted.
                            DefList = new List<string>();
                            string avDefsIni = Path.Combine(SmartUpdaterConstants.DefsFolder, SmartUpdaterConstants.AVDefsIni);
                            UpdaterUtil.DownloadFile(curDefsFile, avDefsIni);
                            avIniReader = new IniFileReader(avDefsIni);

                            // The walk starts at the section for the local version, so that
                            // entry's file is downloaded too; each entry names the next section
                            // through nextId.
                            AVDefinition avDef = ReadAVDefinition(avIniReader, localDefsVer);
                            while (avDef != null)
                            {
                                DownloadAVDefs(avDef, avDefsUrl);
                                // The walk ends after downloading the entry whose nextId is
                                // Current, ignoring case. It ends earlier when a section has no
                                // name and ReadAVDefinition returns null.
                                if (avDef.NextId.Equals("Current", StringComparison.OrdinalIgnoreCase))
                                {
                                    break;
                                }
                                avDef = ReadAVDefinition(avIniReader, avDef.NextId);
                            }

                            // Applies what was gathered; if nothing was gathered, it falls back to
                            // the full Current file.
                            UpdateDatFiles(avIniReader, avDefsUrl);
                        }
                    }
                    // Cleared so that a later StopDownload doesn't dispose a finished downloader.
                    DefsDownloader = null;
                }
                else
                {
                    CommonUtil.SendPipeMessage(CommonConstants.AVDefsFailedMessage);
                    return false;
                }
            }
            catch (Exception e)
            {
                UpdaterUtil.Log("AVDefs Download Exception 1: ", e);
                // Second attempt: if the chain INI was downloaded and a base URL is known, the
                // partial list is discarded and only the full Current definition is applied with a
                // fresh downloader.
                try
                {
                    if (avIniReader != null)
                    {
                        if (!string.IsNullOrEmpty(avDefsUrl))
                        {
                            DefList = new List<string>();
                            using (DefsDownloader = new AVDefsDownloader())
                            {
                                UpdateDatFiles(avIniReader, avDefsUrl);
                            }
                        }
                    }
                    else
                    {
                        // Without the chain INI there is nothing to fall back on, so the failure
                        // is reported over the pipe.
                        CommonUtil.SendPipeMessage(CommonConstants.AVDefsFailedMessage);
                        return false;
                    }
                }
                catch (Exception exc)
                {
                    UpdaterUtil.Log("AVDefs Download Second Try Exception : ", exc);
                    CommonUtil.SendPipeMessage(CommonConstants.AVDefsFailedMessage);
                    return false;
                }
            }
            // Reached on the normal path and after a successful fallback, so the stored update
            // time advances even when the versions already matched.
            UpdateAVUpdateStatus(CommonConstants.AVDefsMessage);
            return true;
        }

        private void UpdateDatFiles(IniFileReader avIniReader, string downloadPath)
        {
            // An empty list means the chain produced nothing, so the single file of the Current
            // section is fetched instead.
            if (DefList.Count <= 0)
            {
                AVDefinition avDef = ReadAVDefinition(avIniReader, "Current");
                DownloadAVDefs(avDef, downloadPath);
            }
            if (DefList.Count > 0)
            {
                // All files go to the engine in one call, in the order they were gathered.
                DefsDownloader.UpdateDatFiles(DefList.ToArray());

                // A failed delete is logged and ends the cleanup loop, but it does not fail the
                // update.
                try
                {
                    foreach (string filename in DefList)
                    {
                        CommonUtil.DeleteFile(filename);
                    }
                }
                catch (Exception e)
                {
                    UpdaterUtil.Log("UpdateDatFiles Exception : ", e);
                }
            }
            
        }

        /// <summary>
        /// Stores the current tick count as the last update time, adds a history row with the
        /// number of entries in DefList, then sends the message over the pipe. A failure in an
        /// earlier step skips the later ones and is only logged.
        /// </summary>
        private void UpdateAVUpdateStatus(string message)
        {
            try
            {
                string dateTimeStr = Controller.Utils.DateTimeNow.Ticks.ToString();
                UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, ControllerConstants.AVDefsUpdateTime, dateTimeStr, true);
                UserDBController.Instance.InsertHistory(ControllerConstants.SystemShieldToolId, global::talnenia.Resources.Resources.Resources.History_Template_AVDefs_updated, DefList.Count.ToString(), global::talnenia.Resources.Resources.Resources.Update, dateTimeStr, global::talnenia.Resources.Resources.Resources.Update);
                CommonUtil.SendPipeMessage(message);
            }
            catch (Exception e)
            {
                UpdaterUtil.Log("UpdateAVUpdateStatus Exception : ", e);
            }
        }

        /// <summary>
        /// Downloads one chain file into the defs folder and checks it against the size and SHA-256
        /// from the INI. Names that resolve outside the folder are refused before anything is
        /// recorded.
        /// </summary>
        private bool DownloadAVDefs(AVDefinition avDef, string downloadPath)
        {
            string destination = Path.Combine(SmartUpdaterConstants.DefsFolder, avDef.Name);
            if (!IsInsideFolder(destination, SmartUpdaterConstants.DefsFolder))
            {
                UpdaterUtil.Log("DownloadAVDefs invalid definition file name: " + avDef.Name);
                return false;
            }
            // The path is recorded before the download, so it stays in DefList whatever
            // DownloadAndValidateFile returns.
            DefList.Add(destination);
            return UpdaterUtil.DownloadAndValidateFile(downloadPath + avDef.Name, destination, avDef.Size, avDef.SHA256);
        }

        /// <summary>
        /// Compares fully resolved paths, so names such as ..\x that climb out of the folder are
        /// caught; an empty folder means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator stops a sibling folder with a longer name from matching:
            // D:\defs2\a does not start with D:\defs\.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private AVDefinition ReadAVDefinition(IniFileReader avIniReader, string defVersion)
        {
            try
            {
                // Returns null when the section has no name, which is how UpdateDefs detects the
                // end of the chain.
                AVDefinition avDef = new AVDefinition();
                string section = AV_DEF+ defVersion;
                avDef.Name = avIniReader.GetEntryValue(section, section + ".name");
                if (string.IsNullOrEmpty(avDef.Name))
                {
                    return null;
                }

                avDef.NextId = avIniReader.GetEntryValue(section, section + ".nextId");
                avDef.SHA256 = avIniReader.GetEntryValue(section, section + ".SHA256");
                string size = avIniReader.GetEntryValue(section, section + ".size");
                if (!string.IsNullOrEmpty(size))
                {
                    // A missing size leaves Size at 0. A non-numeric size makes long.Parse throw;
                    // the catch logs it, and the entry is treated as absent.
                    avDef.Size = long.Parse(size);
                }

                return avDef;
            }
            catch (Exception e)
            {
                UpdaterUtil.Log("ReadAVDefinition Exception : ", e);
            }
            return null;
        }

        /// <summary>
        /// Disposes the downloader UpdateDefs is currently using, if any; does nothing once that
        /// field has been cleared.
        /// </summary>
        public void StopDownload()
        {
            if (DefsDownloader != null)
            {
                DefsDownloader.Dispose();
            }
        }

        /// <summary>
        /// Downloads the engine MSI, installs it with msiexec and registers it. The resulting
        /// status is logged and reported through UpdateAVUpdateStatus whether or not the install
        /// worked, so a failure also updates the stored time and history.
        /// </summary>
        public bool InstallAVEngine()
        {
            bool succeeded = false;
            string avInstallStatus = CommonConstants.AVInstallFailed;
            try
            {
                string avEngineFile = Path.Combine(SmartUpdaterConstants.DefsFolder, SmartUpdaterConstants.AVEngineMSI);

                if (DownloadAVEngine(avEngineFile))
                {
                    string reinstallAll = "";
                    try
                    {
                        // If the engine is already present in its shared folder, msiexec switches
                        // to a reinstall. REINSTALL=ALL covers every feature, and
                        // REINSTALLMODE=vomus recaches the package and rewrites missing or older
                        // files, machine and user registry data, and shortcuts.
                        if (Directory.Exists("C:\\Program Files (x86)\\Common Files\\Commtouch\\AntiVirus5") &&
                            File.Exists("C:\\Program Files (x86)\\Common Files\\Commtouch\\AntiVirus5\\vseapi.dll"))
                        {
                            reinstallAll = " REINSTALL=ALL REINSTALLMODE=vomus";
                        }
                    }
                    catch (Exception e)
                    {
                        UpdaterUtil.Log("InstallAVEngine reinstallAll Exception : ", e);
                    }

                    // Only exit code 0 counts as success.
                    if (Controller.Utils.ExecuteProcess(SmartUpdaterConstants.MSIExec, SmartUpdaterConstants.AVEngineInstallCommandLine + reinstallAll, true) == 0)
                    {
                        // Registration reads the product code from the downloaded MSI, so it must
                        // run before the file is deleted.
                        RegisterAVEngine();
                        CommonUtil.DeleteFile(avEngineFile);
                        succeeded = true;
                        avInstallStatus = CommonConstants.AVInstalled;
                        ProductBugReport.CreateBugReport(new Exception("SSInstalled"), "SSInstalled", "SSInstall", true);
                    }
                }
            }
            catch (Exception e)
            {
                UpdaterUtil.Log("InstallAVEngine Exception : ", e);
            }
            UpdaterUtil.Log("InstallAVEngine Status: " + avInstallStatus);
            UpdateAVUpdateStatus(avInstallStatus);
            return succeeded;
        }

        /// <summary>
        /// Looks up the engine product code that RegisterAVEngine stored under the uninstall subkey
        /// for SystemShieldGuid, then removes the product with msiexec. Returns false when the key
        /// or value is missing or msiexec doesn't return 0.
        /// </summary>
        public bool UnInstallAVEngine()
        {
            bool succeeded = false;
            try
            {
                using (RegistryKey localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    string softwareUninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";
                    using (RegistryKey localKey = Registry.LocalMachine.OpenSubKey(softwareUninstallKey, true))
                    {
                        if (localKey != null)
                        {
                            string subKeyPath = String.Format("{0}\\{1}\\", softwareUninstallKey, CommonConstants.SystemShieldGuid);
                            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(subKeyPath, true);
                            if (subKey != null)
                            {
                                string avEngineGuid = subKey.GetValue("AVEngineGuid")?.ToString();
                                Guid parsedGuid;
                                // The value must parse as a GUID before it is placed on the
                                // command line, so only a well-formed product code reaches
                                // msiexec.
                                if (!string.IsNullOrEmpty(avEngineGuid) && Guid.TryParse(avEngineGuid, out parsedGuid))
                                {
                                    string uninstallLog = Path.Combine(TalneniaFolderPaths.TempLogFolderPath, "AVEngineUnisntLog.txt");
                                    // /x uninstalls the product by its code, /q runs without UI,
                                    // and /l*v writes a verbose log to the temp log folder.
                                    string args = string.Format("/q /l*v \"{0}\" /x{1}", uninstallLog, avEngineGuid);

                                    if (Controller.Utils.ExecuteProcess(SmartUpdaterConstants.MSIExec, args, true) == 0)
                                    {
                                        // After a clean uninstall, the registry entry and stored
                                        // GUID are removed and the cached MSI is deleted.
                                        UnRegisterAVEngine();
                                        CommonUtil.DeleteFile(Path.Combine(SmartUpdaterConstants.DefsFolder, SmartUpdaterConstants.AVEngineMSI));
                                        succeeded = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                UpdaterUtil.Log("UnInstallAVEngine Exception : ", e);
            }
            return succeeded;
        }

        /// <summary>
        /// Picks the x64 or x86 package by the bitness of the current process and saves it to
        /// avEngineFile; success is judged only by the file existing afterwards.
        /// </summary>
        public bool DownloadAVEngine(string avEngineFile)
        {
            try
            {
                if (!Directory.Exists(SmartUpdaterConstants.DefsFolder))
                {
                    Directory.CreateDirectory(SmartUpdaterConstants.DefsFolder);
                }
                string avDownloadURL = "";
                if (Environment.Is64BitProcess)
                {
                    avDownloadURL = Path.Combine(BackendConstants.AVEngineURL, SmartUpdaterConstants.AVEnginex64MSI);
                }
                else
                {
                    avDownloadURL = Path.Combine(BackendConstants.AVEngineURL, SmartUpdaterConstants.AVEnginex86MSI);
                }

                UpdaterUtil.DownloadFile(avDownloadURL, avEngineFile);
                if (File.Exists(avEngineFile))
                {
                    return true;
                }
            }
            catch(Exception e)
            {
                UpdaterUtil.Log("DownloadAVEngine Exception : ", e);
            }
            return false;
        }

        /// <summary>
        /// Reads the ProductCode property from the downloaded MSI; returns an empty string when the
        /// package can't be opened or the property can't be read.
        /// </summary>
        private string GetAVEngineProductCode()
        {
            string avEngineMSI = Path.Combine(SmartUpdaterConstants.DefsFolder, SmartUpdaterConstants.AVEngineMSI);
            MsiHandle msiHandle = null;
            string productCode = string.Empty;

            try
            {
                // Turns off the Windows Installer UI so that opening the package shows no dialogs.
                NativeMethods.MsiSetInternalUI((int)MsiInstallUILevel.None, IntPtr.Zero);
                NativeMethods.MsiOpenPackageW(avEngineMSI, out msiHandle);

                if (msiHandle != null)
                {
                    using (MsiHandle msiHandleTemp = msiHandle)
                    {
                        if (NativeMethods.MsiGetProductProperty(msiHandle, "ProductCode", out productCode) != 0) // 0 = ERROR SUCCESS
                        {
                            UpdaterUtil.Log("InstallAVEngine Product Code couldn't be foune");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                UpdaterUtil.Log("InstallAVEngine GetProductCode Exception : ", e);
            }
            finally
            {
                if (msiHandle != null)
                {
                    NativeMethods.MsiCloseHandle(msiHandle.DangerousGetHandle());
                }
            }

            return productCode;
        }
        /// <summary>
        /// Makes the engine removable by UnInstallAVEngine. It copies the engine's own
        /// UninstallString into a subkey named by SystemShieldGuid and stores the product code
        /// there and in the user database. It stops without error when the product code or the
        /// engine's uninstall entry is missing.
        /// </summary>
        private void RegisterAVEngine()
        {
            try
            {
                string productCode = GetAVEngineProductCode();
                if (string.IsNullOrEmpty(productCode))
                {
                    return;
                }

                using (RegistryKey localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    string softwareUninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";
                    string avEngineUninstallPath = softwareUninstallKey + productCode;
                    // The engine's own uninstall entry is keyed by its product code; without it
                    // there is no UninstallString to copy.
                    using (RegistryKey msiKey = localMachineKey.OpenSubKey(avEngineUninstallPath, false))
                    {
                        if (msiKey == null)
                        {
                            return;
                        }
                        string uninstallString = msiKey.GetValue("UninstallString")?.ToString();
                        if (string.IsNullOrEmpty(uninstallString))
                        {
                            return;
                        }
                        using (RegistryKey localKey = Registry.LocalMachine.OpenSubKey(softwareUninstallKey, true))
                        {
                            if (localKey != null)
                            {
                                // CreateSubKey opens the subkey if it already exists, so a
                                // reinstall overwrites the earlier values.
                                using (RegistryKey systemshieldKey = localKey.CreateSubKey(CommonConstants.SystemShieldGuid))
                                {
                                    // SystemComponent set to 1 hides this entry from the list of
                                    // installed programs.
                                    systemshieldKey.SetValue("SystemComponent", 1);
                                    systemshieldKey.SetValue("DisplayName", EntitlementController.Clerk.EntitlementResponse.ProductName);
                                    systemshieldKey.SetValue("Version", EntitlementController.Clerk.EntitlementResponse.ProductVersion);
                                    systemshieldKey.SetValue("UninstallString", uninstallString);
                                    // UnInstallAVEngine reads this value back to build its msiexec
                                    // /x command.
                                    systemshieldKey.SetValue("AVEngineGuid", productCode);
                                    UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, ControllerConstants.AVEngineGUID, productCode, true);

                                    string displayVersion = "";
                                    string fullVersion = EntitlementController.Clerk.EntitlementResponse.ProductVersion;
                                    if(!string.IsNullOrEmpty(fullVersion) && fullVersion.IndexOf('.') > 0)
                                    {
                                        displayVersion = fullVersion.Substring(0, fullVersion.LastIndexOf('.'));
                                    }
                                    systemshieldKey.SetValue("DisplayVersion", displayVersion);
                                }
                            }
                        }
                    }
                }

                // If the settings value is still empty, for example because the Uninstall key
                // couldn't be opened for writing, the product code is stored here.
                if (string.IsNullOrEmpty(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.AVEngineGUID)) && !string.IsNullOrEmpty(productCode))
                {
                    UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, ControllerConstants.AVEngineGUID, productCode, true);
                }
            }
            catch(Exception e)
            {
                UpdaterUtil.Log("InstallAVEngine RegisterAVEngine Exception : ", e);
            }
        }

         /// <summary>
         /// Removes the whole subkey created by RegisterAVEngine and blanks the stored product
         /// code, but only when that subkey exists; errors are logged.
         /// </summary>
         private void UnRegisterAVEngine()
        {
            try
            {
                using (RegistryKey localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    string softwareUninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";
                    using (RegistryKey localKey = Registry.LocalMachine.OpenSubKey(softwareUninstallKey, true))
                    {
                        if (localKey != null)
                        {
                            string subKeyPath = string.Format("{0}\\{1}\\", softwareUninstallKey, CommonConstants.SystemShieldGuid);
                            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(subKeyPath, true);
                            if (subKey != null)
                            {
                                localKey.DeleteSubKeyTree(CommonConstants.SystemShieldGuid);
                                UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, ControllerConstants.AVEngineGUID, string.Empty, true);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                UpdaterUtil.Log("UnInstallAVEngine UnRegisterAVEngine Exception : ", e);
            }

        }
    }
}
