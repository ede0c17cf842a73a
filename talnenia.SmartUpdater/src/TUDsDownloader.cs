/*
 * Keeps a local TUDs content package current and can send a zipped TUDs file to the backend once.
 * UpdateTUDs fetches an ini file whose tuds section gives the package URL, byte size and SHA256.
 * It keeps an existing package only when the package matches both, and otherwise calls
 * DownloadTuds, which retries the download and validation and writes a history row on success. A
 * second, independent step compares the entitlement's posting flag with an upload timestamp kept
 * in the registry: it uploads and stamps when posting is on and no stamp exists, and clears the
 * stamp when posting is off. TUDModel is the JSON body of the upload.
 */
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Controller.TUDs;
using talnenia.Resources.Resources;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.IO;

namespace talnenia.SmartUpdater
{
    /// <summary>
    /// Downloads TUDs content and uploads TUDs back to server
    /// </summary>
    public class TUDsDownloader
    {
        /// <summary>
        /// Read and written under HKLM in the 32-bit registry view.
        /// </summary>
        private string RegPath = @"Software\talnenia";
        private const string TUDS = "tuds";

        /// <summary>
        /// Download & Upload TUDs
        /// </summary>
        /// <returns>Always True</returns>
        public bool UpdateTUDs()
        {
            string TUDIniFile = Path.Combine(TUDConstants.TUDsFolderPath, TUDConstants._TUDINI);
            try
            {
                if (!Directory.Exists(TUDConstants.TUDsFolderPath))
                    Directory.CreateDirectory(TUDConstants.TUDsFolderPath);

                // The return value is ignored, and the File.Exists check below decides whether the
                // ini is used.
                UpdaterUtil.DownloadFile(BackendConstants.TUDsIniURL, TUDIniFile);
                if (File.Exists(TUDIniFile))
                {
                    IniFileReader TUDIni = new IniFileReader(TUDIniFile);
                    string tudsCabFileUrl = TUDIni.GetEntryValue(TUDS, "TUDsFile");
                    string fileSize = TUDIni.GetEntryValue(TUDS, "Size");
                    long size = 0;
                    if (!String.IsNullOrEmpty(fileSize))
                        size = Int64.Parse(fileSize);
                    string tudsSHA = TUDIni.GetEntryValue(TUDS, "SHA256");

                    bool downloadTuds = true;
                    string tudsCabFile = Path.Combine(TUDConstants.TUDsFolderPath, TUDConstants._TUDCAB);
                    if (File.Exists(tudsCabFile))
                    {
                        // ValidateFile also deletes a file whose size or hash does not match, so a
                        // stale package is removed before being fetched again.
                        if (UpdaterUtil.ValidateFile(tudsCabFile, size, tudsSHA))
                        {
                            downloadTuds = false;
                        }
                    }

                    if (downloadTuds)
                    {
                        DownloadTuds(tudsCabFileUrl, tudsCabFile, size, tudsSHA);
                    }
                }
            }
            catch(Exception ex)
            {
                UpdaterUtil.Log("UpdateTUDs Download Exception : ", ex);
            }

            // Runs even when the download step failed, because the two steps are independent.
            try
            {
                string uploadDate = GetTudsUploadDateFromReg();
                // Posting on with no stamp uploads and stamps; posting off with a stamp clears it;
                // the other two combinations do nothing, so the upload happens at most once while
                // a stamp exists.
                if (EntitlementController.IsTudsPostEnabled && string.IsNullOrEmpty(uploadDate))
                {
                    UploadTuds();
                    // The stamp is written even when UploadTuds returns early or fails, because
                    // that method swallows every exception.
                    SetTudsUploadDate(Controller.Utils.DateTimeNow.Ticks.ToString());
                }
                else if (!EntitlementController.IsTudsPostEnabled && !string.IsNullOrEmpty(uploadDate))
                {
                    // Posting is disabled: clear the stored upload date.
                    SetTudsUploadDate(""); 
                }
            }
            catch (Exception ex)
            {
                UpdaterUtil.Log("UploadTUDs Exception : ", ex);
            }
            // Every failure path returns true as well, so a caller cannot tell success from
            // failure.
            return true;
        }

