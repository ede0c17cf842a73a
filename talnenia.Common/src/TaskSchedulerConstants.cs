/*
 * Holds the names, descriptions, repeat intervals and command-line arguments of the program's
 * scheduled tasks, one group of fields per task. The fields are static but neither const nor
 * readonly, so any code can reassign them at run time, and every later reader then sees the new
 * value. Some groups name their own executable while others give only arguments or only a name.
 */
using System;

namespace talnenia.Common
{
    /// <summary>
    /// Names, descriptions, intervals and arguments of the scheduled tasks.
    /// </summary>
    public static class TaskSchedulerConstants
    {
        public static string ActiveCareScheduledTaskName = "talnenia ActiveCare";
        public static string ActiveCareScheduledTaskDesc = "Runs ActiveCare maintenance while the computer is idle.";
        /// <summary>
        /// 72 hours is three days, so TimeSpan.FromHours(72) gives 3.00:00:00 between runs.
        /// </summary>
        public static TimeSpan ActiveCareScheduledTaskRepetitionInterval = TimeSpan.FromHours(72);
        /// <summary>
        /// Ten minutes of idle time, a value kept apart from the 72-hour repetition interval above.
        /// </summary>
        public static TimeSpan ActiveCareIdleDuration = TimeSpan.FromMinutes(10);
        public static string ActiveCareActionExecArgs = "-activecare";

        public static string ToasterActionExecutableName = "SMToaster.exe";
        public static string ToasterScheduledTaskName = "talnenia Toaster";
        public static string ToasterScheduledTaskDesc = "Shows notifications about the state of the computer.";
        public static TimeSpan ToasterScheduledTaskRepetitionInterval = TimeSpan.FromHours(24);

        public static string SmartUpdaterActionExecutableName = "talnenia.SmartUpdater.exe";
        public static string SmartUpdaterScheduledTaskName = "talnenia SmartUpdater";
        public static string SmartUpdaterScheduledTaskDesc = "Checks for product updates.";
        public static TimeSpan SmartUpdaterScheduledTaskRepetitionInterval = TimeSpan.FromHours(24);
        public static string SchedulerCheckForUpdate = "-scheduler";

        public static string AVDefsDownloadScheduledTaskName = "talnenia AVDefsDownload";
        public static string AVDefsDownloadScheduledTaskDesc = "Downloads System Shield antivirus definitions.";
        /// <summary>
        /// Four hours is the shortest interval here: six runs in 24 hours, against one for each
        /// daily task.
        /// </summary>
        public static TimeSpan AVDefsDownloadScheduledTaskRepetitionInterval = TimeSpan.FromHours(4);
        public static string AVDefs = "-avdefs";

        public static string TUDsDownloadScheduledTaskName = "talnenia TUDsDownload";
        public static string TUDsDownloadScheduledTaskDesc = "Downloads tune-up definitions.";
        public static TimeSpan TUDsDownloadScheduledTaskRepetitionInterval = TimeSpan.FromHours(24);
        public static string TUDs = "-tuds";

        public static string SSActionExecutableName = "SSTray.exe";
        public static string SSScheduledTaskName = "talnenia SystemShield";
        public static string SSScheduledTaskDesc = "Starts the System Shield tray at logon.";
        public static TimeSpan SSScheduledTaskRepetitionInterval = TimeSpan.FromHours(24);

        /// <summary>
        /// Only a task name is defined for this group: it has no description, interval or
        /// arguments.
        /// </summary>
        public static string GovernorScheduledTaskName = "talnenia Governor";
    }
}
