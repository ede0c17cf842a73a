using talnenia.Common;
using talnenia.Controller;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;

namespace talnenia.SmartUpdater
{
    public static class UpdaterUtil
    {
        #region "VARS"

        /// <summary>
        /// To lock the process of Updater.exe
        /// </summary>
        static private object m_LockObject = new object();

        #endregion "VARS"

        #region "Methods"

        public static bool DownloadUpdate(string updateUrl)
        {
            string updaterFile = Path.Combine(SmartUpdaterConstants.SmartUpdaterFolder, SmartUpdaterConstants.talneniaUpdaterFile);
            string appUpdaterFile = Path.Combine(SmartUpdaterConstants.SmartUpdaterFolder, SmartUpdaterConstants.talneniaUpdaterAppFile);
            if (!String.IsNullOrEmpty(updateUrl))
            {
                String updaterAppUrl = Path.Combine(updateUrl.Substring(0, updateUrl.LastIndexOf('/') + 1), SmartUpdaterConstants.talneniaUpdaterAppFile);
                try
                {
                    DownloadFile(updaterAppUrl, appUpdaterFile);
                    return DownloadFile(updateUrl, updaterFile);
                }
                catch
                {
                }
            }
            return false;
        }

        public static bool DownloadFile(string updateUrl, string updaterFile)
        {
            if (!String.IsNullOrEmpty(updateUrl))
            {
                CommonUtil.DeleteFile(updaterFile);
                return DownloadClientFile(updateUrl, updaterFile);
            }
            return false;
        }

        /// <summary>
        /// To Download file from web location, on downloaded completed, files size and hash value also
        /// verified. Files downloaded for 3 times, if got validated file action returns else returns false
        /// </summary>
        /// <param name="updateUrl">Path (URL) from where we need to download the file</param>
        /// <param name="updaterFile">Filename of the downloaded file</param>
        /// <param name="size">Size of the file</param>
        /// <param name="iniSHA256">Hash value of the file</param>
        /// <returns>Boolean value based on the result</returns>
        public static bool DownloadAndValidateFile(string updateUrl, string updaterFile, long size, string iniSHA256)
        {
            int retry = 0;
            try
            {
                if ((ValidateFile(updaterFile, size, iniSHA256)))
                {
                    retry = 10;
                }
                else
                {
                    do
                    {
                        retry++;
                        if ((DownloadFile(updateUrl, updaterFile) && ValidateFile(updaterFile, size, iniSHA256)))
                        {
                            retry = 10;
                        }
                    } while (retry < 3);
                }
            }
            catch
            {

            }

            return retry == 10;
        }

        /// <summary>
        /// To validate the downloaded file size and hash value to make sure the file is downloaded
        /// completely
        /// </summary>
        /// <param name="updaterFile">Filename of the downloaded file</param>
        /// <param name="size">Size of the file</param>
        /// <param name="iniSHA256">Hash value of the file to check</param>
        /// <returns>Boolean value based on the result</returns>
        public static bool ValidateFile(string updaterFile, long size, string iniSHA256)
        {
            bool isValid = false;
            try
            {
                if (File.Exists(updaterFile))
                {
                    FileInfo fileInfo = new FileInfo(updaterFile);
                    if ((fileInfo.Length == size))
                    {
                        SHA256 sHA256 = SHA256.Create();
                        FileStream fileStream = new FileStream(updaterFile, FileMode.Open);
                        fileStream.Position = 0;
                        byte[] data = sHA256.ComputeHash(fileStream);
                        if (BitConverter.ToString(data).Replace("-", String.Empty).Equals(iniSHA256, StringComparison.OrdinalIgnoreCase))
                        {
                            isValid = true;
                        }
                        fileStream.Close();
                    }

                    if (!isValid)
                    {
                        CommonUtil.DeleteFile(updaterFile);
                    }
                }
            }
            catch
            {
            }
            return isValid;
        }
        #region "Copy/Move/Delete Files"

        /// <summary>
        /// Re-try the download for three times until it succeeds.
        /// </summary>
        /// <param name="URL">Path (URL) from where we need to download the file</param>
        /// <param name="updaterFile">Filename of the downloaded file</param>
        /// <returns>Boolean value based on the result</returns>
        private static bool DownloadClientFile(String URL, string updaterFile)
        {
            using (WebClient client = new WebClient())
            {
                int reTry = 0;

                while (reTry < 3)
                {
                    try
                    {
                        client.DownloadFile(URL, updaterFile);
                        reTry = 10;
                    }
                    catch (Exception ex)
                    {
                        reTry++;
                        Log("UpdaterUtil DownloadClientFile Failed: " + updaterFile + " : " + ex.ToString());
                    }
                }
                return (reTry == 10);
            }
        }
        /// <summary>
        /// To copy the file from source folder to destination folder.
        /// </summary>
        /// <param name="source">Source folder path</param>
        /// <param name="destination">Destination folder path</param>
        /// <param name="fileName">Name of the file (Update.exe)</param>
        public static void CopyFile(string source, string destination, string fileName)
        {
            source = Path.Combine(source, fileName);
            destination = Path.Combine(destination, fileName);

            string tempDestination = destination + ".tmp";
            try
            {
                File.Copy(source, tempDestination, true);
                CommonUtil.DeleteFile(destination);
                File.Move(tempDestination, destination);
            }
            catch (Exception ex)
            {
                Log("UpdaterUtil CopyFile Failed: " + destination, ex);
            }
        }

        #endregion "Copy/Move/Delete Files"

        /// <summary>
        /// this method is used write logs to the Updater log file
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static int Log(string message)
        {
            CommonUtil.Log(message, "", "");
            return 0;
        }

        public static int Log(string message, Exception ex)
        {
            return Log(message + " : " + ex.ToString());
        }

        /// <summary>
        /// To remove read-only permission from a specific file and save.
        /// </summary>
        /// <param name="file">Filename of the file (SystemMechanic.exe/Update.iss)</param>
        public static void RemoveReadOnlyAttribute(string file)
        {
            try
            {
                FileAttributes attrFile = File.GetAttributes(file);
                if ((attrFile & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    attrFile &= ~FileAttributes.ReadOnly;
                    File.SetAttributes(file, attrFile);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// To check whether new version available by comparing the existing SystemMechanic.exe file version and version in the entitlement
        /// This method to be used for self updates only
        /// </summary>
        /// <returns>IsNewVersionAvailable - boolean flag to set whether the SMUpdater forced to run cycle</returns>
        public static bool IsNewVersionAvailable()
        {
            int versionDiffernce = 0;
            string existingProductVersion = "";
            try
            {
                string updaterPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                existingProductVersion = FileVersionInfo.GetVersionInfo(Path.Combine(updaterPath, SmartUpdaterConstants.SystemMechanicExecutableName)).ProductVersion;
                var oldVersion = new Version(existingProductVersion);
                var newVersion = new Version(EntitlementController.Clerk.EntitlementResponse.ProductVersion);
                versionDiffernce = newVersion.CompareTo(oldVersion);
            }
            catch (Exception ex)
            {
                Log("IsNewVersion Exception: ExeVersion: " + existingProductVersion + ", EntVersion: " + EntitlementController.Clerk.EntitlementResponse.ProductVersion, ex);
            }
            return (versionDiffernce > 0);
        }


        #endregion   "Methods"
    }
}
