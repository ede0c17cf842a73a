/*
 * Finds installed security products that count as conflicts and records the result in shared
 * static state. AntivirusInfoAnalyze runs the scan on a separate thread and waits for it to
 * finish. The scan asks the SecurityInfo tool for its product lists, resets the flags, and fills
 * them first from the antivirus list and then from the anti-spyware list. The returned string
 * holds only antivirus names; anti-spyware names go only into ListOfConflictingAVs.
 */
using talnenia.SDKModels;
using talnenia.Controller;
using System;
using talnenia.Controller.SQLite;
using talnenia.SDKCommon;
using System.Threading;

namespace talnenia.Infrastructure
{
    public static class InfrastructureUtils
    {
        /// <summary>
        /// These are case-sensitive substring markers: any name containing SystemShield is skipped,
        /// and names containing Windows count as conflicts only on Windows 7.
        /// </summary>
        private const string SystemShield = "System Shield";
        private const string Windows = "Windows";
        /// <summary>
        /// Set when any product outside the exclusions counts as a conflict; a true value makes the
        /// scan write the settings value below.
        /// </summary>
        public static bool MultipleAVsFound { get; set; }
        /// <summary>
        /// Also true for active Windows-named products that are not conflicts.
        /// </summary>
        public static bool IsAntiVirusFound { get; set; }
        /// <summary>
        /// Names are joined with a comma and a space, e.g. "A, B", with antivirus names first and
        /// anti-spyware names merged in after them.
        /// </summary>
        public static  string ListOfConflictingAVs { get; set; }

        static InfrastructureUtils()
        {

            MultipleAVsFound = false;
            ListOfConflictingAVs = string.Empty;
        }
   

        public static string AntivirusInfoAnalyze()
        {
            string conflictingAvs = "";
            try
            {
                // Runs the scan on its own thread and waits for it, so the list it returns and
                // MultipleAVsFound, IsAntiVirusFound and ListOfConflictingAVs are filled.
                Thread thread = new Thread(() => { conflictingAvs = AntivirusInfoAnalyzeThread(); });
                thread.Start();
                thread.Join();
            }
            catch (Exception ex)
            {
                // This catch sees only failures to create, start or join the thread; the scan
                // catches and logs its own exceptions on the worker thread.
                Controller.Controller.Log(Controller.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low);
            }
            return conflictingAvs;
        }

        private static string AntivirusInfoAnalyzeThread()
        {
            Controller.Controller.Log(Controller.Utils.GetCurrentMethodName() + " Thread start", Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);

            
            string result = "";
            try
            {
                // The tool is used as a dynamic object, so a missing member or a result of another
                // type throws at run time and is logged below.
                dynamic tool = SDKModel.Tools[ToolEnum.SecurityInfo];
                SecurityInfoToolResult toolResult = ((SecurityInfoToolResult)tool.PerformAction(ActionEnum.GetJson, "recommended", false));

                // The reset comes after the tool call, so if that call throws, the flags and list
                // keep the values from the previous scan.
                MultipleAVsFound = false;
                IsAntiVirusFound = false;
                ListOfConflictingAVs = "";
                result = GetConflictingAntiViruses(toolResult.AVList);
                // Only a non-empty result is copied; the anti-spyware step checks whether the list
                // is empty to decide between starting it and appending to it.
                if (string.IsNullOrEmpty(result) == false)
                {
                    ListOfConflictingAVs = result;
                }
                // Runs after the antivirus names are stored, because it merges its match into
                // ListOfConflictingAVs and may set MultipleAVsFound.
                IsAnySpywareEnabled(toolResult.ASList);
                if (MultipleAVsFound == true)
                {

                    // A conflict from either list stores false for the real-time protection
                    // setting in the user settings table.
                    UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSEnableRealTimeProtectionIsChecked, false.ToString());
                }

            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Controller.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Medium);
            }
            Controller.Controller.Log(Controller.Utils.GetCurrentMethodName() + " Thread finish", Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
            
            return result;
        }

