/*
 * Writes a plain-text report of one exception or event into a BugReports folder under the temp log
 * folder, one new file per call. The header holds the time, the kind, the source, the message, the
 * process, the OS and the CLR, followed by the exception text. Any failure while building or
 * writing the report is passed to CommonUtil.Log and not rethrown.
 */
using System;
using System.IO;
using System.Text;

namespace talnenia.Common
{
    /// <summary>
    /// Writes a report of an exception and its context to a file in the log folder.
    /// </summary>
    public static class ProductBugReport
    {
        private const string BugReportFolder = "BugReports";

        /// <param name="isNotification">true when the report records an event (e.g. an install)
        /// rather than a failure</param>
        public static void CreateBugReport(Exception ex, string message, string source, bool isNotification)
        {
            try
            {
                // CreateDirectory does nothing when the folder already exists, so this runs safely
                // on every call.
                string folder = Path.Combine(TalneniaFolderPaths.TempLogFolderPath, BugReportFolder);
                Directory.CreateDirectory(folder);
                DateTime now = DateTime.Now;
                // The source becomes part of the file name, followed by the local time down to
                // milliseconds, as BugReport_<source>_yyyyMMdd_HHmmss_fff.txt.
                string file = Path.Combine(folder, string.Format("BugReport_{0}_{1:yyyyMMdd_HHmmss_fff}.txt", source, now));

                StringBuilder report = new StringBuilder();
                report.AppendLine("Date: " + now.ToString("u"));
                report.AppendLine("Type: " + (isNotification ? "Notification" : "Error"));
                report.AppendLine("Source: " + source);
                report.AppendLine("Message: " + message);
                report.AppendLine("Process: " + AppDomain.CurrentDomain.FriendlyName);
                report.AppendLine("OS: " + Environment.OSVersion + (Environment.Is64BitOperatingSystem ? " 64-bit" : " 32-bit"));
                report.AppendLine("CLR: " + Environment.Version);
                // With a null exception the line still appears, with nothing after the label.
                report.AppendLine("Exception: " + (ex == null ? "" : ex.ToString()));
                File.WriteAllText(file, report.ToString());
            }
            catch (Exception e)
            {
                // This also catches a failed write of the report file itself.
                CommonUtil.Log("ProductBugReport CreateBugReport", e);
            }
        }
    }
}
