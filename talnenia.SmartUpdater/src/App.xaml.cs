/*
 * Runs one update task, chosen by the first command-line argument, and then ends the process.
 * OnStartup starts a watchdog timer, takes a single-instance mutex, sets up the controller
 * singletons, the UI culture and entitlement, and then does one thing: it opens a download or
 * update window, runs a silent install, or posts a stored web request. Every exit goes through
 * Close, which logs and calls Environment.Exit, so no code after a Close call runs. Unhandled
 * exceptions from the dispatcher, the app domain and unobserved tasks all end in HandleException,
 * which logs, files a bug report and exits with code 1.
 */
using System;
using System.Windows;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Resources;
using System.Threading;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Globalization;
using talnenia.Controller.SQLite;
using Newtonsoft.Json;

namespace talnenia.SmartUpdater
{
    public partial class App : Application
    {
        System.Timers.Timer m_UpdaterTimer;

        // The single-instance guard, held for the life of the process.
        Mutex smartUpdaterMutex;

        /// <summary>
        /// The interval is SmartUpdaterConstants.UpdateWaitTime in milliseconds. Elapsed is raised
        /// on a thread-pool thread, so the process is ended from there and not from the UI thread.
        /// </summary>
        void UpdateTimer()
        {
            m_UpdaterTimer = new System.Timers.Timer(SmartUpdaterConstants.UpdateWaitTime);
            m_UpdaterTimer.Elapsed += UpdaterTimer_Elapsed;
            m_UpdaterTimer.Start();
        }

        /// <summary>
        /// On the first tick the timer is stopped and released, and then the process exits with
        /// code 0. A run cut short by the watchdog therefore reports the same exit code as a normal
        /// finish.
        /// </summary>
        void UpdaterTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (null != m_UpdaterTimer)
            {
                m_UpdaterTimer.Stop();
                m_UpdaterTimer.Elapsed -= UpdaterTimer_Elapsed;
                m_UpdaterTimer.Dispose();
                m_UpdaterTimer = null;
            }
            Close(0);
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {

        }

        /// <summary>
        /// When CommonUtil.IsFullScreen() is true the process exits here, before any error handler
        /// is registered and before OnStartup runs.
        /// </summary>
        public App()
        {
            if (CommonUtil.IsFullScreen())
            {
                UpdaterUtil.Log("IsFullScreenMode, Quitting...");
                Close(0);
            }
            AddErrorHandlers();
        }

        /// <summary>
        /// Each hook ends in HandleException, so an unhandled exception on any thread ends the
        /// process with code 1.
        /// </summary>
        void AddErrorHandlers()
        {
            this.DispatcherUnhandledException += App_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;
            this.Dispatcher.UnhandledException += App_DispatcherUnhandledException;
            Application.Current.DispatcherUnhandledException += App_DispatcherUnhandledException;

            // This event is raised when a faulted Task is collected without its exception having
            // been observed, so such failures also end the process.
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        /// <summary>
        /// A null exception is replaced by a placeholder so that logging and the bug report still
        /// get an object. If reporting itself throws, the exception is only logged. Either way the
        /// process exits with code 1.
        /// </summary>
        void HandleException(Exception ex, string message)
        {
            try
            {
                if (null == ex)
                {
                    ex = new Exception("Exception is null");
                }

                UpdaterUtil.Log(message);
                UpdaterUtil.Log(ex.ToString());
                ProductBugReport.CreateBugReport(ex, message, GetType().Name, false);
            }
            catch (Exception)
            {
                if (null != ex)
                {
                    UpdaterUtil.Log(ex.ToString());
                }
            }
            Close(1);
        }

        void HandleException(Exception ex)
        {
            HandleException(ex, "");
        }

        /// <summary>
        /// ExceptionObject can be any object. Anything that is not an Exception becomes null
        /// through the cast and then gets the placeholder in HandleException.
        /// </summary>
        void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleException(e.ExceptionObject as Exception);
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled stops WPF's default crash handling, so the report is
            // written and HandleException ends the process itself.
            e.Handled = true;
            HandleException(e.Exception);
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            HandleException(e.Exception);
        }

        /// <summary>
        /// The steps run in a fixed order: watchdog, single-instance check, controller setup,
        /// argument parsing, scheduler downgrade, culture, entitlement, expiry check, and then one
        /// action. The watchdog starts first, so a hang in any later step still ends the process.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            bool bScheduler = false;
            bool isManualCheckForUpdate = false;
            bool isAppCheckForUpdate = false;
            bool isAvDefsUpdate = false;
            bool isAvEngineInstall = false;
            bool isTUDs = false;
            bool isAvUnInstall = false;
            bool isPostRequest = false;

