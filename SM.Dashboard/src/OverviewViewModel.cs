/*
 * Drives the dashboard home page: it runs the home-page analysis on a worker thread, reads back
 * the newest stored result, and turns each tool's result into card flags, issue and recommendation
 * counts and one of four health states. Repairs run the same way; afterwards either the stored
 * result is shown again or a targeted re-analysis is queued. Prism events start most of this,
 * above all OverviewSelectedEvent, which this class also publishes to itself after repairs, and
 * license or product events, which recompute button and expiry texts on the UI dispatcher. Several
 * fields are shared across threads: m_HomePageToolResult, IsProgressVisible (the busy flag),
 * m_SelectedAnalyzeTools (a one-shot tool list for the next analysis) and m_AnalyzeRequired.
 * Hidden cards are kept as per-tool expiry records in the user settings database, and every redraw
 * re-reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Events;
using System.Reflection;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using System.Threading;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.SDKModels;
using System.Windows;
using talnenia.Controller.SQLite;
using talnenia.SDKCommon;
using Microsoft.Practices.Prism.Logging;
using talnenia.EntitlementDefinitions.Entitlements;
using talnenia.Common;
using talnenia.Resources;
using System.Windows.Input;
using System.Collections.ObjectModel;
using talnenia.Infrastructure.Utils;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Regions;
using Controller = talnenia.Controller;
using Resources = talnenia.Resources.Resources;

namespace SM.Dashboard
{
    /// <summary>
    /// MEF creates one shared instance per container, so every importer sees the same analysis
    /// state, commands and event subscriptions; the constructor runs the full Init, including
    /// subscriptions and the first product-status computation.
    /// </summary>
    [Export(typeof(OverviewViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class OverviewViewModel : NotificationObject
    {
        /// <summary>
        /// Profile name used for every home-page select, analyze, read and progress call, so
        /// results are written and read back under the same profile.
        /// </summary>
        private static string HomePageProfile = ProfileEnum.HomePage.ToString();
        /// <summary>
        /// Passed to Utils.HideTool in the hours position after each successful analysis, the same
        /// position where HideOKClick passes days times 24.
        /// </summary>
        private static int HomePageAnalyzeCredit = 1;
        /// <summary>
        /// ActiveCare's id as an int, used as its hide-record key and as HideToolId when its card
        /// is hidden.
        /// </summary>
        private const int ActiveCareToolId = (int)ToolEnum.ActiveCareToolID;
        /// <summary>
        /// Latest result chosen by ReadToolResult; DisplayResult, ToolSelected, SelectOneTool,
        /// PrepareRepairMultiProgressBar and PerformToolRepair all read it, and it is replaced from
        /// the UI thread and from the analyze and repair worker threads.
        /// </summary>
        private HomePageToolResult m_HomePageToolResult;
        /// <summary>
        /// Number of cards DisplayResult counted as repairable (internet, windows and registry
        /// cleaners, memory, disk, connection); ToolSelected compares the selected count against it
        /// to choose between repair-selected and repair-all.
        /// </summary>
        private int m_repairableToolCount;
        /// <summary>
        /// Set when a repair run involved the internet cleaner; DisplayResult then hides that card
        /// if its result is still over the thresholds and lists the browsers the result reports
        /// running. AnalyzeNowClick and ReadAnalyzeData clear it.
        /// </summary>
        private bool m_IsInternetCleanerRepairRun;
        /// <summary>
        /// Set by PerformToolRepair when a repaired tool needs a fresh analysis; if the repair
        /// summary is open, SummaryCloseClick consumes it and starts that analysis later.
        /// </summary>
        private bool m_AnalyzeRequired;
        // Set while the dashboard publishes HistorySelectedEvent to refresh the history.
        private bool m_IsRefreshingHistory;
        /// <summary>
        /// Reentrancy guard for DisplayResult, which is reached from the analyze thread, the repair
        /// flow and several UI events; any call arriving while it is set returns at once, and the
        /// finally block clears it.
        /// </summary>
        private bool m_DisplayInProgress;
        /// <summary>
        /// True when ToolSelected found nothing selected; StartRepairThread then only updates
        /// antivirus definitions (if flagged) and starts no repair thread.
        /// </summary>
        private bool m_NoToolsSelectedForRepair;
        /// <summary>
        /// One-shot tool list for the next analysis; null means every home-page sub-tool.
        /// AnalyzeSelectedTool and PerformToolRepair set it, and PrepareAnalyzeMultiProgressBar
        /// consumes it and resets it to null.
        /// </summary>
        private ToolEnum[] m_SelectedAnalyzeTools;
        /// <summary>
        /// Makes the serial-number recheck in GetProductStatusInfo run at most once per instance; a
        /// first-time start sets it in advance, so that launch skips the check.
        /// </summary>
        private bool m_IsAbusedMessageShown;
        private HomePageToolResult _repairResult;


        /// <summary>
        /// Bound result of the last repair; PerformToolRepair assigns it and then calls
        /// UpdateHomePageResult on it with the id of any tool canceled from the progress bar.
        /// </summary>
        public HomePageToolResult RepairResult
        {
            get { return _repairResult; }
            set { _repairResult = value; RaisePropertyChanged(() => RepairResult); }
        }

        /// <summary>
        /// Captured in the constructor; Init and every later publish or subscribe use it without a
        /// null check, unlike the constructor's own subscriptions.
        /// </summary>
        private IEventAggregator m_EventAggregator;
        private ILoggerFacade m_Logger;
        /// <summary>
        /// Home-page analyze tool from SDKModel.Tools; Init wires its progress and cancel events to
        /// MultiProgressBarModel, and it performs both the analysis and the repair.
        /// </summary>
        private HomePageToolModel m_Tool;
        /// <summary>
        /// Looked up from SDKModel.Tools when the instance is created; the startup-optimizer
        /// snapshot analysis runs on it, on its own thread.
        /// </summary>
        private ToolModelBase m_StartupOptimizer = SDKModel.Tools[ToolEnum.StartupOptimizer];
        /// <summary>
        /// Snapshot analysis thread, kept so SOResetCancelCallback can abort it after app close.
        /// </summary>
        private Thread m_StartupOptimizerThread;
        /// <summary>
        /// Set by OnAppCloseEvent and never cleared; both startup-optimizer cancel callbacks read
        /// it.
        /// </summary>
        private bool m_AppClose;
        /// <summary>
        /// Backing fields for the card menu index properties; -1 means nothing is chosen, and each
        /// setter writes -1 back after acting so that picking the same entry again raises a change.
        /// </summary>
        private int internetCleanerSelectedIndex = -1;
        private int windowsCleanerSelectedIndex = -1;
        private int registryCleanerSelectedIndex = -1;
        private int registryCompactorSelectedIndex = -1;
        private int memoryDefragSelectedIndex = -1;
        private int privacyShieldSelectedIndex = -1;
        private int diskDefragSelectedIndex = -1;
        private int repairBrokenInternetIndex = -1;
        private int netBoosterSelectedIndex = -1;
        private int securityOptimizerSelectedIndex = -1;
        private int startupOptimizerSelectedIndex = -1;
        private int startupOptimizerRecommendationSelectedIndex = -1;
        private int activeCareSelectedIndex = -1;
        private int optiCoreSelectedIndex = -1;
        private int ramjetSelectedIndex = -1;
        private int powerSenseSelectedIndex = -1;
        private int acceleWriteSelectedIndex = -1;

        /// <summary>
        /// Card visibility flags start true; at the start of each DisplayResult the hide loop
        /// resets every flag from its hide record, and the per-tool checks then clear the cards
        /// that have nothing to show.
        /// </summary>
        private bool isMemoryDefrag = true;
        private bool isDiskDefrag = true;
        private bool isInternetCleaner = true;
        private bool isWindowsCleaner = true;
        private bool isRegistryTuner = true;
        private bool isRegistryCompactor = true;
        private bool isNetBooster = true;
        private bool isSecurityOptimizer = true;
        private bool isStartupOptimizer = true;
        private bool isRepairBrokenInternet = true;
        private bool isStartupOptimizerRecommendation = true;
        private bool isRepairAll = true;
        /// <summary>
        /// Starts true; GetProductStatusInfo sets it to "no repair entitlement, or upgrade button
        /// shown".
        /// </summary>
        private bool isScanOrExpired = true;
        /// <summary>
        /// Display text for memory; the property setter ignores the assigned value and recomputes
        /// the text from MemoryDefrag.
        /// </summary>
        private string memoryDefragToolResult = string.Empty;
        /// <summary>
        /// When true, antivirus definitions are updated along with the next repair;
        /// CheckAVDefsUpdate derives it, and every assignment reruns ToolSelected through the
        /// setter.
        /// </summary>
        private bool avDefsOutOfDateRepairSelect = true;
        /// <summary>
        /// Treated as installed until ProductChangedHandler or DisplayResult asks the controller.
        /// </summary>
        private bool isSystemShieldInstalled = true;
        /// <summary>
        /// Menu index backing fields for the security cards; in these setters value 0 opens the
        /// hide dialog.
        /// </summary>
        private int systemShieldInstallIndex = -1;
        private int missingAVSelectedIndex = -1;
        private int avDefsOutOfDateSelectedIndex = -1;
        private int uninstallAVSelectedIndex = -1;


        /// <summary>
        /// Assigns the fields before Init because Init subscribes through m_EventAggregator and
        /// wires m_Tool to MultiProgressBarModel. IsRepairAllowed is read before Init, so the first
        /// GetProductStatusInfo and DisplayResult see the current entitlement.
        /// </summary>
        [ImportingConstructor]
        public OverviewViewModel(IEventAggregator eventAggregator, ILoggerFacade logger, ActiveCareViewModel activeCareVm)
        {
            m_EventAggregator = eventAggregator;
            m_Logger = logger;
            ActiveCareVM = activeCareVm;
            // Subscribe without a thread option uses Prism's publisher-thread delivery, so each
            // handler runs synchronously on the thread that publishes, which may be a worker
            // thread.
            if (eventAggregator != null)
            {
                eventAggregator.GetEvent<AppCloseEvent>().Subscribe(OnAppCloseEvent);
                eventAggregator.GetEvent<OverviewSelectedEvent>().Subscribe(OnViewLoadedEvent);
                eventAggregator.GetEvent<EntitlementUpdatedEvent>().Subscribe(OnEntitlementUpdate);
                eventAggregator.GetEvent<HideClearedEvent>().Subscribe(OnHideCleared);
                eventAggregator.GetEvent<SystemShieldUpdateEvent>().Subscribe(OnAVDefsUpdate);
                eventAggregator.GetEvent<HistorySelectedEvent>().Subscribe(OnHistorySelected);
            }
            // False marks that no analysis or repair is running; the setter also sets
            // IsProgressNotVisible to true.
            IsProgressVisible = false;
            this.AnalyzeNowCommand = new DelegateCommand(AnalyzeNowClick);
            this.FirstTimeOKCommand = new DelegateCommand(FirstTimeOKClick);
            // Entitlement snapshot refreshed only by OnEntitlementUpdate; DisplayResult uses it to
            // preselect tools for repair.
            IsRepairAllowed = EntitlementController.Repair;
            Init();
        }

        public ICommand AnalyzeNowCommand { get; set; }
        public ICommand FirstTimeOKCommand { get; set; }

        AppMessanger appMessangerModel;
        /// <summary>
        /// Set in Init to the AppMessanger singleton; DisplayResult reads its OptiCore and RamJet
        /// flags, and the PowerSense and AcceleWrite menus write to it.
        /// </summary>
        public AppMessanger AppMessangerModel
        {
            get { return appMessangerModel; }
            set
            {
                if (appMessangerModel != value)
                {
                    appMessangerModel = value;
                    RaisePropertyChanged(() => AppMessangerModel);
                }
            }
        }

        /// <summary>
        /// Sets the flag both startup-optimizer cancel callbacks read, so a snapshot analysis still
        /// running is asked to cancel or is aborted.
        /// </summary>
        private void OnAppCloseEvent(string appClose)
        {
            m_AppClose = true;
            // Need to cancel in case OptiCore run in progress - for 'app close' issue
            if (MultiProgressBarModel != null)
            {
                MultiProgressBarModel.CancelClick();
            }
        }

        /// <summary>
        /// Runs whenever the overview is shown, including the OverviewSelectedEvent that this class
        /// publishes after repairs and when the summary closes. On first use it starts the snapshot
        /// and shows either the install offer or the first-time panel; both branches clear
        /// EntitlementController.IsFirstTimeUse, so that branch runs only once. Otherwise it takes
        /// a snapshot only if none is stored, shows or runs the analysis, and refreshes history.
        /// </summary>
        private void OnViewLoadedEvent(int toolId)
        {
            if (EntitlementController.IsFirstTimeUse)
            {
                // Keeps the serial recheck in GetProductStatusInfo from running on a first-time
                // launch.
                m_IsAbusedMessageShown = true;
                StartStartupOptimizerThread();
                if (EntitlementController.IsSystemShield)
                {
                    if (!IsSystemShieldInstalled)
                    {
                        FirstTimeProInstall();
                    }
                    else
                    {
                        FirstTimeUseResponse();
                    }
                }
                else
                {
                    FirstTimeUseResponse();
                }
            }
            else
            {
                // StartStartupOptimizer writes this column; an empty value means no snapshot has
                // been stored yet, so one is taken in the background.
                var snapshot = UserDBController.Instance.SelectValue(ControllerTables.HomePageTable, UserDataTableColumns.SOSnapshot);
                if (string.IsNullOrEmpty(snapshot))
                {
                    StartStartupOptimizerThread();
                }
                // Shows the stored result or starts a new analysis; see ReadAnalyzeData.
                ExecuteFirstAction();
                // The flag lets OnHistorySelected tell this refresh apart from a user's History
                // navigation. This works because the default Prism subscription runs the handler
                // inside Publish, before the flag is cleared again.
                m_IsRefreshingHistory = true;
                m_EventAggregator.GetEvent<HistorySelectedEvent>().Publish(0);
                m_IsRefreshingHistory = false;
            }
            // Checked after either branch: with SystemShield entitlement, no install and the
            // stored dialog setting on, the install offer is raised. ProductChangedHandler clears
            // that setting once SystemShield is found installed.
            if (EntitlementController.IsSystemShield && !IsSystemShieldInstalled)
            {
                var retVal = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowInstallSystemShieldDialog);
                if (retVal)
                {
                    FirstTimeProInstall();
                }
            }
        }

        /// <summary>
        /// Runs Startup Optimizer On App Launch
        /// </summary>
        private void StartStartupOptimizerThread()
        {
            try
            {
                // Threads created this way are foreground by default, so process exit waits for
                // them; once m_AppClose is set, SOQueryCancelCallback and SOResetCancelCallback
                // let the run stop.
                m_StartupOptimizerThread = new Thread(new ThreadStart(delegate { StartStartupOptimizer(); }));
                m_StartupOptimizerThread.Start();
            }
            catch (Exception ex)
            {
                // Only a failure to create or start the thread is logged here; failures inside the
                // analysis are caught by StartStartupOptimizer.
                Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low);
            }
        }
         
        /// <summary>
        /// Runs the Startup Optimizer analysis and stores its snapshot.
        /// </summary>
        private void StartStartupOptimizer()
        {
            // Runs on m_StartupOptimizerThread, never on the UI thread.
            Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);
            try
            {
                // Detach first so each handler ends up attached exactly once, however often this
                // runs, and attached while the analysis runs, so that app close can cancel it.
                // Removing a handler that is not attached does nothing.
                if (m_StartupOptimizer != null)
                {
                    m_StartupOptimizer.QueryCancel -= SOQueryCancelCallback;
                    m_StartupOptimizer.ResetCancel -= SOResetCancelCallback;
                    m_StartupOptimizer.QueryCancel += SOQueryCancelCallback;
                    m_StartupOptimizer.ResetCancel += SOResetCancelCallback;
                }
                // Analyzes with the Start profile. A result that is not a
                // StartupOptimizerToolResult throws InvalidCastException, which the catch logs, so
                // no snapshot is stored and the next OnViewLoadedEvent tries again.
                var result = ((StartupOptimizerToolResult)m_StartupOptimizer.PerformAnalysis(ProfileEnum.Start.ToString(), false, "")).ToString();
                // Stores the result's string form in the home-page table; OnViewLoadedEvent checks
                // this column for emptiness.
                UserDBController.Instance.InsertValue(ControllerTables.HomePageTable, UserDataTableColumns.SOSnapshot, result);
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low);
            }
            Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
        }
        /// <summary>
        /// Handler for the tool's QueryCancel; it requests cancellation only after app close and
        /// otherwise leaves e.Cancel unchanged.
        /// </summary>
        public void SOQueryCancelCallback(ToolModelBase tool, ToolCancelEventArg e)
        {
            if (m_AppClose)
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Handler for ResetCancel; after app close it aborts the whole snapshot thread, if one was
        /// started.
        /// </summary>
        public void SOResetCancelCallback(ToolModelBase tool, ToolCancelEventArg e)
        {
            if (m_AppClose && m_StartupOptimizerThread != null)
            {
                m_StartupOptimizerThread.Abort();
            }
        }

        /// <summary>
        /// First-time panel OK: hides the panel, then runs a full analysis through the same path as
        /// the Analyze button.
        /// </summary>
        private void FirstTimeOKClick()
        {
            IsFirstTimeUse = false;
            AnalyzeNowClick();
        }

        /// <summary>
        /// Shows the overview with the first-time panel; clearing the entitlement flag keeps
        /// OnViewLoadedEvent from entering its first-time branch again.
        /// </summary>
        private void FirstTimeUseResponse()
        {
            IsFirstTimeUse = true;
            IsProblemsVisible = false;
            IsOverviewVisible = true;
            EntitlementController.IsFirstTimeUse = false;
        }
                
        /// <summary>
        /// Same screen switch as FirstTimeUseResponse but without the first-time panel; it
        /// publishes the SystemShield install request instead.
        /// </summary>
        private void FirstTimeProInstall()
        {
            IsFirstTimeUse = false;
            IsProblemsVisible = false;
            IsOverviewVisible = true;
            EntitlementController.IsFirstTimeUse = false;
            m_EventAggregator.GetEvent<FistTimeSystemShieldInstallEvent>().Publish(0);
        }

        // To redisplay overview/status screen, when user navigates back from Entitlement UX.
        private void OnEntitlementUpdate(int toolId)
        {
            // The order matters: the entitlement is read first, because DisplayResult preselects
            // tools from IsRepairAllowed. GetProductStatusInfo only queues its work on the
            // dispatcher, so the redraw here may run before the license texts change.
            IsRepairAllowed = EntitlementController.Repair;
            GetProductStatusInfo();
            Utils.GetHintsContent(true);
            DisplayResult();
        }

        /// <summary>
        /// A cleared hide record can bring a card back, so the stored result is shown or analyzed
        /// again.
        /// </summary>
        private void OnHideCleared(int toolId)
        {
            ExecuteFirstAction();
        }
        /// <summary>
        /// The same Windows 10 check removes PrivacyShield from the analysis and repair progress
        /// lists and from DisplayResult's recommendation test.
        /// </summary>
        public bool IsPrivacyShieldAvailable
        {
            get
            {
                return CommonUtil.IsWindows10();
            }
        }

        private MultiProgressBarModel multiProgressBarModel;
        /// <summary>
        /// Created once in Init and kept subscribed to m_Tool's events;
        /// PrepareAnalyzeMultiProgressBar and PrepareRepairMultiProgressBar replace its
        /// ParentToolProgress before each run, and OnAppCloseEvent calls CancelClick on it.
        /// </summary>
        public MultiProgressBarModel MultiProgressBarModel
        {
            get 
            {
                return multiProgressBarModel;
            }
            set
            {
                if (multiProgressBarModel != value)
                {
                    multiProgressBarModel = value;
                    RaisePropertyChanged(() => MultiProgressBarModel);
                }
            }
        }

        private string lastAnalyzedMinutesAgo;
        public string LastAnalyzedMinutesAgo
        {
            get { return lastAnalyzedMinutesAgo; }
            set
            {
                lastAnalyzedMinutesAgo = value;
                RaisePropertyChanged(() => LastAnalyzedMinutesAgo);
            }
        }

        /// <summary>
        /// Turns stored DateTime ticks into a relative phrase: each unit is the truncated total,
        /// and the largest nonzero unit wins. For example, 90 minutes gives days 0 and hours 1, so
        /// the hours template gets 1; 45 seconds gives minutes 0, so the seconds template gets 45.
        /// Empty input returns an empty string.
        /// </summary>
        private string ParseLastAnalyzed(string ticks)
        {
            if (string.IsNullOrEmpty(ticks)) return string.Empty;
            DateTime lastAnalyzed = Utils.ConvertToDate(ticks);
            DateTime now = Utils.DateTimeNow;
            int days = (int)(now - lastAnalyzed).TotalDays;
            int hours = (int)(now - lastAnalyzed).TotalHours;
            int minutes = (int)(now - lastAnalyzed).TotalMinutes;
            int seconds = (int)(now - lastAnalyzed).TotalSeconds;

            // A span under one second would give 0 and is shown as 2. A stored time later than now
            // makes every unit zero or negative, so the result falls through to the seconds
            // template with that value.
            if (seconds == 0)
                seconds = 2;
            if (days > 0)
                return string.Format(Resources.Resources.Last_analyzed_days_ago, days);

            if (hours > 0)
                return string.Format(Resources.Resources.Last_analyzed_hours_ago, hours);

            if (minutes > 0)
                return string.Format(Resources.Resources.Last_analyzed_minutes_ago, minutes);

            return string.Format(Resources.Resources.Last_analyzed_seconds_ago, seconds);
        }

        private string productExpiry;
        public string ProductExpiry
        {
            get { return productExpiry; }
            set
            {
                if (productExpiry != value)
                {
                    productExpiry = value;
                    RaisePropertyChanged(() => ProductExpiry);
                }
            }
        }

        /// <summary>
        /// Sum built by DisplayResult: items found by the internet, windows and registry cleaners,
        /// plus one each for memory, disk, connection and out-of-date antivirus definitions.
        /// </summary>
        private long totalProblems;
        public long TotalProblems
        {
            get { return totalProblems; }
            private set
            {
                if (totalProblems != value)
                {
                    // The comparison comes before the clamp, so assigning a negative value while
                    // the count is already 0 still stores 0 and raises a change.
                    if (value < 0)
                    {
                        value = 0;
                    }
                    totalProblems = value;
                    RaisePropertyChanged(() => TotalProblems);
                }
            }
        }

        /// <summary>
        /// Formatted in DisplayResult's dispatched block once the counts are final.
        /// </summary>
        private string totalProblemsText;
        public string TotalProblemsText
        {
            get { return totalProblemsText; }
            private set
            {
                if (totalProblemsText != value)
                {
                    totalProblemsText = value;
                    RaisePropertyChanged(() => TotalProblemsText);
                }
            }
        }

        /// <summary>
        /// Incremented once per recommendation card in DisplayResult and reset to 0 at the start of
        /// each pass; negative values are stored as 0.
        /// </summary>
        private int totalRecommendations;
        public int TotalRecommendations
        {
            get { return totalRecommendations; }
            private set
            {
                if (totalRecommendations != value)
                {
                    if (value < 0)
                    {
                        value = 0;
                    }
                    totalRecommendations = value;
                    RaisePropertyChanged(() => TotalRecommendations);
                }
            }
        }

        /// <summary>
        /// Built in DisplayResult from StartupOptimizerIssueCount with a singular or plural word;
        /// empty when the count is 0.
        /// </summary>
        private string stringTemplateHPTunnecessaryDangerousStartup;
        public string StringTemplateHPTunnecessaryDangerousStartup
        {
            get { return stringTemplateHPTunnecessaryDangerousStartup; }
            private set
            {
                if (stringTemplateHPTunnecessaryDangerousStartup != value)
                {
                    stringTemplateHPTunnecessaryDangerousStartup = value;
                    RaisePropertyChanged(() => StringTemplateHPTunnecessaryDangerousStartup);
                }
            }
        }

        /// <summary>
        /// Same as the template above, using StartupOptimizerPotentialIssueCount.
        /// </summary>
        private string stringTemplateHPTpotentiallyUnwantedStartup;
        public string StringTemplateHPTpotentiallyUnwantedStartup
        {
            get { return stringTemplateHPTpotentiallyUnwantedStartup; }
            private set
            {
                if (stringTemplateHPTpotentiallyUnwantedStartup != value)
                {
                    stringTemplateHPTpotentiallyUnwantedStartup = value;
                    RaisePropertyChanged(() => StringTemplateHPTpotentiallyUnwantedStartup);
                }
            }
        }

        /// <summary>
        /// Empty when there are no recommendations, otherwise the formatted count with a singular
        /// or plural word.
        /// </summary>
        private string totalRecommendationsText;
        public string TotalRecommendationsText
        {
            get { return totalRecommendationsText; }
            private set
            {
                if (totalRecommendationsText != value)
                {
                    totalRecommendationsText = value;
                    RaisePropertyChanged(() => TotalRecommendationsText);
                }
            }
        }

        /// <summary>
        /// The setter also chooses the tab and the header, so it must be assigned after
        /// TotalProblems and TotalRecommendations are final, as DisplayResult's dispatched block
        /// does.
        /// </summary>
        private bool isIssueTabVisible;
        public bool IsIssueTabVisible
        {
            get { return isIssueTabVisible; }
            private set
            {
                isIssueTabVisible = value;
                // Select the appropriate tab
                SelectedTabIndex = isIssueTabVisible ? 0 : 1;
                IsRecommendationVisible = false; // Needs to be set on each analyze, otherwise keeps stacking up the content

                // For example, 3 problems and 2 recommendations give tab 0, the Issues header and
                // the recommendation section; 0 problems and 2 recommendations give the
                // Recommendations header; 0 and 0 give tab 1 and keep the previous header.
                if (TotalProblems > 0)
                {
                    IssueTabHeaderText = Resources.Resources.Issues;
                    if (TotalRecommendations > 0) IsRecommendationVisible = true;
                }
                else if (TotalRecommendations > 0)
                {
                    IssueTabHeaderText = Resources.Resources.Recommendations;
                }

                RaisePropertyChanged(() => IsIssueTabVisible);
            }
        }
        /// <summary>
        /// Set to true only when issues and recommendations both exist; the IsIssueTabVisible
        /// setter resets it first on every pass.
        /// </summary>
        private bool isRecommendationVisible;
        public bool IsRecommendationVisible
        {
            get { return isRecommendationVisible; }
            private set
            {
                isRecommendationVisible = value;
                RaisePropertyChanged(() => IsRecommendationVisible);
            }
        }

        private string issueTabHeaderText;
        public string IssueTabHeaderText
        {
            get { return issueTabHeaderText; }
            private set
            {
                issueTabHeaderText = value;
                RaisePropertyChanged(() => IssueTabHeaderText);
            }
        }

        /// <summary>
        /// Tabs 0 and 1 come from IsIssueTabVisible; tab 2 (history) comes only from
        /// OnHistorySelected.
        /// </summary>
        private int selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            private set
            {
                selectedTabIndex = value;
                RaisePropertyChanged(() => SelectedTabIndex);
            }
        }

        /// <summary>
        /// Number of enabled startup items in the unnecessary category, set by DisplayResult when
        /// that card is shown; negative values are stored as 0.
        /// </summary>
        private int startupOptimizerIssueCount;
        public int StartupOptimizerIssueCount
        {
            get { return startupOptimizerIssueCount; }
            private set
            {
                if (startupOptimizerIssueCount != value)
                {
                    if (value < 0)
                    {
                        value = 0;
                    }
                    startupOptimizerIssueCount = value;
                    RaisePropertyChanged(() => StartupOptimizerIssueCount);
                }
            }
        }

        /// <summary>
        /// Number of enabled startup items in the potentially unwanted category, set by
        /// DisplayResult when that recommendation is shown.
        /// </summary>
        private int startupOptimizerPotentialIssueCount;
        public int StartupOptimizerPotentialIssueCount
        {
            get { return startupOptimizerPotentialIssueCount; }
            private set
            {
                if (startupOptimizerPotentialIssueCount != value)
                {
                    if (value < 0)
                    {
                        value = 0;
                    }
                    startupOptimizerPotentialIssueCount = value;
                    RaisePropertyChanged(() => StartupOptimizerPotentialIssueCount);
                }
            }
        }

        private string statusText;
        public string StatusText
        {
            get { return statusText; }
            private set
            {
                if (statusText != value)
                {
                    statusText = value;
                    RaisePropertyChanged(() => StatusText);
                }
            }
        }

        private string statusTextColor;
        public string StatusTextColor
        {
            get { return statusTextColor; }
            private set
            {
                if (statusTextColor != value)
                {
                    statusTextColor = value;
                    RaisePropertyChanged(() => StatusTextColor);
                }
            }
        }

        private string statusBackgroundImagePath;
        public string StatusBackgroundImagePath
        {
            get { return statusBackgroundImagePath; }
            private set
            {
                if (statusBackgroundImagePath != value)
                {
                    statusBackgroundImagePath = value;
                    RaisePropertyChanged(() => StatusBackgroundImagePath);
                }
            }
        }

        private string boostStatusHeading;
        public string BoostStatusHeading
        {
            get { return boostStatusHeading; }
            private set
            {
                if (boostStatusHeading != value)
                {
                    boostStatusHeading = value;
                    RaisePropertyChanged(() => BoostStatusHeading);
                }
            }
        }

        private string statusGaugeImagePath;
        public string StatusGaugeImagePath
        {
            get { return statusGaugeImagePath; }
            private set
            {
                if (statusGaugeImagePath != value)
                {
                    statusGaugeImagePath = value;
                    RaisePropertyChanged(() => StatusGaugeImagePath);
                }
            }
        }

        /// <summary>
        /// Doubles as the busy flag: StartAnalyzeThread, StartRepair and StartRepairThread return
        /// early while it is true. The setter keeps IsProgressNotVisible as its inverse.
        /// </summary>
        private bool isProgressVisible;
        public bool IsProgressVisible
        {
            get { return isProgressVisible; }
            set
            {
                isProgressVisible = value;
                RaisePropertyChanged(() => IsProgressVisible);
                IsProgressNotVisible = !IsProgressVisible;
            }
        }

        private bool isProgressNotVisible;
        public bool IsProgressNotVisible
        {
            get { return isProgressNotVisible; }
            set
            {
                isProgressNotVisible = value;
                RaisePropertyChanged(() => IsProgressNotVisible);
            }
        }

        /// <summary>
        /// Shows the first-time panel; FirstTimeUseResponse sets it, while FirstTimeOKClick and
        /// FirstTimeProInstall clear it.
        /// </summary>
        private bool isFirstTimeUse;
        public bool IsFirstTimeUse
        {
            get { return isFirstTimeUse; }
            set
            {
                isFirstTimeUse = value;
                RaisePropertyChanged(() => IsFirstTimeUse);
            }
        }

        /// <summary>
        /// Set to the analyzing or repairing caption just before the worker thread starts.
        /// </summary>
        private string actionText;
        public string ActionText
        {
            get { return actionText; }
            set
            {
                if (actionText != value)
                {
                    actionText = value;
                    RaisePropertyChanged(() => ActionText);
                }
            }
        }
        
        /// <summary>
        /// Supplied by the constructor; DisplayResult calls IsActiveCareSettingEnabled on it, so it
        /// must not be null when a result is displayed.
        /// </summary>
        private ActiveCareViewModel activeCareVM;
        public ActiveCareViewModel ActiveCareVM
        {
            get{ return activeCareVM; }
            set
            {
                if (activeCareVM != value)
                {
                    activeCareVM = value;
                    RaisePropertyChanged(() => ActiveCareVM);
                }
            }
        }

        /// <summary>
        /// Assigned only when the service has expired; otherwise it keeps its previous text.
        /// </summary>
        private string reactivateText;
        public string ReactivateText
        {
            get{ return reactivateText; }
            set
            {
                if (reactivateText != value)
                {
                    reactivateText = value;
                    RaisePropertyChanged(() => ReactivateText);
                }
            }
        }
        #region Issues View

        /// <summary>
        /// Id that the next HideOKClick hides; each card's index setter writes it when the hide
        /// entry is chosen.
        /// </summary>
        private int HideToolId = 0;

        /// <summary>
        /// Duration choice in the hide dialog, mapped by HideOKClick to 1, 3, 7 or 1000 days and
        /// reset to 0 after each hide.
        /// </summary>
        private int hideSelectedIndex;
        public int HideSelectedIndex
        {
            get { return hideSelectedIndex; }
            set
            {
                hideSelectedIndex = value;
                RaisePropertyChanged(() => HideSelectedIndex);
            }
        }

        /// <summary>
        /// Builds every command of the issues view and subscribes AnalyzeSelectedTool to
        /// ReanalyzeSelectedToolEvent; Init calls it once, and a second call would subscribe that
        /// handler again.
        /// </summary>
        public void ProblemsViewModel()
        {
            RepairCommand = new DelegateCommand(new Action(RepairClick));
            HideOKCommand = new DelegateCommand(new Action(HideOKClick));
            HideCancelCommand = new DelegateCommand(new Action(HideCancelClick));
            FixNowCommand = new DelegateCommand(new Action(FixNowClick));
            ActivateNowCommand = new DelegateCommand(new Action(ActivateNowClick));
            ReactivateNowCommand = new DelegateCommand(new Action(ReactivateNowClick));
            AddTimeCommand = new DelegateCommand(new Action(AddTimeClick));
            // Runs the same handler as AddTimeCommand.
            UpgradeTimeCommand = new DelegateCommand(new Action(AddTimeClick));
            RepairToolCommand = new DelegateCommand(new Action(RepairToolClick));
            DontRepairToolCommand = new DelegateCommand(new Action(DontRepairToolClick));
            SummaryCloseCommand = new DelegateCommand(new Action(SummaryCloseClick));
            // The generic commands take the tool id from the command parameter, and their handlers
            // call .Value, so a null parameter throws InvalidOperationException.
            RepairSelectedToolCommand = new DelegateCommand<ToolEnum?>(new Action<ToolEnum?>(RepairSelectedTool));
            StartWizardCommand = new DelegateCommand<ToolEnum?>(new Action<ToolEnum?>(StartToolWizard));
            StartupOptimizerWizardCommand = new DelegateCommand<int?>(new Action<int?>(StartupOptimizerWizard));
            ActiveCareViewCommand = new DelegateCommand(new Action(ActiveCareView));
            LiveBoostViewCommand = new DelegateCommand(new Action(LiveBoostView));
            InternetJunkCannotCleanOverlayOKButtonCommand = new DelegateCommand(new Action(InternetJunkCannotCleanOverlayOKButtonClick));
            HistoryCommand = new DelegateCommand(new Action(HistoryCommandClick));
            PrivacyShieldWizardCommand = new DelegateCommand(new Action(PrivacyShieldWizardCommandClick));
            PCStatusCommand = new DelegateCommand(new Action(PCStatusCommandClick));
            InstallSystemShieldCommand = new DelegateCommand(new Action(InstallSSClick));
            LearnAboutAVCommand = new DelegateCommand(new Action(LearnAboutAVClick));
            DisableRTPMoreInfoCommand = new DelegateCommand(new Action(DisableRTPMoreInfoClick));
            UpdateAVDefsCommand = new DelegateCommand(new Action(UpdateAVDefsClick));
            NavToAVScreenCommand = new DelegateCommand(new Action(NavToAVScreenClick));
            LicenseAbusedOKCommand = new DelegateCommand(new Action(LicenseAbusedOKClick));
            m_EventAggregator.GetEvent<ReanalyzeSelectedToolEvent>().Subscribe(AnalyzeSelectedTool);
        }

        public ICommand RepairCommand { get; set; }
        public ICommand FixNowCommand { get; set; }
        public ICommand ActivateNowCommand { get; set; }
        public ICommand ReactivateNowCommand { get; set; }
        public ICommand AddTimeCommand { get; set; }
        public ICommand UpgradeTimeCommand { get; set; }
        public ICommand HideOKCommand { get; set; }
        public ICommand HideCancelCommand { get; set; }
        public ICommand RepairToolCommand { get; set; }
        public ICommand DontRepairToolCommand { get; set; }
        public ICommand SummaryCloseCommand { get; set; }
        public ICommand RepairSelectedToolCommand { get; set; }
        public ICommand StartWizardCommand { get; set; }
        public ICommand StartupOptimizerWizardCommand { get; set; }
        public ICommand ActiveCareViewCommand { get; set; }
        public ICommand LiveBoostViewCommand { get; set; }
        public ICommand InternetJunkCannotCleanOverlayOKButtonCommand { get; set; }
        public ICommand HistoryCommand { get; set; }
        public ICommand PrivacyShieldWizardCommand { get; set; }
        public ICommand PCStatusCommand { get; set; }
        public ICommand InstallSystemShieldCommand { get; set; }
        public ICommand LearnAboutAVCommand { get; set; }
        public ICommand DisableRTPMoreInfoCommand { get; set; }
        public ICommand UpdateAVDefsCommand { get; set; }
        public ICommand NavToAVScreenCommand { get; set; }
        public ICommand LicenseAbusedOKCommand { get; set; }


        #region PCStatus and Boost
        /// <summary>
        /// Only hides the overlay; the don't-prompt choice is saved by the
        /// InternetJunkCannotCleanOverlayDontPromptAgainChecked setter and is read on the next
        /// DisplayResult.
        /// </summary>
        private void InternetJunkCannotCleanOverlayOKButtonClick()
        {
            InternetJunkCannotCleanOverlayVisibility = false;
        }
        /// <summary>
        /// Publishes the PrivacyShield selection and then opens its full view, in the reverse order
        /// from PrivacyShieldSelectedIndex.
        /// </summary>
        private void PrivacyShieldWizardCommandClick()
        {
            m_EventAggregator.GetEvent<PrivacyShieldSelectedEvent>().Publish(0);
            AppContext.DisplayFullView("PrivacyShieldView");
        }
        #endregion  
        #endregion

        #region methods
        /// <summary>
        /// Analyze as the id means "repair whatever is selected"; PerformToolRepair narrows the
        /// selection only for other ids.
        /// </summary>
        private void RepairClick()
        {
            StartRepair(ToolEnum.Analyze);
        }

        /// <summary>
        /// Single-card repair: PerformToolRepair deselects every other tool through SelectOneTool
        /// before repairing.
        /// </summary>
        private void RepairSelectedTool(ToolEnum? toolId)
        {
            StartRepair(toolId.Value);
        }
        /// <summary>
        /// Asks for the tool's wizard by publishing the id as an int.
        /// </summary>
        private void StartToolWizard(ToolEnum? toolId)
        {
            m_EventAggregator.GetEvent<WizardSelectedEvent>().Publish((int)toolId.Value);
        }

        /// <summary>
        /// Restricts the next analysis to the one tool; PrepareAnalyzeMultiProgressBar consumes the
        /// list and clears it.
        /// </summary>
        private void AnalyzeSelectedTool(int toolId)
        {
            m_SelectedAnalyzeTools = new ToolEnum[] { (ToolEnum)toolId };
            AnalyzeNowClick();
        }


        /// <summary>
        /// Passes the command parameter through unchanged; StartupOptimizerSelectedIndex publishes
        /// the fixed values 2 and 1 on the same event.
        /// </summary>
        private void StartupOptimizerWizard(int? id)
        {
            m_EventAggregator.GetEvent<StartupOptimizerSelectedEvent>().Publish(id.Value);
            AppContext.DisplayFullView("StartupOptimizerView");
        }
         
        /// <summary>
        /// Same three steps as ActiveCareSelectedIndex with value 0.
        /// </summary>
        private void ActiveCareView()
        {
            m_EventAggregator.GetEvent<ActiveCareSelectedEvent>().Publish(4);
            AppContext.DisplayView("AutomatedTasksView",Controller.Controller.NavigationCallback, true );
            m_EventAggregator.GetEvent<MenuSelectedEvent>().Publish(0);
        }

        /// <summary>
        /// Same navigation as OptiCoreSelectedIndex and RAMJetSelectedIndex with value 0.
        /// </summary>
        private void LiveBoostView()
        {
            AppContext.DisplayView("RealTimeStatusView", Controller.Controller.NavigationCallback, true); // RTS - Navigation sequence
            m_EventAggregator.GetEvent<LBRealTimeSelectedEvent>().Publish((int)ToolEnum.PerformanceManager);
        }
        /// <summary>
        /// With no stored e-mail address it goes to activation, like ActivateNowClick; with one, it
        /// opens the add-time link and initializes the entitlement controller again (with true).
        /// </summary>
        private void FixNowClick()
        {
            var email = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.EmailAddress);
            if (string.IsNullOrEmpty(email))
            {
                m_EventAggregator.GetEvent<ActivateNowSelectedEvent>().Publish(0);
                AppContext.DisplayFullView( "MainUserControl");
            }
            else
            {
                Utils.StartBrowserProcess(EntitlementController.GetAddTimeLink());
                EntitlementController.Instance.Initialize(true);
            }
        }

        /// <summary>
        /// The same path as FixNowClick when no e-mail address is stored.
        /// </summary>
        private void ActivateNowClick()
        {
            m_EventAggregator.GetEvent<ActivateNowSelectedEvent>().Publish(0);
            AppContext.DisplayFullView( "MainUserControl");
        }

        /// <summary>
        /// Opens the same add-time link as AddTimeClick.
        /// </summary>
        private void ReactivateNowClick()
        {
            Utils.StartBrowserProcess(EntitlementController.GetAddTimeLink());
        }
        private void AddTimeClick()
        {
            Utils.StartBrowserProcess(EntitlementController.GetAddTimeLink());
        }
        private void HideCancelClick()
        {
            IsHideDialogVisible = false;
        }
        /// <summary>
        /// Stores the inverse of IsDisplaySummaryOption as the show-summary-after-repair setting,
        /// so true is stored as False. An analysis deferred because the summary was open runs now,
        /// queued on the dispatcher so it starts after this handler returns. Publishing
        /// OverviewSelectedEvent re-enters OnViewLoadedEvent in this class.
        /// </summary>
        private void SummaryCloseClick()
        {
            UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.DisplaySummaryAfterRepair, (!IsDisplaySummaryOption).ToString());

            if (m_AnalyzeRequired)
            {
                m_AnalyzeRequired = false;
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    AnalyzeNowClick();
                }));
            }
            DisplayRepairSummary = false;
            m_EventAggregator.GetEvent<OverviewSelectedEvent>().Publish(0);
        }
        /// <summary>
        /// Publishes without the refresh flag, so OnHistorySelected switches to the History tab.
        /// </summary>
        private void HistoryCommandClick()
        {
            m_EventAggregator.GetEvent<HistorySelectedEvent>().Publish(0);
        }

        /// <summary>
        /// The menu's History entry shows ProblemsView, then publishes this: its History tab (the
        /// third) is selected. The dashboard's own publishes (on load, after a tool's repair) only
        /// refresh the history.
        /// </summary>
        private void OnHistorySelected(int toolId)
        {
            if (!m_IsRefreshingHistory)
                SelectedTabIndex = 2;
        }

        private void PCStatusCommandClick()
        {
            m_EventAggregator.GetEvent<IntelliStatusSelectedEvent>().Publish(0);
        }

        /// <summary>
        /// Opens in the browser whatever link EntitlementController.NoAntivirusInstalled returns.
        /// </summary>
        private void LearnAboutAVClick()
        {
            Utils.StartBrowserProcess(EntitlementController.NoAntivirusInstalled());
        }
        private void DisableRTPMoreInfoClick()
        {
            Utils.StartBrowserProcess(EntitlementController.GetHelpLink());
        }
        /// <summary>
        /// Starts the smart installer with the antivirus-definitions task; StartRepairThread also
        /// calls this when AVDefsOutOfDateRepairSelect is set.
        /// </summary>
        public void UpdateAVDefsClick()
        {
            Controller.Controller.Instance.StartSmartInstaller(TaskSchedulerConstants.AVDefs);
        }
        /// <summary>
        /// Publishes the selection, shows the antimalware view, then publishes the menu selection,
        /// in the same order as ActiveCareView.
        /// </summary>
        public void NavToAVScreenClick()
        {
            m_EventAggregator.GetEvent<AntiMalwareProSelectedEvent>().Publish(0);
            AppContext.DisplayView("SSAntiMalwareProControl");
            m_EventAggregator.GetEvent<MenuSelectedEvent>().Publish(0);
        }

        /// <summary>
        /// Closes the license error overlay opened by ShowErrorMessage.
        /// </summary>
        private void LicenseAbusedOKClick()
        {
            IsLicenseAbused = false;
        }

        /// <summary>
        /// Redraws only while the dashboard is displayed; otherwise the next OnViewLoadedEvent
        /// redraws.
        /// </summary>
        private void OnAVDefsUpdate(int id)
        {
            if (Controller.Controller.IsDashBoardDisplayed)
            {
                DisplayResult();
            }
        }

        private void InstallSSClick()
        {
            m_EventAggregator.GetEvent<InstallSystemShieldEvent>().Publish(0);
        }
        #endregion

        #region Shared Properties


        /// <summary>
        /// The card index setters open it; HideOKClick and HideCancelClick close it.
        /// </summary>
        private bool isHideDialogVisible;
        public bool IsHideDialogVisible
        {
            get
            {
                return isHideDialogVisible;
            }
            set
            {
                isHideDialogVisible = value;
                RaisePropertyChanged(() => IsHideDialogVisible);
            }
        }

        #endregion

        #region Analyze Start / Finish state handling
        /// <summary>
        /// Called once from the constructor. Any exception is logged, and the steps after it are
        /// skipped, so commands or the first product status may be missing after a failure.
        /// </summary>
        private void Init()
        {
            try
            {
                m_EventAggregator.GetEvent<HomePageToolRepairedEvent>().Subscribe(ToolRepairedEvent);
                m_EventAggregator.GetEvent<UICultureChangeEvent>().Subscribe(OnUICultureChangedEvent);
                m_EventAggregator.GetEvent<SystemShieldInstalledEvent>().Subscribe(SSInstalledEvent);
                m_EventAggregator.GetEvent<SystemShieldEnableEvent>().Subscribe(SSEnableEvent);
                // Plain .NET events on the entitlement singleton; the handlers stay attached for
                // the life of this shared instance.
                EntitlementController.Instance.ProductChangedEvent += ProductChangedHandler;
                EntitlementController.Instance.EntitlementUpdateFinishedEvent += EntitlementUpdateFinishedHandler;
                // The progress model has to exist before m_Tool's events are wired, because its
                // methods are the handlers.
                this.MultiProgressBarModel = new MultiProgressBarModel(ToolEnum.Analyze);
                m_Tool = (HomePageToolModel)SDKModel.Tools[ToolEnum.Analyze];
                m_Tool.ActionProgress += MultiProgressBarModel.ProgressCallback;
                m_Tool.ActionBegin += MultiProgressBarModel.ActionBeginCallback;
                m_Tool.ActionEnd += MultiProgressBarModel.ActionEndCallback;
                m_Tool.PathUpdate += MultiProgressBarModel.PathUpdateCallback;
                m_Tool.ResetCancel += MultiProgressBarModel.ResetCancelCallback;
                m_Tool.QueryCancel += MultiProgressBarModel.QueryCancelCallback;
                AppMessangerModel = AppMessanger.Instance;
                this.ProblemsViewModel();
                // Computes the initial antivirus state; the handler ignores its null sender and
                // arguments.
                ProductChangedHandler(null, null);
                GetProductStatusInfo();
            }
            catch (Exception e)
            {
                // Logs the tool count to help tell a missing tool entry from other failures.
                Controller.Controller.Log(Utils.GetCurrentMethodName() + " SDKToolCount: " + SDKModel.Tools.Count, e, Category.Exception, Priority.Medium);
                Controller.Controller.Log(Utils.GetCurrentMethodName() + " SuperToolID: " + m_Tool.ToolID, e, Category.Exception, Priority.Low);
            }
        }

        /// <summary>
        /// Recomputes the license texts once an entitlement update finishes.
        /// </summary>
        private void EntitlementUpdateFinishedHandler(object sender, EventArgs e)
        {
            GetProductStatusInfo();
        }

        /// <summary>
        /// The product texts come from resource strings, so a culture change recomputes them.
        /// </summary>
        private void OnUICultureChangedEvent(int _call)
        {
            GetProductStatusInfo();
        }

        /// <summary>
        /// Queues the license and button computation on the UI dispatcher and returns at once, so
        /// values read right after a call are still the old ones. Inside, the steps run in order:
        /// reset, choose a license branch, override a far-future expiry, run the one-time serial
        /// recheck, blank the label, set IsScanOrExpired, then pick a fallback license button.
        /// </summary>
        private void GetProductStatusInfo()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                string expiryDate = EntitlementController.GetProductExpiryDateInDB();

                // Starts blank and is filled only when the database holds an expiry date.
                ProductExpiry = "";
                if (!string.IsNullOrEmpty(expiryDate))
                {
                    ProductExpiry = Utils.GetDateString(expiryDate);
                }
                ServiceExpiryText = Resources.Resources.Expires;
                AddTimeText = Resources.Resources.Click_to_add_time_now;
                IsFixNow = false;
                IsActivateNow = false;
                IsReactivateNow = false;
                ShowUpgradeButton = false;
                ShowUpgradeFreeButton = false;
                // The branches are exclusive and checked in priority order, so an expired free
                // product gets the expired texts, not the free ones.
                if (EntitlementController.IsServiceExpired)
                {
                    ShowUpgradeButton = true;
                    ShowUpgradeFreeButton = true;
                    ServiceExpiryText = Resources.Resources.Service_Expired;
                    IsReactivateNow = true;
                    AddTimeText = Resources.Resources.Re_Activate_Now_ForExpired;
                    ActivateButtonText = Resources.Resources.Re_activate;
                }
                else if (EntitlementController.IsFreeProduct)
                {
                    ShowUpgradeButton = true;
                    ServiceExpiryText = "";
                    ProductExpiry = "";
                    AddTimeText = Resources.Resources.Upgrade_now;
                    ActivateButtonText = Resources.Resources.Upgrade;
                }
                else if (!EntitlementController.IsSerialNumberExist)
                {
                    // No serial number: no expiry is shown; keyless state offers activation, a
                    // scan product offers IsFixNow, and any other state shows neither.
                    ServiceExpiryText = "";
                    ProductExpiry = "";
                    AddTimeText = "";
                    if (EntitlementController.IsKeylessState)
                    {
                        IsActivateNow = true;
                    }
                    else if (EntitlementController.IsScanProduct)
                    {
                        IsFixNow = true;
                    }
                }
                else if (EntitlementController.IsSerialNumberExist && string.IsNullOrEmpty(ProductExpiry))
                {
                    // A serial number with no stored expiry is shown as ongoing service.
                    ServiceExpiryText = Resources.Resources.ServiceStatus;
                    AddTimeText = "";
                    ProductExpiry = Resources.Resources.Ongoing;
                }

                // Runs after the branches and overrides them, expired or free included: an expiry
                // year more than 50 years after the current year reads as ongoing. Only years are
                // compared, so a difference of 51 qualifies and 50 does not.
                if (!string.IsNullOrEmpty(expiryDate))
                {
                    DateTime date = Utils.ConvertToDate(expiryDate);
                    if ((date.Year - Utils.DateTimeNow.Year) > 50)
                    {
                        ServiceExpiryText = Resources.Resources.ServiceStatus;
                        AddTimeText = "";
                        ProductExpiry = Resources.Resources.Ongoing;
                    }
                }

                // Runs once per instance when the entitlement response marks the stored serial
                // invalid: a positive integer from the recheck selects that error, and anything
                // else (non-numeric, zero or negative) falls back to ErrorCodeThree.
                if (!m_IsAbusedMessageShown && !EntitlementController.Clerk.EntitlementResponse.IsSNValid && EntitlementController.IsSerialNumberExist && EntitlementController.IsInitialized)
                {
                    var sn = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.SerialNumber);  // Need to validate the expired S/N again
                    if (!string.IsNullOrEmpty(sn))
                    {
                        // .Result waits for the check to complete; this block runs on the UI
                        // dispatcher, so the UI waits with it.
                        var result = EntitlementController.Instance.CheckSerialNumber(sn, "").Result;
                        int errorCode = 0;
                        if (int.TryParse(result, out errorCode) && errorCode > 0)
                        {
                            ShowErrorMessage(errorCode);
                        }
                        else
                        {
                            ShowErrorMessage((int)EntitlementErrorCode.ErrorCodeThree);
                        }
                    }
                    // Set even when no serial is stored, so the recheck is not attempted again.
                    m_IsAbusedMessageShown = true;
                }
                else if (EntitlementController.Clerk.EntitlementResponse.IsSNValid && EntitlementController.IsSerialNumberExist)
                {
                    // A valid serial closes any license error overlay.
                    IsLicenseAbused = false;
                }

                // No expiry value means no label in front of it.
                if (string.IsNullOrEmpty(ProductExpiry))
                {
                    ServiceExpiryText = "";
                }
                //Currently Scan + F2 and expired state in EU lacks in remediation. So showing Fix now.
                IsScanOrExpired = !IsRepairAllowed || ShowUpgradeButton;

                // Fallback when neither a repair button nor a license button is set yet: expired
                // gives reactivate; scan gives reactivate with a serial, activate when keyless,
                // and IsFixNow otherwise.
                if (!IsRepairSelected && !IsRepairAll && !IsReactivateNow && !IsFixNow)
                {
                    if (EntitlementController.LicenseState == LicenseState.Expired)
                    {
                        IsReactivateNow = true;
                    }
                    else if (EntitlementController.LicenseState == LicenseState.Scan)
                    {
                        if (EntitlementController.IsSerialNumberExist)
                        {
                            IsReactivateNow = true;
                        }
                        else if (EntitlementController.IsKeylessState)
                        {
                            IsActivateNow = true;
                        }
                        else
                        {
                            IsFixNow = true;
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Maps an entitlement error code to three resource texts, and several codes share the same
        /// texts (Ten, Four and Two; Nine and One). The overlay opens exactly when a code text was
        /// chosen; success and unlisted codes leave ErrorCodeText empty and close it.
        /// </summary>
        private void ShowErrorMessage(int errorCode)
        {
            var entitlementError = (EntitlementErrorCode)errorCode;
            ErrorCodeText = "";

            if (entitlementError == EntitlementErrorCode.ErrorCodeTen)
            {
                ErrorCodeText = Resources.Resources.Error_two_with_colon;
                ErrorMessage = Resources.Resources.Activation_Key_not_found_Please_try_again;
                ErrorMessageSuggestion = Resources.Resources.Error_two_customer_care_suggestion;
            }
            else if (entitlementError == EntitlementErrorCode.ErrorCodeNine)
            {
                ErrorCodeText = Resources.Resources.Error_nine_with_colon;
                ErrorMessage = Resources.Resources.E_mail_not_found_error;
                ErrorMessageSuggestion = Resources.Resources.Error_nine_customer_care_suggestion;
            }
            else if (entitlementError == EntitlementErrorCode.ErrorCodeSix)
            {
                ErrorCodeText = Resources.Resources.Error_three_with_colon;
                ErrorMessage = Resources.Resources.This_Activation_Key_has_expired;
                ErrorMessageSuggestion = Resources.Resources.Error_three_customer_care_suggestion;
            }
            else if (entitlementError == EntitlementErrorCode.SerialNumberSuccess)
            {
                errorCode = (int)entitlementError;
            }
            else if (entitlementError == EntitlementErrorCode.ErrorCodeThree)
            {
                ErrorCodeText = Resources.Resources.Error_six_with_colon;
                ErrorMessage = Resources.Resources.Error_six_msg;
                ErrorMessageSuggestion = Resources.Resources.Error_six_customer_care_suggestion;
            }
            else if (entitlementError == EntitlementErrorCode.NoInternetError)
            {
                ErrorCodeText = Resources.Resources.Error_one_with_colon;
                ErrorMessage = Resources.Resources.An_internet_connection_required + " " + Resources.Resources.Please_connect_to_internet_and_try_again;
                ErrorMessageSuggestion = Resources.Resources.Error_one_customer_care_suggestion;
            }
            else if (entitlementError == EntitlementErrorCode.ErrorCodeFour)
            {
                ErrorCodeText = Resources.Resources.Error_two_with_colon;
                ErrorMessage = Resources.Resources.Activation_Key_not_found_Please_try_again;
                ErrorMessageSuggestion = Resources.Resources.Error_two_customer_care_suggestion;
            }
            else if (entitlementError == EntitlementErrorCode.ErrorCodeEight)
            {
                ErrorCodeText = Resources.Resources.Error_seven_with_colon;
                ErrorMessage = Resources.Resources.Error_seven_msg;
                ErrorMessageSuggestion = Resources.Resources.Error_seven_customer_care_suggestion;
            }
            else if (entitlementError == EntitlementErrorCode.ErrorCodeTwo)
            {
                ErrorCodeText = Resources.Resources.Error_two_with_colon;
                ErrorMessage = Resources.Resources.Activation_Key_not_found_Please_try_again;
                ErrorMessageSuggestion = Resources.Resources.Error_two_customer_care_suggestion;
            }
            else if (entitlementError == EntitlementErrorCode.ErrorCodeOne)
            {
                ErrorCodeText = Resources.Resources.Error_nine_with_colon;
                ErrorMessage = Resources.Resources.E_mail_not_found_error;
                ErrorMessageSuggestion = Resources.Resources.Error_nine_customer_care_suggestion;
            }
            else if (entitlementError == EntitlementErrorCode.ErrorCodeSeven)
            {
                ErrorCodeText = Resources.Resources.Error_four_with_colon;
                ErrorMessage = Resources.Resources.activation_service_temporarily_down_wait_try_again;
                ErrorMessageSuggestion = Resources.Resources.Error_four_customer_care_suggestion;
            }

            if (!string.IsNullOrEmpty(ErrorCodeText))
            {
                IsLicenseAbused = true;
            }
            else
            {
                IsLicenseAbused = false;
            }
        }

        /// <summary>
        /// Decides the repair buttons from the current selection state. Each card result's
        /// ToolResultSelectionHandle calls it, and so do DisplayResult and the
        /// AVDefsOutOfDateRepairSelect setter; both arguments are ignored. With nothing selected it
        /// sets the no-tools flag and hands the choice to the antivirus check. With fewer than
        /// m_repairableToolCount selected it shows repair-selected, and otherwise repair-all; for
        /// example, 3 repairable cards with 2 selected give IsRepairSelected.
        /// </summary>
        private void ToolSelected(object selectedItem, bool isSelected = false)
        {
            if (m_HomePageToolResult == null || m_HomePageToolResult.Tools == null || m_HomePageToolResult.Tools.Count <= 0)
            {
                return;
            }

            ToolResultList enabledToolsResult = new ToolResultList();
            var enabledTools = m_HomePageToolResult.Tools.Where(t => t != null).ToArray();
            if (enabledTools == null)
            {
                return;
            }
            foreach (var tool in enabledTools)
            {
                if (tool != null)
                {
                    enabledToolsResult.Add(tool);
                }
            }

            // Reset before deciding, so a used-up repair count or a missing entitlement leaves
            // both buttons false.
            IsRepairAll = false;
            IsRepairSelected = false;
            m_NoToolsSelectedForRepair = false;
            if (enabledToolsResult.All(t => !t.IsSelected))
            {
                m_NoToolsSelectedForRepair = true;
                CheckAVDefsOutofDateSelection(false);
            }
            else
            {
                // Only with repair count available; otherwise both buttons stay false and
                // GetProductStatusInfo below picks a license button.
                if (IsRepairCountAvailable())
                {
                    if (enabledToolsResult.Where(t => t.IsSelected).ToList().Count < m_repairableToolCount)
                    {
                        IsRepairSelected = EntitlementController.Repair;
                    }
                    else
                    {
                        IsRepairAll = EntitlementController.Repair;
                        CheckAVDefsOutofDateSelection(true);
                    }
                }
            }
            // A repair button replaces the license buttons; with neither, GetProductStatusInfo
            // sets them again.
            if (IsRepairSelected || IsRepairAll)
            {
                IsActivateNow = false;
                IsFixNow = false;
                IsReactivateNow = false;
            }
            else
            {
                GetProductStatusInfo();
            }
        }

        /// <summary>
        /// With SystemShield installed, current definitions and every tool selected, the update
        /// checkbox chooses repair-all (on) or repair-selected (off). Otherwise, with the checkbox
        /// on and SystemShield entitlement, repair-selected is shown so the definitions update can
        /// run alone. Otherwise repair-all appears only when every tool was selected and repair is
        /// entitled.
        /// </summary>
        private void CheckAVDefsOutofDateSelection(bool isToolsSelected)
        {
            if (EntitlementController.IsSystemShield && IsSystemShieldInstalled && AVDefsUptodate && isToolsSelected)
            {
                if (AVDefsOutOfDateRepairSelect)
                {
                    IsRepairSelected = false;
                    IsRepairAll = true;
                }
                else
                {
                    IsRepairSelected = EntitlementController.Repair;
                    IsRepairAll = false;
                }
            }
            else if (AVDefsOutOfDateRepairSelect && EntitlementController.IsSystemShield)
            {
                IsRepairSelected = AVDefsOutOfDateRepairSelect;
                IsRepairAll = false;
            }
            else
            {
                IsRepairSelected = false;
                IsRepairAll = isToolsSelected && EntitlementController.Repair;
            }
        }

        /// <summary>
        /// Marks only the given tool selected in the current result, so PerformRepair repairs just
        /// that tool; null entries are skipped. m_HomePageToolResult and its Tools must be set.
        /// </summary>
        private void SelectOneTool(ToolEnum toolId)
        {
            foreach (var tool in m_HomePageToolResult.Tools)
            {
                if (tool != null)
                {
                    if (tool.ToolID == toolId)
                    {
                        tool.IsSelected = true;
                    }
                    else
                    {
                        tool.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        ///  When a tool is repaired from problem view this event will be fired.
        ///  Now we need to hide that tool from overview page.
        /// </summary>
        /// <param name="toolid"></param>
        private void ToolRepairedEvent(int toolid)
        {
            // Acts only on tools in the current result. The hide length is the result's repair
            // credit for that tool, passed as hours, and the card flag is cleared at once instead
            // of waiting for the next DisplayResult.
            ToolEnum toolId = (ToolEnum)toolid;
            var updateResult = m_HomePageToolResult?.Tools.FirstOrDefault(t => t != null && t.ToolID == toolId);
            if (updateResult != null)
            {
                var hours = m_HomePageToolResult.GetHomePageRepairCredit(toolid);
                Utils.HideTool(toolid, hours, true);
                HideHomePageTools(toolid, true);
                //HistorySelectedEvent to refresh History
                if (m_EventAggregator != null)
                {
                    // Same refresh-flag pattern as OnViewLoadedEvent, so a repair does not switch
                    // to the History tab.
                    m_IsRefreshingHistory = true;
                    m_EventAggregator.GetEvent<HistorySelectedEvent>().Publish(0);
                    m_IsRefreshingHistory = false;
                }

            }
        }

        /// <summary>
        /// Builds progress rows only for sub-tools selected in the current result, dropping
        /// PrivacyShield outside Windows 10. An exception is swallowed and leaves the previous
        /// ParentToolProgress in place.
        /// </summary>
        private void PrepareRepairMultiProgressBar()
        {
            try
            {
                var multiToolProgressModel = this.m_Tool.GetToolProgressModel(HomePageProfile, false, true);
                List<ToolProgressModel> toolProgressList = new List<ToolProgressModel>();

                foreach (var model in multiToolProgressModel.SubToolProgressList)
                {
                    if (model != null &&
                        m_HomePageToolResult.Tools.Any(tr => tr != null && tr.IsSelected && tr.ToolID == model.ToolModel.ToolID))
                    {
                        if (model.ToolModel.ToolID == ToolEnum.PrivacyShield && !CommonUtil.IsWindows10())
                        {
                            continue;
                        }
                        toolProgressList.Add(model);
                    }
                }
                // The filtered rows go into a new ObservableCollection instead of being removed
                // from the live one.
                multiToolProgressModel.SubToolProgressList = new System.Collections.ObjectModel.ObservableCollection<ToolProgressModel>(toolProgressList);
                this.MultiProgressBarModel.ParentToolProgress = multiToolProgressModel;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Selects the tools for the next analysis on m_Tool and builds the matching progress rows,
        /// skipping null rows. Exceptions are swallowed; then the previous progress model stays and
        /// the one-shot list is not cleared.
        /// </summary>
        private void PrepareAnalyzeMultiProgressBar()
        {
            try
            {
                if (m_SelectedAnalyzeTools == null)
                {
                    // With no one-shot list, every home-page sub-tool is used, and PrivacyShield
                    // is removed outside Windows 10.
                    m_SelectedAnalyzeTools = this.m_Tool.GetSubToolIds(HomePageProfile);
                    if (m_SelectedAnalyzeTools != null && m_SelectedAnalyzeTools.Contains(ToolEnum.PrivacyShield) && !CommonUtil.IsWindows10())
                    {
                        var tools = new List<ToolEnum>(m_SelectedAnalyzeTools);
                        tools.Remove(ToolEnum.PrivacyShield);
                        m_SelectedAnalyzeTools = tools.ToArray();

                    }
                }
                // The selection is applied to m_Tool before the progress model is requested, so
                // the model lists only these tools.
                this.m_Tool.SelectTools(HomePageProfile, m_SelectedAnalyzeTools);
                var multiToolProgressModel = this.m_Tool.GetToolProgressModel(HomePageProfile, false, true);
                List<ToolProgressModel> toolProgressList = new List<ToolProgressModel>();

                foreach (var model in multiToolProgressModel.SubToolProgressList)
                {
                    if (model != null)
                        toolProgressList.Add(model);
                }
                multiToolProgressModel.SubToolProgressList = new System.Collections.ObjectModel.ObservableCollection<ToolProgressModel>(toolProgressList);
                this.MultiProgressBarModel.ParentToolProgress = multiToolProgressModel;
                // Clears the one-shot list so the following analysis covers every tool again.
                m_SelectedAnalyzeTools = null;
            }
            catch
            {
            }
        }
        #region Analyze

        /// <summary>
        /// Entry point used by OnViewLoadedEvent and OnHideCleared; it only reads and shows data.
        /// </summary>
        private void ExecuteFirstAction()
        {
            ReadAnalyzeData();
            return;
        }

        /// <summary>
        /// Clears the internet cleaner flag so no browser overlay appears after a plain analysis.
        /// Setting IsProgressVisible to false first means StartAnalyzeThread's busy check passes on
        /// this path. The antivirus conflict check then runs on the calling thread while the
        /// analysis runs on its worker.
        /// </summary>
        private void AnalyzeNowClick()
        {
            m_IsInternetCleanerRepairRun = false;
            IsProgressVisible = false;
            DisplayOverviewScreen();
            StartAnalyzeThread();
            AntivirusInfoAnalyze();
        }

        /// <summary>
        /// Navigates and switches the two screen flags; worker threads reach it only through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private void DisplayOverviewScreen()
        {
            AppContext.DisplayView("Overview", Controller.Controller.NavigationCallback, true);
            IsProblemsVisible = false;
            IsOverviewVisible = true;
        }

        private void DisplayProblemsScreen()
        {
             AppContext.DisplayView("ProblemsView", Controller.Controller.NavigationCallback, true);
            IsOverviewVisible = false;
            IsProblemsVisible = true;
        }
        #endregion


        /// <summary>
        /// Resets the antivirus flags to a no-warning state, then, with SystemShield entitlement,
        /// checks the install, clears the install-dialog setting when installed, and recomputes
        /// definition freshness. AntivirusInfoAnalyze runs for every product.
        /// </summary>
        private void ProductChangedHandler(object sender, EventArgs e)
        {
            MultipleAVsFound = false;
            IsAVSoftwareMissing = false;
            AVDefsUptodate = true;
            // The setter keeps true anyway while the SystemShield install card is hidden.
            IsSystemShieldInstalled = true;
            if (EntitlementController.IsSystemShield)
            {
                IsSystemShieldInstalled = Controller.Controller.Instance.IsAVInstalled();
                if (IsSystemShieldInstalled)
                {
                    // Writes False only when the stored setting is currently true.
                    if (UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowInstallSystemShieldDialog))
                    {
                        UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowInstallSystemShieldDialog, Boolean.FalseString, true);
                    }
                }
                CheckAVDefsUpdate();
            }
            AntivirusInfoAnalyze();
        }

        /// <summary>
        /// Only id 0 counts; the user data is prepared before the install state is read again, and
        /// ProductChangedHandler then recomputes the antivirus state.
        /// </summary>
        private void SSInstalledEvent(int id)
        {
            if (id == 0 /*success*/)
            {
                UserDBController.Instance.PrepareUserData();
                IsSystemShieldInstalled = Controller.Controller.Instance.IsAVInstalled();
                ProductChangedHandler(null, null); //To refresh overview st
            }
        }

        private void SSEnableEvent(int id)
        {
            AntivirusInfoAnalyze();
        }

        /// <summary>
        /// Check if any other AV softwares installed.
        /// </summary>
        private void AntivirusInfoAnalyze()
        {
            // Runs two independent steps, each with its own catch. A comma after the first
            // character means several names, so "A,B" sets MultipleAVsFound and "A" sets
            // OneConflictingAVFound. The list counts only with SystemShield entitlement and an
            // install present.
            try
            {
                var result = talnenia.Infrastructure.InfrastructureUtils.AntivirusInfoAnalyze();
                if (!string.IsNullOrEmpty(result) && EntitlementController.IsSystemShield && IsSystemShieldInstalled)
                {
                    ListOfConflictingAVs = result;
                    if (result.IndexOf(',') > 0)
                    {
                        MultipleAVsFound = true;
                        OneConflictingAVFound = false;
                    }
                    else
                    {
                        OneConflictingAVFound = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Medium);
            }
            // Starting Tray only in case of SS bcoz need to keep the user updated with threat details.
            try
            {
                // Starts the SystemShield tray only when SystemShield is installed and real-time
                // protection is enabled in user settings.
                if (EntitlementController.IsSystemShield)
                {
                    IsSystemShieldInstalled = Controller.Controller.Instance.IsAVInstalled();
                    var isRTPEnabled = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSEnableRealTimeProtectionIsChecked);
                    if (IsSystemShieldInstalled && isRTPEnabled)
                    {
                        Controller.Controller.Instance.StartSystemShieldTray(talnenia.Infrastructure.InfrastructureUtils.MultipleAVsFound);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets AVDefsUptodate from the stored update time and IsDateWithinRange with range 1 when
        /// SystemShield is installed, and to true otherwise. With the upgrade button shown, the
        /// definitions update is never preselected; otherwise it is preselected exactly when the
        /// definitions are out of date. Either assignment reruns ToolSelected through the setter.
        /// </summary>
        private void CheckAVDefsUpdate()
        {
            if (EntitlementController.IsSystemShield && Controller.Controller.Instance.IsAVInstalled())
            {
                AVDefsUptodate = talnenia.Controller.Utils.IsDateWithinRange(ControllerConstants.AVDefsUpdateTime, 1);
            }
            else
            {
                AVDefsUptodate = true;
            }

            // No need to Update AV Defs - When Expired/Scan
            if (ShowUpgradeButton)
            {
                // ShowUpgradeButton is true on this branch, so this stores false.
                AVDefsOutOfDateRepairSelect = !ShowUpgradeButton;
                return;
            }

            AVDefsOutOfDateRepairSelect = !AVDefsUptodate;
        }


        /// <summary>
        /// The busy flag is set on the calling thread before the worker starts, so a request
        /// arriving meanwhile returns early; RunAnalyze clears it. The progress bar is prepared
        /// synchronously before the thread starts.
        /// </summary>
        private void StartAnalyzeThread()
        {
            if (IsProgressVisible)
            {
                return;
            }
            IsProgressVisible = true;
            IsHintsVisible = false;
            ActionText = Resources.Resources.Analyzing_now_with_elipses;
            PrepareAnalyzeMultiProgressBar();
            try
            {
                Thread analyzeThread = new Thread(new ThreadStart(delegate
                {
                    RunAnalyze();
                }));
                analyzeThread.Start();
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low);
            }
        }

        /// <summary>
        /// Reads the home-page and first-time-only results; the first-time-only one wins only when
        /// its timestamp is strictly later. If the home-page result is missing,
        /// m_HomePageToolResult stays null even when a first-time result exists, and read failures
        /// are logged and also leave null.
        /// </summary>
        private void ReadToolResult()
        {
            try
            {
                // Cleared first so a failed read leaves no stale result.
                m_HomePageToolResult = null;
                var homePageResult = (HomePageToolResult)m_Tool.ReadToolResult(ActionEnum.Analyze, HomePageProfile);
                var ftoResult = (HomePageToolResult)m_Tool.ReadToolResult(ActionEnum.Analyze, ProfileEnum.FirstTimeOnly.ToString());

                if (homePageResult != null)
                {
                    if (ftoResult != null && DateTime.Compare(ftoResult.TimeStamp, homePageResult.TimeStamp) > 0)
                    {
                        m_HomePageToolResult = ftoResult;
                    }

                    if (m_HomePageToolResult == null)
                    {
                        m_HomePageToolResult = homePageResult;
                    }
                }
            }
            catch (Exception e)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low);
            }
        }

        /// <summary>
        /// Shows the stored result when it has tools, with display failures logged. Otherwise it
        /// runs a new analysis or shows the empty overview.
        /// </summary>
        private void ReadAnalyzeData()
        {
            m_IsInternetCleanerRepairRun = false;
            ReadToolResult();
            if (m_HomePageToolResult != null && m_HomePageToolResult.Tools != null)
            {
                try
                {
                    DisplayResult();
                }
                catch (Exception ex)
                {
                    Controller.Controller.Log(Utils.GetCurrentMethodName() + ": DisplayResult -", ex, Category.Exception, Priority.Low);
                }
            }
            else
            {
                // Reached with no result or with a result that has no tools. It analyzes when
                // run-on-start is set, nothing was read, or the result is not an Analyze result;
                // only an Analyze result without tools and no run-on-start just shows the
                // overview.
                if (EntitlementController.RunOnStart || m_HomePageToolResult == null || m_HomePageToolResult.ToolID != ToolEnum.Analyze)
                {
                    AnalyzeNowClick();
                }
                else 
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        DisplayOverviewScreen();
                    }));
                    ShowHideHints();
                }
            }
        }

        /// <summary>
        /// Worker-thread body of an analysis. The menu lock is published before the analysis and
        /// released on both the success and the failure path. The run time is stored as DateTime
        /// ticks, the format ParseLastAnalyzed reads back.
        /// </summary>
        public void RunAnalyze()
        {
            Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);
            try
            {
                //Dim intellistautus widget, backup and restore
                m_EventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(true);

                this.MultiProgressBarModel.Initalize();
                m_Tool.PerformAnalysis(HomePageProfile, true, "");
                ReadToolResult();

                if (m_HomePageToolResult != null)
                {
                    DateTime date = Utils.DateTimeNow;
                    UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.LastAnalyzeRunTime, date.Ticks.ToString());
                    DisplayResult();
                    // After a successful read, the analyze entry's hide record is set for
                    // HomePageAnalyzeCredit hours.
                    Utils.HideTool((int)ToolEnum.Analyze, HomePageAnalyzeCredit, true);
                }
                // Clears the busy flag so a new analysis or repair can start; it is cleared again
                // after the try, so every path ends with it false.
                IsProgressVisible = false;
                ShowHideHints();
                m_EventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
            }
            catch (Exception e)
            {
                // On failure, shows whatever result was read before the exception; errors from
                // that display are ignored.
                Controller.Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Medium);
                try
                {
                    DisplayResult();
                }
                catch
                {
                }
                IsProgressVisible = false;
                m_EventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
            }
            IsProgressVisible = false;
            Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
        }

        /// <summary>
        /// Returns while an analysis or repair runs. The id goes into RepairToolId because the
        /// prompt path continues later in RepairToolClick. The internet cleaner flag is set so the
        /// DisplayResult after the repair checks for running browsers, and any one-shot analysis
        /// list is cleared.
        /// </summary>
        private void StartRepair(ToolEnum toolId)
        {
            if (IsProgressVisible)
            {
                return;
            }
            RepairToolId = (int)toolId;
            m_IsInternetCleanerRepairRun = true;
            m_SelectedAnalyzeTools = null;
            var promptBeforeRepair = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.PromptBeforeRepair);
            if (promptBeforeRepair)
            {
                PromptRepairWarning = true;
            }
            else
            {
                StartRepairThread((ToolEnum)RepairToolId);
            }
        }

        /// <summary>
        /// Confirmation in the repair warning: stores the inverse of DontPromptAgain as
        /// PromptBeforeRepair, so ticking it turns the warning off, then repairs the remembered
        /// RepairToolId.
        /// </summary>
        private void RepairToolClick()
        {
            PromptRepairWarning = false;
            UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.PromptBeforeRepair, (!DontPromptAgain).ToString());
            StartRepairThread((ToolEnum)RepairToolId);
        }
        /// <summary>
        /// Cancel in the repair warning: stores the same setting and starts no repair.
        /// </summary>
        private void  DontRepairToolClick()
        {
            UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.PromptBeforeRepair, (!DontPromptAgain).ToString());
            PromptRepairWarning = false;
        }

        /// <summary>
        /// The definitions update starts first; with nothing selected that is the whole action, and
        /// the progress view stays hidden.
        /// </summary>
        private void StartRepairThread(ToolEnum toolId)
        {
            if (IsProgressVisible)
            {
                return;
            }
            try
            {
                if (AVDefsOutOfDateRepairSelect)
                {
                    UpdateAVDefsClick();
                }
                if (!m_NoToolsSelectedForRepair)
                {
                    // for AV defs and m_NoToolsSelectedForRepair - in that case showing overview screen.
                    IsProgressVisible = true;
                    IsHintsVisible = false;
                    ActionText = Resources.Resources.RepairingNow;
                    Thread repair = new Thread(new ThreadStart(delegate
                    {
                        PerformToolRepair(toolId);
                    }));
                    repair.Start();
                }
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low);
            }
        }

        /// <summary>
        /// Worker-thread body of a repair. It locks the menu, narrows the selection unless the id
        /// is Analyze, brackets the repair with RepairSelectedEvent false and true, and repairs
        /// m_HomePageToolResult. Tools whose repair needs a new scan (internet, windows and
        /// registry cleaners, startup optimizer and its recommendation) become the one-shot
        /// analysis list and set m_AnalyzeRequired. Without a rescan the stored result is shown
        /// again; with one, an analysis is queued, or deferred to SummaryCloseClick while the
        /// summary is open.
        /// </summary>
        public void PerformToolRepair(ToolEnum toolId)
        {
            Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);
            // Starts false on each run and is set below when a rescan is needed.
            m_AnalyzeRequired = false;
            try
            {
                m_EventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(true);
                if (toolId != ToolEnum.Analyze)
                {
                    SelectOneTool(toolId);
                }
                m_EventAggregator.GetEvent<RepairSelectedEvent>().Publish(false);

                PrepareRepairMultiProgressBar();
                this.MultiProgressBarModel.Initalize();
                // Cleared so no older list leaks into the rescan; it is rebuilt below from the
                // repaired tools.
                m_SelectedAnalyzeTools = null;

                // Repairs the current result; its selection flags decide which tools run.
                var repairResult = (HomePageToolResult)m_Tool.PerformRepair(m_HomePageToolResult, true, "");

                if (repairResult != null)
                {
                    // After a connection repair this worker waits 10 seconds before going on.
                    if (toolId == ToolEnum.ConnectionRepair)
                    {
                        Thread.Sleep(10000);
                    }

                    // A requested internet cleaner repair sets both flags even if that tool is
                    // missing from the returned list.
                    if (this.RepairToolId == (int)ToolEnum.InternetCleaner)
                    {
                        m_IsInternetCleanerRepairRun = true;
                        m_AnalyzeRequired = true;
                    }

                    if (repairResult.Tools != null && repairResult.Tools.Count > 0)
                    {
                        List<ToolEnum> toolIDList = new List<ToolEnum>();
                        foreach (var repairableTool in repairResult.Tools)
                        {
                            if (repairableTool.ToolID == ToolEnum.InternetCleaner)
                            {
                                m_IsInternetCleanerRepairRun = true;
                            }

                            // For the below list, Repair is considered as Fixnow. Hence need to reanalyze before displaying the result.
                            if (repairableTool.ToolID == ToolEnum.InternetCleaner ||
                                repairableTool.ToolID == ToolEnum.WindowsCleaner ||
                                repairableTool.ToolID == ToolEnum.RegCleaner ||
                                repairableTool.ToolID == ToolEnum.StartupOptimizer ||
                                repairableTool.ToolID == ToolEnum.StartupOptimizerRecommendation)
                            {
                                m_AnalyzeRequired = true;
                                toolIDList.Add(repairableTool.ToolID);
                            }
                        }
                        // For example, repairing the internet cleaner and disk gives the list
                        // [InternetCleaner]; repairing disk alone gives null, and with no other
                        // trigger no rescan happens.
                        if (toolIDList.Count > 0)
                        {
                            m_SelectedAnalyzeTools = toolIDList.ToArray();
                        }
                        else
                        {
                            m_SelectedAnalyzeTools = null;
                        }
                    }

                    // The counterpart of the false published before the repair.
                    m_EventAggregator.GetEvent<RepairSelectedEvent>().Publish(true);
                    RepairResult = repairResult;

                    if (repairResult.Tools != null && repairResult.Tools.Count > 0)
                    {
                        // The summary opens only when the repair returned tools and the stored
                        // setting is on.
                        DisplayRepairSummary = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.DisplaySummaryAfterRepair);
                    }

                    // Adjusts the result for a tool canceled from the progress bar, then counts
                    // this repair against the entitlement limit.
                    RepairResult.UpdateHomePageResult(this.MultiProgressBarModel.CanceledToolId);
                    IncrementRepairCount();

                    // No rescan: shows the problems screen and re-reads the stored result. Unless
                    // the summary is open, OverviewSelectedEvent re-enters OnViewLoadedEvent,
                    // which displays that result.
                    if (!m_AnalyzeRequired)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            DisplayProblemsScreen();
                        }));
                        ReadToolResult();
                        if (!DisplayRepairSummary)
                        {
                            m_EventAggregator.GetEvent<OverviewSelectedEvent>().Publish(0);
                        }
                    }
                }
                else
                {
                    // A null repair result returns to the overview screen.
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        DisplayOverviewScreen();
                    }));
                }
                m_EventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low);
                m_EventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
            }
            // Cleared on every path, including an exception in the repair.
            IsProgressVisible = false;
            // With a rescan needed and no summary open, AnalyzeNowClick is queued on the
            // dispatcher and analyzes the one-shot list; with the summary open, SummaryCloseClick
            // does this later.
            if (m_AnalyzeRequired && !DisplayRepairSummary)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    AnalyzeNowClick();
                }));
                m_EventAggregator.GetEvent<OverviewSelectedEvent>().Publish(0);
            }
            else
            {
                ShowHideHints();
            }
            Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
        }

        /// <summary>
        /// Queued at Background priority, the same priority as the Clear in DisplayResult, so the
        /// dispatcher runs them in the order they were queued.
        /// </summary>
        private void AddBrowserItem(string itemName)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate
            {
                BrowsersItems.Add(new BrowserItem(itemName));
            }));
        }

        /// <summary>
        /// Rebuilds card flags, counts, repair and license buttons and the health state from
        /// m_HomePageToolResult. It returns at once while already running or when there are no tool
        /// results. Text and screen changes are dispatched to the UI thread; the other properties
        /// are set on the calling thread, which may be the analyze worker.
        /// </summary>
        private void DisplayResult()
        {
            if (m_DisplayInProgress)
            {
                return;
            }
            if (m_HomePageToolResult == null || m_HomePageToolResult.Tools == null || m_HomePageToolResult.Tools.Count <= 0)
            {
                return;
            }
            m_DisplayInProgress = true;
            try
            {
            IsHintsVisible = false;
            bool hideTool = false;
            // Thresholds shared by both cleaners: 20 items and 5 MiB (5,242,880 bytes).
            long internetCleanerItems = 20;
            long internetCleanerSize = 1024 * 1024 * 5;

            long totalHealthScore = 0;
            long totalHealthScoreSubResult = 0;
            int repairableToolItems = 0;
            IsFreeToUpgrade = false; //For setting Activation or Upgrade button( we can say Add time button) 
            // Reset on each pass; the per-tool blocks add to it.
            m_repairableToolCount = 0; // this count is used to set the Status of Repair Button

            TotalProblems = 0;
            // Shows the unknown state while the pass runs; it is cleared once the tool checks
            // finish.
            IsUnknownState = true;

            TotalRecommendations = 0;

            // Hide tools if required
            foreach (var tool in m_HomePageToolResult.Tools)
            {
                if (tool != null)
                {
                    // Sets each card flag from its hide record, which also brings back cards
                    // cleared by the previous pass.
                    hideTool = UseSavedToolResult((int)tool.ToolID);
                    HideHomePageTools((int)tool.ToolID, hideTool);
                }
            }

            // The recommendation card comes from the startup optimizer result, so its hide record
            // is applied here as well.
            hideTool = UseSavedToolResult((int)ToolEnum.StartupOptimizerRecommendation);
            HideHomePageTools((int)ToolEnum.StartupOptimizerRecommendation, hideTool);

            if (EntitlementController.IsSystemShield)
            {
                if (UseSavedToolResult((int)ToolEnum.SS_Install))
                {
                    IsSystemShieldInstalled = true;
                }
                else 
                {
                    IsSystemShieldInstalled = Controller.Controller.Instance.IsAVInstalled();
                }

                if (!IsSystemShieldInstalled)
                {
                    // A missing SystemShield install counts as one recommendation.
                    TotalRecommendations += 1;
                }

                if (UseSavedToolResult((int)ToolEnum.SSUptodateCheckTool))
                {
                    AVDefsUptodate = true;
                }
                else
                {
                    CheckAVDefsUpdate();
                }

                if (UseSavedToolResult((int)ToolEnum.SSAntiVirusCheckTool))
                {
                    MultipleAVsFound = false;
                }
                else
                {
                    // Uses the list left by the last AntivirusInfoAnalyze.
                    if (!string.IsNullOrEmpty(ListOfConflictingAVs))
                    {
                        MultipleAVsFound = true;
                        TotalRecommendations += 1;
                    }
                }
            }

            if (UseSavedToolResult((int)ToolEnum.SP_Install))
            {
                IsAVSoftwareMissing = false;
            }
            else
            {
                // A missing antivirus counts only without SystemShield entitlement.
                IsAVSoftwareMissing = !EntitlementController.IsSystemShield && !talnenia.Infrastructure.InfrastructureUtils.IsAntiVirusFound;
            }

            if (IsAVSoftwareMissing)
            {
                TotalRecommendations += 1;
            }

            try
            {
                // Sets the first repair-button state before the per-tool blocks change selections;
                // the argument is ignored.
                ToolSelected(ToolEnum.Analyze);
                // InternetCleaner
                if (m_HomePageToolResult.Tools[ToolEnum.InternetCleaner] != null)
                {
                    InternetCleaner = (talnenia.SDKModels.InternetCleanerToolModel.InternetCleanerToolResult)m_HomePageToolResult.Tools[ToolEnum.InternetCleaner];
                    // Preselected for repair when entitled, and deselected below if the card is
                    // not shown.
                    InternetCleaner.IsSelected = IsRepairAllowed;

                    // For example, 30 items using 3 MiB hides the card (small size); 30 items with
                    // size 0 passes the size test; 15 items hides it at any size; 40 items using 8
                    // MiB passes both.
                    if ((InternetCleaner.SpaceOccupied > 0 && InternetCleaner.SpaceOccupied < internetCleanerSize)
                        || InternetCleaner.ItemsFound <= internetCleanerItems)
                    {
                        IsInternetCleaner = false;
                    }
                    else
                    {
                        // After a repair involving the internet cleaner, a result still over both
                        // thresholds hides the card and lists the browsers the result reports
                        // running.
                        if (m_IsInternetCleanerRepairRun)
                        {
                            IsInternetCleaner = false;
                            // Created directly on first use; later passes clear it through the
                            // dispatcher.
                            if (BrowsersItems == null)
                            {
                                BrowsersItems = new ObservableCollection<BrowserItem>();
                            }
                            else
                            {
                                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate
                                {
                                    BrowsersItems.Clear();
                                }));
                            }

                            if (InternetCleaner.IsChromeRunning)
                            {
                                AddBrowserItem("Google Chrome");
                            }
                            if (InternetCleaner.IsEdgeRunning)
                            {
                                AddBrowserItem("Edge");
                            }
                            if (InternetCleaner.IsFirefoxRunning)
                            {
                                AddBrowserItem("Firefox");
                            }
                            if (InternetCleaner.IsIERunning)
                            {
                                AddBrowserItem("Internet Explorer");
                            }
                            if (InternetCleaner.IsOperaRunning)
                            {
                                AddBrowserItem("Opera");
                            }
                            // The getter reads the setting from the database. The visibility check
                            // is queued after the adds at the same priority, so Count includes
                            // them.
                            if (!InternetJunkCannotCleanOverlayDontPromptAgainChecked)
                            {
                                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate
                                {
                                    if (BrowsersItems.Count > 0)
                                    {
                                        InternetJunkCannotCleanOverlayVisibility = true;
                                    }
                                }));
                            }
                        }
                    }
                    // Counted only when items exist and the card survived the threshold and hide
                    // checks; each counted cleaner adds its items to TotalProblems.
                    if (InternetCleaner != null && InternetCleaner.ItemsFound > 0 && IsInternetCleaner)
                    {
                        if (InternetCleaner.ToolResultSelectionHandle == null)
                        {
                            // Attached only while no handler is set, so repeated passes over the
                            // same result object do not stack handlers.
                            InternetCleaner.ToolResultSelectionHandle += new ToolResultSelectionHandler(ToolSelected);
                        }
                        TotalProblems += InternetCleaner.ItemsFound;
                        totalHealthScore += InternetCleaner.HealthScore;
                        repairableToolItems += 1;
                        m_repairableToolCount += 1;
                    }
                    else
                    {
                        if (InternetCleaner != null)
                        {
                            InternetCleaner.IsSelected = false;
                        }
                        IsInternetCleaner = false;
                    }
                }
                else
                {
                    IsInternetCleaner = false;
                }
                //WindowsCleaner
                if (m_HomePageToolResult.Tools[ToolEnum.WindowsCleaner] != null)
                {
                    WindowsCleaner = m_HomePageToolResult.Tools[ToolEnum.WindowsCleaner];
                    WindowsCleaner.IsSelected = IsRepairAllowed;
                    // Same thresholds as the internet cleaner, without the browser handling.
                    if ((WindowsCleaner.SpaceOccupied > 0 && WindowsCleaner.SpaceOccupied < internetCleanerSize)
                        || WindowsCleaner.ItemsFound <= internetCleanerItems)
                    {
                        IsWindowsCleaner = false;
                    }
                    if (WindowsCleaner != null && WindowsCleaner.ItemsFound > 0 && IsWindowsCleaner)
                    {
                        if (WindowsCleaner.ToolResultSelectionHandle == null)
                        {
                            WindowsCleaner.ToolResultSelectionHandle += new ToolResultSelectionHandler(ToolSelected);
                        }
                        TotalProblems += WindowsCleaner.ItemsFound;
                        totalHealthScore += WindowsCleaner.HealthScore;
                        repairableToolItems += 1;
                        m_repairableToolCount += 1;
                    }
                    else
                    {
                        if (WindowsCleaner != null)
                        {
                            WindowsCleaner.IsSelected = false;
                        }
                        IsWindowsCleaner = false;
                    }
                }
                else
                {
                    IsWindowsCleaner = false;
                }

                // The two cleaners' health scores together add at most 6: for example 4 + 5 = 9
                // adds 6, and 2 + 3 adds 5.
                if (totalHealthScore > 6)
                {
                    totalHealthScoreSubResult += 6;
                }
                else
                {
                    totalHealthScoreSubResult += totalHealthScore;
                }
                //RegCleaner
                if (m_HomePageToolResult.Tools[ToolEnum.RegCleaner] != null)
                {
                    RegCleaner = m_HomePageToolResult.Tools[ToolEnum.RegCleaner];
                    RegCleaner.IsSelected = IsRepairAllowed;
                    // Any registry item counts; there is no threshold.
                    if (RegCleaner != null && RegCleaner.ItemsFound > 0 && IsRegistryTuner)
                    {
                        if (RegCleaner.ToolResultSelectionHandle == null)
                        {
                            RegCleaner.ToolResultSelectionHandle += new ToolResultSelectionHandler(ToolSelected);
                        }
                        TotalProblems += RegCleaner.ItemsFound;
                        totalHealthScoreSubResult += RegCleaner.HealthScore;
                        repairableToolItems += 1;
                        m_repairableToolCount += 1;
                    }
                    else
                    {
                        if (RegCleaner != null)
                        {
                            RegCleaner.IsSelected = false;
                        }
                        IsRegistryTuner = false;
                    }

                }
                else
                {
                    IsRegistryTuner = false;
                }
                // StartupOptimizer
                if (m_HomePageToolResult.Tools[ToolEnum.StartupOptimizer] != null)
                {
                    StartupOptimizer = (StartupOptimizerToolResult)m_HomePageToolResult.Tools[ToolEnum.StartupOptimizer];
                    // Startup items add recommendations, never problems; items whose Enabled flag
                    // is null or false are not counted.
                    if (StartupOptimizer != null && StartupOptimizer.ItemsFound > 0)
                    {
                        if (IsStartupOptimizer || IsStartupOptimizerRecommendation)
                        {
                            StartupOptimizer.IsSelected = IsRepairAllowed;
                            if (StartupOptimizer.ToolResultSelectionHandle == null)
                            {
                                StartupOptimizer.ToolResultSelectionHandle += new ToolResultSelectionHandler(ToolSelected);
                            }
                            if (StartupOptimizer.Categories != null && StartupOptimizer.Categories.Count > 0)
                            {
                                TCategory unNecessaryCategory = null;
                                TCategory potentialUnWantedCategory = null;
                                int potentialUnWantedCount = 0;
                                int unNecessaryCount = 0;

                                foreach (var category in StartupOptimizer.Categories)
                                {
                                    if ((category.Category == TUDCategory.Unnecessary) && category.Items.Count > 0)
                                    {
                                        foreach (var item in category.Items)
                                        {
                                            if (item.Enabled.HasValue)
                                            {
                                                if (item.Enabled.Value)
                                                {
                                                    unNecessaryCount += 1;
                                                }
                                            }
                                        }
                                        if (unNecessaryCount > 0)
                                        {
                                            unNecessaryCategory = category;
                                        }
                                    }
                                    else if (category.Category == TUDCategory.PotentialUnwanted && category.Items.Count > 0)
                                    {
                                        foreach (var item in category.Items)
                                        {
                                            if (item.Enabled.HasValue)
                                            {
                                                if (item.Enabled.Value)
                                                {
                                                    potentialUnWantedCount += 1;
                                                }
                                            }
                                        }
                                        if (potentialUnWantedCount > 0)
                                        {
                                            potentialUnWantedCategory = category;
                                        }
                                    }
                                }

                                // For example, 3 enabled unnecessary items set the issue count to
                                // 3 and add one recommendation; with none, the card is hidden.
                                if (unNecessaryCategory != null && unNecessaryCount > 0 && IsStartupOptimizer)
                                {
                                    StartupOptimizer.IsSelected = false;
                                    StartupOptimizerIssueCount = unNecessaryCount;
                                    IsStartupOptimizer = true;
                                    TotalRecommendations += 1;
                                }
                                else
                                {
                                    IsStartupOptimizer = false;
                                }

                                if (potentialUnWantedCategory != null && potentialUnWantedCount > 0 && IsStartupOptimizerRecommendation)
                                {
                                    // The recommendation card checks its own hide record again
                                    // before counting.
                                    var isRecommendationHidden = UseSavedToolResult((int)ToolEnum.StartupOptimizerRecommendation);
                                    if (!isRecommendationHidden)
                                    {
                                        StartupOptimizer.IsSelected = false;
                                        StartupOptimizerPotentialIssueCount = potentialUnWantedCount;
                                        IsStartupOptimizerRecommendation = true;
                                        TotalRecommendations += 1;
                                    }
                                }
                                else
                                {
                                    IsStartupOptimizerRecommendation = false;
                                }
                            }
                            else
                            {
                                IsStartupOptimizer = false;
                                IsStartupOptimizerRecommendation = false;
                            }
                        }
                    }
                    else
                    {
                        IsStartupOptimizer = false;
                        IsStartupOptimizerRecommendation = false;
                    }
                    // The startup optimizer is always left unselected for repair, whichever branch
                    // ran above.
                    if (StartupOptimizer != null)
                    {
                        StartupOptimizer.IsSelected = false;
                    }
                }
                else
                {
                    IsStartupOptimizer = false;
                    IsStartupOptimizerRecommendation = false;
                }

                // SecurityOptimizer
                if (m_HomePageToolResult.Tools[ToolEnum.SecurityOptimizer] != null)
                {
                    SecurityOptimizer = (SecurityOptimizerToolResult)m_HomePageToolResult.Tools[ToolEnum.SecurityOptimizer];
                    // Security optimizer: a recommendation only, so it is deselected again below.
                    if (SecurityOptimizer != null && SecurityOptimizer.ItemsFound > 0 && IsSecurityOptimizer)
                    {
                        SecurityOptimizer.IsSelected = IsRepairAllowed;
                        if (SecurityOptimizer.ToolResultSelectionHandle == null)
                        {
                            SecurityOptimizer.ToolResultSelectionHandle += new ToolResultSelectionHandler(ToolSelected);
                        }
                        TotalRecommendations += 1;
                    }
                    else
                    {
                        IsSecurityOptimizer = false;
                    }
                    if (SecurityOptimizer != null)
                    {
                        SecurityOptimizer.IsSelected = false;
                    }
                }
                else
                {
                    IsSecurityOptimizer = false;
                }

                // PrivacyShield
                if (m_HomePageToolResult.Tools[ToolEnum.PrivacyShield] != null)
                {
                    PrivacyShield = (PrivacyShieldToolResult)m_HomePageToolResult.Tools[ToolEnum.PrivacyShield];
                    // On Windows 10, telemetry, wifisense or wudo set to true makes a
                    // recommendation, and null counts as false; elsewhere there is no
                    // recommendation and the card flag is cleared.
                    bool findPSRecommendations = CommonUtil.IsWindows10();
                    if (findPSRecommendations)
                    {
                        findPSRecommendations = false;
                        if (PrivacyShield.telemetry_enabled.HasValue)
                        {
                            if (PrivacyShield.telemetry_enabled.Value)
                            {
                                findPSRecommendations = true;
                            }
                        }
                        if (PrivacyShield.wifisense_enabled.HasValue)
                        {
                            if (PrivacyShield.wifisense_enabled.Value)
                            {
                                findPSRecommendations = true;
                            }
                        }
                        if (PrivacyShield.wudo_enabled.HasValue)
                        {
                            if (PrivacyShield.wudo_enabled.Value)
                            {
                                findPSRecommendations = true;
                            }
                        }
                    }
                    if (PrivacyShield != null && findPSRecommendations)
                    {
                        PrivacyShield.IsSelected = IsRepairAllowed;
                        if (PrivacyShield.ToolResultSelectionHandle == null)
                        {
                            PrivacyShield.ToolResultSelectionHandle += new ToolResultSelectionHandler(ToolSelected);
                        }
                        TotalRecommendations += 1;
                    }
                    else
                    {
                        // Only cleared here; the hide loop sets it true again on the next pass.
                        IsPrivacyShield = false;
                    }

                    if (PrivacyShield != null)
                    {
                        PrivacyShield.IsSelected = false;
                    }
                }
                else
                {
                    IsPrivacyShield = false;
                }



                // MemoryDefrag
                if (m_HomePageToolResult.Tools[ToolEnum.MemoryDefrag] != null)
                {
                    MemoryDefrag = (MemoryDefragToolResult)m_HomePageToolResult.Tools[ToolEnum.MemoryDefrag];
                    MemoryDefrag.IsSelected = IsRepairAllowed;
                    // Memory load above 50 with no recovered-memory text counts as one problem:
                    // load 65 counts, load 50 does not.
                    if (MemoryDefrag.MemoryLoad > 50 && string.IsNullOrEmpty(MemoryDefrag.RecoveredMemoryFmt)
                        && IsMemoryDefrag)
                    {
                        if (MemoryDefrag.ToolResultSelectionHandle == null)
                        {
                            MemoryDefrag.ToolResultSelectionHandle += new ToolResultSelectionHandler(ToolSelected);
                        }
                        TotalProblems += 1;
                        totalHealthScoreSubResult += MemoryDefrag.HealthScore;
                        m_repairableToolCount += 1;
                        // The assigned value is ignored; the setter recomputes the text from
                        // MemoryDefrag.
                        MemoryDefragToolResult = "";
                        // Pro limited scenario 
                        if (EntitlementController.IsFreeProduct || ShowUpgradeButton)
                        {
                            // Still counted as a problem, but left unselected.
                            MemoryDefrag.IsSelected = false;
                        }
                    }
                    else
                    {
                        if (MemoryDefrag != null)
                        {
                            MemoryDefrag.IsSelected = false;
                        }
                        IsMemoryDefrag = false;
                    }

                }
                else
                {
                    IsMemoryDefrag = false;
                }

                // DiskDefrag
                if (m_HomePageToolResult.Tools[ToolEnum.DiskDefrag] != null)
                {
                    DiskDefrag = (DiskDefragToolResult)m_HomePageToolResult.Tools[ToolEnum.DiskDefrag];
                    if (DiskDefrag != null)
                    {
                        DiskDefrag.IsSelected = IsRepairAllowed;
                    }
                    if (DiskDefrag != null && DiskDefrag.Items.Count > 0 && IsDiskDefrag)
                    {
                        // Only the first item's Overdue is checked: null, -1 or a positive value
                        // counts as one problem; 0 or values below -1 hide the card.
                        var defragItems = (DiskDefragItem)DiskDefrag.Items[0];

                        if (!defragItems.Overdue.HasValue || defragItems.Overdue == -1 || defragItems.Overdue > 0)
                        {
                            DiskDefrag.IsSelected = IsRepairAllowed;
                            if (DiskDefrag.ToolResultSelectionHandle == null)
                            {
                                DiskDefrag.ToolResultSelectionHandle += new ToolResultSelectionHandler(ToolSelected);
                            }
                            TotalProblems += 1;
                            totalHealthScoreSubResult += DiskDefrag.HealthScore;
                            repairableToolItems += 1;
                            m_repairableToolCount += 1;
                        }
                        else
                        {
                            DiskDefrag.IsSelected = false;
                            IsDiskDefrag = false;
                        }
                    }
                    else
                    {
                        if (DiskDefrag != null)
                        {
                            DiskDefrag.IsSelected = false;
                        }
                        IsDiskDefrag = false;
                    }
                }
                else
                {
                    IsDiskDefrag = false;
                }

                //NetBooster
                if (m_HomePageToolResult.Tools[ToolEnum.NetValueBost] != null)
                {
                    NetBooster = (NetBoosterToolResult)m_HomePageToolResult.Tools[ToolEnum.NetValueBost];
                    if (NetBooster != null)
                    {
                        // NetBooster is never selected for repair; a non-optimal TCP configuration
                        // adds one recommendation.
                        NetBooster.IsSelected = false;
                    }
                    if (NetBooster != null && !NetBooster.OptimalTCPConfiguration && IsNetBooster)
                    {
                        if (NetBooster.ToolResultSelectionHandle == null)
                        {
                            NetBooster.ToolResultSelectionHandle += new ToolResultSelectionHandler(ToolSelected);
                        }
                        TotalRecommendations += 1; // Not considering as issue
                    }
                    else
                    {
                        IsNetBooster = false;
                    }
                }
                else
                {
                    IsNetBooster = false;
                }

                //RepairBrokenInternet
                if (m_HomePageToolResult.Tools[ToolEnum.ConnectionRepair] != null)
                {
                    RepairConnection = (ConnectionRepairToolResult)m_HomePageToolResult.Tools[ToolEnum.ConnectionRepair];
                    if (RepairConnection != null && IsRepairBrokenInternet)
                    {
                        RepairConnection.IsSelected = IsRepairAllowed;
                        dynamic connectionRepairTool = SDKModel.Tools[ToolEnum.ConnectionRepair];
                        // Runs a fresh Repair-profile analysis synchronously through a dynamic
                        // call; it is a problem only when that result reports no connection and
                        // CommonUtil also finds none.
                        var result = (ConnectionRepairToolResult)connectionRepairTool.PerformAction(ActionEnum.Analyze, ProfileEnum.Repair.ToString(), false);
                        if (result != null && !result.ConnectionAvailable && !CommonUtil.IsInternetConnectionAvailable())
                        {
                            if (RepairConnection.ToolResultSelectionHandle == null)
                            {
                                RepairConnection.ToolResultSelectionHandle += new ToolResultSelectionHandler(ToolSelected);
                            }
                            totalHealthScoreSubResult += RepairConnection.HealthScore;
                            m_repairableToolCount += 1;
                            TotalProblems += 1;
                            // Pro limited scenario .
                            if (EntitlementController.IsFreeProduct || ShowUpgradeButton)
                            {
                                RepairConnection.IsSelected = false;
                            }
                        }
                        else
                        {
                            RepairConnection.IsSelected = false;
                            IsRepairBrokenInternet = false;
                        }
                    }
                    else
                    {
                        if (RepairConnection != null)
                        {
                            RepairConnection.IsSelected = false;
                        }
                        IsRepairBrokenInternet = false;
                    }
                }
                else
                {
                    IsRepairBrokenInternet = false;
                }
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName() + ": DisplayResult -", ex, Category.Exception, Priority.Low);
            }

            // Reached even when a tool block threw, since the catch only logs; blocks after the
            // failing one are skipped, and the counts so far are shown.
            IsUnknownState = false;
            // With no problems, the cleaner cards and the repair and IsFixNow buttons are cleared.
            if (TotalProblems == 0)
            {
                IsInternetCleaner = false;
                IsWindowsCleaner = false;
                IsRepairAll = false;
                IsRepairSelected = false;
                IsFixNow = false;
            }

            IsActiveCareEnabled = true;
            // Unless hidden, a disabled ActiveCare setting adds one recommendation.
            var isActiveCareHidden = UseSavedToolResult(ActiveCareToolId);
            if (!isActiveCareHidden)
            {
                IsActiveCareEnabled = ActiveCareVM.IsActiveCareSettingEnabled();
                if (!IsActiveCareEnabled) TotalRecommendations += 1;
            }

            IsOptiCoreEnabled = true;
            IsRAMJetEnabled = true;
            var isOptiCoreHidden = UseSavedToolResult((int)ToolEnum.RealTimeMemoryBoost);
            var isRAMJetHidden = UseSavedToolResult((int)ToolEnum.SSAutoMemoryClear);
            // OptiCore and RAMJet work the same way: forced true first, then false with one
            // recommendation each when switched off and not hidden.
            if (!isOptiCoreHidden && !AppMessangerModel.IsOptiCoreEnabled)
            {
                IsOptiCoreEnabled = false;
                TotalRecommendations += 1;
            }
            if (!isRAMJetHidden && !AppMessangerModel.IsRamJetEnabled)
            {
                IsRAMJetEnabled = false;
                TotalRecommendations += 1;
            }

            // A free product with no repairable items offers reactivation when expired and an
            // upgrade otherwise. An expired product with repairable items and repair entitlement
            // gets repair-selected instead. repairableToolItems leaves out memory and connection.
            if (repairableToolItems == 0 && EntitlementController.IsFreeProduct)
            {
                // deactivation case - Expired case + repairable issue cannot be redirected to reactivate nor upgrade page. 
                if (EntitlementController.IsServiceExpired)
                {
                    IsFreeToUpgrade = false;
                    IsReactivateNow = true;
                }
                else
                {
                    IsFreeToUpgrade = true;
                    IsReactivateNow = false;
                }
            }
            else if (repairableToolItems > 0 && EntitlementController.IsServiceExpired && EntitlementController.Repair)
            {
                IsFreeToUpgrade = false;
                IsRepairSelected = true; // instead of repairall, selecting repair selected since removing the the repairall property.
                IsRepairAll = false;
                IsReactivateNow = false;
            }

            // Out-of-date definitions set the score to 14, which is critical, and add one problem
            // before the texts are dispatched.
            if (EntitlementController.IsSystemShield && IsSystemShieldInstalled && !AVDefsUptodate)
            {
                totalHealthScoreSubResult = 14;// overriding the score with critical level
                TotalProblems += 1;
            }

            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                // Runs later on the UI thread and reads the counts as they are at that moment; it
                // assigns the tab visibility first.
                IsIssueTabVisible = (TotalProblems == 0 && TotalRecommendations == 0) ? false : true;
                LastAnalyzedMinutesAgo = ParseLastAnalyzed(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.LastAnalyzeRunTime));
                
                if (TotalProblems == 0)
                {
                    TotalProblemsText = string.Format(Resources.Resources.String_Template_HPT_No_issues_found); // Formatting for culture specific looks
                    if (EntitlementController.IsServiceExpired)
                    {
                        ReactivateText = Resources.Resources.Re_activate_now;
                    }
                }
                else
                {
                    // A count of 1 uses the singular word; 3 uses the plural.
                    var issuesText = (TotalProblems == 1) ? Resources.Resources.issue : Resources.Resources.Lowercase_issues;
                    TotalProblemsText = string.Format(Resources.Resources.String_Template_HPT_issues_found, TotalProblems, issuesText);
                    if (EntitlementController.IsServiceExpired)
                    {
                        ReactivateText = Resources.Resources.Reactivate_now_to_repair;
                    }
                }

                // Overwritten in both branches below.
                TotalRecommendationsText = TotalRecommendations.ToString(); // Hack to be able to set pluralised text
                if (TotalRecommendations == 0)
                {
                    TotalRecommendationsText = string.Empty;
                }
                else
                {
                    var recommendText = (TotalRecommendations == 1) ? Resources.Resources.Recommendation : Resources.Resources.Recommendations;
                    TotalRecommendationsText = string.Format(Resources.Resources.String_Template_HPT_recommendations, TotalRecommendations, recommendText);
                }
                
                if (StartupOptimizerIssueCount == 0)
                {
                    StringTemplateHPTunnecessaryDangerousStartup = string.Empty;
                }
                else
                {
                    var programText = (StartupOptimizerIssueCount == 1) ? Resources.Resources.program : Resources.Resources.programs;
                    StringTemplateHPTunnecessaryDangerousStartup
                        = string.Format(Resources.Resources.String_Template_HPT_unnecessary_dangerous_startup, StartupOptimizerIssueCount, programText);
                }

                if (StartupOptimizerPotentialIssueCount == 0)
                {
                    StringTemplateHPTpotentiallyUnwantedStartup = string.Empty;
                }
                else
                {                    
                    var programText = (StartupOptimizerPotentialIssueCount == 1) ? Resources.Resources.program : Resources.Resources.programs;
                    StringTemplateHPTpotentiallyUnwantedStartup
                        = string.Format(Resources.Resources.String_Template_HPT_potentially_unwanted_startup, StartupOptimizerPotentialIssueCount, programText);
                }
            }));

            // Every pass that gets this far ends on the problems screen.
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                DisplayProblemsScreen();
            }));

            IsGoodState = false;
            IsLowState = false;
            IsFairState = false;
            IsCriticalState = false;

            // 0–5 is good, 6–9 fair, 10–13 low and 14 or more critical, so exactly one state is
            // set. For example, cleaners capped at 6 plus registry 3 gives 9, which is fair.
            if (totalHealthScoreSubResult <= 5)
            {
                IsGoodState = true;
            }
            else if (totalHealthScoreSubResult <= 9)
            {
                IsFairState = true;
            }
            else if (totalHealthScoreSubResult <= 13)
            {
                IsLowState = true;
            }
            else if (totalHealthScoreSubResult >= 14)
            {
                IsCriticalState = true;
            }

            ShowHideHints();
            }
            finally
            {
                m_DisplayInProgress = false;
            }
        }

        /// <summary>
        /// Hints show only when supported and enabled in user settings; after a failure they stay
        /// hidden.
        /// </summary>
        private void ShowHideHints()
        {
            try
            {
                IsHintsVisible = false;
                var isShowHints = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowHintsAndTips);
                if (Controller.Controller.IsHintsSupported && isShowHints)
                {
                    IsHintsVisible = true;
                }
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low);
            }
            Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
        }

        /// <summary>
        /// Hides the card in HideToolId for the chosen length in hours: index 0 gives 24, 1 gives
        /// 72, 2 gives 168 and 3 gives 24000, while any other index gives 0. It then recomputes the
        /// texts and redraws, which removes the card through its new hide record.
        /// </summary>
        private void HideOKClick()
        {
            IsHideDialogVisible = false;
            int days = 0;
            switch (HideSelectedIndex)
            {
                case 0:
                    days = 1;
                    break;
                case 1:
                    days = 3;
                    break;
                case 2:
                    days = 7;
                    break;
                case 3:
                    days = 1000;
                    break;
            }
            Utils.HideTool(HideToolId, days * 24, false);
            HideSelectedIndex = 0; //Resetting it, although tools were hidden successfully.
            try
            {
                GetProductStatusInfo();
                DisplayResult();
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName() + ": DisplayResult -", ex, Category.Exception, Priority.Low);
            }
        }

        /// <summary>
        /// Counts one repair against the repair-count feature limit.
        /// </summary>
        private void IncrementRepairCount()
        {
            int repairCount = EntitlementController.GetFeatureInt(EntitlementFeatureType.RepairCount);
            EntitlementController.IncrementLimitCount(repairCount, ControllerConstants.RepairCount);
        }


        /// <summary>
        /// A positive repair-count feature defers to the remaining limit. Without one, a scan
        /// product or a missing serial check on a non-free product gets no repair, and any other
        /// product falls back to the repair entitlement.
        /// </summary>
        private bool IsRepairCountAvailable()
        {
            int repairCount = EntitlementController.GetFeatureInt(EntitlementFeatureType.RepairCount);
            if (repairCount > 0)
            {
                return EntitlementController.IsLimitCountAvailable(repairCount, ControllerConstants.RepairCount);
            }
            else if (EntitlementController.IsScanProduct)
            {
                return false;
            }
            else if (!EntitlementController.CheckForSerialNumber && !EntitlementController.IsFreeProduct)
            {
                return false;
            }
            return EntitlementController.Repair;
        }

        /// <summary>
        /// To check and make decision whether to treat a tool as performed analysis(i.e, as if the user manually did "Analyze All").
        /// </summary>
        /// <param name="toolId">Tool to check for, if Analysis performed (True if performed, else False)</param>
        /// <returns></returns>
        private bool UseSavedToolResult(int toolId)
        {
            // Hidden when either of the two hide columns holds an active record for the tool.
            return (CheckHiddenTools(toolId, ControllerTables.UserSettingsTable, UserDataTableColumns.CreditHideToolExpiryDate)
                || CheckHiddenTools(toolId, ControllerTables.UserSettingsTable, UserDataTableColumns.HideToolExpiryDate));
        }

        /// <summary>
        /// To check and make decision whether to treat a tool as performed analysis(i.e, as if the user manually did "Analyze All").
        /// </summary>
        /// <param name="toolId">Tool to check for, if Analysis performed by checking given col values against given tables</param>
        /// <returns></returns>
        private bool CheckHiddenTools(int toolId, string tableName, string columnName)
        {
            // The column name is the base name plus "_" plus the id, for example base + "_12" for
            // id 12. A value equal to the DontShowToolAgain resource text hides the card
            // permanently; any other value is parsed as a date and hides it while that date is in
            // the future.
            bool hideTool = false;
            string col = columnName + "_" + toolId;
            var value = UserDBController.Instance.SelectValue(tableName, col);
            if (!string.IsNullOrEmpty(value))
            {
                if (value.Equals(Resources.Resources.DontShowToolAgain))
                {
                    hideTool = true;
                }
                else if ((Utils.ConvertToDate(value) - Utils.DateTimeNow).TotalSeconds > 0)
                {
                    hideTool = true;
                }
            }
            return hideTool;
        }

        /// <summary>
        /// Maps ids to card flags; other ids, such as the SystemShield and antivirus cards and
        /// ActiveCare, are ignored here and checked through UseSavedToolResult directly.
        /// </summary>
        private void HideHomePageTools(int toolId, bool hideTool)
        {
            switch (toolId)
            {
                case (int)ToolEnum.InternetCleaner:
                    IsInternetCleaner = !hideTool;
                    break;
                case (int)ToolEnum.WindowsCleaner:
                    IsWindowsCleaner = !hideTool;
                    break;
                case (int)ToolEnum.DiskDefrag:
                    IsDiskDefrag = !hideTool;
                    break;
                case (int)ToolEnum.MemoryDefrag:
                    IsMemoryDefrag = !hideTool;
                    break;
                case (int)ToolEnum.RegCleaner:
                    IsRegistryTuner = !hideTool;
                    break;
                case (int)ToolEnum.SecurityOptimizer:
                    IsSecurityOptimizer = !hideTool;
                    break;
                case (int)ToolEnum.NetValueBost:
                    IsNetBooster = !hideTool;
                    break;
                case (int)ToolEnum.PrivacyShield:
                    IsPrivacyShield = !hideTool;
                    break;
                case (int)ToolEnum.StartupOptimizer:
                    IsStartupOptimizer = !hideTool;
                    break;
                case (int)ToolEnum.StartupOptimizerRecommendation:
                    IsStartupOptimizerRecommendation = !hideTool;
                    break;
                case (int)ToolEnum.ConnectionRepair:
                    IsRepairBrokenInternet = !hideTool;
                    break;
                case (int)ToolEnum.RealTimeMemoryBoost:
                    IsOptiCoreEnabled = !hideTool;
                    break;
                case (int)ToolEnum.SSAutoMemoryClear:
                    IsRAMJetEnabled = !hideTool;
                    break;
            }
        }
        #endregion

        #region Properties overview View

        //0 opens the tool, 1 shows the hide dialog.
        public int InternetCleanerSelectedIndex
        {
            // The value is acted on and then replaced by -1 with a change notification, so the
            // control's selection resets.
            get { return internetCleanerSelectedIndex; }
            set
            {
                var toolId = ToolEnum.InternetCleaner;
                if (value == 0)
                {
                    m_EventAggregator.GetEvent<WizardSelectedEvent>().Publish((int)toolId);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }
                internetCleanerSelectedIndex = -1;
                RaisePropertyChanged(() => InternetCleanerSelectedIndex);
            }
        }

        /// <summary>
        /// Same pattern as InternetCleanerSelectedIndex for the windows cleaner.
        /// </summary>
        public int WindowsCleanerSelectedIndex
        {
            get { return windowsCleanerSelectedIndex; }
            set
            {
                var toolId = ToolEnum.WindowsCleaner;
                if (value == 0)
                {
                    m_EventAggregator.GetEvent<WizardSelectedEvent>().Publish((int)toolId);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }
                windowsCleanerSelectedIndex = -1;
                RaisePropertyChanged(() => WindowsCleanerSelectedIndex);
            }
        }

        /// <summary>
        /// Same pattern for the registry cleaner.
        /// </summary>
        public int RegistryCleanerSelectedIndex
        {
            get { return registryCleanerSelectedIndex; }
            set
            {
                var toolId = ToolEnum.RegCleaner;
                if (value == 0)
                {
                    m_EventAggregator.GetEvent<WizardSelectedEvent>().Publish((int)toolId);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }
                registryCleanerSelectedIndex = -1;
                RaisePropertyChanged(() => RegistryCleanerSelectedIndex);
            }
        }

        /// <summary>
        /// Value 0 starts a repair directly through StartRepair, including its prompt check,
        /// instead of opening a wizard.
        /// </summary>
        public int RegistryCompactorSelectedIndex
        {
            get { return registryCompactorSelectedIndex; }
            set
            {
                var toolId = ToolEnum.RegistryCompactor;
                if (value == 0)
                {
                    StartRepair(toolId);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }
                registryCompactorSelectedIndex = -1;
                RaisePropertyChanged(() => RegistryCompactorSelectedIndex);
            }
        }

        /// <summary>
        /// Value 0 opens the memory view and then publishes its selection.
        /// </summary>
        public int MemoryDefragSelectedIndex
        {
            get { return memoryDefragSelectedIndex; }
            set
            {
                var toolId = ToolEnum.MemoryDefrag;
                if (value == 0)
                {
                    AppContext.DisplayFullView("MemoryMechanicView");
                    m_EventAggregator.GetEvent<MemoryMechanicSelectedEvent>().Publish(0);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }
                memoryDefragSelectedIndex = -1;
                RaisePropertyChanged(() => MemoryDefragSelectedIndex);
            }
        }

        /// <summary>
        /// Value 0 opens the PrivacyShield view and then publishes its selection.
        /// </summary>
        public int PrivacyShieldSelectedIndex
        {
            get { return privacyShieldSelectedIndex; }
            set
            {
                var toolId = ToolEnum.PrivacyShield;
                if (value == 0)
                {
                    AppContext.DisplayFullView("PrivacyShieldView");
                    m_EventAggregator.GetEvent<PrivacyShieldSelectedEvent>().Publish(0);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }
                privacyShieldSelectedIndex = -1;
                RaisePropertyChanged(() => PrivacyShieldSelectedIndex);
            }
        }

        /// <summary>
        /// Value 0 opens the program accelerator view, which the disk card uses.
        /// </summary>
        public int DiskDefragSelectedIndex
        {
            get { return diskDefragSelectedIndex; }
            set
            {
                var toolId = ToolEnum.DiskDefrag;
                if (value == 0)
                {
                    AppContext.DisplayFullView("ProgramAcceleratorView");
                    m_EventAggregator.GetEvent<ProgramAcceleratorSelectedEvent>().Publish(0);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }
                diskDefragSelectedIndex = -1;
                RaisePropertyChanged(() => DiskDefragSelectedIndex);
            }
        }

        /// <summary>
        /// Value 0 starts a connection repair directly through StartRepair.
        /// </summary>
        public int RepairBrokenInternetIndex
        {
            get { return repairBrokenInternetIndex; }
            set
            {
                var toolId = ToolEnum.ConnectionRepair;
                if (value == 0)
                {
                    StartRepair(toolId);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }
                repairBrokenInternetIndex = -1;
                RaisePropertyChanged(() => RepairBrokenInternetIndex);
            }
        }

        /// <summary>
        /// Same wizard pattern for NetBooster.
        /// </summary>
        public int NetBoosterSelectedIndex
        {
            get { return netBoosterSelectedIndex; }
            set
            {
                var toolId = ToolEnum.NetValueBost;
                if (value == 0)
                {
                    m_EventAggregator.GetEvent<WizardSelectedEvent>().Publish((int)toolId);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }
                netBoosterSelectedIndex = -1;
                RaisePropertyChanged(() => NetBoosterSelectedIndex);
            }
        }

        /// <summary>
        /// Same wizard pattern for the security optimizer.
        /// </summary>
        public int SecurityOptimizerSelectedIndex
        {
            get { return securityOptimizerSelectedIndex; }
            set
            {
                var toolId = ToolEnum.SecurityOptimizer;
                if (value == 0)
                {
                    m_EventAggregator.GetEvent<WizardSelectedEvent>().Publish((int)toolId);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }
                securityOptimizerSelectedIndex = -1;
                RaisePropertyChanged(() => SecurityOptimizerSelectedIndex);
            }
        }

        /// <summary>
        /// Value 0 publishes 2 on the startup optimizer event; the recommendation card publishes 1
        /// on the same event.
        /// </summary>
        public int StartupOptimizerSelectedIndex
        {
            get { return startupOptimizerSelectedIndex; }
            set
            {
                if (value == 0)
                {
                    m_EventAggregator.GetEvent<StartupOptimizerSelectedEvent>().Publish(2);
                    AppContext.DisplayFullView("StartupOptimizerView");
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)ToolEnum.StartupOptimizer;
                }
                startupOptimizerSelectedIndex = -1;
                RaisePropertyChanged(() => StartupOptimizerSelectedIndex);
            }
        }

        /// <summary>
        /// Value 1 hides the recommendation card separately from the startup optimizer card.
        /// </summary>
        public int StartupOptimizerRecommendationSelectedIndex
        {
            get { return startupOptimizerRecommendationSelectedIndex; }
            set
            {
                if (value == 0)
                {
                    m_EventAggregator.GetEvent<StartupOptimizerSelectedEvent>().Publish(1);
                    AppContext.DisplayFullView("StartupOptimizerView");
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)ToolEnum.StartupOptimizerRecommendation;
                }
                startupOptimizerRecommendationSelectedIndex = -1;
                RaisePropertyChanged(() => StartupOptimizerRecommendationSelectedIndex);
            }
        }

        /// <summary>
        /// Value 0 does the same as ActiveCareView; the hide key is ActiveCareToolId.
        /// </summary>
        public int ActiveCareSelectedIndex
        {
            get { return activeCareSelectedIndex; }
            set
            {
                if (value == 0)
                {
                    m_EventAggregator.GetEvent<ActiveCareSelectedEvent>().Publish(4);
                    AppContext.DisplayView("AutomatedTasksView", Controller.Controller.NavigationCallback, true);
                    m_EventAggregator.GetEvent<MenuSelectedEvent>().Publish(0);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = ActiveCareToolId;
                }
                activeCareSelectedIndex = -1;
                RaisePropertyChanged(() => ActiveCareSelectedIndex);
            }
        }

        /// <summary>
        /// Same navigation as RAMJetSelectedIndex; only the hide id differs.
        /// </summary>
        public int OptiCoreSelectedIndex
        {
            get { return optiCoreSelectedIndex; }
            set
            {
                if (value == 0)
                {
                    AppContext.DisplayView("RealTimeStatusView", Controller.Controller.NavigationCallback, true);
                    m_EventAggregator.GetEvent<LBRealTimeSelectedEvent>().Publish((int)ToolEnum.PerformanceManager);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)ToolEnum.RealTimeMemoryBoost;
                }
                optiCoreSelectedIndex = -1;
                RaisePropertyChanged(() => OptiCoreSelectedIndex);
            }
        }

        /// <summary>
        /// Same navigation as OptiCoreSelectedIndex; the hide id is SSAutoMemoryClear.
        /// </summary>
        public int RAMJetSelectedIndex
        {
            get { return ramjetSelectedIndex; }
            set
            {
                if (value == 0)
                {
                    AppContext.DisplayView("RealTimeStatusView", Controller.Controller.NavigationCallback, true);
                    m_EventAggregator.GetEvent<LBRealTimeSelectedEvent>().Publish((int)ToolEnum.PerformanceManager);
                }
                else if (value == 1)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)ToolEnum.SSAutoMemoryClear;
                }
                ramjetSelectedIndex = -1;
                RaisePropertyChanged(() => RAMJetSelectedIndex);
            }
        }

        /// <summary>
        /// Only value 1 acts, and it switches PowerSense off on the shared AppMessanger.
        /// </summary>
        public int PowerSenseSelectedIndex
        {
            get { return powerSenseSelectedIndex; }
            set
            {
                if (value == 1)
                {
                    AppMessangerModel.IsPowerSenseEnabled = false;
                }
                powerSenseSelectedIndex = -1;
                RaisePropertyChanged(() => PowerSenseSelectedIndex);
            }
        }

        /// <summary>
        /// Only value 1 acts, and it switches AcceleWrite off on the shared AppMessanger.
        /// </summary>
        public int AcceleWriteSelectedIndex
        {
            get { return acceleWriteSelectedIndex; }
            set
            {
                if (value == 1)
                {
                    AppMessangerModel.IsAcceleWriteEnabled = false;
                }
                acceleWriteSelectedIndex = -1;
                RaisePropertyChanged(() => AcceleWriteSelectedIndex);
            }
        }

        /// <summary>
        /// Card visibility flags like this one are set from hide records by HideHomePageTools and
        /// cleared by DisplayResult when there is nothing to show.
        /// </summary>
        public bool IsMemoryDefrag
        {
            get{ return isMemoryDefrag; }
            set
            {
                isMemoryDefrag = value;
                RaisePropertyChanged(() => IsMemoryDefrag);
            }
        }


        public bool IsDiskDefrag
        {
            get{ return isDiskDefrag; }
            set
            {
                isDiskDefrag = value;
                RaisePropertyChanged(() => IsDiskDefrag);
            }
        }

        public bool IsInternetCleaner
        {
            get{ return isInternetCleaner; }
            set
            {
                isInternetCleaner = value;
                RaisePropertyChanged(() => IsInternetCleaner);
            }
        }

        public bool IsWindowsCleaner
        {
            get{ return isWindowsCleaner; }
            set
            {
                isWindowsCleaner = value;
                RaisePropertyChanged(() => IsWindowsCleaner);
            }
        }

        public bool IsRegistryTuner
        {
            get{ return isRegistryTuner; }
            set
            {
                isRegistryTuner = value;
                RaisePropertyChanged(() => IsRegistryTuner);
            }
        }

        public bool IsRegistryCompactor
        {
            get{ return isRegistryCompactor; }
            set
            {
                isRegistryCompactor = value;
                RaisePropertyChanged(() => IsRegistryCompactor);
            }
        }

        public bool IsNetBooster
        {
            get{ return isNetBooster; }
            set
            {
                isNetBooster = value;
                RaisePropertyChanged(() => IsNetBooster);
            }
        }

        public bool IsSecurityOptimizer
        {
            get{ return isSecurityOptimizer; }
            set
            {
                isSecurityOptimizer = value;
                RaisePropertyChanged(() => IsSecurityOptimizer);
            }
        }

        public bool IsStartupOptimizer
        {
            get { return isStartupOptimizer; }
            set
            {
                isStartupOptimizer = value;
                RaisePropertyChanged(() => IsStartupOptimizer);
            }
        }

        private bool isPrivacyShield;
        public bool IsPrivacyShield
        {
            get { return isPrivacyShield; }
            set
            {
                isPrivacyShield = value;
                RaisePropertyChanged(() => IsPrivacyShield);
            }
        }

        public bool IsRepairBrokenInternet
        {
            get{ return isRepairBrokenInternet; }
            set
            {
                isRepairBrokenInternet = value;
                RaisePropertyChanged(() => IsRepairBrokenInternet);
            }
        }

        public bool IsStartupOptimizerRecommendation
        {
            get { return isStartupOptimizerRecommendation; }
            set
            {
                isStartupOptimizerRecommendation = value;
                RaisePropertyChanged(() => IsStartupOptimizerRecommendation);
            }
        }

        /// <summary>
        /// Starts true; ToolSelected, CheckAVDefsOutofDateSelection and DisplayResult recompute it.
        /// </summary>
        public bool IsRepairAll
        {
            get { return isRepairAll; }
            set
            {
                isRepairAll = value;
                RaisePropertyChanged(() => IsRepairAll);
            }
        }

        /// <summary>
        /// Set by ToolSelected and CheckAVDefsOutofDateSelection, and by DisplayResult for an
        /// expired product with repairable items.
        /// </summary>
        private bool isRepairSelected;
        public bool IsRepairSelected
        {
            get { return isRepairSelected; }
            set
            {
                isRepairSelected = value;
                RaisePropertyChanged(() => IsRepairSelected);
            }
        }

        /// <summary>
        /// Copy of EntitlementController.Repair taken in the constructor and in
        /// OnEntitlementUpdate.
        /// </summary>
        private bool isRepairAllowed;
        public bool IsRepairAllowed
        {
            get { return isRepairAllowed; }
            set
            {
                isRepairAllowed = value;
                RaisePropertyChanged(() => IsRepairAllowed);
            }
        }

        /// <summary>
        /// GetProductStatusInfo sets it to true when repair is not allowed or the upgrade button is
        /// shown.
        /// </summary>
        public bool IsScanOrExpired
        {
            get { return isScanOrExpired; }
            set
            {
                isScanOrExpired = value;
                RaisePropertyChanged(() => IsScanOrExpired);
            }
        }

        /// <summary>
        /// IsFixNow, IsActivateNow and IsReactivateNow are license buttons that
        /// GetProductStatusInfo resets and picks; ToolSelected clears all three when a repair
        /// button is shown.
        /// </summary>
        private bool isFixNow;
        public bool IsFixNow
        {
            get { return isFixNow; }
            set
            {
                isFixNow = value;
                RaisePropertyChanged(() => IsFixNow);
            }
        }

        private bool isActivateNow;
        public bool IsActivateNow
        {
            get { return isActivateNow; }
            set
            {
                isActivateNow = value;
                RaisePropertyChanged(() => IsActivateNow);
            }
        }

        private bool isReactivateNow;
        public bool IsReactivateNow
        {
            get { return isReactivateNow; }
            set
            {
                isReactivateNow = value;
                RaisePropertyChanged(() => IsReactivateNow);
            }
        }

        /// <summary>
        /// Set only by DisplayResult, for a free product with no repairable items.
        /// </summary>
        private bool isFreeToUpgrade;
        public bool IsFreeToUpgrade
        {
            get { return isFreeToUpgrade; }
            set
            {
                isFreeToUpgrade = value;
                RaisePropertyChanged(() => IsFreeToUpgrade);
            }
        }

        /// <summary>
        /// Set in GetProductStatusInfo's dispatched block; CheckAVDefsUpdate and DisplayResult read
        /// whatever value is current at that moment.
        /// </summary>
        private bool showUpgradeButton;
        public bool ShowUpgradeButton
        {
            get { return showUpgradeButton; }
            set
            {
                showUpgradeButton = value;
                RaisePropertyChanged(() => ShowUpgradeButton);
            }
        }

        private bool showUpgradeFreeButton;
        public bool ShowUpgradeFreeButton
        {
            get { return showUpgradeFreeButton; }
            set
            {
                showUpgradeFreeButton = value;
                RaisePropertyChanged(() => ShowUpgradeFreeButton);
            }
        }
        
        /// <summary>
        /// For example, a memory load of 72 gives "28"; MemoryDefrag must be set before any
        /// assignment.
        /// </summary>
        public string MemoryDefragToolResult
        {
            get { return memoryDefragToolResult; }
            set
            {
                if (!string.IsNullOrEmpty(MemoryDefrag.RecoveredMemoryFmt))
                {
                    memoryDefragToolResult = string.Format(Resources.Resources.Optmized);
                }
                else
                {
                    memoryDefragToolResult = string.Format("{0}", 100 - MemoryDefrag.MemoryLoad);
                }
                RaisePropertyChanged(() => MemoryDefragToolResult);
            }
        }

        /// <summary>
        /// The card result objects are assigned by DisplayResult; the inequality check compares
        /// references.
        /// </summary>
        private ToolResultModelBase regCleaner;
        public ToolResultModelBase RegCleaner
        {
            get { return regCleaner; }
            set
            {
                if (regCleaner != value)
                {
                    regCleaner = value;
                    RaisePropertyChanged(() => RegCleaner);
                }
            }
        }

        private RegistryCompactorToolResult regCompactor;
        public RegistryCompactorToolResult RegCompactor
        {
            get { return regCompactor; }
            set
            {
                if (regCompactor != value)
                {
                    regCompactor = value;
                    RaisePropertyChanged(() => RegCompactor);
                }
            }
        }

        private SecurityOptimizerToolResult securityOptimizer;
        public SecurityOptimizerToolResult SecurityOptimizer
        {
            get { return securityOptimizer; }
            set
            {
                if (securityOptimizer != value)
                {
                    securityOptimizer = value;
                    RaisePropertyChanged(() => SecurityOptimizer);
                }
            }
        }

        private PrivacyShieldToolResult privacyShield;
        public PrivacyShieldToolResult PrivacyShield
        {
            get { return privacyShield; }
            set
            {
                if (privacyShield != value)
                {
                    privacyShield = value;
                    RaisePropertyChanged(() => PrivacyShield);
                }
            }
        }

        private NetBoosterToolResult netBooster;
        public NetBoosterToolResult NetBooster
        {
            get { return netBooster; }
            set
            {
                if (netBooster != value)
                {
                    netBooster = value;
                    RaisePropertyChanged(() => NetBooster);
                }
            }
        }

        private DiskDefragToolResult diskDefrag;
        public DiskDefragToolResult DiskDefrag
        {
            get { return diskDefrag; }
            set
            {
                if (diskDefrag != value)
                {
                    diskDefrag = value;
                    RaisePropertyChanged(() => DiskDefrag);
                }
            }
        }

        private talnenia.SDKModels.InternetCleanerToolModel.InternetCleanerToolResult internetCleaner;
        public talnenia.SDKModels.InternetCleanerToolModel.InternetCleanerToolResult InternetCleaner
        {
            get { return internetCleaner; }
            set
            {
                if (internetCleaner != value)
                {
                    internetCleaner = value;
                    RaisePropertyChanged(() => InternetCleaner);
                }
            }
        }

        private ToolResultModelBase windowsCleaner;
        public ToolResultModelBase WindowsCleaner
        {
            get { return windowsCleaner; }
            set
            {
                if (windowsCleaner != value)
                {
                    windowsCleaner = value;
                    RaisePropertyChanged(() => WindowsCleaner);
                }
            }
        }

        private StartupOptimizerToolResult startupOptimizer;
        public StartupOptimizerToolResult StartupOptimizer
        {
            get { return startupOptimizer; }
            set
            {
                if (startupOptimizer != value)
                {
                    startupOptimizer = value;
                    RaisePropertyChanged(() => StartupOptimizer);
                }
            }
        }

        private MemoryDefragToolResult memoryDefrag;
        public MemoryDefragToolResult MemoryDefrag
        {
            get { return memoryDefrag; }
            set
            {
                if (memoryDefrag != value)
                {
                    memoryDefrag = value;
                    RaisePropertyChanged(() => MemoryDefrag);
                }
            }
        }

        private ConnectionRepairToolResult repairConnection;
        public ConnectionRepairToolResult RepairConnection
        {
            get { return repairConnection; }
            set
            {
                if (repairConnection != value)
                {
                    repairConnection = value;
                    RaisePropertyChanged(() => RepairConnection);
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cleared before each analysis or repair starts and set again by ShowHideHints.
        /// </summary>
        private bool isHintsVisible;
        public bool IsHintsVisible
        {
            get { return isHintsVisible; }
            set
            {
                isHintsVisible = value;
                RaisePropertyChanged(() => IsHintsVisible);
            }
        }

        /// <summary>
        /// Exactly one of the good, fair, low and critical flags is true after a DisplayResult
        /// pass.
        /// </summary>
        private bool isGoodState;
        public bool IsGoodState
        {
            get { return isGoodState; }
            set
            {
                isGoodState = value;
                RaisePropertyChanged(() => IsGoodState);
            }
        }

        private bool isLowState;
        public bool IsLowState
        {
            get { return isLowState; }
            set
            {
                isLowState = value;
                RaisePropertyChanged(() => IsLowState);
            }
        }

        private bool isFairState;
        public bool IsFairState
        {
            get { return isFairState; }
            set
            {
                isFairState = value;
                RaisePropertyChanged(() => IsFairState);
            }
        }

        private bool isCriticalState;
        public bool IsCriticalState
        {
            get { return isCriticalState; }
            set
            {
                isCriticalState = value;
                RaisePropertyChanged(() => IsCriticalState);
            }
        }

        /// <summary>
        /// True only while DisplayResult is counting.
        /// </summary>
        private bool isUnknownState;
        public bool IsUnknownState
        {
            get { return isUnknownState; }
            set
            {
                isUnknownState = value;
                RaisePropertyChanged(() => IsUnknownState);
            }
        }

        private bool isActiveCareEnabled;
        public bool IsActiveCareEnabled
        {
            get { return isActiveCareEnabled; }
            set
            {
                isActiveCareEnabled = value;
                RaisePropertyChanged(() => IsActiveCareEnabled);
            }
        }

        private bool isOptiCoreEnabled;
        public bool IsOptiCoreEnabled
        {
            get { return isOptiCoreEnabled; }
            set
            {
                isOptiCoreEnabled = value;
                RaisePropertyChanged(() => IsOptiCoreEnabled);
            }
        }

        private bool isRAMJetEnabled;
        public bool IsRAMJetEnabled
        {
            get { return isRAMJetEnabled; }
            set
            {
                isRAMJetEnabled = value;
                RaisePropertyChanged(() => IsRAMJetEnabled);
            }
        }

        /// <summary>
        /// The display helpers always set this together with IsProblemsVisible, one true and the
        /// other false.
        /// </summary>
        private bool isOverviewVisible;
        public bool IsOverviewVisible
        {
            get { return isOverviewVisible; }
            set
            {
                isOverviewVisible = value;
                RaisePropertyChanged(() => IsOverviewVisible);
            }
        }

        private bool isProblemsVisible;
        public bool IsProblemsVisible
        {
            get { return isProblemsVisible; }
            set
            {
                isProblemsVisible = value;
                RaisePropertyChanged(() => IsProblemsVisible);
            }
        }

        /// <summary>
        /// Opens the repair warning when the stored PromptBeforeRepair setting is on.
        /// </summary>
        private bool promptRepairWarning;
        public bool PromptRepairWarning
        {
            get
            {
                return promptRepairWarning;
            }
            set
            {
                promptRepairWarning = value;
                RaisePropertyChanged(() => PromptRepairWarning);
            }
        }

        /// <summary>
        /// Its inverse is stored as PromptBeforeRepair by both warning buttons.
        /// </summary>
        private bool dontPromptAgain;
        public bool DontPromptAgain
        {
            get
            {
                return dontPromptAgain;
            }
            set
            {
                dontPromptAgain = value;
                RaisePropertyChanged(() => DontPromptAgain);
            }
        }

        /// <summary>
        /// Filled and cleared on the dispatcher at Background priority by DisplayResult and
        /// AddBrowserItem.
        /// </summary>
        private ObservableCollection<BrowserItem> browsersItems;
        public ObservableCollection<BrowserItem> BrowsersItems
        {
            get
            {
                return browsersItems;
            }
            set
            {
                if (browsersItems != value)
                {
                    browsersItems = value;
                    RaisePropertyChanged(() => BrowsersItems);
                }
            }
        }


        /// <summary>
        /// Opened by DisplayResult after an internet cleaner repair when running browsers were
        /// found.
        /// </summary>
        private bool internetJunkCannotCleanOverlayVisibility;
        public bool InternetJunkCannotCleanOverlayVisibility
        {
            get
            {
                return internetJunkCannotCleanOverlayVisibility;
            }
            set
            {
                internetJunkCannotCleanOverlayVisibility = value;
                RaisePropertyChanged(() => InternetJunkCannotCleanOverlayVisibility);
            }
        }
        /// <summary>
        /// The getter reads the database on every access, and the setter writes immediately, so the
        /// stored value always wins.
        /// </summary>
        private bool internetJunkCannotCleanOverlayDontPromptAgainChecked;
        public bool InternetJunkCannotCleanOverlayDontPromptAgainChecked
        {
            get
            {
                internetJunkCannotCleanOverlayDontPromptAgainChecked = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.InternetJunkCannotCleanOverlayDontPromptAgain);
                return internetJunkCannotCleanOverlayDontPromptAgainChecked;
            }
            set
            {
                internetJunkCannotCleanOverlayDontPromptAgainChecked = value;
                UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.InternetJunkCannotCleanOverlayDontPromptAgain, value);
                RaisePropertyChanged(() => InternetJunkCannotCleanOverlayDontPromptAgainChecked);

            }
        }

        /// <summary>
        /// Last requested repair id; RepairToolClick repairs it, and PerformToolRepair compares it
        /// with the internet cleaner.
        /// </summary>
        private int repairToolId;
        public int RepairToolId
        {
            get { return repairToolId; }
            set
            {
                repairToolId = value;
                RaisePropertyChanged(() => RepairToolId);
            }
        }

        /// <summary>
        /// While true, the rescan after a repair waits for SummaryCloseClick.
        /// </summary>
        private bool displayRepairSummary;
        public bool DisplayRepairSummary
        {
            get { return displayRepairSummary; }
            set
            {
                displayRepairSummary = value;
                RaisePropertyChanged(() => DisplayRepairSummary);
            }
        }

        /// <summary>
        /// Its inverse is stored as the show-summary-after-repair setting when the summary closes.
        /// </summary>
        private bool isDisplaySummaryOption;
        public bool IsDisplaySummaryOption
        {
            get { return isDisplaySummaryOption; }
            set
            {
                isDisplaySummaryOption = value;
                RaisePropertyChanged(() => IsDisplaySummaryOption);
            }
        }

        private string serviceExpiryText;
        public string ServiceExpiryText
        {
            get { return serviceExpiryText; }
            set
            {
                serviceExpiryText = value;
                RaisePropertyChanged(() => ServiceExpiryText);
            }
        }

        private string addTimeText;
        public string AddTimeText
        {
            get { return addTimeText; }
            set
            {
                addTimeText = value;
                RaisePropertyChanged(() => AddTimeText);
            }
        }


        /// <summary>
        /// Comma-separated names from AntivirusInfoAnalyze; a comma after the first character means
        /// several.
        /// </summary>
        private string listOfConflictingAVs;
        public string ListOfConflictingAVs
        {
            get { return listOfConflictingAVs; }
            set
            {
                listOfConflictingAVs = value;
                RaisePropertyChanged(() => ListOfConflictingAVs);
            }
        }

        /// <summary>
        /// The setter reruns ToolSelected, so ticking or clearing the update checkbox changes the
        /// repair buttons at once.
        /// </summary>
        public bool AVDefsOutOfDateRepairSelect
        {
            get { return avDefsOutOfDateRepairSelect; }
            set
            {
                avDefsOutOfDateRepairSelect = value;
                RaisePropertyChanged(() => AVDefsOutOfDateRepairSelect);
                ToolSelected(null, value);
            }
        }

        /// <summary>
        /// Written by ProductChangedHandler, CheckAVDefsUpdate and DisplayResult; false with
        /// SystemShield installed makes the health state critical.
        /// </summary>
        private bool avDefsUptodate;
        public bool AVDefsUptodate
        {
            get { return avDefsUptodate; }
            set
            {
                avDefsUptodate = value;
                RaisePropertyChanged(() => AVDefsUptodate);
            }
        }

        private bool multipleAVsFound;
        public bool MultipleAVsFound
        {
            get { return multipleAVsFound; }
            set
            {
                multipleAVsFound = value;
                RaisePropertyChanged(() => MultipleAVsFound);
            }
        }

        private bool oneConflictingAVFound;
        public bool OneConflictingAVFound
        {
            get { return oneConflictingAVFound; }
            set
            {
                oneConflictingAVFound = value;
                RaisePropertyChanged(() => OneConflictingAVFound);
            }
        }


        private bool isAVSoftwareMissing;
        public bool IsAVSoftwareMissing
        {
            get { return isAVSoftwareMissing; }
            set
            {
                isAVSoftwareMissing = value;
                RaisePropertyChanged(() => IsAVSoftwareMissing);
            }
        }

        /// <summary>
        /// While the SystemShield install card is hidden, the setter stores true whatever value it
        /// is given, reading the database on each assignment.
        /// </summary>
        public bool IsSystemShieldInstalled
        {
            get { return isSystemShieldInstalled; }
            set
            {
                if (UseSavedToolResult((int)ToolEnum.SS_Install))
                {
                    isSystemShieldInstalled = true;
                }
                else
                {
                    isSystemShieldInstalled = value;
                }
                RaisePropertyChanged(() => IsSystemShieldInstalled);
            }
        }

        /// <summary>
        /// Unlike the tool cards, value 0 opens the hide dialog here, and any other value only
        /// resets the index.
        /// </summary>
        public int SystemShieldInstallIndex
        {
            get { return systemShieldInstallIndex; }
            set
            {
                var toolId = ToolEnum.SS_Install;
                //0 for Hide Tool, 1 for Cancel.
                if (value == 0)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }

                systemShieldInstallIndex = -1;
                RaisePropertyChanged(() => SystemShieldInstallIndex);
            }
        }

        /// <summary>
        /// Same pattern for the missing-antivirus card.
        /// </summary>
        public int MissingAVSelectedIndex
        {
            get { return missingAVSelectedIndex; }
            set
            {
                var toolId = ToolEnum.SP_Install;
                //0 for Hide Tool, 1 for Cancel.
                if (value == 0)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }

                missingAVSelectedIndex = -1;
                RaisePropertyChanged(() => MissingAVSelectedIndex);
            }
        }

        /// <summary>
        /// Same pattern for the out-of-date definitions card.
        /// </summary>
        public int AVDefsOutOfDateSelectedIndex
        {
            get { return avDefsOutOfDateSelectedIndex; }
            set
            {
                var toolId = ToolEnum.SSUptodateCheckTool;
                //0 for Hide Tool, 1 for Cancel.
                if (value == 0)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }

                avDefsOutOfDateSelectedIndex = -1;
                RaisePropertyChanged(() => AVDefsOutOfDateSelectedIndex);
            }
        }

        /// <summary>
        /// Same pattern for the conflicting-antivirus card.
        /// </summary>
        public int UninstallAVSelectedIndex
        {
            get { return uninstallAVSelectedIndex; }
            set
            {
                var toolId = ToolEnum.SSAntiVirusCheckTool;
                //0 for Hide Tool, 1 for Cancel.
                if (value == 0)
                {
                    IsHideDialogVisible = true;
                    HideToolId = (int)toolId;
                }

                uninstallAVSelectedIndex = -1;
                RaisePropertyChanged(() => UninstallAVSelectedIndex);
            }
        }

        private string activateButtonText;
        public string ActivateButtonText
        {
            get { return activateButtonText; }
            set
            {
                activateButtonText = value;
                RaisePropertyChanged(() => ActivateButtonText);
            }
        }

        /// <summary>
        /// Set by ShowErrorMessage and GetProductStatusInfo, and cleared by LicenseAbusedOKClick.
        /// </summary>
        bool isLicenseAbused;
        public bool IsLicenseAbused
        {
            get { return isLicenseAbused; }
            set
            {
                isLicenseAbused = value;
                RaisePropertyChanged(() => IsLicenseAbused);
            }
        }

        /// <summary>
        /// ShowErrorMessage empties it first; it stays empty when the code has no mapped text.
        /// </summary>
        string errorCodeText;
        public string ErrorCodeText
        {
            get { return errorCodeText; }
            set
            {
                errorCodeText = value;
                RaisePropertyChanged(() => ErrorCodeText);
            }
        }

        string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        string errorMessageSuggestion;
        public string ErrorMessageSuggestion
        {
            get { return errorMessageSuggestion; }
            set
            {
                errorMessageSuggestion = value;
                RaisePropertyChanged(() => ErrorMessageSuggestion);
            }
        }
        #endregion
    }
}