        /// <summary>
        /// Collects the names of conflicting on-state antivirus products and sets both flags as a
        /// side effect; a null or empty list returns the empty string and leaves the flags as they
        /// are.
        /// </summary>
        private static string GetConflictingAntiViruses(AntivirusItemList avList)
        {
            string result = "";
            if (avList == null || avList.Count <= 0) return result;
            // The separator is empty before the first name and ", " afterwards, so products A and
            // B yield "A, B" with no leading comma.
            string seperator = "";
            try
            {
                foreach (AntivirusItem av in avList)
                {
                    Controller.Controller.Log(Controller.Utils.GetCurrentMethodName() + ": " + av.DisplayName + ", state: " +av.State.ToString(), Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
                    // Products not in the On state, and any whose name contains SystemShield, are
                    // skipped and change neither flag.
                    if (av.State == SecurityProductState.On && av.DisplayName.Contains(SystemShield) == false)
                    {
                        // On Windows 7 every remaining on-state product is a conflict,
                        // Windows-named ones included; on other systems Windows-named ones are
                        // exempt.
                        if (talnenia.Common.CommonUtil.IsWindows7())
                        { 
                            // Antivirus conflict for Windows 7 operating system
                            MultipleAVsFound = true;
                            IsAntiVirusFound = true;
                            result = result + seperator + av.DisplayName;
                            seperator = ", ";
                            Controller.Controller.Log(Controller.Utils.GetCurrentMethodName() + " Win7 : " + result, Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
                        }
                        else if (av.DisplayName.Contains(Windows) == false)
                        { // Antivirus conflict for non Windows 7 operating system
                            MultipleAVsFound = true;
                            IsAntiVirusFound = true;
                            result = result + seperator + av.DisplayName;
                            seperator = ", ";
                            Controller.Controller.Log(Controller.Utils.GetCurrentMethodName() + " : " + result, Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
                        }
                        else if (av.DisplayName.Contains(Windows))
                        { // There is antivirus present, even if it is not conflict (Windows Defender);
                            IsAntiVirusFound = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // If an exception occurs partway through the loop, the method still returns the
                // names gathered before it.
                Controller.Controller.Log(Controller.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Medium);
            }

            return result;
        }

        /// <summary>
        /// Applies the same exclusions and Windows 7 rule as the antivirus check, but stops at the
        /// first conflicting entry and merges only that name; returns true when such an entry was
        /// found.
        /// </summary>
        private static bool IsAnySpywareEnabled(AntiSpywareItemList asList)
        {
            bool result = false;

            if (asList == null || asList.Count <= 0) return result;
            string seperator = ", ";
            try
            {
                foreach (AntiSpywareItem antiSpyware in asList)
                {
                    Controller.Controller.Log(Controller.Utils.GetCurrentMethodName() + ": " + antiSpyware.DisplayName + ", Enabled: " + antiSpyware.Enabled, Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
                    // Enabled must be exactly true; entries with null or false are skipped, as are
                    // names containing SystemShield.
                    if (antiSpyware.Enabled != null && antiSpyware.Enabled != null && antiSpyware.Enabled == true && antiSpyware.DisplayName.Contains(SystemShield) == false)
                    {
                        if (talnenia.Common.CommonUtil.IsWindows7())
                        {
                            // Antivirus conflict for Windows 7 operating system
                            Controller.Controller.Log(Controller.Utils.GetCurrentMethodName() + " Win7 Spyware is enabled for " + antiSpyware.DisplayName, Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
                            MultipleAVsFound = true;
                            IsAntiVirusFound = true;
                            result = true;
                            // Contains is a substring test: list "A" with entry "C" becomes "A,
                            // C", while entry "A", or any name contained in one already listed,
                            // leaves the list unchanged.
                            if (string.IsNullOrEmpty(ListOfConflictingAVs) == false && ListOfConflictingAVs.Contains(antiSpyware.DisplayName) == false)
                            {
                                ListOfConflictingAVs = ListOfConflictingAVs + seperator + antiSpyware.DisplayName;
                                break;
                            }
                            else if (string.IsNullOrEmpty(ListOfConflictingAVs) == false)
                            {
                                break;
                            }
                            else
                            {
                                ListOfConflictingAVs = antiSpyware.DisplayName;
                                break;
 
                            }
                        }
                        else if (antiSpyware.DisplayName.Contains(Windows) == false)
                        {
                            Controller.Controller.Log(Controller.Utils.GetCurrentMethodName() + " Spyware is enabled for " + antiSpyware.DisplayName, Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
                            MultipleAVsFound = true;
                            IsAntiVirusFound = true;
                            result = true;
                            if (string.IsNullOrEmpty(ListOfConflictingAVs) == false && ListOfConflictingAVs.Contains(antiSpyware.DisplayName) == false)
                            {
                                ListOfConflictingAVs = ListOfConflictingAVs + seperator + antiSpyware.DisplayName;
                                break;
                            }
                            else if (string.IsNullOrEmpty(ListOfConflictingAVs) == false)
                            {
                                break;
                            }
                            else
                            {
                                ListOfConflictingAVs = antiSpyware.DisplayName;
                                break;
                            }
                        }
                        else if (antiSpyware.DisplayName.Contains(Windows))
                        {
                            // There is antivirus present, even if it is not conflict (Windows Defender)
                            IsAntiVirusFound = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Controller.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Medium);
            }

            return result;
        }
    }
}
