/*
 * Runs a wizard that prepares a selected USB drive with a boot image. It lists eligible drives
 * from a tool analysis, downloads the boot image when the analysis reports none is available, then
 * runs the tool's repair action on the drive and mirrors its progress into bound properties. When
 * the wizard-selected event fires, the tool model's cancel, progress, begin and end events are
 * hooked, a WMI watcher for volume arrival and removal is started, and analysis runs on a
 * background thread; ExitButtonClicked undoes the hooks and the watcher. A private WizardStates
 * value and six boolean step flags track the current step, and each Set...State method leaves
 * exactly one flag true. The cancel flag is shared by the cancel button, the tool's QueryCancel
 * query and the download completion handler, and a one-second timer counting into m_SecondsPassed
 * feeds the time-remaining estimate.
 */
namespace SM.DriveScrubber.ViewModels
{
    #region Imports

    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Management;
    using System.Net;
    using System.Threading;
    using System.Timers;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    using global::talnenia.Infrastructure;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.ViewModel;

    using Controller = global::talnenia.Controller;
    using talneniaController = global::talnenia.Controller;
    using SDKModels = global::talnenia.SDKModels;
    using SDKCommon = global::talnenia.SDKCommon;
    using Common = global::talnenia.Common;
    using AppContext = global::SM.AppContext;

    #endregion Imports

