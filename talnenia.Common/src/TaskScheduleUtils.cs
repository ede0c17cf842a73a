/*
 * Creates, reads, updates and deletes the product's Windows scheduled tasks through the
 * Microsoft.Win32.TaskScheduler wrapper, resolving each task's executable folder from an installer
 * registry key with a built-in fallback. Each Schedule* method builds a folder and executable path
 * and hands them to ScheduleATask, which builds the trigger and action, and
 * talneniaCreateScheduledTask then registers the definition in the root task folder. The static
 * IsDeleteTaskIfFound flag decides whether an existing task is replaced or left alone;
 * VerifyScheduledTasks clears it for the length of its run and sets it back afterwards, so callers
 * should not change the order of those steps. Every task-service call is wrapped in a try/catch
 * that discards the exception, so failures show up only as tasks that are not created, changed or
 * deleted.
 */
using System;
using System.Threading.Tasks;

using TaskScheduler = Microsoft.Win32.TaskScheduler;
using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;

namespace talnenia.Common
{
    public class TaskScheduleUtils
    {
        #region Private Variables and Constants

        /// <summary>
        /// Read by talneniaCreateScheduledTask: true deletes and recreates a task that already
        /// exists, false leaves the existing task untouched and returns. Shared by every caller
        /// because it is static.
        /// </summary>
        private static bool IsDeleteTaskIfFound = true;

        private const string regRootHKLM = "HKEY_LOCAL_MACHINE";

        private const string regKeyInstallerVars = @"software\talnenia\install\stvars";
        /// <summary>
        /// Registry.GetValue needs the root hive name at the start of the key path, so the hive
        /// name and the subkey are joined here.
        /// </summary>
        private const string regKeyInstallerFullPath = regRootHKLM + @"\" + regKeyInstallerVars;

        private const string regValACPath        = "ST_PATH_ACTIVECARE";

        private const string regValUpdaterPath   = "ST_PATH_UPDATER";

        private const string regValToasterPath   = "ST_PATH_TOASTER";

        private const string STDebugLogFileName  = "ScheduledTaskDebugLog.txt";

        #endregion

        #region Write scheduled task settings stuff - E.g.; when POA settings has changed

        /// <summary>
        /// Returns the folder stored under the given value name, or aDfltResult when the value is
        /// absent, empty or unreadable. Example: if the key holds an empty string for the name, the
        /// empty result is replaced by aDfltResult.
        /// </summary>
        private static string GetScheduledTaskActionPathFromReg(string aSTActionPathRegVal, string aDfltResult)
        {
            string resultPath = String.Empty;

            try
            {
                // Registry.GetValue returns the default when the value is missing but null when
                // the key itself is missing; a stored value that is not a string makes the cast
                // throw, and the catch below leaves resultPath empty.
                resultPath = (string)Registry.GetValue(regKeyInstallerFullPath, aSTActionPathRegVal, aDfltResult);
            }
            catch (Exception e)
            {
            }
            // Covers both the null from a missing key and an empty stored string; if aDfltResult
            // is also empty, the empty string is returned.
            if (string.IsNullOrEmpty(resultPath) && !string.IsNullOrEmpty(aDfltResult))
            {
                resultPath = aDfltResult;
            }
            return resultPath;
        }

        /// <summary>
        /// Plain holder passed between GetTaskScheduledSettings and
        /// SetActiveCareTaskScheduledSettings; the field initializers are the values used when
        /// nothing is read from the task.
        /// </summary>
        public class TaskScheduledSettings
        {
            /// <summary>
            /// Thirteen hour values from 0 to 720, held in one static array shared by all
            /// instances.
            /// </summary>
            public static int[] ScheduleTimes = new int[] { 0, 3, 6, 12, 24, 48, 72, 96, 120, 144, 168, 336, 720 };
            public int HoursIntervalIndex = 72;
            public bool WakeToRun = true;
            public bool DisallowStartIfOnBatteryPower = true;
            public bool IsEnabled = true;
        }