            try
            {
                UpdaterUtil.Log("SmartUpdater start");

                // timer kills prog after set time -> no issue with infinite running processes
                UpdateTimer();

                // The mutex from this check is kept in smartUpdaterMutex for the rest of the run,
                // and a second copy started meanwhile exits with code 0.
                if (ralteRioDuplicate.IsAppRunning(SmartUpdaterConstants.SmartUpdaterGuid, out smartUpdaterMutex))
                {
                    UpdaterUtil.Log("Another instance of SmartUpdater is running, evacuating...");
                    Close(0);
                }
                else if (e.Args.Length > 0)
                {
                    // load Local settings, Initialize Controller Constants
                    var ctrl = Controller.Controller.Instance;
                    Controller.Controller.ExternalLogger = UpdaterUtil.Log;

                    // init local controller
                    var localController = talnenia.Controller.SQLite.UserDBController.Instance;

                    // Initialize Entitlement Controller
                    // Clerk Init
                    EntitlementController entitlementCtrl = talnenia.Controller.EntitlementController.Instance;

                    // Only Args[0] is read. The comparisons ignore case under the current culture,
                    // which SetLanguage has not changed yet at this point.
                    isManualCheckForUpdate = e.Args[0].Equals(SmartUpdaterConstants.ManualCheckForUpdate, StringComparison.CurrentCultureIgnoreCase);
                    isAppCheckForUpdate = e.Args[0].Equals(SmartUpdaterConstants.AppCheckForUpdate, StringComparison.CurrentCultureIgnoreCase);
                    bScheduler = e.Args[0].Equals(SmartUpdaterConstants.SchedulerCheckForUpdate, StringComparison.CurrentCultureIgnoreCase);
                    isAvDefsUpdate = e.Args[0].Equals(SmartUpdaterConstants.AVDefs, StringComparison.CurrentCultureIgnoreCase);
                    isAvEngineInstall = e.Args[0].Equals(SmartUpdaterConstants.InstallAVEngine, StringComparison.CurrentCultureIgnoreCase);
                    isTUDs = e.Args[0].Equals(SmartUpdaterConstants.TUDs, StringComparison.CurrentCultureIgnoreCase);
                    isAvUnInstall = e.Args[0].Equals(SmartUpdaterConstants.UnInstallAVEngine, StringComparison.CurrentCultureIgnoreCase);
                    isPostRequest = e.Args[0].Equals(SmartUpdaterConstants.PostUrlRequest, StringComparison.CurrentCultureIgnoreCase);


                    // If smartadvisor is already running
                    Mutex smAppMutex = null;
                    // Example: the scheduler argument arrives while the main app is running.
                    // bScheduler becomes false and isAppCheckForUpdate becomes true, so Initialize
                    // receives false and the MainWindow(false) branch runs instead of the
                    // InstallType check, and no silent install can happen.
                    if (ralteRioDuplicate.IsAppRunning(SmartUpdaterConstants.SMAppGuid, out smAppMutex))
                    {
                        // a scheduled check is handled as an app check
                        if (bScheduler)
                        {
                            bScheduler = false;
                            isAppCheckForUpdate = true;
                        }
                    }
                    else
                    {
                        // When the app is not running, the mutex obtained by the check is released
                        // so that this process does not keep holding it.
                        ralteRioDuplicate.CloseCurrentMutex(smAppMutex);
                    }


                    // Set Culture
                    SetLanguage();


                    // Initialize
                    entitlementCtrl.Initialize(isManualCheckForUpdate || bScheduler);


                    // check if the service is expired
                    if (EntitlementController.IsServiceExpired && !((isTUDs && EntitlementController.IsTUDsUpdateEnabled
                        || EntitlementController.IsProductUpdateEnabled) ||
                        isAvEngineInstall || isPostRequest))
                    {
                        // Because && binds tighter than ||, an expired service continues in only
                        // four cases: a TUDs run with TUDs updates enabled, any run when product
                        // updates are enabled, an engine install, or a post request. Example: the
                        // service is expired, product updates are disabled and the argument is the
                        // AV definitions one, so the process exits here.
                        Close(0);
                    }

                    base.OnStartup(e);

                    if (isAvDefsUpdate)
                    {
                        // AV definitions are updated only when AV is installed. Otherwise every
                        // action flag is false, and the final else exits with code 0.
                        isAvDefsUpdate = ctrl.IsAVInstalled();
                    }
                    // AV definitions or engine download
                    if (isAvDefsUpdate || isAvEngineInstall || isAvUnInstall)
                    {
                        // No Close follows the window creation, so the process keeps running after
                        // OnStartup returns until something else ends it or the watchdog fires.
                        var downloadWindow = new AVDefsDownloadWindow(isAvDefsUpdate, isAvEngineInstall, isAvUnInstall);
                    }
                    // Tune up definitions download
                    else if (isTUDs)
                    {
                        // A download starts only when Utils.IsDateWithinRange reports the stored
                        // TUDsDownloadDate outside the range given by 2. The new timestamp, stored
                        // as the tick count in a string, is written after the window has been
                        // constructed.
                        if (!Utils.IsDateWithinRange(UserDataTableColumns.TUDsDownloadDate, 2))
                        {
                            var tudsDownloadWindow = new TUDsDownloadWindow();
                            string date = talnenia.Controller.Utils.DateTimeNow.Ticks.ToString();
                            UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.TUDsDownloadDate, date, true);
                        }
                        else
                        {
                            Close(0);
                        }
                    }
                    else if (isManualCheckForUpdate || isAppCheckForUpdate)
                    {
                        // A manual check passes true, so the window stays open and shows the
                        // up-to-date state. An app check passes false, so with no update the
                        // window exits silently.
                        var updateWindow = new MainWindow(isManualCheckForUpdate);
                    }
                    else if (bScheduler)
                    {
                        // An InstallType of 1 (InstallSilently) installs through ForceInstaller
                        // with no window. Any other value opens the update window as a non-manual
                        // check.
                        if (EntitlementController.Clerk.EntitlementResponse.InstallType == (int)InstallType.InstallSilently)
                        {
                            ForceInstaller forceInstaller = new ForceInstaller();
                            forceInstaller.RunUpdater();
                        }
                        else
                        {
                            var updateWindow = new MainWindow(false);
                        }
                    }
                    else if(isPostRequest)
                    {
                        // A missing value or malformed JSON throws here and is caught below, after
                        // which the watchdog ends the process.
                        WebRequestParam param =  JsonConvert.DeserializeObject<WebRequestParam>(UserDBController.Instance.SelectValue(talnenia.Controller.ControllerTables.HomePageTable,UserDataTableColumns.PostUrlRequest));
                        string res = Utils.PostRequest(param.Url, param.Data, param.ContentType);
                        UserDBController.Instance.InsertValue(talnenia.Controller.ControllerTables.HomePageTable, UserDataTableColumns.PostUrlResponse, res, true);
                        // The named event is created unsignaled, or opened if it already exists,
                        // and then set. This tells a process waiting on
                        // ControllerConstants.CrossProcessEventName that PostUrlResponse has been
                        // written.
                        var crossProcessEvent = new EventWaitHandle(false, EventResetMode.ManualReset, ControllerConstants.CrossProcessEventName);
                        crossProcessEvent.Set();
                        UpdaterUtil.Log("SmartUpdater PostUrlResponse");
                        Close(0);
                    }
                    else
                    {
                        Close(0);
                    }
                }
                else
                {
                    Close(0);
                }

            }
            catch (Exception ex)
            {
                // After a caught exception with arguments present, the method returns without
                // exiting, and the watchdog timer later ends the process.
                if (null != ex)
                {
                    UpdaterUtil.Log(ex.ToString());
                }
            }

            // This ensures an exit when there are no arguments, even if an exception was caught
            // before the Close in the else branch.
            if (e.Args.Length == 0)
            {
                Close(0);
            }
        }

        void Close(int errorCode = 0)
        {
            UpdaterUtil.Log("SmartUpdater finish");
            System.Environment.Exit(errorCode);
        }

        /// <summary>
        /// A missing setting falls back to English. A name that CultureInfo rejects throws and is
        /// swallowed, leaving CultureManager.UICulture unchanged.
        /// </summary>
        private void SetLanguage()
        {
            try
            {
                // Set the user's language
                string language = UserDBController.Instance.SelectValue(Controller.ControllerTables.UserSettingsTable, Controller.ControllerConstants.Language);
                if (string.IsNullOrEmpty(language))
                {
                    language = "en"; // default is English
                }
                CultureManager.UICulture = new CultureInfo(language);
            }
            catch { }
        }
    }
}
