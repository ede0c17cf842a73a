/*
 * Drives a screen that searches a chosen local drive for recoverable files and copies the ones the
 * user selects into a folder on a different drive. A group of boolean state properties decides
 * which view the screen shows (initial, searching, results, recovering, recovered, cancelled), and
 * each step sets them together. Search and recovery call the tool model on new worker threads. The
 * tool reports back through events that OnViewLoadedEvent subscribes and ExitClicked removes:
 * begin/end, progress, file found, and a cancel query. Cancelling only sets a flag that the query
 * handler hands to the tool, and each result item reports selection changes into a running count
 * that enables recovery.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading;
using System.Windows.Input;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;
using System.Timers;
using System.Linq;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Threading;

namespace SM.SearchNRecovery.ViewModels
{
    /// <summary>
    /// Exported to MEF with a shared creation policy, so the container hands out one instance and
    /// this screen's state carries over between visits.
    /// </summary>
    [Export(typeof(SearchNRecoveryViewModel)), PartCreationPolicy(CreationPolicy.Shared)]
    public class SearchNRecoveryViewModel : NotificationObject
    {
        /// <summary>
        /// Kept so the constructor can subscribe to the event that opens this screen.
        /// </summary>
        private IEventAggregator m_EventAggregator;
        /// <summary>
        /// Set by either cancel command and read by QueryCancelCallback when the tool asks whether
        /// to stop. ResetCancelCallback and OnViewLoadedEvent clear it again.
        /// </summary>
        bool m_IsCancelled = false;
        /// <summary>
        /// Running number of selected result items, moved up and down by ToolSelected and never
        /// allowed below zero. It is reset on view load and start over.
        /// </summary>
        private int m_itemSelectionCount = 0;
        /// <summary>
        /// Created at each ActionBegin and stopped and dropped at ActionEnd. Its ticks only count
        /// seconds for the estimate in ProgressCallback.
        /// </summary>
        System.Timers.Timer myTimer;
        /// <summary>
        /// Seconds counted by the timer since the last estimate. ProgressCallback resets it each
        /// time it recomputes TimeRemaining.
        /// </summary>
        private int m_SecondsPassed = 0;
        /// <summary>
        /// Seconds measured for the last estimate interval, multiplied by the remaining percentage
        /// points to get the time left.
        /// </summary>
        private double m_SecPerCycle = 0;
        /// <summary>
        /// Total size of every found item, summed after a search for the results text.
        /// </summary>
        private long m_RequiredSpace = 0;
        private string space_required_StringTemplate = string.Empty;
        /// <summary>
        /// True only while SelectAllItems loops over the items, so ToolSelected leaves
        /// IsRecoveryEnabled alone until the loop sets it once at the end.
        /// </summary>
        bool isSelecting = false;



        /// <summary>
        /// Shows the dialog for a save folder that is on the search drive or on no ready local
        /// drive. ValidateSaveLocation sets it, and its OK command clears it and empties
        /// SaveLocation.
        /// </summary>
        public bool BadSaveLocationDialogVisible { get { return badSaveLocationDialogVisible; }
            set
            {
                badSaveLocationDialogVisible = value;
                RaisePropertyChanged(() => BadSaveLocationDialogVisible);
            }
        }

        /// <summary>
        /// Set by RecoverFilesThread when the selected items need at least the save drive's free
        /// space. Either of its two commands hides it again.
        /// </summary>
        public bool NotEnoughSpaceDialogVisible { get { return notEnoughSpaceDialogVisible; }
            set
            {
                notEnoughSpaceDialogVisible = value;
                RaisePropertyChanged(() => NotEnoughSpaceDialogVisible);

            }
        }
        /// <summary>
        /// Message for the not-enough-space dialog, formatted with the size the selected items
        /// need.
        /// </summary>
        public string Space_required_StringTemplate { get { return space_required_StringTemplate; }
            set
            {
                space_required_StringTemplate = value;
                RaisePropertyChanged(() => Space_required_StringTemplate);
            }
        }

        /// <summary>
        /// Scan option passed unchanged to Analyze together with IsStrongtScan. It starts on.
        /// </summary>
        private bool isSmartScan = true;
        public bool IsSmartScan { get { return isSmartScan; } set { isSmartScan = value; RaisePropertyChanged(() => IsSmartScan); } }
        /// <summary>
        /// Position in EligibleDriveList of the drive to search. It is set to 0 as drives are
        /// added, and read by SearchClicked and ValidateSaveLocation to build the search root.
        /// </summary>
        private int eligibleDriveListIdx;

        public int EligibleDriveListIdx
        {
            get
            {
                return eligibleDriveListIdx;

            }
            set
            {
                // Notifies only on a real change, so the repeated resets to 0 while drives are
                // added raise at most one notification.
                if (eligibleDriveListIdx != value)
                {
                    eligibleDriveListIdx = value;
                    RaisePropertyChanged(() => EligibleDriveListIdx);
                }
            }
        }
        /// <summary>
        /// Drives offered for searching. It is created once in the constructor, and
        /// PopulateSearchDrives clears and refills it on the UI dispatcher.
        /// </summary>
        ObservableCollection<EligibleDrive> eligibleDriveList;
        public ObservableCollection<EligibleDrive> EligibleDriveList
        {
            get
            {
                return eligibleDriveList;
            }
            set
            {
                if(eligibleDriveList!=value)
                {
                    eligibleDriveList = value;
                    RaisePropertyChanged(() => EligibleDriveList);
                }
            }
        }
        bool badSaveLocationDialogVisible = false;
        bool notEnoughSpaceDialogVisible = false;
        /// <summary>
        /// Second scan option passed to Analyze after IsSmartScan. It starts off.
        /// </summary>
        private bool isStrongtScan;
        public bool IsStrongtScan { get { return isStrongtScan; } set { isStrongtScan = value; RaisePropertyChanged(() => IsStrongtScan); } }
        /// <summary>
        /// True shows the prompt that a search drive or save folder is missing. SearchClicked sets
        /// it, and its command or the next complete SearchClicked clears it.
        /// </summary>
        private bool isSearchOptionInComplete;
        public bool IsSearchOptionInComplete { get { return isSearchOptionInComplete; } set { isSearchOptionInComplete = value; RaisePropertyChanged(() => IsSearchOptionInComplete); } }
        private string searchLocation;
        public string SearchLocation { get { return searchLocation; } set { searchLocation = value; RaisePropertyChanged(() => SearchLocation); } }
        private string saveLocation;
        public string SaveLocation { get { return saveLocation; } set { saveLocation = value; RaisePropertyChanged(() => SaveLocation); } }

        /// <summary>
        /// The flags from here through RecoveryCompleteState choose the visible view.
        /// ResetCancelCallback relies on SearchingInProgressState being true only during a search
        /// to tell a cancelled search from a cancelled recovery.
        /// </summary>
        private bool searchingInProgressState;
        public bool SearchingInProgressState { get { return searchingInProgressState; } set { searchingInProgressState = value; RaisePropertyChanged(() => SearchingInProgressState); } }

        private bool isSearchComplete;
        public bool IsSearchComplete { get { return isSearchComplete; } set { isSearchComplete = value; RaisePropertyChanged(() => IsSearchComplete); } }

        private bool searchingCanceledState;
        public bool SearchingCanceledState { get { return searchingCanceledState; } set { searchingCanceledState = value; RaisePropertyChanged(() => SearchingCanceledState); } }

        private bool searchCompleteState;
        public bool SearchCompleteState { get { return searchCompleteState; } set { searchCompleteState = value; RaisePropertyChanged(() => SearchCompleteState); } }

        private bool initialState;
        public bool InitialState { get { return initialState; } set { initialState = value; RaisePropertyChanged(() => InitialState); } }

        private bool recoveryInProgressState;
        public bool RecoveryInProgressState { get { return recoveryInProgressState; } set { recoveryInProgressState = value; RaisePropertyChanged(() => RecoveryInProgressState); } }

        private bool recoveryCanceledState;
        public bool RecoveryCanceledState { get { return recoveryCanceledState; } set { recoveryCanceledState = value; RaisePropertyChanged(() => RecoveryCanceledState); } }

        private bool recoveryCompleteState;
        public bool RecoveryCompleteState { get { return recoveryCompleteState; } set { recoveryCompleteState = value; RaisePropertyChanged(() => RecoveryCompleteState); } }

        private string currentLocation;
        public string CurrentLocation { get { return currentLocation; } set { currentLocation = value; RaisePropertyChanged(() => CurrentLocation); } }

        /// <summary>
        /// Incremented once per file-found event from the tool. It is reset at the start of each
        /// search and on view load.
        /// </summary>
        private int totalFilesFound;
        public int TotalFilesFound { get { return totalFilesFound; } set { totalFilesFound = value; RaisePropertyChanged(() => TotalFilesFound); } }

        /// <summary>
        /// Estimate text of the form "m minutes m s", rebuilt by ProgressCallback at most once per
        /// two timer seconds.
        /// </summary>
        private string timeRemaining;
        public string TimeRemaining { get { return timeRemaining; } set { timeRemaining = value; RaisePropertyChanged(() => TimeRemaining); } }

        /// <summary>
        /// While progress is reported, this is the number of files under the save folder. When
        /// Recover returns, it becomes the count reported in the tool's result.
        /// </summary>
        private long recovedFiles;
        public long RecovedFiles { get { return recovedFiles; } set { recovedFiles = value; RaisePropertyChanged(() => RecovedFiles); } }

        /// <summary>
        /// Result of the last Analyze. Its items are what the user selects and what Recover
        /// receives. View load sets it back to null.
        /// </summary>
        private SearchRecoverToolResult toolResultModel;
        public SearchRecoverToolResult ToolResultModel
        {
            get { return toolResultModel; }
            set
            {
                if (toolResultModel != value)
                {
                    toolResultModel = value;
                    RaisePropertyChanged(() => ToolResultModel);
                }
            }
        }

        /// <summary>
        /// Result returned by Recover. PerformRecoveryAction reads its FilesRecovered count.
        /// </summary>
        private SearchRecoverToolResult recoveredToolResultModel;
        public SearchRecoverToolResult RecoveredToolResultModel { get { return recoveredToolResultModel; }
            set
            {
                recoveredToolResultModel = value;
                RaisePropertyChanged(() => RecoveredToolResultModel);
            }
        }

        /// <summary>
        /// The search/recover tool looked up in SDKModel.Tools on each view load. Its events drive
        /// progress, file counting and cancel handling.
        /// </summary>
        private SearchRecoverModel toolModel;
        public SearchRecoverModel ToolModel
        {
            get { return toolModel; }
            set
            {
                if (toolModel != value)
                {
                    toolModel = value;
                    RaisePropertyChanged(() => ToolModel);
                }
            }
        }

        private bool selectAllItems;
        public bool SelectAllItems
        {
            get { return selectAllItems; }
            set
            {
                // Pushes the value onto every result item. Each item change fires its selection
                // handle into ToolSelected, which adjusts m_itemSelectionCount. Recovery is held
                // off during the loop and then set once from the final count. With no result yet,
                // only this property changes.
                selectAllItems = value;
                int count = 0;

                RaisePropertyChanged(() => SelectAllItems);
                if ((ToolResultModel != null) && (ToolResultModel.Items != null))
                {
                    IsRecoveryEnabled = false;
                    isSelecting = true;
                    // SelectingOff is true and SelectingOn false only while the loop runs, letting
                    // the view show that a bulk selection is busy.
                    SelectingOff = true;
                    SelectingOn = false;
                    foreach (BaseProblemItem item in ToolResultModel.Items)
                    {
                        item.IsSelected = value;
                        // Pumps the Windows Forms message queue so the UI keeps handling messages
                        // during a long loop. The count is tested before it is incremented, so the
                        // first pump comes at the 10,002nd item and then every 10,000 items. For
                        // 25,000 items that is two pumps.
                        if (count > 10000)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            count = 0;
                        }
                        count++;
                    }
                    isSelecting = false;
                    // Enabled only if at least one item is still selected once all items have been
                    // set.
                    if (m_itemSelectionCount > 0)
                    {
                        IsRecoveryEnabled = true;
                    }
                    else
                    {
                        IsRecoveryEnabled = false;
                    }
                    SelectingOff = false;
                    SelectingOn = true;
                }
            }
        }

        /// <summary>
        /// Enables the recover command. ToolSelected and SelectAllItems keep it true only while at
        /// least one result item is selected.
        /// </summary>
        private bool isRecoveryEnabled;
        public bool IsRecoveryEnabled
        {
            get { return isRecoveryEnabled; }
            set
            {
                isRecoveryEnabled = value;
                RaisePropertyChanged(() => IsRecoveryEnabled);
            }
        }

        private bool selectingOff = false;
        public bool SelectingOff
        {
            get { return selectingOff; }
            set
            {
                selectingOff = value;
                RaisePropertyChanged(() => SelectingOff);
            }
        }

        private bool selectingOn = true;
        public bool SelectingOn
        {
            get { return selectingOn; }
            set
            {
                selectingOn = value;
                RaisePropertyChanged(() => SelectingOn);
            }
        }

        /// <summary>
        /// Percentage from the tool's progress events. It is reset to 0 when a recovery completes.
        /// </summary>
        private int currentProgress;
        public int CurrentProgress
        {
            get { return currentProgress; }
            set
            {
                if (currentProgress != value)
                {
                    currentProgress = value;
                    RaisePropertyChanged(() => CurrentProgress);
                }
            }
        }

        private string progressText;
        public string ProgressText
        {
            get { return progressText; }
            set
            {
                if (progressText != value)
                {
                    progressText = value;
                    RaisePropertyChanged(() => ProgressText);
                }
            }
        }

        /// <summary>
        /// This and RecoverCancelText pick the label in the recovery view. RecoverCancelClicked
        /// swaps them to show that a cancel is pending.
        /// </summary>
        private bool recoveringText = true;
        public bool RecoveringText
        {
            get { return recoveringText; }
            set
            {
                recoveringText = value;
                RaisePropertyChanged(() => RecoveringText);
            }
        }

        private bool recoverCancelText;
        public bool RecoverCancelText
        {
            get { return recoverCancelText; }
            set
            {
                recoverCancelText = value;
                RaisePropertyChanged(() => RecoverCancelText);
            }
        }

        /// <summary>
        /// This and SearchCancelText do the same for the search view, swapped by CancelClicked.
        /// </summary>
        private bool searchingText = true;
        public bool SearchingText
        {
            get { return searchingText; }
            set
            {
                searchingText = value;
                RaisePropertyChanged(() => SearchingText);
            }
        }

        private bool searchCancelText;
        public bool SearchCancelText
        {
            get { return searchCancelText; }
            set
            {
                searchCancelText = value;
                RaisePropertyChanged(() => SearchCancelText);
            }
        }

        /// <summary>
        /// False while a search or recovery runs. It is set back to true when the operation
        /// completes, fails or is cancelled.
        /// </summary>
        private bool isExitEnabled = true;
        public bool IsExitEnabled
        {
            get { return isExitEnabled; }
            set
            {
                isExitEnabled = value;
                RaisePropertyChanged(() => IsExitEnabled);
            }
        }

        /// <summary>
        /// Turned off by either cancel command so only one request is made. A completed search or
        /// recovery and each view load turn it back on.
        /// </summary>
        private bool isCancelEnabled = true;
        public bool IsCancelEnabled
        {
            get { return isCancelEnabled; }
            set
            {
                isCancelEnabled = value;
                RaisePropertyChanged(() => IsCancelEnabled);
            }
        }

        /// <summary>
        /// False on view load. It becomes true after a search completes, a recovery completes, or
        /// the tool confirms a cancel.
        /// </summary>
        private bool isStartOver = true;
        public bool IsStartOver
        {
            get { return isStartOver; }
            set
            {
                isStartOver = value;
                RaisePropertyChanged(() => IsStartOver);
            }
        }

        /// <summary>
        /// Summary shown after a search: the file-found count and the total size of all items in
        /// parentheses.
        /// </summary>
        private string resultsOutputText_SearchNRecover;
        public string ResultsOutputText_SearchNRecover
        {
            get { return resultsOutputText_SearchNRecover; }
            set
            {
                resultsOutputText_SearchNRecover = value;
                RaisePropertyChanged(() => ResultsOutputText_SearchNRecover);
            }
        }

        /// <summary>
        /// Formatted count of selected items, rebuilt by ToolSelected on every selection change.
        /// </summary>
        private string searchNRecover_ItemsSelectedCount;
        public string SearchNRecover_ItemsSelectedCount
        {
            get { return searchNRecover_ItemsSelectedCount; }
            set
            {
                searchNRecover_ItemsSelectedCount = value;
                RaisePropertyChanged(() => SearchNRecover_ItemsSelectedCount);
            }
        }

        /// <summary>
        /// These commands are bound by the view. The constructor wraps each around a private
        /// handler as a Prism DelegateCommand.
        /// </summary>
        public ICommand SearchCommand { get; set; }

        public ICommand ExitCommand { get; set; }

        public ICommand SearchLocationCommand { get; set; }

        public ICommand SaveLocationCommand { get; set; }

        public ICommand SearchCancelCommand { get; set; }

        public ICommand StartOverCommand { get; set; }

        public ICommand ViewRecoveredFilesCommand { get; set; }

        public ICommand RecoverCommand { get; set; }

        public ICommand RecoverCancelCommand { get; set; }

        public ICommand SearchOptionIncompleteCommand { get; set; }

        public ICommand BadSaveLocationDialogOKCommand { get; set; }

        public ICommand NotEnoughSpaceDialogCancelCommand { get; set; }
        public ICommand NotEnoughSpaceDialogBrowseCommand { get; set; }

        /// <summary>
        /// Subscribes to the event that opens this screen, so OnViewLoadedEvent runs each time it
        /// is selected, then creates the commands. An exception is logged instead of thrown, so MEF
        /// still gets an instance, possibly only partly set up.
        /// </summary>
        [ImportingConstructor]
        public SearchNRecoveryViewModel(IEventAggregator eventAggregator, WindowsDialogs windowsDialogs)
        {
            try
            {
                this.m_EventAggregator = eventAggregator;
                this.m_EventAggregator.GetEvent<SearchRecoverySelectedEvent>().Subscribe(OnViewLoadedEvent);

                this.SearchCommand = new DelegateCommand(this.SearchClicked);
                this.ExitCommand = new DelegateCommand(this.ExitClicked);
                this.SaveLocationCommand = new DelegateCommand(this.SaveLocationClicked);
                this.SearchOptionIncompleteCommand = new DelegateCommand(this.SearchOptionIncompleteClicked);
                this.SearchCancelCommand = new DelegateCommand(this.CancelClicked);
                this.StartOverCommand = new DelegateCommand(this.StartOverClicked);
                this.ViewRecoveredFilesCommand = new DelegateCommand(this.ViewRecoveredFilesClicked);
                this.RecoverCommand = new DelegateCommand(this.RecoverClicked);
                this.RecoverCancelCommand = new DelegateCommand(this.RecoverCancelClicked);
                this.BadSaveLocationDialogOKCommand = new DelegateCommand(this.BadSaveLocationDialogOKCommandClicked);

                this.NotEnoughSpaceDialogCancelCommand = new DelegateCommand(this.NotEnoughSpaceDialogCancelClicked);
                this.NotEnoughSpaceDialogBrowseCommand = new DelegateCommand(this.NotEnoughSpaceDialogBrowseClicked);

                // Starts empty so bindings and the Clear in PopulateSearchDrives have a list to
                // work on.
                EligibleDriveList = new ObservableCollection<EligibleDrive>();
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }


        /// <summary>
        /// This is also called on start over. The handlers are removed before they are added, so
        /// starting over does not attach them to the same tool model more than once.
        /// </summary>
        private void OnViewLoadedEvent(int status)
        {
            // Leaves every state untouched when the search/recovery entitlement is off.
            if (!EntitlementController.IsSearchRecovery)
            {
                return;
            }
            try
            {
                TotalFilesFound = 0;

                this.ToolResultModel = null;
                // The tool registered under the search/recover ID must be a SearchRecoverModel.
                // Otherwise the cast throws and the catch only logs it, leaving the view
                // unchanged.
                this.ToolModel = (SearchRecoverModel)SDKModel.Tools[ToolEnum.SearchRecoverToolID];
                this.ToolModel.QueryCancel -= QueryCancelCallback;
                this.ToolModel.ResetCancel -= ResetCancelCallback;
                this.ToolModel.ActionProgress -= ProgressCallback;
                this.ToolModel.ActionBegin -= ToolModel_ActionBegin;
                this.ToolModel.ActionEnd -= ToolModel_ActionEnd;
                this.ToolModel.OnFileFound -= ToolModel_FileFound;
                this.ToolModel.QueryCancel += QueryCancelCallback;
                this.ToolModel.ResetCancel += ResetCancelCallback;
                this.ToolModel.ActionProgress += ProgressCallback;
                this.ToolModel.ActionBegin += ToolModel_ActionBegin;
                this.ToolModel.ActionEnd += ToolModel_ActionEnd;
                this.ToolModel.OnFileFound += ToolModel_FileFound;
                // A cancel still pending here would make QueryCancelCallback stop the next search
                // at the tool's first query, so the flag is cleared along with the selection count
                // and buttons.
                m_IsCancelled = false;
                m_itemSelectionCount = 0;
                IsRecoveryEnabled = false;
                IsCancelEnabled = true;
                IsExitEnabled = true;
                IsStartOver = false;
                isSelecting = false;


                this.InitialState = true;
                this.SearchingInProgressState = false;
                this.IsSearchComplete = false;
                this.SearchingCanceledState = false;
                this.SearchCompleteState = false;
                // The drive list is rebuilt on a separate thread on every load, so a drive
                // attached since the last visit appears.
                StartPopulateSearchDrivesThread();

            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }

        /// <summary>
        /// Only hides the dialog. Recovery stays unstarted and SaveLocation is unchanged.
        /// </summary>
        private void NotEnoughSpaceDialogCancelClicked()
        {
            NotEnoughSpaceDialogVisible = false;
        }

        /// <summary>
        /// Opens the folder picker after hiding the dialog. A new folder is validated, but recovery
        /// is not restarted, so the user must press Recover again.
        /// </summary>
        private void NotEnoughSpaceDialogBrowseClicked()
        {
            NotEnoughSpaceDialogVisible = false;
            SaveLocationClicked();
        }

        /// <summary>
        /// Stops and drops the timer when any tool action ends. m_SecondsPassed is not reset here.
        /// </summary>
        void ToolModel_ActionEnd(ToolModelBase tool, ActionEventArgs e)
        {
            if (myTimer != null)
            {
                myTimer.Stop();
                myTimer = null;
            }

        }

        /// <summary>
        /// Starts counting seconds for the estimate at the beginning of each tool action except
        /// uninstall. Each begin creates a new timer and replaces the field.
        /// </summary>
        void ToolModel_ActionBegin(ToolModelBase tool, ActionEventArgs e)
        {
            if (e.Action == (int)ActionEnum.Uninstall)
                return;

            myTimer = new System.Timers.Timer();
            myTimer.Elapsed += new ElapsedEventHandler(ETATimeEvent);
            myTimer.Interval = 1000;
            myTimer.Start();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so this runs off the UI
        /// thread once per second.
        /// </summary>
        void ETATimeEvent(object source, ElapsedEventArgs e)
        {
            m_SecondsPassed++;
        }

        /// <summary>
        /// Updates the percentage on every event, but recomputes the estimate only after at least
        /// two timer seconds have passed since the last one. The estimate multiplies those seconds
        /// by the percentage points still left. For example, 3 seconds with 40 percent done gives
        /// 60 × 3 = 180 seconds, shown as "3 m 0 s".
        /// </summary>
        private void ProgressCallback(ToolModelBase tool, ProgressEventArgs e)
        {
            CurrentProgress = e.Completed;
            ProgressText = string.Format("{0}%", e.Completed);
            if (m_SecondsPassed >= 2)
            {
                m_SecPerCycle = m_SecondsPassed;
                m_SecondsPassed = 0;
                int secondsRemaining = (int)Math.Round((100 - e.Completed) * m_SecPerCycle);
                // Whole minutes come from integer division and the leftover seconds from
                // subtracting them back out. For example, 185 gives minutes = 3 and
                // secondsRemaining = 5.
                int minutes = secondsRemaining / 60;
                secondsRemaining = secondsRemaining - (minutes * 60);
                TimeRemaining = minutes.ToString() + " m " + secondsRemaining.ToString() + " s";
                // Counts every file under the save folder, including subfolders, on each estimate.
                // This happens during a search as well as during a recovery.
                RecovedFiles = Directory.GetFiles(SaveLocation, "*", SearchOption.AllDirectories).Length;
            }
        }

        /// <summary>
        /// Handler attached to each result item's selection handle. It counts selections up and
        /// down, clamps at zero, and refreshes the count text. Outside SelectAllItems, it also
        /// enables recovery exactly when the count is above zero.
        /// </summary>
        void ToolSelected(object selectedItem, bool isSelected)
        {
            if (isSelected)
                m_itemSelectionCount++;
            else
            {
                m_itemSelectionCount--;
                if (m_itemSelectionCount < 0)
                    m_itemSelectionCount = 0;
            }
            SearchNRecover_ItemsSelectedCount = String.Format(talnenia.Resources.Resources.Resources.SearchNRecover_ItemsSelectedCount, m_itemSelectionCount);
            if (!isSelecting)
            {
                if (m_itemSelectionCount > 0)
                {
                    IsRecoveryEnabled = true;
                }
                else
                {
                    IsRecoveryEnabled = false;
                }
            }
        }



        /// <summary>
        /// Runs PopulateSearchDrives on a new thread so drive enumeration does not block the
        /// screen. A failure to start the thread is only logged.
        /// </summary>
        private void StartPopulateSearchDrivesThread()
        {
            try
            {
                Thread thread = new Thread(() =>
                {
                    PopulateSearchDrives();
                }
                );
                thread.Start();
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }

        }

        /// <summary>
        /// Enumerates drives on the worker thread but sends every change to the bound collection
        /// through the application dispatcher, because WPF requires a bound ObservableCollection to
        /// be changed on its UI thread. The actions are queued at the same priority and run in
        /// order, so the Clear runs before the adds.
        /// </summary>
        private void PopulateSearchDrives()
        {
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);
            try
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                new Action(() =>
                {
                    EligibleDriveList.Clear();
                }));
                DriveInfo[] alldrives = DriveInfo.GetDrives();
                foreach (DriveInfo di in alldrives)
                {
                    EligibleDrive eDrive = new EligibleDrive();
                    // Only ready, non-network drives are offered. The display name is the root
                    // path, a space and the volume label, and its first character is later used as
                    // the drive letter.
                    if (di.IsReady && di.DriveType != DriveType.Network)
                    {
                        eDrive.DriveName = di.Name + " " + di.VolumeLabel;
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                            new Action(() =>
                            {
                                EligibleDriveList.Add(eDrive);
                                EligibleDriveListIdx = 0;
                            }));

                        // Each drive added resets the selection to the first entry.
                        EligibleDriveListIdx = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
        }


        /// <summary>
        /// Requires both a search drive and a save folder, then checks the save folder, and only
        /// then switches to the searching view and starts the worker. Exit stays disabled until the
        /// search ends.
        /// </summary>
        private void SearchClicked()
        {

            // The drive letter is the first character of the chosen drive's display name ("C:\
            // Label"), rebuilt as a root path. If the list is empty or the index is out of range,
            // the search location is left empty.
            SearchLocation = (EligibleDriveListIdx >= 0 && EligibleDriveListIdx < EligibleDriveList.Count) ? EligibleDriveList[EligibleDriveListIdx].DriveName[0].ToString() + ":\\" : string.Empty;

            // A missing drive or folder only raises the prompt. No state changes and no thread
            // starts.
            if (string.IsNullOrEmpty(SearchLocation) || string.IsNullOrEmpty(SaveLocation))
            {
                IsSearchOptionInComplete = true;
                return;
            }
            IsSearchOptionInComplete = false;
            // Validation rebuilds SearchLocation the same way and shows its own dialog when it
            // fails.
            if (!ValidateSaveLocation())
            {
                return;
            }

            this.SearchingInProgressState = true;
            this.SearchingText = true;
            this.SearchCancelText = false;
            this.InitialState = false;

            this.IsSearchComplete = false;
            this.SearchingCanceledState = false;
            this.SearchCompleteState = false;

            this.IsExitEnabled = false;
            SearchFilesThread();
        }

        /// <summary>
        /// Clearing SaveLocation means the next search attempt shows the missing-option prompt
        /// until a new folder is picked.
        /// </summary>
        private void BadSaveLocationDialogOKCommandClicked()
        {
            BadSaveLocationDialogVisible = false;
            SaveLocation = string.Empty;
        }

        /// <summary>
        /// Runs PerformSearchAction on a new thread. Analyze blocks until it finishes, while its
        /// events arrive on the way.
        /// </summary>
        private void SearchFilesThread()
        {
            try
            {

                Thread thread = new Thread(() =>
                {
                    PerformSearchAction();
                }
                );
                thread.Start();
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }

        /// <summary>
        /// Analyze runs synchronously on this worker while the file-found and progress events
        /// update the counters. On success, selection handlers are attached, the sizes are summed
        /// and the results view is shown. On an exception the screen returns to its initial view.
        /// </summary>
        private void PerformSearchAction()
        {
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);
            try
            {


                TotalFilesFound = 0;
                m_RequiredSpace = 0;
                ToolResultModel = this.ToolModel.Analyze(this.SearchLocation, IsSmartScan, IsStrongtScan);
                // A cancel the tool confirmed has already shown the cancelled state.
                if (this.SearchingCanceledState)
                    return;
                // Handlers must be attached before the results view appears so every later
                // selection reaches ToolSelected.
                AddSelectionHandle();
                // Sums SpaceOccupied over every found item, selected or not. Sum gives 0 for an
                // empty list.
                m_RequiredSpace = ToolResultModel.Items.Sum(it => it.SpaceOccupied);
                this.SearchingInProgressState = false;
                this.IsSearchComplete = true;
                this.SearchingCanceledState = false;
                this.SearchCompleteState = true;
                this.IsStartOver = true;
                this.IsExitEnabled = true;
                this.IsCancelEnabled = true;
                this.ResultsOutputText_SearchNRecover = String.Format(talnenia.Resources.Resources.Resources.ResultsOutputText_SearchNRecover, TotalFilesFound, "(" + Utils.FormatBytes(m_RequiredSpace) + ")");
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
                this.SearchingInProgressState = false;
                this.InitialState = true;
                this.IsExitEnabled = true;
            }
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
        }


        /// <summary>
        /// Subscribes ToolSelected to every item of the current result. It does nothing when there
        /// is no result or no item list.
        /// </summary>
        private void AddSelectionHandle()
        {
            if ((ToolResultModel != null) && (ToolResultModel.Items != null))
            {
                foreach (BaseProblemItem item in ToolResultModel.Items)
                {
                    item.ToolResultSelectionHandle += ToolSelected;
                }
            }
        }

        /// <summary>
        /// Runs on the calling thread up to the space check. It finds the ready, non-network drive
        /// whose root letter matches the save path's first character and sums the sizes of the
        /// selected items. Because the test is at least, 5 GB selected with 5 GB free still shows
        /// the not-enough-space dialog instead of starting.
        /// </summary>
        private void RecoverFilesThread()
        {
            try
            {
                foreach (DriveInfo di in DriveInfo.GetDrives())
                {
                    // Comparing lowercased first characters makes a save path "d:\out" match drive
                    // "D:\".
                    if (di.IsReady && di.DriveType != DriveType.Network && di.Name.ToLower()[0] == SaveLocation.ToLower()[0])
                    {
                        long reqSpace = ToolResultModel.Items.Where(i => i.IsSelected == true).Sum(it => it.SpaceOccupied);
                        if (reqSpace >= di.AvailableFreeSpace)
                        {
                            Space_required_StringTemplate = string.Format(talnenia.Resources.Resources.Resources.Space_required_StringTemplate, Utils.FormatBytes(reqSpace));
                            NotEnoughSpaceDialogVisible = true;
                            return;
                        }
                    }
                }
                // If no drive matched, no space check was made and recovery starts anyway.
                Thread thread = new Thread(() =>
                {
                    PerformRecoveryAction();
                }
                );
                thread.Start();
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }

        /// <summary>
        /// This runs on a worker thread. State changes before Recover switch the screen to its
        /// in-progress view, and the ones after it switch to the completed view. If Recover throws,
        /// the exception is logged and the screen returns to the search results.
        /// </summary>
        private void PerformRecoveryAction()
        {
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);
            try
            {
                this.SearchCompleteState = false;
                this.RecoveryInProgressState = true;
                this.RecoveringText = true;
                this.RecoverCancelText = false;
                this.RecoveryCanceledState = false;
                this.RecoveryCompleteState = false;
                this.IsExitEnabled = false;

                // Recover blocks until it finishes or the tool acts on a cancel. Progress and
                // cancel queries arrive through the tool events meanwhile.
                RecoveredToolResultModel = this.ToolModel.Recover(this.ToolResultModel, this.SaveLocation);
                RecovedFiles = RecoveredToolResultModel.FilesRecovered;
                // ResetCancelCallback sets RecoveryCanceledState during a cancelled Recover. The
                // completed view is then skipped, though the recovered count above is still shown.
                if (this.RecoveryCanceledState)
                    return;

                this.SearchingInProgressState = false;
                this.InitialState = false; ;

                this.IsSearchComplete = false;
                this.SearchingCanceledState = false;

                this.SearchingText = false;
                this.SearchCancelText = false;
                this.IsExitEnabled = true;

                this.IsCancelEnabled = true;
                this.IsStartOver = true;

                // Resets the progress bar so the next operation starts from 0.
                CurrentProgress = 0;

                this.RecoveryInProgressState = false;
                this.RecoveryCanceledState = false;
                this.RecoveryCompleteState = true;
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
                this.RecoveryInProgressState = false;
                this.SearchCompleteState = true;
                this.IsExitEnabled = true;
            }
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
        }

        /// <summary>
        /// Counts each file the tool reports during Analyze. This count, not the number of result
        /// items, goes into the results text.
        /// </summary>
        void ToolModel_FileFound(SRFileFound fileFound)
        {
            TotalFilesFound++;

        }

        /// <summary>
        /// Clears every view flag and removes all the tool handlers OnViewLoadedEvent added, so the
        /// shared tool model stops calling this screen, then returns to the main control. A later
        /// visit adds the handlers again.
        /// </summary>
        private void ExitClicked()
        {
            this.InitialState = false;
            this.SearchingInProgressState = false;
            this.IsSearchComplete = false;
            this.SearchingCanceledState = false;
            this.SearchCompleteState = false;
            this.RecoveryInProgressState = false;
            this.RecoveryCanceledState = false; 
            this.RecoveryCompleteState = false;

            if (this.ToolModel != null)
            {
                this.ToolModel.QueryCancel -= QueryCancelCallback;
                this.ToolModel.ResetCancel -= ResetCancelCallback;
                this.ToolModel.ActionProgress -= ProgressCallback;
                this.ToolModel.ActionBegin -= ToolModel_ActionBegin;
                this.ToolModel.ActionEnd -= ToolModel_ActionEnd;
                this.ToolModel.OnFileFound -= ToolModel_FileFound;
            }

            AppContext.ShowMainControl();
        }

        /// <summary>
        /// Only records the request and swaps the labels. The search stops when the tool next
        /// raises QueryCancel and QueryCancelCallback passes the flag on.
        /// </summary>
        private void CancelClicked()
        {
            IsCancelEnabled = false;
            m_IsCancelled = true;
            this.InitialState = false;
            this.RecoveringText = false;
            this.RecoverCancelText = false;
            this.SearchingText = false;
            this.SearchCancelText = true;
        }

        /// <summary>
        /// Same as CancelClicked, but it shows the recovery's cancelling label instead of the
        /// search's.
        /// </summary>
        private void RecoverCancelClicked()
        {
            IsCancelEnabled = false;
            m_IsCancelled = true;
            this.InitialState = false;
            this.RecoveringText = false;
            this.RecoverCancelText = true;
            this.SearchingText = false;
            this.SearchCancelText = false;
        }
        /// <summary>
        /// Answers the tool's cancel query. It only ever sets Cancel, never clears one that is
        /// already set.
        /// </summary>
        private void QueryCancelCallback(ToolModelBase tool, ToolCancelEventArg e)
        {
            if (m_IsCancelled)
                e.Cancel = true;
        }
        /// <summary>
        /// Raised by the tool once it has acted on a cancel. A search still marked in progress
        /// means a search was cancelled; otherwise it was a recovery, since that flag is false
        /// during recovery. It clears the pending flag and both cancelling labels, leaves the
        /// running and completed views, and allows start over and exit. IsCancelEnabled stays off
        /// until the next view load.
        /// </summary>
        private void ResetCancelCallback(ToolModelBase tool, ToolCancelEventArg e)
        {
            if (this.SearchingInProgressState == true)
            {
                this.RecoveryCanceledState = false;
                this.SearchingCanceledState = true;
            }
            else
            {
                this.SearchingCanceledState = false;
                this.RecoveryCanceledState = true;
            }
            m_IsCancelled = false;
            this.SearchCancelText = false;
            this.RecoverCancelText = false;

            this.SearchingInProgressState = false;
            this.IsSearchComplete = false;
            this.SearchCompleteState = false;
            this.RecoveryInProgressState = false;
            this.RecoveryCompleteState = false;

            this.IsStartOver = true;
            this.IsExitEnabled = true;
        }

        /// <summary>
        /// Goes through the same path as opening the screen, so the tool handlers, flags and drive
        /// list are all reset.
        /// </summary>
        private void StartOverClicked()
        {
            OnViewLoadedEvent(0);
        }

        /// <summary>
        /// Opens a folder picker with the new-folder button hidden. Cancelling or an empty path
        /// leaves SaveLocation as it was. A chosen path is stored before it is validated, so a
        /// rejected one stays until the dialog's OK clears it.
        /// </summary>
        private void SaveLocationClicked()
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = false;
            string path="";
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                path = folderBrowserDialog.SelectedPath;
                if (!string.IsNullOrEmpty(path))
                {
                    SaveLocation = path;
                    ValidateSaveLocation();
                }
            }
        }

        /// <summary>
        /// Two checks. The save path must not start with the search drive's letter, so searching
        /// C:\ and saving to C:\Recovered fails. The save path's first character must also match a
        /// ready, non-network drive. If either check fails it shows the bad-location dialog and
        /// returns false. The first check is skipped when no search drive is chosen.
        /// </summary>
        private bool ValidateSaveLocation()
        {
            SearchLocation = (EligibleDriveListIdx >= 0 && EligibleDriveListIdx < EligibleDriveList.Count) ? EligibleDriveList[EligibleDriveListIdx].DriveName[0].ToString() + ":\\" : string.Empty;
            if (!string.IsNullOrEmpty(SearchLocation) && !string.IsNullOrEmpty(SaveLocation))
            { 
                if (SearchLocation[0].ToString().ToLower() == SaveLocation[0].ToString().ToLower())
                {
                    BadSaveLocationDialogVisible = true;
                    return false;
                }
            }
            bool valid = false;
            foreach (DriveInfo di in DriveInfo.GetDrives())
            {
                if (di.IsReady && di.DriveType != DriveType.Network && di.Name.ToLower()[0] == SaveLocation.ToLower()[0])
                {
                    valid = true;
                    break;
                }
            }
            if (!valid)
            {
                BadSaveLocationDialogVisible = true;
            }

            return valid;
        }

        /// <summary>
        /// Only dismisses the missing-option prompt.
        /// </summary>
        private void SearchOptionIncompleteClicked()
        {
            IsSearchOptionInComplete = false;
        }

        /// <summary>
        /// The space check and thread start both happen in RecoverFilesThread.
        /// </summary>
        private void RecoverClicked()
        {

            RecoverFilesThread();
            return;
        }

        /// <summary>
        /// Process.Start hands the folder path to the shell, which opens it in a file window.
        /// Nothing happens when no save folder is set.
        /// </summary>
        private void ViewRecoveredFilesClicked()
        {
            if (!string.IsNullOrEmpty(SaveLocation))
                Process.Start(SaveLocation);
        }
    }
}