        /// <summary>
        /// Download Method
        /// </summary>
        private void DownloadTuds(string tudsCabFileUrl, string tudsCabFile, long size, string tudsSHA)
        {
            try
            {
                // Removing the file makes the first ValidateFile in DownloadAndValidateFile fail,
                // so it goes straight to up to three download-and-validate rounds, each doing up
                // to three fetches: at most nine requests.
                if (File.Exists(tudsCabFile)) { File.Delete(tudsCabFile); }
                if (UpdaterUtil.DownloadAndValidateFile(tudsCabFileUrl, tudsCabFile, size, tudsSHA))
                {
                    // History is recorded only after the size and hash have both matched.
                    string updatedTime = Controller.Utils.DateTimeNow.Ticks.ToString();
                    UserDBController.Instance.InsertHistory(ControllerConstants.TUDsDefsToolId,
                                                            global::talnenia.Resources.Resources.Resources.History_Template_TUDs_updated, "1",
                                                            global::talnenia.Resources.Resources.Resources.Update, updatedTime, global::talnenia.Resources.Resources.Resources.Update);
                }
            }
            catch (Exception ex)
            {
                UpdaterUtil.Log("DownloadTuds Exception : ", ex);
            }
        }

        /// <summary>
        /// Upload method
        /// </summary>
        private void UploadTuds()
        {
            try
            {
                string tudsFile = Path.Combine(TUDConstants.TUDsFolderPath, TUDConstants._TUDSIZip);
                if (!File.Exists(tudsFile))
                { return; }
                FileInfo fileInfo = new FileInfo(tudsFile);
                // The limit is 3,145,728 bytes, and a file of exactly that size still passes
                // because the test is strictly greater than.
                if (fileInfo.Length > (3 * 1024 * 1024)) //Only files less than 3MB will be uploaded to server
                { return; }
                TUDModel content = new TUDModel();
                byte[] tudsByteArray = File.ReadAllBytes(tudsFile);
                // Base64 grows the data by a third; a 3,145,728-byte file becomes 4,194,304
                // characters.
                content.Content = Convert.ToBase64String(tudsByteArray);
                content.MACAddress = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.MACAddress);
                content.SortOrder = 1;
                string contentJson = JsonConvert.SerializeObject(content); //model to json
                Controller.Utils.PostToURL(BackendConstants.TUD_Upload_URL, contentJson, "application/json"); //post http method
                // The local zip is removed only when PostToURL returned without throwing.
                CommonUtil.DeleteFile(tudsFile);
            }
            catch 
            { 
            }
        }

        /// <summary>
        /// To Read the entitled Upload Date only from the registry
        /// </summary>
        /// <returns>Upload Date for Entitled Users</returns>
        private string GetTudsUploadDateFromReg()
        {
            string tudsUploadDate = "";

            try
            {
                // On 64-bit Windows, the 32-bit view reads the WOW6432Node copy of the key.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (RegistryKey subKey = baseKey.OpenSubKey(RegPath))
                    {
                        // A missing key or value gives an empty string, which UpdateTUDs treats as
                        // never uploaded; errors are logged and give the same result.
                        if (subKey != null)
                        {
                            object oEntValue = subKey.GetValue(ControllerConstants.TUDsUploadDate);
                            tudsUploadDate = (oEntValue != null) ? oEntValue.ToString() : "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UpdaterUtil.Log("GetTudsUploadDateFromReg Exception: ", ex);
            }

            return tudsUploadDate;
        }
        /// <summary>
        /// To Write the Upload date to registry
        /// </summary>
        /// <param name="uploadDate">Updated/Current Timestamp</param>
        private void SetTudsUploadDate(string uploadDate)
        {
            try
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    // Opens the key for writing, which needs write access to HKLM; any failure is
                    // only logged.
                    using (RegistryKey subKey = baseKey.OpenSubKey(RegPath, true))
                    {
                        // Writes a string value, so clearing stores an empty string rather than
                        // deleting the value.
                        subKey.SetValue(ControllerConstants.TUDsUploadDate, uploadDate);
                    }
                }
            }
            catch (Exception ex)
            {
                UpdaterUtil.Log("SetTudsUploadDate Exception: ", ex);
            }
        }
    }

    /// <summary>
    /// With Newtonsoft's default settings, the property names become the JSON keys; UploadTuds
    /// always sets SortOrder to 1.
    /// </summary>
    public class TUDModel
    {
        public string MACAddress { get; set; }
        public string Content { get; set; }
        public int SortOrder { get; set; }
    }
}