        /// <summary>
        /// Returns null when the ActiveCare task or its definition is missing; if reading throws,
        /// the object is returned with whatever fields were set before the exception.
        /// HoursIntervalIndex is never read from the task and keeps its initializer value.
        /// </summary>
        public static TaskScheduledSettings GetTaskScheduledSettings()
        {
            TaskScheduledSettings tss = new TaskScheduledSettings();
            using (TaskScheduler.TaskService ts = new TaskScheduler.TaskService())
            {
                try
                {
                    TaskScheduler.Task task = ts.FindTask(TaskSchedulerConstants.ActiveCareScheduledTaskName, true);
                    if (task == null)
                    {
                        tss = null;
                        return null;
                    }

                    TaskScheduler.TaskDefinition td = task.Definition;
                    if (td == null)
                    {
                        return null;
                    }

                    TaskScheduler.IdleTrigger itrigg = null;

                    if (td.Triggers.Count > 0)
                    {
                        // Only the first trigger is inspected; the as-cast yields null when it is
                        // not an idle trigger, so the next line throws and the catch returns the
                        // defaults for the remaining fields.
                        itrigg = td.Triggers[0] as TaskScheduler.IdleTrigger;
                        tss.IsEnabled = itrigg.Enabled;
                    }

                    tss.DisallowStartIfOnBatteryPower = td.Settings.DisallowStartIfOnBatteries;
                    tss.WakeToRun = td.Settings.WakeToRun;
                }
                catch (System.Exception e)
                {
                }
            }

            return tss;
        }