    /// <summary>
    /// Bootable USB wizard view model
    /// </summary> 
    [Export(typeof(DriveScrubberBootableUSBWizardViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class DriveScrubberBootableUSBWizardViewModel : NotificationObject
    {

        /// <summary>
        /// Internal step of the wizard, kept in m_WizardState; the tool and WMI handlers compare
        /// against it to avoid re-entering the current step and to ignore drive changes while work
        /// is running.
        /// </summary>
        enum WizardStates
            : int
        {
            /// <summary>
            /// Initial is the zero value, which matches the field initializer of m_WizardState.
            /// </summary>
            Initial = 0,
            Formatting,
            Installing,
            Cancelled,
            Completted,
            /// <summary>
            /// Downloading is one of the three states in which watcher_EventArrived ignores drive
            /// changes.
            /// </summary>
            Downloading,
        };

        /// <summary>
        /// Constructor
        /// </summary>
        [ImportingConstructor]
        public DriveScrubberBootableUSBWizardViewModel(IEventAggregator eventAggregator)
        {
            // Any exception during setup is logged and swallowed, and the steps after the failing
            // one are skipped.
            try
            {
                // The subscription starts the wizard: OnViewLoadedEvent runs each time the
                // wizard-selected event is published.
                m_EventAggregator = eventAggregator;
                // Subscribe events
                m_EventAggregator.GetEvent<DriveScrubberBootableUSBWizardSelectedEvent>().Subscribe(OnViewLoadedEvent);
                // Action methods to commands with same name
                ExitButtonCommand = new DelegateCommand(ExitButtonClicked);
                // FormatButtonCommandClicked either starts the repair directly or first asks for
                // the image download.
                FormatButtonCommand = new DelegateCommand(FormatButtonCommandClicked);
                // CancelButtonClicked only sets the shared cancel flag and stops a running
                // download; a running tool action sees the flag through QueryCancel.
                CancelButtonCommand = new DelegateCommand(CancelButtonClicked);
                StartFormatCommand = new DelegateCommand(StartFormatClicked);
                DownloadConfirmCommand = new DelegateCommand(DownloadConfirmClicked);
                CloseOverlayCommand = new DelegateCommand(CloseOverlays);
                StartOverCommand = new DelegateCommand(StartOverClicked);
                // Initialize collection
                EligibleDriveList = new ObservableCollection<EligibleDrive>();
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        #region Properties

        public ICommand ExitButtonCommand
        {
            get;
            set;
        }
        public ICommand FormatButtonCommand
        {
            get;
            set;
        }
        public ICommand CancelButtonCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Percentage taken from WebClient's ProgressPercentage and set only on the UI dispatcher.
        /// </summary>
        private int downloadProgress;
        public int DownloadProgress
        {
            get
            {
                return downloadProgress;
            }
            set
            {
                if (downloadProgress != value) 
                {
                    downloadProgress = value;
                    RaisePropertyChanged(() => DownloadProgress);
                }
            }
        }
        
        private ObservableCollection<EligibleDrive> eligibleDriveList;
        /// <summary>
        /// Cleared and filled through the dispatcher by the analysis thread; EligibleDriveListIdx
        /// indexes into it.
        /// </summary>
        public ObservableCollection<EligibleDrive> EligibleDriveList
        {
            get
            {
                return eligibleDriveList;
            }
            set
            {
                if (eligibleDriveList != value) 
                {
                    eligibleDriveList = value;
                    RaisePropertyChanged(() => EligibleDriveList);
                }
            }
        }

        private bool isDriveAvailable;
        /// <summary>
        /// Reset to false at the start of each analysis and set to true once the analysis reports
        /// at least one USB drive.
        /// </summary>
        public bool IsDriveAvailable
        {
            get { return isDriveAvailable; }
            set
            {
                if (isDriveAvailable != value)
                {
                    isDriveAvailable = value;
                    RaisePropertyChanged(() => IsDriveAvailable); 
                }
            }
        }

        private string selectedDriveName = string.Empty;
        /// <summary>
        /// Display copy of m_SelectedUSBDrive, assigned when Format is pressed.
        /// </summary>
        public string SelectedDriveName
        {
            get { return selectedDriveName; }
            set
            {
                if (selectedDriveName != value)
                {
                    selectedDriveName = value;
                    RaisePropertyChanged(() => SelectedDriveName);
                }
            }
        }

        private string timeRemaining = string.Empty;
        /// <summary>
        /// Written as "&lt;minutes&gt; m &lt;seconds&gt; s" by the two progress handlers and left
        /// unchanged between estimates.
        /// </summary>
        public string TimeRemaining
        {
            get { return timeRemaining; }
            set
            {
                if (timeRemaining != value)
                {
                    timeRemaining = value;
                    RaisePropertyChanged(() => TimeRemaining);
                }
            }
        }

        private string bootImageSize = string.Empty;
        /// <summary>
        /// Filled from the analysis result; if still empty during a download, the download handler
        /// fills it from the total byte count.
        /// </summary>
        public string BootImageSize
        {
            get { return bootImageSize; }
            set
            {
                if (bootImageSize != value)
                {
                    bootImageSize = value;
                    RaisePropertyChanged(() => BootImageSize);
                }
            }
        }

        private bool isFormatButtonEnabled;
        /// <summary>
        /// Set together with IsDriveAvailable, so Format is enabled only when analysis found a
        /// drive.
        /// </summary>
        public bool IsFormatButtonEnabled
        {
            get { return isFormatButtonEnabled; }
            set
            {
                if (isFormatButtonEnabled != value)
                {
                    isFormatButtonEnabled = value;
                    RaisePropertyChanged(() => IsFormatButtonEnabled); 
                }
            }
        }

        private bool initialState = true; // start with Initial state
        /// <summary>
        /// One of six step flags; the Set...State methods keep exactly one of them true.
        /// </summary>
        public bool InitialState
        {
            get
            {
                return initialState;
            }
            set
            {
                if (initialState != value)
                {
                    initialState = value;
                    RaisePropertyChanged(() => InitialState);
                }
            }
        }

        private bool formattingState;
        public bool FormattingState
        {
            get
            {
                return formattingState;
            }
            set
            {
                if (formattingState != value)
                {
                    formattingState = value;
                    RaisePropertyChanged(() => FormattingState);
                }
            }
        }

        private bool imageDownloadingState;
        /// <summary>
        /// Step flag paired with WizardStates.Downloading.
        /// </summary>
        public bool ImageDownloadingState
        {
            get
            {
                return imageDownloadingState;
            }
            set
            {
                if (imageDownloadingState != value)
                {
                    imageDownloadingState = value;
                    RaisePropertyChanged(() => ImageDownloadingState);
                }
            }
        }

        private bool installingState;
        public bool InstallingState
        {
            get
            {
                return installingState;
            }
            set
            {
                if (installingState != value)
                {
                    installingState = value;
                    RaisePropertyChanged(() => InstallingState);
                }
            }
        }

        private bool completedState;
        public bool CompletedState
        {
            get
            {
                return completedState;
            }
            set
            {
                if (completedState != value)
                {
                    completedState = value;
                    RaisePropertyChanged(() => CompletedState);
                }
            }
        }

        private bool canceledState;
        public bool CanceledState
        {
            get
            {
                return canceledState;
            }
            set
            {
                if (canceledState != value)
                {
                    canceledState = value;
                    RaisePropertyChanged(() => CanceledState);
                }
            }
        }

        private int formattingProgress;
        /// <summary>
        /// Taken from ProgressEventArgs.Completed for any progress message other than "installing";
        /// SetInitialState resets it to 0.
        /// </summary>
        public int FormattingProgress
        {
            get
            {
                return formattingProgress;
            }
            set
            {
                if (formattingProgress != value)
                {
                    formattingProgress = value;
                    RaisePropertyChanged(() => FormattingProgress);
                }
            }
        }

        private int installingProgress;
        /// <summary>
        /// Taken from ProgressEventArgs.Completed when the message is "installing"; SetInitialState
        /// resets it to 0.
        /// </summary>
        public int InstallingProgress
        {
            get
            {
                return installingProgress;
            }
            set
            {
                if (installingProgress != value)
                {
                    installingProgress = value;
                    RaisePropertyChanged(() => InstallingProgress);
                }
            }
        }

        private int eligibleDriveListIdx;
        /// <summary>
        /// Position of the chosen drive in EligibleDriveList; FormatButtonCommandClicked reads the
        /// drive name at this index.
        /// </summary>
        public int EligibleDriveListIdx
        {
            get
            {
                return eligibleDriveListIdx;
            }
            set
            {
                if (eligibleDriveListIdx != value)
                {
                    eligibleDriveListIdx = value;
                    RaisePropertyChanged(() => EligibleDriveListIdx);
                }
            }
        }

        #endregion

        #region Methods

        // Handler for event "wizard is selected" 
        private void OnViewLoadedEvent(Int32 toolId)
        {
            try
            {
                // Without the entitlement the handler returns before anything is hooked, so no
                // watcher, tool events or analysis run.
                if (!Controller.EntitlementController.IsDriveScrubber)
                {
                    return;
                }

                // A new WMI watcher is created on each load; ExitButtonClicked stops it.
                StartUSBEventsMonitoring();

                // ToolModel must be assigned before StartToolAnalyzeThread, whose thread calls
                // ToolModel.PerformAction.
                ToolModel = (SDKModels.DriveScrubberToolModel)SDKModels.SDKModel.Tools[SDKCommon.ToolEnum.DriveScrubberToolID];
                // Handlers are added on every load and removed in ExitButtonClicked; a second load
                // with no Exit in between would attach each handler twice.
                ToolModel.QueryCancel += new SDKModels.ToolCancelEventHandler(ToolModel_QueryCancel);
                ToolModel.ResetCancel += new SDKModels.ToolResetCancelEventHandler(ToolModel_ResetCancel);
                ToolModel.ActionProgress += new SDKModels.ToolProgressEventHandler(ToolModel_ActionProgress);
                ToolModel.ActionEnd += new SDKModels.ToolActionEventHandler(ToolModel_ActionEnd);
                ToolModel.ActionBegin += new SDKModels.ToolActionEventHandler(ToolModel_ActionBegin);

                // Clears any cancel left from an earlier run, because QueryCancel reports this
                // flag directly to the tool.
                m_Cancelled = false;
                SetInitialState();

                // Analysis runs on its own thread so the blocking PerformAction call does not hold
                // up the caller.
                StartToolAnalyzeThread();
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        private void ExitButtonClicked()
        {
            // ToolModel is null when the entitlement check returned before assigning it, so the
            // unhooking is skipped then.
            if (ToolModel != null)
            {
                ToolModel.QueryCancel -= ToolModel_QueryCancel;
                ToolModel.ResetCancel -= ToolModel_ResetCancel;
                ToolModel.ActionProgress -= ToolModel_ActionProgress;
                ToolModel.ActionEnd -= ToolModel_ActionEnd;
                ToolModel.ActionBegin -= ToolModel_ActionBegin;
            }
            StopUSBEventsMonitoring();
            // Returns to the main control only after the tool handlers and the watcher are
            // released.
            AppContext.ShowMainControl();
        }

        private void FormatButtonCommandClicked()
        {
            DriveContainsFilesOverlay = false;
            // The drive name is copied into the field because PerformToolRepair reads
            // m_SelectedUSBDrive on another thread.
            m_SelectedUSBDrive = EligibleDriveList[this.EligibleDriveListIdx].DriveName;
            SelectedDriveName = m_SelectedUSBDrive;

            // Flag from the last analysis; when false, the download confirmation overlay is shown
            // and the repair starts only after the download completes.
            if (m_LinuxBootImageAvailable)
            {
                // Skip downloading
                StartToolRepairThread();
                // ToolModel_ActionProgress would also switch to formatting on the first
                // non-installing message; setting it here shows the step at once.
                SetFormattingState();
                return;
            }
            ConfirmImageDownloadOverlay = true;
        }

        /// <summary>
        /// Background threads
        ///  ToolAnalyzeThread
        /// </summary> 

        // Threads to perform Analyze of USB drive
        private void StartToolAnalyzeThread()
        {
            try
            {
                // A new thread is created on each call, and USB changes and failed downloads each
                // start another analysis.
                Thread t = new Thread(() =>
                {
                    PerformToolAnalyze();
                });
                t.Start();
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        // Thread to perform tool repair
        private void StartToolRepairThread()
        {
            try
            {
                // One repair thread per call; the thread ends when PerformDriveScrubberRepair
                // returns.
                Thread t = new Thread(() =>
                {
                    PerformToolRepair();
                });
                t.Start();
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        private void PerformToolRepair()
        {
            Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName() + " Thread start", Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
            try
            {
                // Repairs the drive chosen in FormatButtonCommandClicked with the minimal wipe
                // method; this method itself changes no wizard state, which is updated by the tool
                // event handlers.
                ToolModel.PerformDriveScrubberRepair(m_SelectedUSBDrive, false, true, SDKModels.DriveScrubberToolModel.TWipeMethods.MinimalWipe, "", 1, true);
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; the wizard step is left as it was.
                Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
            Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName() + " Thread finish", Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
        }

        private void PerformToolAnalyze()
        {
            Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName() + " Thread start", Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
            try
            {
                // Clear combobox
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => 
                {
                    // Clear is queued at Background priority before any Add, and dispatcher
                    // operations of equal priority run in the order queued, so old entries go
                    // before new ones appear.
                    EligibleDriveList.Clear();
                }));

                SDKModels.DriveScrubberToolResult analysisResults = null;

                // Blocks this thread until Analyze returns; ToolModel_ActionBegin and
                // ToolModel_ActionEnd return early for Analyze, so no timer starts and no step
                // changes.
                analysisResults = ToolModel.PerformAction(SDKCommon.ActionEnum.Analyze, Common.ProfileEnum.Standard.ToString(), false);

                // Both flags are reset before results are read, so a null result or an empty
                // USBDrivesList leaves Format disabled.
                IsDriveAvailable = false;
                IsFormatButtonEnabled = false;

                if (analysisResults != null)
                {
                    BootImageSize = analysisResults.BootImageSize;
                    // Read by FormatButtonCommandClicked to decide whether a download is needed
                    // first.
                    m_LinuxBootImageAvailable = analysisResults.LinuxBootImageAvailable;
                    foreach (SDKModels.USBDriveItem usbDriveItem in analysisResults.USBDrivesList)
                    {
                        // A new local per iteration, so each queued lambda adds its own drive
                        // rather than the last one seen.
                        EligibleDrive eligibleDrv = new EligibleDrive { DriveName = usbDriveItem.Drive };
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                        {
                            EligibleDriveList.Add(eligibleDrv);
                            // Reset after each add so the selection rests on the first drive once
                            // the list is filled.
                            EligibleDriveListIdx = 0; // set to 1st drive
                        }));
                        IsDriveAvailable = true;
                        IsFormatButtonEnabled = true;
                        EligibleDriveListIdx = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
            Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName() + " Thread finish", Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
        }
        #endregion

        #region Tool Event Handler Delegate Methods
        private void ToolModel_ActionBegin(SDKModels.ToolModelBase tool, SDKModels.ActionEventArgs e)
        {
            // Analyze runs untimed; only the other tool actions start the ETA timer.
            if (e.Action == (int)SDKCommon.ActionEnum.Analyze)
            {
                return;
            }

            // The timer ticks every second on a thread-pool thread and increments m_SecondsPassed,
            // which ToolModel_ActionProgress turns into TimeRemaining.
            myTimer = new System.Timers.Timer();
            myTimer.Elapsed += new System.Timers.ElapsedEventHandler(ETATimeEvent);
            myTimer.Interval = 1000; // 1 second
            myTimer.Start();
        }

        private void ToolModel_ActionEnd(SDKModels.ToolModelBase tool, SDKModels.ActionEventArgs e)
        {
            if (e.Action == (int)SDKCommon.ActionEnum.Analyze)
            {
                return;
            }

            // The end step follows the shared cancel flag rather than the event arguments: a
            // cancel pressed during the run ends in Cancelled, otherwise in Completed.
            if (m_Cancelled)
            {
                if (m_WizardState != WizardStates.Cancelled)
                {
                    SetCancelledState();
                }
            }
            else
            {
                if (m_WizardState != WizardStates.Completted)
                {
                    SetCompletedState();
                }
            }

            // Stops the timer started in ToolModel_ActionBegin so m_SecondsPassed stops counting.
            if (myTimer != null)
            {
                myTimer.Stop();
                myTimer = null;
            }

        }

        private void ToolModel_ActionProgress(SDKModels.ToolModelBase tool, SDKModels.ProgressEventArgs e)
        {
            // A progress event with no message changes neither the step nor the progress nor the
            // estimate.
            if (e.Msg == null)
            {
                return;
            }

            switch (e.Msg)
            {
                // "installing" moves to the install step and any other message counts as
                // formatting; the state check avoids re-raising six flag changes on every progress
                // event.
                case "installing":
                    if (m_WizardState != WizardStates.Installing)
                    {
                        SetInstallingState();
                    }
                    InstallingProgress = e.Completed;
                    break;

                default:
                    if (m_WizardState != WizardStates.Formatting)
                    {
                        SetFormattingState();
                    }
                    FormattingProgress = e.Completed;
                    break;
            }

            // The estimate is refreshed once at least 10 ticks have passed since the previous one,
            // and m_SecondsPassed restarts at 0 for the next interval.
            if (m_SecondsPassed >= 10)
            {
                m_SecPerCycle = m_SecondsPassed;
                m_SecondsPassed = 0;

                // Compute time remaining
                // (numberOfSec_RemainingToCompletion) = (100 - value) * (sec for 1 % progress)
                int numberOfSec_RemainingToCompletion = (int)Math.Round((100 - e.Completed) * m_SecPerCycle);
                // The seconds counted since the last estimate serve as the time per percentage
                // point; for Completed 40 and m_SecPerCycle 10 this gives (100 − 40) × 10 = 600 s,
                // so 10 minutes and 0 seconds, shown as "10 m 0 s".
                int numberOfMinutesRemainingToCompletion = numberOfSec_RemainingToCompletion / 60;
                numberOfSec_RemainingToCompletion -= (numberOfMinutesRemainingToCompletion * 60);
                TimeRemaining = numberOfMinutesRemainingToCompletion.ToString() + " m " + numberOfSec_RemainingToCompletion.ToString() + " s";
            }
        }

        private void ToolModel_ResetCancel(SDKModels.ToolModelBase tool, SDKModels.ToolCancelEventArg e)
        {
        }

        /// <summary>
        /// The tool asks through QueryCancel; answering with m_Cancelled is how the cancel button
        /// reaches a running action.
        /// </summary>
        private void ToolModel_QueryCancel(SDKModels.ToolModelBase tool, SDKModels.ToolCancelEventArg e)
        {
            e.Cancel = m_Cancelled;
        }
        #endregion

        #region Private Methods
        private void CancelButtonClicked()
        {
            // The flag is read by ToolModel_QueryCancel, ToolModel_ActionEnd and
            // client_DownloadFileCompleted; with no download client only the flag changes.
            m_Cancelled = true;
            if (m_download_client != null)
            {
                // CancelAsync ends the download by raising DownloadFileCompleted with Cancelled
                // set, which leads back to the initial step.
                m_download_client.CancelAsync();
            }
        }

        // This method starts an asynchronous download of the file.  
        private void startDownload()
        {
            // set up a timer for calculating the download progress and time remaining
            myTimer = new System.Timers.Timer();
            // Same one-second tick as in ToolModel_ActionBegin; the download progress handler uses
            // it with a 2-tick threshold.
            myTimer.Elapsed += new ElapsedEventHandler(ETATimeEvent);
            myTimer.Interval = 1000; // 1 seconds
            myTimer.Start();

            Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName() + " Thread start", Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);

            Thread imageDownloadThread = new Thread(() =>
            {
                // Kept in a field so CancelButtonClicked can cancel the download and the
                // completion handler can dispose the client.
                m_download_client = new WebClient();
                m_download_client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                m_download_client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                // DownloadFileAsync returns at once; progress and completion arrive through the
                // two handlers attached above.
                m_download_client.DownloadFileAsync(new Uri(Common.BackendConstants.DS_LinuxISO_URL), 
                                                    Common.TalneniaFolderPaths.DSLinuxISOFile);
            });
            imageDownloadThread.Start();
        }

        // This event handler updates the progress bar 
        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // WebClient events are passed to the UI dispatcher before any bound property changes.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                DownloadProgress = e.ProgressPercentage;
                // A size already given by the analysis is kept.
                if (string.IsNullOrEmpty(BootImageSize))
                {
                    BootImageSize = talneniaController.Utils.FormatBytes(e.TotalBytesToReceive);
                }

                // Refreshes the estimate once at least 2 ticks have passed; for ProgressPercentage
                // 75 and m_SecPerCycle 3 it gives (100 − 75) × 3 = 75 s, so 1 minute and 15
                // seconds, shown as "1 m 15 s".
                if (m_SecondsPassed >= 2)
                {
                    m_SecPerCycle = m_SecondsPassed;
                    m_SecondsPassed = 0;

                    // Compute time remaining
                    // (numberOfSec_RemainingToCompletion) = (100 - value) * (sec for 1 % progress)
                    //
                    int numberOfSec_RemainingToCompletion = (int)Math.Round((100 - e.ProgressPercentage) * m_SecPerCycle);
                    int numberOfMinutesRemainingToCompletion = numberOfSec_RemainingToCompletion / 60;
                    numberOfSec_RemainingToCompletion -= (numberOfMinutesRemainingToCompletion * 60);
                    TimeRemaining = numberOfMinutesRemainingToCompletion.ToString() + " m " + numberOfSec_RemainingToCompletion.ToString() + " s";
                }
            }));
        }

        // The event that will fire when the file is complete 
        // After downloading ISO image, perform formatting USB
        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The timer is stopped first so the tick count ends whatever the outcome.
            if (myTimer != null)
            {
                myTimer.Stop();
                myTimer = null;
            }
            if (e.Error != null)
            {
                Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName(), e.Error, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
            // Computed before the dispatcher call, so the queued lambda needs only this flag from
            // e.
            bool downloadSucceeded = !e.Cancelled && e.Error == null;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // Both the WebClient result and the shared flag are checked, so a cancel, an error
                // or a cancelled transfer all take the else branch.
                if (!m_Cancelled && downloadSucceeded)
                {
                    StartToolRepairThread();
                    SetFormattingState();
                }
                else
                {
                    // Hit cancel or download did not finish, go back to initial state
                    if (File.Exists(Common.TalneniaFolderPaths.DSLinuxISOFile))
                    {
                        // Removes whatever part of the image file was written.
                        File.Delete(Common.TalneniaFolderPaths.DSLinuxISOFile);
                    }

                    // Clears the cancel, returns to the initial step and re-runs analysis to
                    // refresh the drive list.
                    m_Cancelled = false;
                    SetInitialState();
                    StartToolAnalyzeThread();
                }
            }));
            if (m_download_client != null)
            {
                // Runs on the callback thread, possibly before the queued UI work above; that work
                // does not use the client.
                m_download_client.Dispose();
            }
            Controller.Controller.Log(talneniaController.Utils.GetCurrentMethodName() + " Thread finish", Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
        }

        // In how many seconds download / formatter ends
        private void ETATimeEvent(object source, ElapsedEventArgs e)
        {
            // One increment per timer tick; the progress handlers reset it to 0 whenever they
            // compute an estimate, so it counts seconds since the last estimate.
            m_SecondsPassed++;
        }

        // Monitor USB drive and perform Analyze and show eligible drives
        #region Event watcher for USB drives
        // Start a USB events monitoring
        private void StartUSBEventsMonitoring()
        {
            // A fresh watcher is created on each call.
            m_USBwatcher = new ManagementEventWatcher();
            // EventType 2 and 3 of Win32_VolumeChangeEvent are device arrival and removal, so
            // adding or removing any volume raises watcher_EventArrived.
            WqlEventQuery query = new WqlEventQuery("SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = 2 OR EventType = 3");
            m_USBwatcher.EventArrived += new EventArrivedEventHandler(watcher_EventArrived);
            m_USBwatcher.Query = query;
            m_USBwatcher.Start();
        }

        // Stop USB event monitoring
        private void StopUSBEventsMonitoring()
        {
            if (m_USBwatcher != null)
            {
                // The reference is dropped after Stop, so the next start creates a new watcher.
                m_USBwatcher.Stop();
                m_USBwatcher = null;
            }
        }

        // Event watcher that gets called when USB is inserted or removed
        private void watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Drive changes are ignored while downloading, formatting or installing so running
            // work is not reset; in the Initial, Cancelled or Completed step they reset the wizard
            // and re-run analysis.
            if (m_WizardState == WizardStates.Downloading || m_WizardState == WizardStates.Formatting || m_WizardState == WizardStates.Installing)
            {
                return;
            }
            SetInitialState();
            StartToolAnalyzeThread();
        }

        #endregion

        #region State settings
        private void SetInitialState()
        {
            // Besides the flags, the tick counter, both progress values and the selection index
            // are reset so a new run starts from zero.
            m_WizardState = WizardStates.Initial;
            m_SecondsPassed = 0;
            FormattingProgress = 0;
            InstallingProgress = 0;
            EligibleDriveListIdx = 0;

            InitialState = true;
            FormattingState = false;
            InstallingState = false;
            CanceledState = false;
            CompletedState = false;
            ImageDownloadingState = false;
        }

        private void SetFormattingState()
        {
            // Progress values are left as they are; only SetInitialState resets them.
            m_WizardState = WizardStates.Formatting;
            InitialState = false;
            FormattingState = true;            
            InstallingState = false;
            CanceledState = false;
            CompletedState = false;
            ImageDownloadingState = false;
        }

        private void SetInstallingState()
        {
            m_WizardState = WizardStates.Installing;
            InitialState = false;
            FormattingState = false;
            InstallingState = true;
            CanceledState = false;
            CompletedState = false;
            ImageDownloadingState = false;
        }

        private void SetCancelledState()
        {
            m_WizardState = WizardStates.Cancelled;
            InitialState = false;
            FormattingState = false;
            InstallingState = false;
            CanceledState = true;
            CompletedState = false;
            ImageDownloadingState = false;
        }

        private void SetCompletedState()
        {
            m_WizardState = WizardStates.Completted;
            InitialState = false;
            FormattingState = false;
            InstallingState = false;
            CanceledState = false;
            CompletedState = true;
            ImageDownloadingState = false;
        }

        private void SetImageDownloadingState()
        {
            // Step flag pair for the image download.
            m_WizardState = WizardStates.Downloading;
            InitialState = false;
            FormattingState = false;
            InstallingState = false;
            CanceledState = false;
            CompletedState = false; ;
            ImageDownloadingState = true;
        }
        #endregion

        #endregion

        #region Private Members

        // Dependency injection for event aggregator
        private IEventAggregator m_EventAggregator = null;
        /// <summary>
        /// Drive name read by PerformToolRepair on the repair thread.
        /// </summary>
        private string m_SelectedUSBDrive = string.Empty;
        /// <summary>
        /// Shared cancel flag, cleared on each load and after a failed or cancelled download.
        /// </summary>
        private Boolean m_Cancelled = false;
        /// <summary>
        /// Holds the same step as whichever step flag is true.
        /// </summary>
        private WizardStates m_WizardState = WizardStates.Initial; 
        /// <summary>
        /// One-second ETA timer shared by tool actions and the download; whichever completion
        /// handler runs stops it and clears the field.
        /// </summary>
        private System.Timers.Timer myTimer = null;
        /// <summary>
        /// Ticks since the last time-remaining estimate.
        /// </summary>
        private int m_SecondsPassed = 0;
        /// <summary>
        /// Tick count of the last completed interval, used as the seconds per percentage point.
        /// </summary>
        private Double m_SecPerCycle = 0;
        /// <summary>
        /// From the last analysis; false means FormatButtonCommandClicked shows the download
        /// confirmation first.
        /// </summary>
        private Boolean m_LinuxBootImageAvailable = false;
        private WebClient m_download_client = null;
        /// <summary>
        /// Null while USB monitoring is stopped.
        /// </summary>
        private ManagementEventWatcher m_USBwatcher = null;

        #endregion
    }
}
