/*
 * Runs an antivirus scan for a wizard page on a background thread and exposes its progress,
 * detections and state flags for binding. A SSWizardScanSelectedEvent with a path starts the flow:
 * OnViewLoadedEvent resets counters and the detection list, then StartAVScan drives an AVScanner
 * over either that path or the saved drive list. The scanner reports progress through the
 * ScannerStatus callback and detections through AVDetectionEventHandler, which adds each one to
 * SSModels on the UI dispatcher. Cancel, Start Over, Exit and View Quarantine all go through
 * CancelButtonCommandClicked, which bumps a generation counter under m_Lock so a running scan
 * thread knows to stop and skip its completion steps.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Controller.SQLite;
using System.Threading;

namespace SM.SystemShield.ViewModels
{
    /// <summary>
    /// MEF exports a single shared instance, so every importer sees the same scan state and the
    /// same subscription.
    /// </summary>
    [Export(typeof(SSWizardScanViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SSWizardScanViewModel : NotificationObject
    {

        IEventAggregator m_EventAggregator;
        private AntiMalwareProViewModel m_AntiMalwareVM;
        AVScanner scanner = null;
        /// <summary>
        /// Remembered by StartAVScan so Resume and Start Over can rerun the last scan; an empty
        /// string means the saved drive list, and null (before any scan) makes a resume do nothing.
        /// </summary>
        private string m_ScanPath = null;
        private bool m_IsInitialized = false;

        private int filesScannedInt;
        private int detectedInfectionsInt;
        private int neutralizedInfectionsInt;
        private string nowScanningTxt;
        private bool isInProgress;
        private bool isScanComplete;
        private bool isScanCancelled;
        private ObservableCollection<SSModel> ssModels;
        /// <summary>
        /// Guards m_ScanGeneration and the disposal of the scanner, so a cancel and a finishing
        /// scan thread do not both dispose it.
        /// </summary>
        private Object m_Lock = new object();
        /// <summary>
        /// Starts true so Start Over is usable before any scan; a running scan sets it false until
        /// it completes or is cancelled.
        /// </summary>
        private bool isStartOverEnabled = true;
        // Incremented on every cancel; a scan thread stops when the value differs from the one
        // it started with.
        private int m_ScanGeneration = 0;

        #region Constructor
        [ImportingConstructor]
        public SSWizardScanViewModel(IEventAggregator eventAggregator, AntiMalwareProViewModel antiMalwareVM)
        {
            try
            {
                this.m_EventAggregator = eventAggregator;
                this.m_AntiMalwareVM = antiMalwareVM;

                // The event payload is the scan path, so publishing this event is what starts a
                // scan.
                this.m_EventAggregator.GetEvent<SSWizardScanSelectedEvent>().Subscribe(OnViewLoadedEvent);

                // Initialize Command
                ExitButtonCommand = new DelegateCommand(ExitButtonCommandClicked);

                if (EntitlementController.IsSystemShield)
                {
                    // Without the entitlement, Initialize is deferred until OnViewLoadedEvent runs
                    // it, and until then the other command properties stay null.
                    Initialize();
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// Sets up the command objects and an empty detection list; m_IsInitialized makes
        /// OnViewLoadedEvent call it at most once more.
        /// </summary>
        private void Initialize()
        {
            m_IsInitialized = true;
            // Initialize Command
            ViewQuarantineButtonCommand = new DelegateCommand(ViewQuarantineButtonCommandClicked);
            CancelButtonCommand = new DelegateCommand(CancelButtonCommandClicked);
            StartOverButtonCommand = new DelegateCommand(StartOverButtonCommandClicked);
            ResumeScanButtonCommand = new DelegateCommand(ResumeScanButtonCommandClicked);

            if (EntitlementController.IsSystemShield)
            {
                this.ssModels = new ObservableCollection<SSModel>();
            }

        }
        #endregion Constructor

        #region Commands
        public ICommand ViewQuarantineButtonCommand { get; set; }
        public ICommand CancelButtonCommand { get; set; }
        public ICommand StartOverButtonCommand { get; set; }
        public ICommand ExitButtonCommand { get; set; }
        public ICommand ResumeScanButtonCommand { get; set; }

        // ViewQuarantineButton Click
        private void ViewQuarantineButtonCommandClicked()
        {
            // Stops any running scan first so it does not keep working behind the quarantine view.
            this.CancelButtonCommandClicked();
            AppContext.DisplayFullView("SSQuarantineControl");
            this.m_EventAggregator.GetEvent<SSQuarantineSelectedEvent>().Publish(0);
        }

        /// <summary>
        /// Sets the flags before stopping the scanner so the view shows the cancelled state at
        /// once; the scan thread also reads IsScanCancelled to break out of its drive loop.
        /// </summary>
        private void CancelButtonCommandClicked()
        {
            IsInProgress = false;
            IsScanComplete = false;
            IsScanCancelled = true;
            IsStartOverEnabled = true;

            try
            {
                lock (m_Lock)
                {
                    // Bumping the generation under the lock marks every scan thread started
                    // earlier as stale. Example: a thread captured 3, this makes it 4, so its
                    // checks against m_ScanGeneration fail and it skips the completion block.
                    m_ScanGeneration++;
                    if (scanner != null)
                    {
                        scanner.StopScan();
                        scanner.Dispose();
                        scanner = null;
                    }
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// The cancel clears IsInProgress, which is what lets OnViewLoadedEvent pass its
        /// in-progress guard and start the new scan.
        /// </summary>
        private void StartOverButtonCommandClicked()
        {
            this.CancelButtonCommandClicked();
            this.ResumeScanButtonCommandClicked();
        }

        private void ExitButtonCommandClicked()
        {
            this.CancelButtonCommandClicked();
            // Cleared after the cancel so the page does not read as cancelled when it is shown
            // again.
            this.IsScanCancelled = false;
            AppContext.ShowMainControl();
        }

        private void ResumeScanButtonCommandClicked()
        {
            IsScanComplete = false;
            IsScanCancelled = false;
            // Reuses the last path; with m_ScanPath still null, OnViewLoadedEvent returns without
            // scanning.
            OnViewLoadedEvent(m_ScanPath);
        }

        /// <summary>
        /// Ignores the request while IsInProgress is set or without the entitlement. A null path
        /// only ensures initialization; any other value, including empty, resets the counters,
        /// replaces the detection list and starts a background scan thread.
        /// </summary>
        private void OnViewLoadedEvent(string scanPath)
        {
            if (IsInProgress)
                return;

            if (!EntitlementController.IsSystemShield)
                return;

            if (!m_IsInitialized)
                Initialize();

            if (scanPath == null)
                return;

            FilesScannedInt = 0;
            DetectedInfectionsInt = 0;
            NeutralizedInfectionsInt = 0;

            try
            {
                // A fresh collection is assigned rather than cleared so the bound view receives
                // one property change for the new list.
                SSModels = new ObservableCollection<SSModel>();

                Thread t = new Thread(() => StartAVScan(scanPath));
                // Background so a running scan does not keep the process alive on exit.
                t.IsBackground = true;
                t.Start();
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }

        }

        #endregion Commands

        #region AV Scan
        /// <summary>
        /// Runs on the worker thread started by OnViewLoadedEvent and captures the generation
        /// first, so any cancel after this point is detected by comparing against it.
        /// </summary>
        private void StartAVScan(String scanPath)
        {
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);
            int myGeneration;
            lock (m_Lock)
            {
                myGeneration = m_ScanGeneration;
            }
            {
                IsInProgress = true;
                IsScanComplete = false;
                IsScanCancelled = false;
                IsStartOverEnabled = false;
                bool isFullScan = false;

                try
                {
                    // Raised with true before scanning and with false once scanning returns,
                    // around the whole scan.
                    GlobalSDKEvents.FirePendingActionEvent(ToolEnum.NotATool, ActionEnum.Analyze, true);
                    scanner = new AVScanner();
                    // ScannerStatus is passed as the progress callback, so the counters and
                    // current-file text update while the scan runs.
                    scanner.Init(ScannerStatus);

                    scanner.AVDetectionEvent += AVDetectionEventHandler;

                    m_ScanPath = scanPath;
                    if (!String.IsNullOrEmpty(scanPath))
                    {
                        scanner.ScanDirectory(m_ScanPath);
                    }
                    else
                    {
                        // An empty path scans the drive list saved in user settings, stored as one
                        // string separated by semicolons.
                        String drivesToScan = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSSelectedDrivesList);
                        if (!String.IsNullOrEmpty(drivesToScan))
                        {
                            // Example: "C:\;D:\;" splits into "C:\", "D:\" and an empty entry,
                            // which the length check below skips.
                            String[] drives = drivesToScan.Split(new char[] { ';' });
                            foreach (String driveToScan in drives)
                            {
                                // Checked between drives only; VolatileRead gets the latest
                                // generation without taking the lock.
                                if (IsScanCancelled || myGeneration != Thread.VolatileRead(ref m_ScanGeneration))
                                    break;
                                if (driveToScan.Length > 0)
                                {
                                    scanner.ScanDirectory(driveToScan);
                                }
                            }
                            // Only a drive-list scan that was not cancelled counts as a full scan;
                            // a single-path scan never does.
                            if (!IsScanCancelled && myGeneration == Thread.VolatileRead(ref m_ScanGeneration))
                                isFullScan = true;
                        }
                    }

                    GlobalSDKEvents.FirePendingActionEvent(ToolEnum.NotATool, ActionEnum.Analyze, false);

                    if (!IsScanCancelled && myGeneration == Thread.VolatileRead(ref m_ScanGeneration))
                    {
                        lock (m_Lock)
                        {
                            // Checked again under the lock because a cancel may have happened
                            // after the check above; in that case the cancel owns the scanner and
                            // the state flags, so this thread leaves them alone.
                            if (myGeneration != m_ScanGeneration)
                                return;
                            if (scanner != null)
                            {
                                scanner.Dispose();
                                scanner = null;
                            }
                        }

                        IsInProgress = false;
                        IsScanComplete = true;
                        IsStartOverEnabled = true;
                        if (isFullScan)   // record fullscan last time stamp
                        {
                            // The completion time is saved as DateTime ticks in string form.
                            String scanDate = Utils.DateTimeNow.Ticks.ToString();
                            UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSFullScanDateTime, scanDate, true);
                            if (m_AntiMalwareVM != null)
                            {
                                m_AntiMalwareVM.UpdateLastScanDate();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
                }
            }
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
        }

        /// <summary>
        /// Detection events arrive on the scanning thread, so the add is marshalled to the UI
        /// dispatcher because SSModels is bound to the view; null models are dropped.
        /// </summary>
        private void AVDetectionEventHandler(SSModel ssModel)
        {
            if (ssModel != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // SSModels is read when the dispatcher runs this action, not when the event
                    // fired.
                    SSModels.Add(ssModel);
                }));
            }
        }

        /// <summary>
        /// Copies the scanner's running totals and current item name into the bound properties; the
        /// return value is always 0.
        /// </summary>
        private int ScannerStatus(String name, int scanned, 
            int detected, int nutralized)
        {
            NowScanningTxt = name;
            FilesScannedInt = scanned;
            DetectedInfectionsInt = detected;
            NeutralizedInfectionsInt = nutralized;
            return 0;
        }
        #endregion AV Scan

        #region Properties
        /// <summary>
        /// The counter and text properties raise PropertyChanged only when the value actually
        /// changes, which limits notifications from the frequent scanner callbacks.
        /// </summary>
        public int FilesScannedInt
        {
            get { return filesScannedInt; }
            set
            {
                if (filesScannedInt != value)
                {
                    filesScannedInt = value;
                    this.RaisePropertyChanged(() => this.FilesScannedInt);
                }
            }
        }

        public int DetectedInfectionsInt
        {
            get { return detectedInfectionsInt; }
            set
            {
                if (detectedInfectionsInt != value)
                {
                    detectedInfectionsInt = value;
                    this.RaisePropertyChanged(() => this.DetectedInfectionsInt);
                }
            }
        }

        public int NeutralizedInfectionsInt
        {
            get { return neutralizedInfectionsInt; }
            set
            {
                if (neutralizedInfectionsInt != value)
                {
                    neutralizedInfectionsInt = value;
                    this.RaisePropertyChanged(() => this.NeutralizedInfectionsInt);
                }
            }
        }

        public string NowScanningTxt
        {
            get { return nowScanningTxt; }
            set
            {
                if (nowScanningTxt != value)
                {
                    nowScanningTxt = value;
                    this.RaisePropertyChanged(() => this.NowScanningTxt);
                }
            }
        }

        /// <summary>
        /// The state flags raise PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public bool IsInProgress
        {
            get { return isInProgress; }
            set
            {
                isInProgress = value;
                this.RaisePropertyChanged(() => this.IsInProgress);
            }
        }

        public bool IsScanComplete
        {
            get { return isScanComplete; }
            set
            {
                isScanComplete = value;
                this.RaisePropertyChanged(() => this.IsScanComplete);
            }
        }

        public bool IsScanCancelled
        {
            get { return isScanCancelled; }
            set
            {
                isScanCancelled = value;
                this.RaisePropertyChanged(() => this.IsScanCancelled);
            }
        }
        public bool IsStartOverEnabled
        {
            get { return isStartOverEnabled; }
            set
            {
                isStartOverEnabled = value;
                this.RaisePropertyChanged(() => this.IsStartOverEnabled);
            }
        }

        public ObservableCollection<SSModel> SSModels
        {
            get { return ssModels; }
            set
            {
                ssModels = value;
                this.RaisePropertyChanged(() => this.SSModels);
            }
        }
        #endregion Properties

    }

    /// <summary>
    /// One detection row in SSModels, filled by the scanner and shown by the view; each setter
    /// raises PropertyChanged unconditionally.
    /// </summary>
    public class SSModel : NotificationObject
    {

        private string fileName;
        public string FileName
        {
            get { return fileName; }
            set
            {
                fileName = value;
                this.RaisePropertyChanged(() => this.FileName);
            }
        }

        private string archiveName;
        public string ArchiveName
        {
            get { return archiveName; }
            set
            {
                archiveName = value;
                this.RaisePropertyChanged(() => this.ArchiveName);
            }
        }

        private string detectName;
        public string DetectName
        {
            get { return detectName; }
            set
            {
                detectName = value;
                this.RaisePropertyChanged(() => this.DetectName);
            }
        }

        private string detectionType;
        public string DetectionType
        {
            get { return detectionType; }
            set
            {
                detectionType = value;
                this.RaisePropertyChanged(() => this.DetectionType);
            }
        }

        private string scanResult;
        public string ScanResult
        {
            get { return scanResult; }
            set
            {
                scanResult = value;
                this.RaisePropertyChanged(() => this.ScanResult);
            }
        }

        private string detectionComponentType;
        public string DetectionComponentType
        {
            get { return detectionComponentType; }
            set
            {
                detectionComponentType = value;
                this.RaisePropertyChanged(() => this.DetectionComponentType);
            }
        }

        private string actionTaken;
        public string ActionTaken
        {
            get { return actionTaken; }
            set
            {
                actionTaken = value;
                this.RaisePropertyChanged(() => this.ActionTaken);
            }
        }
    }
}