        /// <summary>
        /// Rewrites the repetition interval (and, when idleInterval is positive, the idle wait) of
        /// an existing task, skipping the write when nothing has changed. A positive idleInterval
        /// expects the first trigger to be an idle trigger; otherwise a daily trigger is expected.
        /// </summary>
        public static void UpdateScheduledTask(string taskName, int hoursInterval, int idleInterval = 0)
        {
            // A zero or negative interval, or no task name, returns without opening the task
            // service.
            if ((hoursInterval <= 0) || (String.IsNullOrEmpty(taskName)))
            {
                return;
            }

            using (TaskScheduler.TaskService ts = new TaskScheduler.TaskService())
            {
                try
                {
                    TaskScheduler.Task task = ts.FindTask(taskName, true);
                    if (task == null)
                    {
                        return;
                    }

                    TaskScheduler.TaskDefinition td = task.Definition;
                    if (td == null)
                    {
                        return;
                    }
                        // There should be only one trigger for a specific task
                    TaskScheduler.Trigger trigg = null;

                    if (td.Triggers.Count > 0)
                    {
                        if (idleInterval > 0)
                        {
                            trigg = td.Triggers[0] as TaskScheduler.IdleTrigger;
                            
                            // The stored interval is rebuilt as whole hours: Hours plus Days times
                            // 24, with minutes ignored. Example: 1 day 12 hours gives 12 + 24 =
                            // 36, so a call with hoursInterval 36 and a matching idle duration
                            // returns without writing.
                            int existingInterval = trigg.Repetition.Interval.Hours;
                            if (trigg.Repetition.Interval.Days > 0)
                            {
                                existingInterval = existingInterval + (trigg.Repetition.Interval.Days * 24);
                            }
                           
                            // Only the Hours component of the idle duration is compared, so a
                            // duration of 1 day 2 hours matches an idleInterval of 2.
                            if ((existingInterval == hoursInterval) && (td.Settings.IdleSettings.IdleDuration.Hours == idleInterval))
                            {
                                return;
                            }
                        }
                        else
                        {
                            trigg = td.Triggers[0] as TaskScheduler.DailyTrigger;
                            
                            int existingInterval = trigg.Repetition.Interval.Hours;
                            if (trigg.Repetition.Interval.Days > 0)
                            {
                                existingInterval = existingInterval + (trigg.Repetition.Interval.Days * 24);
                            }
                            if (existingInterval == hoursInterval)
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        // no trigger found, remove
                        ts.RootFolder.DeleteTask(taskName, true);
                        // A task with no triggers is deleted rather than given a new trigger.
                        return;
                    }

                    TaskScheduler.TaskDefinition newTD = ts.NewTask();

                    newTD = task.Definition;

                    // trigg was taken from the task's own definition, so the new interval is set
                    // on the trigger object that the task already holds.
                    trigg.Repetition.Interval = TimeSpan.FromHours(hoursInterval);

                    if (idleInterval > 0)
                    {
                        // Set the idle duration & timeout
                        newTD.Settings.IdleSettings.IdleDuration = TimeSpan.FromHours(idleInterval);
                        // The same hour count is used for how long the machine must be idle and
                        // for how long the task waits for that idle state.
                        newTD.Settings.IdleSettings.WaitTimeout = TimeSpan.FromHours(idleInterval);
                    }

                    // This will edit the existing task with new Definition
                    ts.RootFolder.RegisterTaskDefinition(taskName, newTD);
                   
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Applies the battery, wake and enabled settings from tss to the existing ActiveCare task
        /// and saves them with RegisterChanges; nothing is done when the task or its definition is
        /// missing, and tss must be non-null because its fields are read below.
        /// </summary>
        public static void SetActiveCareTaskScheduledSettings(TaskScheduledSettings tss)
        {
            
            using (TaskScheduler.TaskService ts = new TaskScheduler.TaskService())
            {
                try
                {
                    TaskScheduler.Task task = ts.FindTask(TaskSchedulerConstants.ActiveCareScheduledTaskName, true);
                    TaskScheduler.TaskDefinition td = null;
                    if (task == null)
                    {
                        tss = null;
                        return;
                    }

                    td = task.Definition;
                    if (td == null)
                    {
                        return;
                    }

                    // There should be only one trigger for a specific task
                    TaskScheduler.IdleTrigger itrigg = null;
                    
                    if (td.Triggers.Count > 0)
                    {
                        // As in the reader above, the first trigger is treated as the idle
                        // trigger; if it is another trigger type the cast gives null and the
                        // exception ends the update in the catch.
                        itrigg = td.Triggers[0] as TaskScheduler.IdleTrigger;
                    }
                    else
                    {
                        // no triggers found. Create an idle trigger
                        itrigg = new TaskScheduler.IdleTrigger();
                        td.Triggers.Add(itrigg);
                    }

                    itrigg.Enabled = true;
                    // Index 0 disables the trigger and leaves its interval as it was; any other
                    // index sets the repetition to the fixed ActiveCareIdleDuration rather than to
                    // a value looked up in ScheduleTimes.
                    if (tss.HoursIntervalIndex == 0)
                    {
                        itrigg.Enabled = false;
                    }
                    else
                    {
                        itrigg.Repetition.Interval = TaskSchedulerConstants.ActiveCareIdleDuration;
                    }

                    // Stop on idle end set to false for activecare
                    td.Settings.IdleSettings.StopOnIdleEnd = false;
                    td.Settings.DisallowStartIfOnBatteries = tss.DisallowStartIfOnBatteryPower;
                    td.Settings.WakeToRun = tss.WakeToRun;

                    // This will edit the existing task with new Definition
                    task.RegisterChanges();
                }
                catch (System.Exception e)
                {
                }
            }            
        }

        #endregion
        #region Create Scheduled Tasks

        /// <summary>
        /// TimeSpan.MinValue for idleTime means no idle trigger. The interval only takes effect
        /// when runOnlyIfLoggedOn is true, because the false path swaps in a logon trigger.
        /// </summary>
        private static void ScheduleATask(string workingDirectory, string executable, string taskName, string taskDesc, TimeSpan interval, string param, bool startOnIdle, TimeSpan idleTime, bool runOnlyIfLoggedOn)
        {
            try
            {
                // Default trigger fires once every day.
                TaskScheduler.Trigger trigger = new TaskScheduler.DailyTrigger(1);

                // Any idleTime other than the MinValue marker replaces the daily trigger with an
                // idle trigger, which gets no start boundary.
                if (idleTime != TimeSpan.MinValue)
                {
                    trigger = new TaskScheduler.IdleTrigger();
                }
                else
                {
                    // The daily trigger's first run is one day after the task is created.
                    trigger.StartBoundary = DateTime.Now + TimeSpan.FromDays(1);
                }

                if (runOnlyIfLoggedOn)
                {
                    trigger.Repetition.Interval = interval;
                }
                else
                {
                    // This discards the trigger built above, including an idle trigger, so the
                    // task runs at user logon; ScheduleSystemShieldTray is the one caller here
                    // that takes this path.
                    trigger = TaskScheduler.Trigger.CreateTrigger(TaskScheduler.TaskTriggerType.Logon);
                }

                TaskScheduler.ExecAction action = new TaskScheduler.ExecAction(executable, param, workingDirectory);
                talneniaCreateScheduledTask(taskName, taskDesc, trigger, action, startOnIdle, idleTime, runOnlyIfLoggedOn);
            }
            catch (System.Exception e)
            {
            }
        }

        /// <summary>
        /// Registers a new task under the root folder. When a task with the name exists,
        /// IsDeleteTaskIfFound chooses between deleting and recreating it and returning without
        /// changes.
        /// </summary>
        private static void talneniaCreateScheduledTask(string aTaskName, string aTaskDesc, TaskScheduler.Trigger aTaskTrigger, TaskScheduler.ExecAction aTaskAction, bool aRestartOnIdle, TimeSpan idleDuration, bool runOnlyIfLoggedOn)
        {
            using (TaskScheduler.TaskService ts = new TaskScheduler.TaskService())
            {
                try
                {
                    TaskScheduler.TaskDefinition td = null;

                    Microsoft.Win32.TaskScheduler.Task exists = ts.FindTask(aTaskName, true);

                    // Create the task if task doesn't exist or always create if IsDeleteTaskIfFound = true.
                    if (exists == null)
                    {
                        td = ts.NewTask();
                    }
                    else if (IsDeleteTaskIfFound)
                    {
                        ts.RootFolder.DeleteTask(aTaskName, true);
                        td = ts.NewTask();
                    }
                    else
                    {
                        return;
                    }

                    // While an instance is running, a further start request is dropped instead of
                    // queued or run in parallel.
                    td.Settings.MultipleInstances = TaskScheduler.TaskInstancesPolicy.IgnoreNew;

                    td.RegistrationInfo.Description = aTaskDesc;
                    td.Triggers.Add(aTaskTrigger);
                    td.Actions.Add(aTaskAction);
                    td.Settings.IdleSettings.RestartOnIdle = aRestartOnIdle;
                    td.Settings.IdleSettings.StopOnIdleEnd = false; // Set this to False so the scheduled task
                    // continues even when device is not in idol state
                    if (idleDuration != TimeSpan.MinValue)
                    {
                        td.Settings.IdleSettings.IdleDuration = idleDuration;
                        // Skipped for the MinValue marker, so tasks without an idle setting keep
                        // the definition's default idle values.
                        td.Settings.IdleSettings.WaitTimeout = idleDuration;
                    }
                    td.Settings.RunOnlyIfIdle = aRestartOnIdle; // If RestartOnIdle is true then user wants 'RunOnlyIfIdle'  otherwise not.
                    // A run missed because the machine was off or asleep starts as soon as
                    // possible afterwards.
                    td.Settings.StartWhenAvailable = true;
                        
                    // The task runs with the highest privileges available to its principal.
                    td.Principal.RunLevel = TaskScheduler.TaskRunLevel.Highest;

                    // The leading backslash places the task directly in the root folder, where the
                    // delete calls also look.
                    string path = "\\" + aTaskName;

                    ts.RootFolder.RegisterTaskDefinition(path, td);
                }
                catch (System.Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Deletes the named task if it exists; a missing task, a missing name or any task-service
        /// error is ignored.
        /// </summary>
        public static void talneniaDeleteScheduledTask(string aTaskName)
        {
            try
            {
                using (TaskScheduler.TaskService ts = new TaskScheduler.TaskService())
                {
                    Microsoft.Win32.TaskScheduler.Task exists = ts.FindTask(aTaskName, true);
                    if (exists != null)
                    {
                        ts.RootFolder.DeleteTask(aTaskName, true);
                    }
                }
            }
            catch
            {
            }
        }

        private static void ScheduleActiveCare()
        {
            // Unlike the other Schedule* methods, ActiveCare's fallback folder is AppLocation
            // under Program Files rather than AppLocation alone.
            string localSTAppPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), TalneniaFolderPaths.AppLocation);

            localSTAppPath = GetScheduledTaskActionPathFromReg(regValACPath, localSTAppPath);

            string localSTAppExe = System.IO.Path.Combine(localSTAppPath, TalneniaFolderPaths.SystemMechanicExecutableName);

            ScheduleATask(localSTAppPath, localSTAppExe, TaskSchedulerConstants.ActiveCareScheduledTaskName, TaskSchedulerConstants.ActiveCareScheduledTaskDesc,
                    TaskSchedulerConstants.ActiveCareScheduledTaskRepetitionInterval, TaskSchedulerConstants.ActiveCareActionExecArgs, 
                    true, TaskSchedulerConstants.ActiveCareIdleDuration, true);
        }

        /// <summary>
        /// The toaster task has no arguments, no idle trigger and a daily trigger repeating at its
        /// constant interval.
        /// </summary>
        public static void ScheduleToaster()
        {
            string localSTAppPath = TalneniaFolderPaths.AppLocation;

            localSTAppPath = GetScheduledTaskActionPathFromReg(regValToasterPath, localSTAppPath);
            
            string localSTAppExe = System.IO.Path.Combine(localSTAppPath, TaskSchedulerConstants.ToasterActionExecutableName);

            ScheduleATask(localSTAppPath, localSTAppExe, TaskSchedulerConstants.ToasterScheduledTaskName, TaskSchedulerConstants.ToasterScheduledTaskDesc,
                    TaskSchedulerConstants.ToasterScheduledTaskRepetitionInterval, null, false, TimeSpan.MinValue, true);
        }

        /// <summary>
        /// Uses the updater registry value for its folder and passes the check-for-update argument
        /// to the updater executable.
        /// </summary>
        private static void ScheduleAppUpdater()
        {
            string localSTAppPath = TalneniaFolderPaths.AppLocation;

            localSTAppPath = GetScheduledTaskActionPathFromReg(regValUpdaterPath, localSTAppPath);
            
            string localSTAppExe = System.IO.Path.Combine(localSTAppPath, TaskSchedulerConstants.SmartUpdaterActionExecutableName);

            ScheduleATask(localSTAppPath, localSTAppExe, TaskSchedulerConstants.SmartUpdaterScheduledTaskName, TaskSchedulerConstants.SmartUpdaterScheduledTaskDesc,
                    TaskSchedulerConstants.SmartUpdaterScheduledTaskRepetitionInterval, TaskSchedulerConstants.SchedulerCheckForUpdate, false, TimeSpan.MinValue, true);
        }

        /// <summary>
        /// A positive interval is taken as hours, so 12 gives a repetition of 12 hours; zero or a
        /// negative value keeps the constant default interval.
        /// </summary>
        public static void ScheduleAVDefsDownload(int interval = 0)
        {
            string localSTAppPath = TalneniaFolderPaths.AppLocation;

            localSTAppPath = GetScheduledTaskActionPathFromReg(regValUpdaterPath, localSTAppPath);
            
            string localSTAppExe = System.IO.Path.Combine(localSTAppPath, TaskSchedulerConstants.SmartUpdaterActionExecutableName);

            TimeSpan intervalTS = TaskSchedulerConstants.AVDefsDownloadScheduledTaskRepetitionInterval;

            if (interval > 0)
            {
                intervalTS = TimeSpan.FromHours(interval);
            }

            ScheduleATask(localSTAppPath, localSTAppExe, TaskSchedulerConstants.AVDefsDownloadScheduledTaskName, TaskSchedulerConstants.AVDefsDownloadScheduledTaskDesc,
                    intervalTS, TaskSchedulerConstants.AVDefs, false, TimeSpan.MinValue, true);
        }

        /// <summary>
        /// Same updater executable and folder as the AV definitions task, but with the TUDs
        /// argument and its own task name and interval.
        /// </summary>
        private static void ScheduleTUDsDownload()
        {
            string localSTAppPath = TalneniaFolderPaths.AppLocation;

            localSTAppPath = GetScheduledTaskActionPathFromReg(regValUpdaterPath, localSTAppPath);
            
            string localSTAppExe = System.IO.Path.Combine(localSTAppPath, TaskSchedulerConstants.SmartUpdaterActionExecutableName);

            ScheduleATask(localSTAppPath, localSTAppExe, TaskSchedulerConstants.TUDsDownloadScheduledTaskName, TaskSchedulerConstants.TUDsDownloadScheduledTaskDesc,
                    TaskSchedulerConstants.TUDsDownloadScheduledTaskRepetitionInterval, TaskSchedulerConstants.TUDs, false, TimeSpan.MinValue, true);
        }

        /// <summary>
        /// Reads the updater's registry value for its folder, and its false last argument gives it
        /// a logon trigger instead of a repeating one.
        /// </summary>
        private static void ScheduleSystemShieldTray()
        {
            string localSTAppPath = TalneniaFolderPaths.AppLocation;

            localSTAppPath = GetScheduledTaskActionPathFromReg(regValUpdaterPath, localSTAppPath);
            
            string localSTAppExe = System.IO.Path.Combine(localSTAppPath, TaskSchedulerConstants.SSActionExecutableName);

            ScheduleATask(localSTAppPath, localSTAppExe, TaskSchedulerConstants.SSScheduledTaskName, TaskSchedulerConstants.SSScheduledTaskDesc,
                    TaskSchedulerConstants.SSScheduledTaskRepetitionInterval, null, false, TimeSpan.MinValue, false);
        }

        #endregion
        #region Public Static Methods

        // Creating/deleting tasks required for tuneup settings.
        // 1. if the tune up is paid version, create all related tasks and update interval 
        // 2. else delete them.
        public static void VerifyScheduledTasks(bool isSystemShield, bool isPaid, bool isToaster)
        {
            // Must be cleared before any Schedule* call below: with it false, a task that already
            // exists is left as it is and only missing tasks are created, so existing intervals
            // are not rewritten here.
            IsDeleteTaskIfFound = false; // This will avoid deleting an existing task during update if there is any below.

            if (isToaster)
            {
                ScheduleToaster(); // Create the toaster task
            }

            ScheduleAppUpdater();

            // All Paid tasks. Will recreate or update intervals
            if (isPaid)
            {
                // The paid branch creates the ActiveCare and TUDs tasks, then adds or deletes the
                // AV definitions and tray tasks according to isSystemShield.
                ScheduleActiveCare();
                ScheduleTUDsDownload();
                if (isSystemShield)
                {
                    ScheduleAVDefsDownload();
                    ScheduleSystemShieldTray();
                }
                else
                {
                    talneniaDeleteScheduledTask(TaskSchedulerConstants.AVDefsDownloadScheduledTaskName);
                    talneniaDeleteScheduledTask(TaskSchedulerConstants.SSScheduledTaskName);
                }
            }
            else
            {
                // Unpaid installs lose all five paid tasks, while the toaster and updater tasks
                // set up above stay.
                DeleteUnPaidTasks();
            }

            // Restores the flag so later calls, such as the installer's, replace existing tasks
            // again.
            IsDeleteTaskIfFound = true;
        }

        /// <summary>
        /// Runs with the flag as it stands, which is true unless a VerifyScheduledTasks run is in
        /// progress, so existing toaster and updater tasks are deleted and recreated.
        /// </summary>
        public static void InstallerCreateScheduledTasks()
        {
            ScheduleToaster(); // Create the toaster task
            ScheduleAppUpdater();
        }

        /// <summary>
        /// Removes the updater and toaster tasks and then every task DeleteUnPaidTasks names,
        /// covering all task names used in this class.
        /// </summary>
        public static void InstallerRemoveScheduledTasks()
        {
            talneniaDeleteScheduledTask(TaskSchedulerConstants.SmartUpdaterScheduledTaskName);
            talneniaDeleteScheduledTask(TaskSchedulerConstants.ToasterScheduledTaskName);

            DeleteUnPaidTasks();
        }

        /// <summary>
        /// Each delete is independent, so one missing or failing task does not stop the others from
        /// being removed.
        /// </summary>
        private static void DeleteUnPaidTasks()
        {
            talneniaDeleteScheduledTask(TaskSchedulerConstants.GovernorScheduledTaskName);
            talneniaDeleteScheduledTask(TaskSchedulerConstants.ActiveCareScheduledTaskName);
            talneniaDeleteScheduledTask(TaskSchedulerConstants.TUDsDownloadScheduledTaskName);
            talneniaDeleteScheduledTask(TaskSchedulerConstants.AVDefsDownloadScheduledTaskName);
            talneniaDeleteScheduledTask(TaskSchedulerConstants.SSScheduledTaskName);
        }

        #endregion
    }
}
