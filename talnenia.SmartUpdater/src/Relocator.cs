/*
 * Checks for an application update, downloads it and launches it. InstallUpdates makes sure the
 * updater folder under the machine-wide application data folder exists and drops its ReadOnly
 * flag. It then has UpdaterUtil.DownloadUpdate fetch the updater executables from the
 * entitlement's base update URL and hands off to InstallUpdateFiles. That method copies the
 * install script file from this assembly's folder into the updater folder, starts the downloaded
 * updater app with the main executable's path as its argument, and writes an update history row.
 * Progress and errors go to the log through UpdateStatusInfo, and the public result is true only
 * when both the download and the launch step succeed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Threading;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Resources.Resources;

namespace talnenia.SmartUpdater
{
    /// <summary>
    /// Downloads and runs the application updater.
    /// </summary>
    public class Relocator
    {
        // To set -s for forced upgrade
        private bool m_ForceInstall = false;

        /// <summary>
        /// The flag is only read later, when the updater's argument string is built.
        /// </summary>
        public Relocator(bool isForceInstall)
        {
            m_ForceInstall = isForceInstall;
        }

        /// <summary>
        /// To Enter the updater controller methodology
        /// </summary>
        /// <returns>Updater Succeeded or Not</returns>
        public bool InstallUpdates()
        {
            try
            {
                if (!Directory.Exists(SmartUpdaterConstants.SmartUpdaterFolder))
                {
                    Directory.CreateDirectory(SmartUpdaterConstants.SmartUpdaterFolder);
                }
                DirectoryInfo dirInfo = new DirectoryInfo(SmartUpdaterConstants.SmartUpdaterFolder);
                // Clears just the ReadOnly bit and keeps every other attribute the folder has.
                dirInfo.Attributes &= ~FileAttributes.ReadOnly;

                UpdateStatusInfo("Downloading Updater");
                // DownloadUpdate derives the SMUpdater.exe URL from this URL's directory, and its
                // result reflects only the Update.exe download.
                if (UpdaterUtil.DownloadUpdate(EntitlementController.Clerk.EntitlementResponse.BaseUpdateUrl))
                {
                    // Pauses two seconds between the download and the install step.
                    Thread.Sleep(2000);
                    if (InstallUpdateFiles())
                    {
                        UpdateStatusInfo("SmartUpdater Product is updated.");
                        return true;
                    }
                }
            }
            catch
            {

            }
            // Every exception above is swallowed without logging, so a caller sees only false.
            return false;
        }


        /// <summary>
        /// Copies update.iss to updater folder, runs the downloaded updater app and records the update in history.
        /// With force install the updater gets the -s switch.
        /// </summary>
        private bool InstallUpdateFiles()
        {
            try
            {
                // The main executable and the script source are looked up next to this assembly,
                // not in the updater folder.
                string currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                String SMUpdaterFolderFullPath = SmartUpdaterConstants.SmartUpdaterFolder;
                String talneniaUpdaterFile = Path.Combine(SMUpdaterFolderFullPath, SmartUpdaterConstants.talneniaUpdaterFile);
                String talneniaUpdaterAppFile = Path.Combine(SMUpdaterFolderFullPath, SmartUpdaterConstants.talneniaUpdaterAppFile);

                // Both downloaded files must be present, although only the app file is run below.
                if (File.Exists(talneniaUpdaterFile) && File.Exists(talneniaUpdaterAppFile))
                {
                    string systemMechanicExecutable = Path.Combine(currentDir, SmartUpdaterConstants.SystemMechanicExecutableName);
                    if (m_ForceInstall)
                    {
                        // The switch is appended to the argument string, not to the path, so the
                        // updater receives the executable path followed by a space and -s.
                        systemMechanicExecutable += " -s";
                    }
                    String InstallISSFile = Path.Combine(currentDir, SmartUpdaterConstants.InstallUpdateISS);
                    String InstallISSFileInMyData = Path.Combine(SMUpdaterFolderFullPath, SmartUpdaterConstants.InstallUpdateISS);

                    #region copy Update.iss to SM ProgramData
                    // A failed copy is logged but does not stop the updater from being launched.
                    try
                    {
                        UpdaterUtil.RemoveReadOnlyAttribute(InstallISSFile);

                        // The old copy is removed first, and the overwrite flag on File.Copy
                        // covers any file that is still there.
                        CommonUtil.DeleteFile(InstallISSFileInMyData);

                        File.Copy(InstallISSFile, InstallISSFileInMyData, true);
                        // The flag is cleared on the copy too, so a later run can delete or
                        // replace it.
                        UpdaterUtil.RemoveReadOnlyAttribute(InstallISSFileInMyData);
                    }
                    catch (Exception cEx)
                    {
                        UpdateStatusInfo("Copy UpdateISS Exception: ", cEx);
                    }
                    #endregion

                    #region Execution of Update.exe process
                    // The return value is ignored, so the history row below is written whatever
                    // the process does.
                    Controller.Utils.ExecuteProcess(talneniaUpdaterAppFile, systemMechanicExecutable, false);
                    // The timestamp is stored as the tick count of DateTimeNow in decimal text.
                    string updatedTime = Controller.Utils.DateTimeNow.Ticks.ToString();
                    UserDBController.Instance.InsertHistory(ControllerConstants.AppUpdateToolId,
                                                            global::talnenia.Resources.Resources.Resources.History_Template_App_updated, "1",
                                                            global::talnenia.Resources.Resources.Resources.Update, updatedTime, global::talnenia.Resources.Resources.Resources.Update);
                    #endregion
                    UpdateStatusInfo("Updater finished.");
                }
                else
                {
                    // Also reached when only one of the two files downloaded.
                    UpdateStatusInfo("Updater file NOT found.");
                    return false;
                }
            }
            catch (Exception iuEx)
            {
                UpdateStatusInfo("InstallUpdateFiles Exception: ", iuEx);
                return false;
            }

            // Reaching here means the updater was started and history written, even if the script
            // copy failed.
            return true;
        }
        /// <summary>
        /// Prefixes every message with the class name, and UpdaterUtil.Log appends the exception
        /// text after " : " when one is given.
        /// </summary>
        private void UpdateStatusInfo(string info, Exception ex = null)
        {
            if (ex != null)
                UpdaterUtil.Log("Relocator : " + info, ex);
            else
                UpdaterUtil.Log("Relocator : " + info);
        }
    }
}
