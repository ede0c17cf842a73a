using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Security.Permissions;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.LocalLog;
using talnenia.Resources;
using talnenia.Resources.Resources;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;
using SM.CleanerToolsWrapper;
using talnenia.Infrastructure;
using talnenia.Controller.SQLite;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Security;
using System.Runtime.ExceptionServices;
using System.Text;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;



namespace SM.LiveBoost
{
    /// <summary>
    /// Exported as a shared MEF part, so every importer gets this one instance; its event
    /// subscriptions, timer and cached lists therefore live for as long as the container does.
    /// </summary>
    [Export(typeof(RealTimeStatusViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RealTimeStatusViewModel : NotificationObject
    {
        #region Commands

        /// <summary>
        /// Runs OptiCoreClick, which sends the value IsOptiCore already holds to the governor; the
        /// toggle state has to be in IsOptiCore before the command runs, because the click handler
        /// does not flip it.
        /// </summary>
        public ICommand OptiCoreCommand { get; set; }

        /// <summary>
        /// Runs PowerSenseClick, which pushes the current IsPowerSense value to the governor and,
        /// when it is off, disengages the active profile and clears the selection.
        /// </summary>
        public ICommand PowerSenseCommand { get; set; }

        public ICommand ConfigPowerSenseCommand { get; set; }

        public ICommand ConfigOptiCoreCommand { get; set; }

        /// <summary>
        /// Bound to ConfigRamJetClick, which sends the current IsRamJet value to the governor's
        /// memory component and then refreshes RuntimeStatus.
        /// </summary>
        public ICommand RamJetCommand { get; set; }

        /// <summary>
        /// Bound to ConfigAcceleWriteClick: while isAcceleWriteDriverInstalled is false it only
        /// raises the install prompt, otherwise it applies IsAcceleWrite through the tool model.
        /// </summary>
        public ICommand AcceleWriteCommand { get; set; }

        /// <summary>
        /// Bound to AcceleWriteInstallClick, which hides the prompt, runs the two install processes
        /// and then applies the current IsAcceleWrite value.
        /// </summary>
        public ICommand AcceleWriteInstallCommand { get; set; }

        /// <summary>
        /// Toggles the auto-switch section; IsAutoSwitchVisible and AutoSwitchVisibility are kept
        /// in step by the handler.
        /// </summary>
        public ICommand AutoSwitchDisplayCommand { get; set; }

        /// <summary>
        /// Flips IsDetailVisible and rebuilds ManagePowerSenseModeList so every profile row shows
        /// or hides its process details.
        /// </summary>
        public ICommand DetailDisplayCommand { get; set; }

        /// <summary>
        /// Publishes MenuSelectedEvent with the PowerSenseConfig tool id; this instance also
        /// receives that event and OnLBExitEvent stops the refresh timer.
        /// </summary>
        public ICommand DisplayManagePowerScenseCommand { get; set; }

        /// <summary>
        /// Publishes MenuSelectedEvent with the LiveBoost id, which OnLBExitEvent deliberately lets
        /// through without stopping the timer.
        /// </summary>
        public ICommand DisplayRealTimeStatusCommand { get; set; }

        #endregion

        #region Member Variables

        /// <summary>
        /// Profile display name mapped to its process list, where item 0 is a comma-joined summary
        /// cut to 90 characters and the rest are single process names. PreparePowerSenseList
        /// replaces it as a whole on the dispatcher, and OnViewLoadedEvent runs Initialize again
        /// while its count is zero.
        /// </summary>
        private Dictionary<string, List<string>> PowerProfileDictionary = new Dictionary<string, List<string>>();
        private Dictionary<int, string> SpeedPercentagePoints = new Dictionary<int, string>();

        /// <summary>
        /// Captured once at construction; it sets the tile column count, the tile width and the
        /// length of the per-CPU loop in RetrieveProcessorInfo.
        /// </summary>
        private int ProcessorCount = Environment.ProcessorCount;
        /// <summary>
        /// Created on the first LiveBoost or PerformanceManager page load and reused afterwards;
        /// later loads only call Start, and other menu selections only Stop it.
        /// </summary>
        private System.Timers.Timer LBTimer;
        private IEventAggregator m_EventAggregator;
        /// <summary>
        /// Looked up from SDKModel.Tools when the instance is built, so the tool registry must
        /// already hold the AcceleWrite entry; ReadAcceleWriteInfo reads through it on every tick.
        /// </summary>
        private AcceleWriteToolModel m_AcceleWriteToolModel = (AcceleWriteToolModel)SDKModel.Tools[ToolEnum.AcceleWrite];
        

        /// <summary>
        /// Starts false, so an AcceleWrite click shows the install prompt until a tick reads a
        /// non-null IsDriverInstalled from the tool result.
        /// </summary>
        public bool isAcceleWriteDriverInstalled = false;
        /// <summary>
        /// Set after the first StartGovernor from a page load; it only prevents further restarts
        /// for LiveBoost loads, while other tool ids restart the governor each time.
        /// </summary>
        bool m_GovernorStarted = false;
        /// <summary>
        /// Set by ApplyEntitlement once the entitlement check passes, after which page loads skip
        /// the check.
        /// </summary>
        private bool m_IsLBInitialized = false;
        /// <summary>
        /// Busy flag checked before LockObject is taken: a tick or click that finds it set returns
        /// at once instead of waiting behind the running work. It is cleared after the lock is
        /// released.
        /// </summary>
        private bool m_IsLBWorking = false;
        /// <summary>
        /// While false, PeakPerformance changes are sent to the governor but not written to the
        /// user settings table; StartGovernor clears it during its reads and sets it at the end.
        /// </summary>
        bool m_IsFromUI = false;
        /// <summary>
        /// Singleton that receives copies of the booster flags, lag count and fragment counts
        /// whenever those setters change them.
        /// </summary>
        AppMessanger m_AppMessanger = AppMessanger.Instance;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        [ImportingConstructor]
        public RealTimeStatusViewModel(IEventAggregator eventAggregator)
        {
            // Stored before InitLiveBoost because the subscriptions and the navigation commands
            // publish through it.
            m_EventAggregator = eventAggregator;
            // Any exception thrown during setup is logged inside InitLiveBoost, so construction
            // itself does not fail because of it.
            InitLiveBoost();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes LiveBoost user interface
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void InitLiveBoost()
        {
            try
            {
                // LBRealTimeSelectedEvent carries the tool id that opened the page;
                // OnViewLoadedEvent uses it to pick the tab and to decide on a governor restart
                // and the timer.
                m_EventAggregator.GetEvent<LBRealTimeSelectedEvent>().Subscribe(OnViewLoadedEvent);
                // Every menu selection, including this page's own navigation commands, reaches
                // OnLBExitEvent, which stops the timer unless the id is LiveBoost.
                m_EventAggregator.GetEvent<MenuSelectedEvent>().Subscribe(OnLBExitEvent);
                // App close stops and disposes the timer so no tick fires during shutdown.
                m_EventAggregator.GetEvent<AppCloseEvent>().Subscribe(OnAppCloseEvent);
                
                // The auto-switch section starts hidden; both the flag and the Visibility value
                // are set so AutoSwitchDisplayClick's toggle begins from a consistent pair.
                this.IsAutoSwitchVisible = false;
                this.AutoSwitchVisibility = System.Windows.Visibility.Collapsed;

                // Each toggle command runs a handler that reads the bound flag rather than
                // inverting it, so the view must update the flag before the command executes.
                OptiCoreCommand = new DelegateCommand(OptiCoreClick);
                PowerSenseCommand = new DelegateCommand(PowerSenseClick);
                RamJetCommand = new DelegateCommand(ConfigRamJetClick);
                AcceleWriteCommand = new DelegateCommand(ConfigAcceleWriteClick);
                AcceleWriteInstallCommand = new DelegateCommand(AcceleWriteInstallClick);
                this.AutoSwitchDisplayCommand = new DelegateCommand(AutoSwitchDisplayClick);

                this.IsDetailVisible = false;
                this.DetailDisplayCommand = new DelegateCommand(DetailDisplayClick);

                DisplayManagePowerScenseCommand = new DelegateCommand(DisplayManagePowerSenseClick);
                DisplayRealTimeStatusCommand = new DelegateCommand(DisplayRealTimeStatusClick);

                // One row of tiles with one column per processor; CreateBitmapSquares later builds
                // Rows × Columns shapes from these, for example 1 × 8 = 8 tiles on an
                // eight-processor machine.
                _rows = 1;
                _columns = ProcessorCount;
                // Created here, empty, so the getter and the tile count guard in
                // RetrieveProcessorInfo work before Initialize fills it.
                _cpuShape = new ObservableCollection<Shape>();
                
                // Reads the governor's component flags when entitled; the returned bool is ignored
                // here because OnViewLoadedEvent repeats the check until m_IsLBInitialized is set.
                ApplyEntitlement();

            }
            catch (Exception e)
            {
                // Any failure here is only logged, so commands or subscriptions set after the
                // failing step can stay unset.
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        #endregion

        #region Timer and Thread Methods

        /// <summary>
        /// Start Governor and System Information Threads
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void StartGovernor()
        {
            try
            {
                // Cleared first so that the PeakPerformance assignments in this method update the
                // governor without writing the user settings table.
                m_IsFromUI = false;
                // The wrapper class is chosen by process bitness; both branches make the same
                // sequence of calls.
                if(Environment.Is64BitProcess)
                {
                    // The governor is stopped and its process killed before reinstalling, so the
                    // running check below sees the state after the stop.
                    LBGovernorWrapper.StopGovernor();
                    Utils.KillProcess(CommonConstants.Governor64ProcessName);

                    // The governor is started only when the install call reports success and it is
                    // not already running; otherwise PeakPerformance is still read from whatever
                    // governor state exists.
                    if (LBGovernorWrapper.InstallGovernor(TalneniaFolderPaths.AppLocation, false) && !LBGovernorWrapper.IsGovernorRunning())
                    {
                        // Clearing this lets the next PowerSenseListSelectedValue change be
                        // applied to the governor instead of being absorbed as the one silent
                        // first assignment.
                        m_AppFirstTimePowerSetting = false;
                        if (LBGovernorWrapper.StartGovernor())
                        {
                            Controller.Log("LiveBoost Started, all booster enabled.", Category.Info, Priority.None);
                        }
                    }
                    // Because m_IsFromUI is false, a change here calls SetPeakPerformance but is
                    // not saved; the saved value read below may override it.
                    PeakPerformance = LBGovernorWrapper.IsEnergyBoosterEnabled();

                }
                else
                {
                    // Same stop, kill, install and start order as the 64-bit branch, using the
                    // 32-bit process name and wrapper.
                    LBGovernorWrapper32.StopGovernor();
                    Utils.KillProcess(CommonConstants.Governor32ProcessName);

                    if (LBGovernorWrapper32.InstallGovernor(TalneniaFolderPaths.AppLocation, false) && !LBGovernorWrapper32.IsGovernorRunning())
                    {
                        m_AppFirstTimePowerSetting = false;
                        if (LBGovernorWrapper32.StartGovernor())
                        {
                            Controller.Log("LiveBoost Started, all booster enabled.", Category.Info, Priority.None);
                        }
                    }
                    PeakPerformance = LBGovernorWrapper32.IsEnergyBoosterEnabled();
                }
                
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }

            // Get saved value peak performance
            try
            {
                // A saved setting takes precedence over the state just read from the governor.
                string peakPerformanceDB = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.PeakPerformance);

                if (!String.IsNullOrEmpty(peakPerformanceDB))
                {
                    // Boolean.Parse accepts "True" or "False" in any case, with surrounding
                    // whitespace; other text throws, the catch logs it, and m_IsFromUI is not set
                    // to true.
                    this.PeakPerformance = Boolean.Parse(peakPerformanceDB);
                }
                else
                {
                    // With nothing saved yet, the governor's current state becomes the stored
                    // default, written with bool.ToString as "True" or "False".
                    UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable,
                        ControllerConstants.PeakPerformance, PeakPerformance.ToString());
                }
                // Set only after the saved value is applied, so later user changes to
                // PeakPerformance are persisted.
                m_IsFromUI = true;
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }


        /// <summary>
        /// Initialize User Interface
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        void OnViewLoadedEvent(int toolId)
        {
            // While the entitlement has not passed, every load rechecks it and the page does
            // nothing further if it still fails; the timer and governor are then left untouched.
            if (!m_IsLBInitialized)
            {
                if (!ApplyEntitlement())
                {
                    return;
                }
            }
            // A PerformanceManager load opens tab index 3; any other tool id, including LiveBoost,
            // opens tab 0.
            if (toolId == (int)ToolEnum.PerformanceManager)
            {
                TabSelectedIndex = 3;
            }
            else
            {
                TabSelectedIndex = 0;
            }
            // A LiveBoost load restarts the governor only the first time; any other id restarts it
            // on every load. For example LiveBoost, LiveBoost, PerformanceManager starts it on the
            // first and third loads.
            if (toolId != (int)ToolEnum.LiveBoost || !m_GovernorStarted)
            {
                StartGovernor();
                m_GovernorStarted = true;
                // PowerProfileDictionary is assigned through BeginInvoke, so it stays empty until
                // the dispatcher runs that assignment; a profile JSON with no entries leaves it
                // empty and Initialize runs again on the next qualifying load.
                if (PowerProfileDictionary.Count <= 0)
                {
                    Initialize();
                }
            }

            // The dashboard's cards open the page as PerformanceManager; it refreshes the same way.
            if (toolId == (int)ToolEnum.LiveBoost || toolId == (int)ToolEnum.PerformanceManager)
            {
                try
                {
                    // A timer that already exists is restarted, keeping its handler and interval;
                    // the handler is attached only once.
                    if (LBTimer != null)
                    {
                        LBTimer.Start();
                    }
                    else
                    {
                        // Created lazily so the timer exists only after a page load that shows
                        // live data.
                        LBTimer = new System.Timers.Timer();
                        LBTimer.Interval = 4000;                    // milliseconds
                        LBTimer.Elapsed += LBUIUpdateElapsed;
                        // AutoReset makes it fire every 4000 ms until stopped; System.Timers.Timer
                        // raises Elapsed on a thread-pool thread, not the UI thread.
                        LBTimer.AutoReset = true;
                        // Enabling the timer starts it; the first Elapsed comes one interval
                        // later.
                        LBTimer.Enabled = true;
                    }
                }
                catch (Exception e)
                {
                    Controller.Log(Utils.GetCurrentMethodName(), e);
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Initializing the MVVM selections and user settings
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void Initialize()
        {
            try
            {
                // Shares the busy flag with the timer and the toggles; if a tick is running,
                // Initialize returns and the next qualifying load tries again.
                if (m_IsLBWorking)
                {
                    return;
                }
                m_IsLBWorking = true;
                // Width, list, name, drives and the first counter read all run inside the lock so
                // a toggle click cannot change governor state halfway through.
                lock(LockObject)
                {
                    // Width depends only on ProcessorCount and has no ordering need with the steps
                    // below.
                    CalculateCPUWidth();

                    // Must run before the selection code below, which reads PowerSenseList[0] as
                    // the "none" choice.
                    PreparePowerSenseList();

                    GetProcessorName();

                    // Tiles are added on the dispatcher because CPUShapes is an
                    // ObservableCollection the view is bound to; this runs later, so the read just
                    // below can find fewer tiles than processors and skips them.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CreateBitmapSquares();
                    }));

                    GetDriveInfo();

                    // Retrieve processor and disk usage values
                    RetrieveProcessorInfo();
                }
                // Cleared only on the normal path; the same pattern is used by every busy-flag
                // user in this class.
                m_IsLBWorking = false;

                // The core count is the captured ProcessorCount; the template receives it twice,
                // as both available and total count.
                NumberOfCores = ProcessorCount;
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    // Formatted on the dispatcher at Background priority, so the text appears
                    // after pending UI work.
                    NumberOfCoresTxt = String.Format(Resources.CoreUsage_Template_cores_available, NumberOfCores, NumberOfCores);
                }));

                // Update Energy Saver Idle Timeout
                SetEnergySaverIdelTimeOut(0);

                // Update Power Sense Selection
                string powerSenseMode = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.PowerSense);

                // An empty stored setting or one equal to the "none" entry selects auto switch;
                // any other stored text is taken as a profile name.
                if (String.IsNullOrEmpty(powerSenseMode) || powerSenseMode.Equals(PowerSenseList[0]))
                {
                    // The setter pushes the auto-switch state to the governor's energy saver only
                    // when the value changes.
                    this.IsAutoSwitchPowerSense = true;
                    // Whether this assignment reaches SetPowerSense depends on
                    // m_AppFirstTimePowerSetting: while still true from construction the setter
                    // only stores the value and clears the flag.
                    PowerSenseListSelectedValue = PowerSenseList[0];
                }
                else
                {
                    this.IsAutoSwitchPowerSense = false;
                    PowerSenseListSelectedValue = powerSenseMode;
                }
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        #endregion

        #region Timer Methods

        /// <summary>
        /// Update LiveBoost User Interface
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void LBUIUpdateElapsed(Object sender, ElapsedEventArgs e)
        {
            try
            {
                // Runs on a thread-pool thread; a tick arriving while a click or Initialize holds
                // the flag is dropped rather than blocked.
                if (m_IsLBWorking)
                {
                    return;
                }
                m_IsLBWorking = true;
                // The lock keeps the counter read from overlapping the toggle handlers, which take
                // the same object.
                lock (LockObject)
                {
                    // Retrieve processor and disk usage values
                    RetrieveProcessorInfo();
                }
                m_IsLBWorking = false;
            }
            catch (Exception ex)
            {
                Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        #endregion

        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        void OnLBExitEvent(int toolId)
        {
            // MenuSelectedEvent(LiveBoost) asks for this page itself, so it keeps the timer.
            if (LBTimer != null && toolId != (int)ToolEnum.LiveBoost)
            {
                // Only stopped, not disposed, so a later page load can Start the same timer again.
                LBTimer.Stop();
            }
        }
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        void OnAppCloseEvent(string appClose)
        {
            if (LBTimer != null)
            {
                LBTimer.Stop();
                // Stopped before disposal so the handler is not raised again after shutdown
                // begins.
                LBTimer.Dispose();
            }
        }
        #endregion

        #region Table Values

        private Visibility _autoSwitchVisibility;

        /// <summary>
        /// Kept in step with IsAutoSwitchVisible by AutoSwitchDisplayClick, so the view can bind
        /// either the bool or the Visibility.
        /// </summary>
        public Visibility AutoSwitchVisibility
        {
            get
            {
                return _autoSwitchVisibility;
            }
            set
            {
                if (_autoSwitchVisibility != value)
                {
                    _autoSwitchVisibility = value;
                    RaisePropertyChanged(() => this.AutoSwitchVisibility);
                }
            }
        }

        #region CPU Values
        /// <summary>
        /// Holds one Shape per tile; the instance is created once and only cleared and refilled, so
        /// view bindings keep the same collection.
        /// </summary>
        private ObservableCollection<Shape> _cpuShape;
        private int _numberOfCores;
        private string numberOfCoresTxt;
        private string lagsPreventedTxt;
        private int tabSelectedIndex;
        private int _lagsPrevented;
        private int _rows;
        private int _columns;
        private int _cpuWidth;
        private double _frequencyPercentage;
        private double _maxFrequency;
        private double _currentFrequency;
        private string frequencyTxt;
        private int _currentSpeedGraphPoints;
        private int _memoryGraphPoints;
        private int _responsiveness;
        private string _runtimeStatus;
        private string _powerSenseMode;
        private string _processorName;

        /// <summary>
        /// Read-only property: the collection is changed in place, and RetrieveProcessorInfo writes
        /// Percent on existing entries.
        /// </summary>
        public ObservableCollection<Shape> CPUShapes
        {
            get { return _cpuShape; }
        }

        /// <summary>
        /// Update number of cpu cores
        /// </summary>
        public int NumberOfCores
        {
            // Set once from ProcessorCount by Initialize; the private setter keeps the view from
            // changing it.
            get { return _numberOfCores; }
            private set
            {
                if (_numberOfCores != value)
                {
                    _numberOfCores = value;
                    RaisePropertyChanged(() => this.NumberOfCores);
                }
            }
        }

        /// <summary>
        /// Update number of cpu cores text
        /// </summary>
        public string NumberOfCoresTxt
        {
            get { return numberOfCoresTxt; }
            private set 
            {
                if (numberOfCoresTxt != value)
                {
                    numberOfCoresTxt = value;
                    RaisePropertyChanged(() => this.NumberOfCoresTxt);
                }
            }
        }

        /// <summary>
        /// Update Lags Prevented Text
        /// </summary>
        public string LagsPreventedTxt
        {
            get { return lagsPreventedTxt; }
            private set 
            {
                if (lagsPreventedTxt != value)
                {
                    lagsPreventedTxt = value;
                    RaisePropertyChanged(() => this.LagsPreventedTxt);
                }
            }
        }

        /// <summary>
        /// Update Realtime Status tab selection
        /// </summary>
        public int TabSelectedIndex
        {
            // Set by OnViewLoadedEvent to 3 for PerformanceManager or 0 for any other tool id.
            get { return tabSelectedIndex; }
            private set 
            {
                if (tabSelectedIndex != value)
                {
                    tabSelectedIndex = value;
                    RaisePropertyChanged(() => this.TabSelectedIndex);
                }
            }
        }

        /// <summary>
        /// Update number of lags prevented
        /// </summary>
        public int LagsPrevented
        {
            // Filled from the governor's total restraint counter each tick; the value is cast from
            // ulong to int before it gets here.
            get { return _lagsPrevented; }
            private set
            {
                if (_lagsPrevented != value)
                {
                    _lagsPrevented = value;
                    RaisePropertyChanged(() => this.LagsPrevented);
                    // Also mirrored to AppMessanger, so other parts of the app see the same count
                    // without this view model.
                    m_AppMessanger.LagsPrevented = value;
                }
            }
        }

        /// <summary>
        /// Update number of cpu rows
        /// </summary>
        public int Rows
        {
            // Stays at the value set in InitLiveBoost; CreateBitmapSquares multiplies it by
            // Columns to get the tile count.
            get { return _rows; }
            private set
            {
                if (_rows != value)
                {
                    _rows = value;
                    RaisePropertyChanged(() => this.Rows);
                }
            }
        }

        /// <summary>
        /// Graph Columns
        /// </summary>
        public int Columns
        {
            get { return _columns; }
            private set 
            {
                if (_columns != value)
                {
                    _columns = value;
                    RaisePropertyChanged(() => this.Columns);
                }
            }
        }

        /// <summary>
        /// Update width of one CPU graph
        /// </summary>
        public int CPUWidth
        {
            // Width in the same units as the fixed 240 total used by CalculateCPUWidth.
            get { return _cpuWidth; }
            private set
            {
                if (_cpuWidth != value)
                {
                    _cpuWidth = value;
                    RaisePropertyChanged(() => this.CPUWidth);
                }
            }
        }

        /// <summary>
        /// Frequency percentage
        /// </summary>
        public double FrequencyPercentage
        {
            get { return _frequencyPercentage; }
            set 
            {
                if (_frequencyPercentage != value)
                {
                    _frequencyPercentage = value;
                    RaisePropertyChanged(() => this.FrequencyPercentage);
                }
            }
        }

        /// <summary>
        /// Maximum frequency
        /// </summary>
        public double MaxFrequency
        {
            // Rounded to two decimals of the raw clock divided by 1000; it reflects the last
            // processor read in the loop.
            get { return _maxFrequency; }
            set 
            { 
                if (_maxFrequency != value)
                {
                    _maxFrequency = value;
                    RaisePropertyChanged(() => this.MaxFrequency);
                }
            }
        }

        /// <summary>
        /// Current CPU frequency
        /// </summary>
        public double CurrentFrequency
        {
            // Same scale and rounding as MaxFrequency, also from the last processor read.
            get { return _currentFrequency; }
            set
            {
                if (_currentFrequency != value)
                {
                    _currentFrequency = value;
                    RaisePropertyChanged(() => this.CurrentFrequency);
                }
            }
        }

        /// <summary>
        /// Frequency text
        /// </summary>
        public string FrequencyTxt
        {
            // Filled on the dispatcher from CurrentFrequency and MaxFrequency as they stand when
            // the queued action runs.
            get { return frequencyTxt; }
            set
            {
                if (frequencyTxt != value)
                {
                    frequencyTxt = value;
                    RaisePropertyChanged(() => this.FrequencyTxt);
                }
            }
        }

        /// <summary>
        /// Update Current Speed Graph with Percent Value
        /// </summary>
        public int CurrentSpeedGraphPoints
        {
            // Whole percent of current over maximum clock, only updated for results from 1 to 100;
            // a zero or invalid ratio keeps the previous value.
            get { return _currentSpeedGraphPoints; }
            set
            {
                if (_currentSpeedGraphPoints != value)
                {
                    _currentSpeedGraphPoints = value;
                    RaisePropertyChanged(() => this.CurrentSpeedGraphPoints);
                }
            }
        }

        /// <summary>
        /// Update memory usage graph points
        /// </summary>
        public int MemoryGraphPoints
        {
            // Memory load as reported by the governor's last system metrics.
            get { return _memoryGraphPoints; }
            set
            {
                if (_memoryGraphPoints != value)
                {
                    _memoryGraphPoints = value;
                    RaisePropertyChanged(() => this.MemoryGraphPoints);
                }
            }
        }

        /// <summary>
        /// Update Responsiveness
        /// </summary>
        public int Responsiveness
        {
            // Responsiveness value from the same governor metrics call as the memory load.
            get { return _responsiveness; }
            set
            {
                if (_responsiveness != value)
                {
                    _responsiveness = value;
                    RaisePropertyChanged(() => this.Responsiveness);
                }
            }
        }

        /// <summary>
        /// Update runtime status
        /// </summary>
        public string RuntimeStatus
        {
            // One of three resource strings chosen by UpdateRealTimeStatus from the four booster
            // flags.
            get { return _runtimeStatus; }
            set
            {
                if (_runtimeStatus != value)
                {
                    _runtimeStatus = value;
                    RaisePropertyChanged(() => this.RuntimeStatus);
                }
            }
        }

        /// <summary>
        /// Update Power Sense Mode
        /// </summary>
        public string PowerSenseMode
        {
            // Holds the combined profile name the governor reports; compared against
            // PowerSenseListSelectedValue on each tick.
            get { return _powerSenseMode; }
            set
            {
                if (_powerSenseMode != value)
                {
                    _powerSenseMode = value;
                    RaisePropertyChanged(() => this.PowerSenseMode);
                }
            }
        }

        public string ProcessorName
        {
            get { return _processorName; }
            set 
            {
                if (_processorName != value)
                {
                    _processorName = value;
                    RaisePropertyChanged(() => this.ProcessorName);
                }
            }
        }

        #endregion

        #region Memory Values
        private double _currentMemory;
        private double _totalMemory;
        private double _cachedMemory;
        private double _freeMemory;

        /// <summary>
        /// Available Memory
        /// </summary>
        public double CurrentMemory
        {
            // Available physical memory in GiB, rounded to two decimals.
            get { return _currentMemory; }
            set
            {
                if (_currentMemory != value)
                {
                    _currentMemory = value;
                    RaisePropertyChanged(() => this.CurrentMemory);
                }
            }
        }

        /// <summary>
        /// Total memory
        /// </summary>
        public double TotalMemory
        {
            // Total physical memory in GiB; for example 17179869184 bytes / 1073741824 = 16.0.
            get { return _totalMemory;}
            set 
            {
                if (_totalMemory != value)
                {
                    _totalMemory = value;
                    RaisePropertyChanged(() => this.TotalMemory);
                }
            }
        }

        /// <summary>
        /// Cached Memory
        /// </summary>
        public double CachedMemory
        {
            // Filled from the total page file field of the memory status, in GiB.
            get { return _cachedMemory; }
            set
            {
                if (_cachedMemory != value)
                {
                    _cachedMemory = value;
                    RaisePropertyChanged(() => this.CachedMemory);
                }
            }
        }

        /// <summary>
        /// Free Memory
        /// </summary>
        public double FreeMemory
        {
            // Filled from the available page file field of the memory status, in GiB.
            get { return _freeMemory; }
            set
            {
                if (_freeMemory != value)
                {
                    _freeMemory = value;
                    RaisePropertyChanged(() => this.FreeMemory);
                }
            }
        }

        #endregion

        #region Optimizer and Entitlement Values
        private bool _isOptiCore;

        private bool _isPowerSense;

        private bool _isRamJet;

        private bool _isAcceleWrite;

        private bool _isAutoSwitchVisible;

        private ulong _memoryRecovered;

        private long _acceleWritePreventedSinceReset;

        private string _acceleWritePreventedSinceResetTxt;

        private long _acceleWritePreventedSinceInstall;

        private string _acceleWritePreventedSinceInstallTxt;

        /// <summary>
        /// Flag indiating OptiCore is on or off
        /// </summary>
        public bool IsOptiCore
        {
            // The value the governor is told on click; ApplyEntitlement seeds it from the
            // governor's current state.
            get { return _isOptiCore; }
            set
            {
                if (_isOptiCore != value)
                {
                    _isOptiCore = value;
                    RaisePropertyChanged(() => this.IsOptiCore);
                    // The copy to AppMessanger happens only on a real change, like the other
                    // booster flags.
                    m_AppMessanger.IsOptiCoreEnabled = value;
                }
            }
        }

        /// <summary>
        /// Flag indiating PowerSense is on or off
        /// </summary>
        public bool IsPowerSense
        {
            get
            {
                return _isPowerSense;
            }
            set
            {
                if (_isPowerSense != value)
                {
                    _isPowerSense = value;
                    RaisePropertyChanged(() => this.IsPowerSense);
                    // Seeded by ApplyEntitlement from the same governor call as PeakPerformance,
                    // so both start equal.
                    m_AppMessanger.IsPowerSenseEnabled = value;
                }
            }
        }

        /// <summary>
        /// Flag indiating RamJet is on or off
        /// </summary>
        public bool IsRamJet
        {
            get
            {
                return _isRamJet;
            }
            set
            {
                if (_isRamJet != value)
                {
                    _isRamJet = value;
                    RaisePropertyChanged(() => this.IsRamJet);
                    // Mirrored so other parts of the app can read the memory booster state.
                    m_AppMessanger.IsRamJetEnabled = value;
                }
            }
        }

        /// <summary>
        /// Flag indiating AcceleWrite is on or off
        /// </summary>
        public bool IsAcceleWrite
        {
            get
            {
                return _isAcceleWrite;
            }
            set
            {
                if (_isAcceleWrite != value)
                {
                    _isAcceleWrite = value;
                    RaisePropertyChanged(() => this.IsAcceleWrite);
                    // ReadAcceleWriteInfo only raises this to true from the tool result; turning
                    // it off is left to the bound toggle.
                    m_AppMessanger.IsAcceleWriteEnabled = value;
                }
            }
        }

        /// <summary>
        /// Auto Switch section visibility
        /// </summary>
        public bool IsAutoSwitchVisible
        {
            get { return _isAutoSwitchVisible; }
            set
            {
                if (_isAutoSwitchVisible != value)
                {
                    // Paired with AutoSwitchVisibility; changing only this flag does not change
                    // the Visibility value.
                    _isAutoSwitchVisible = value;
                    RaisePropertyChanged(() => this.IsAutoSwitchVisible);
                }
            }
        }

        /// <summary>
        /// Amount of memory memory recovered
        /// </summary>
        public ulong MemoryRecovered
        {
            // Megabytes the governor reports for today's memory work, taken as-is without unit
            // conversion.
            get { return _memoryRecovered; }
            set
            {
                if(_memoryRecovered != value)
                {
                    _memoryRecovered = value;
                    RaisePropertyChanged(() => this.MemoryRecovered);
                }
            }
        }

        /// <summary>
        /// File fragments prevented since last reset
        /// </summary>
        public long AcceleWritePreventedSinceReset
        {
            get { return _acceleWritePreventedSinceReset; }
            set
            {
                // No equality check: every tick with a value raises PropertyChanged and rewrites
                // AppMessanger.
                this._acceleWritePreventedSinceReset = value;
                RaisePropertyChanged(()=>this.AcceleWritePreventedSinceReset);
                
                // Same AppMessanger field as the install count; when a tick provides both, the
                // install count is written second and remains.
                m_AppMessanger.FileFragmentsPrevented = value;
            }
        }

        /// <summary>
        /// File fragments prevented since last reset text
        /// </summary>
        public string AcceleWritePreventedSinceResetTxt
        {
            get { return _acceleWritePreventedSinceResetTxt; }
            set
            {
                // Set on the dispatcher from the count as it stands when the queued action runs.
                this._acceleWritePreventedSinceResetTxt = value;
                RaisePropertyChanged(() => this.AcceleWritePreventedSinceResetTxt);
            }
        }

        /// <summary>
        /// File fragments prevented since app install
        /// </summary>
        public long AcceleWritePreventedSinceInstall
        {
            get { return _acceleWritePreventedSinceInstall; }
            set
            {
                this._acceleWritePreventedSinceInstall = value;
                RaisePropertyChanged(() => this.AcceleWritePreventedSinceInstall);
                // Written after the since-reset count in ReadAcceleWriteInfo, so AppMessanger ends
                // each such tick holding this value.
                m_AppMessanger.FileFragmentsPrevented = value;
            }
        }        

        /// <summary>
        /// File fragments prevented since app install text
        /// </summary>
        public string AcceleWritePreventedSinceInstallTxt
        {
            get { return _acceleWritePreventedSinceInstallTxt; }
            set
            {
                this._acceleWritePreventedSinceInstallTxt = value;
                RaisePropertyChanged(() => this.AcceleWritePreventedSinceInstallTxt);
            }
        }
        #endregion

        #region Disk Usage Values
        private string _driveList;

        /// <summary>
        /// Update drive list
        /// </summary>
        public string DriveList
        {
            get { return _driveList; }
            set
            {
                if (_driveList != value)
                {
                    // A space-separated list of fixed drives built by GetDriveInfo, set once
                    // during Initialize.
                    _driveList = value;
                    RaisePropertyChanged(() => this.DriveList);
                }
            }
        }

        #endregion

        #region Power Sense

        private List<String> _powerSenseList;

        public List<String> PowerSenseList
        {
            get
            {
                return _powerSenseList;
            }
            set
            {
                // Reference comparison: assigning a new list with the same contents still raises
                // PropertyChanged.
                if (this._powerSenseList != value)
                {
                    // Item 0 is the "none" entry; SetPowerSense, UpdatePowerSense and Initialize
                    // all rely on that position.
                    _powerSenseList = value;
                    RaisePropertyChanged(() => this.PowerSenseList);
                }
            }
        }

        private string _powerSenseListSelectedValue;

        public string PowerSenseListSelectedValue
        {
            get
            {
                return _powerSenseListSelectedValue;
            }
            set
            {
                if (this._powerSenseListSelectedValue != value)
                {
                    this._powerSenseListSelectedValue = value;
                    // The change is raised before the flag check, so the view always shows the new
                    // value even when nothing is applied.
                    RaisePropertyChanged(() => this.PowerSenseListSelectedValue);

                    // A true flag absorbs exactly one change: the value is stored and raised, the
                    // flag is cleared, and neither the auto-switch state nor the governor profile
                    // is touched. UpdatePowerSense sets it around its own assignments to sync the
                    // selection silently.
                    if (m_AppFirstTimePowerSetting)
                    {
                        m_AppFirstTimePowerSetting= false;
                        return;
                    }

                    // Empty text or the "none" entry turns auto switch on; any named profile turns
                    // it off, which pushes the new state to the energy saver.
                    if (String.IsNullOrEmpty(this._powerSenseListSelectedValue) || this._powerSenseListSelectedValue.Equals(PowerSenseList[0]))
                    {
                        IsAutoSwitchPowerSense = true;
                    }
                    else
                    {
                        IsAutoSwitchPowerSense = false;
                    }
                    // Saves the selection and, when PowerSense is on, engages the profile part
                    // after the first dash.
                    SetPowerSense(value);
                }

            }

        }

        private int _idleSecondsSelectedValue;

        /// <summary>
        /// Stored and raised only; nothing in this class sends it to the governor.
        /// </summary>
        public int IdleSecondsSelectedValue
        {
            get { return _idleSecondsSelectedValue; }
            set
            {
                if (_idleSecondsSelectedValue != value)
                {
                    _idleSecondsSelectedValue = value;
                    RaisePropertyChanged(() => this.IdleSecondsSelectedValue);
                }
            }
        }
        #endregion

        #region Peak Performance
        private bool peakPerformance;
        public bool PeakPerformance
        {
            get { return peakPerformance; }

            set
            {
                // A write of the same value does nothing, so neither the database nor the governor
                // is touched.
                if (peakPerformance != value)
                {
                    try
                    {
                        peakPerformance = value;
                        RaisePropertyChanged(() => this.PeakPerformance);
                        // While StartGovernor holds m_IsFromUI false, the value reaches the
                        // governor but is not saved.
                        if (m_IsFromUI)
                        {
                            UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, ControllerConstants.PeakPerformance, value.ToString());
                        }
                        // Called after the save so a failing database write, caught below, also
                        // skips the governor update.
                        SetPeakPerformance(value);                      
                        
                    }
                    catch (Exception e)
                    {
                        Controller.Log(Utils.GetCurrentMethodName(), e);
                    }
                }
            }
        }

        /// <summary>
        /// Adjust LiveBoost for Peak Performance
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void SetPeakPerformance(bool peakPerformance)
        {
            try
            {
                // Raises the change a second time; the governor call below is what actually
                // applies the value.
                RaisePropertyChanged(() => this.PeakPerformance);
                if (Environment.Is64BitProcess)
                {
                    // Enables or disables the energy booster in the governor for the given flag.
                    LBGovernorWrapper.SetEnergyBoosterEnabled(peakPerformance);
                }
                else
                {
                    LBGovernorWrapper32.SetEnergyBoosterEnabled(peakPerformance);
                }
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }
        #endregion

        #region Show/Hide Detail Value

        public bool IsDetailVisible
        {
            get
            {
                return _isDetailVisible;
            }
            set
            {
                if (_isDetailVisible != value)
                {
                    _isDetailVisible = value;
                    RaisePropertyChanged(() => this.IsDetailVisible);
                }
            }
        }

        private bool isAutoSwitchPowerSense;

        private bool _isDetailVisible;

        public bool IsAutoSwitchPowerSense
        {
            get
            {
                return isAutoSwitchPowerSense;
            }
            set
            {
                if (this.isAutoSwitchPowerSense != value)
                {
                    this.isAutoSwitchPowerSense = value;
                    RaisePropertyChanged(() => this.IsAutoSwitchPowerSense);
                    // The governor's energy saver follows this flag on every real change, whether
                    // the change came from Initialize or from a selection.
                    if (Environment.Is64BitProcess)
                    {
                        LBGovernorWrapper.SetEnergySaverEnabled(IsAutoSwitchPowerSense);
                    }
                    else
                    {
                        LBGovernorWrapper32.SetEnergySaverEnabled(IsAutoSwitchPowerSense);
                    }
                }
            }
        }

        private bool showAcceleWriteMessage;

        /// <summary>
        /// Set true by ConfigAcceleWriteClick when the driver is not installed and false by
        /// AcceleWriteInstallClick before the install runs.
        /// </summary>
        public bool ShowAcceleWriteMessage
        {
            get
            {
                return showAcceleWriteMessage;
            }
            set
            {
                if (showAcceleWriteMessage != value)
                {
                    this.showAcceleWriteMessage = value;
                    RaisePropertyChanged(() => this.ShowAcceleWriteMessage);
                }
            }
        }
        #endregion
        
        #region Show/Hide Valus

        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void DetailDisplayClick()
        {
            try
            {
                // Toggled first so the loop below reads the new state.
                IsDetailVisible = !IsDetailVisible;
                ObservableCollection<PowerProfile> ppList = new ObservableCollection<PowerProfile>();

                // The PowerProfile objects are reused; only DetailVisibility changes on each.
                foreach (PowerProfile pp in ManagePowerSenseModeList)
                {
                    if (IsDetailVisible)
                    {
                        pp.DetailVisibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        pp.DetailVisibility = System.Windows.Visibility.Collapsed;
                    }
                    ppList.Add(pp);
                }
                // A new collection is assigned so the setter raises PropertyChanged for the list,
                // which makes the view rebind every row.
                ManagePowerSenseModeList = ppList;
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Apply Entitlement
        /// </summary>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private bool ApplyEntitlement()
        {
            // Without the entitlement the 64-bit wrapper's StopGovernor is called and false is
            // returned, so OnViewLoadedEvent stops before tabs, governor or timer.
            if (!EntitlementController.LiveBoost)
            {
                LBGovernorWrapper.StopGovernor();
                return false;
            }
            try
            {
                // Set before the governor reads, so a read that throws still counts as initialized
                // and the method returns true.
                m_IsLBInitialized = true;
                if (Environment.Is64BitProcess)
                {
                    // which component(s) enabled
                    IsOptiCore = LBGovernorWrapper.IsProBalanceEnabled();
                    IsRamJet = LBGovernorWrapper.IsMemMechanicEnabled();
                    // PowerSense is seeded from the energy booster state, the same call used for
                    // PeakPerformance.
                    IsPowerSense = LBGovernorWrapper.IsEnergyBoosterEnabled();
                }
                else
                {
                    // which component(s) enabled
                    IsOptiCore = LBGovernorWrapper32.IsProBalanceEnabled();
                    IsRamJet = LBGovernorWrapper32.IsMemMechanicEnabled();
                    IsPowerSense = LBGovernorWrapper32.IsEnergyBoosterEnabled();
                }

                // Queues the status text from the flags just read.
                UpdateRealTimeStatus();
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
            return true;
        }

        /// <summary>
        /// Set Runtime Status
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void UpdateRealTimeStatus()
        {
            // Queued on the dispatcher at Background priority, so it reads the flag values as they
            // stand when it runs, not when it was queued.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // With OptiCore off the status is off regardless of the other three boosters.
                if (!IsOptiCore)
                {
                    RuntimeStatus = Resources.LB_RealTimeBoostingOff;
                }
                else
                {
                    // Check if all boosters are on
                    if (IsOptiCore && IsRamJet && IsPowerSense && IsAcceleWrite)
                    {
                        RuntimeStatus = Resources.LB_RealTimeBoostingON;
                    }
                    else
                    {
                        RuntimeStatus = Resources.LB_RealTimeBoostingPartialON;
                    }
                }
            }));
        }

        #region Event Handlers

        #region OptiCore
        
        /// <summary>
        /// OptiCore Toggle Button
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void OptiCoreClick()
        {
            try
            {

                // Dropped while a tick or another click holds the flag; the IsOptiCore value stays
                // changed in the view but is not sent to the governor for that click.
                if (m_IsLBWorking)
                {
                    return;
                }
                m_IsLBWorking = true;
                lock (LockObject)
                {
                    // Enable or disable ProBalance
                    InvokeOptiCore();

                    UpdateRealTimeStatus();
                }
                m_IsLBWorking = false;
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Invoke / release OptiCore
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void InvokeOptiCore()
        {
            try
            {
                if (Environment.Is64BitProcess)
                {
                    // Enables or disables the ProBalance component to match IsOptiCore.
                    LBGovernorWrapper.SetProBalanceEnabled(IsOptiCore);
                }
                else
                {
                    LBGovernorWrapper32.SetProBalanceEnabled(IsOptiCore);
                }
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }
        #endregion

        #region PowerSense
        
        /// <summary>
        /// PowerSense Toggle Button
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void PowerSenseClick()
        {
            try
            {
                if (m_IsLBWorking)
                {
                    return;
                }
                m_IsLBWorking = true;
                lock (LockObject)
                {
                    // Invoke PowerSense
                    if (Environment.Is64BitProcess)
                    {
                        // The governor is told the current IsPowerSense value before any profile
                        // change.
                        LBGovernorWrapper.SetEnergyBoosterEnabled(IsPowerSense);
                    }
                    else
                    {
                        LBGovernorWrapper32.SetEnergyBoosterEnabled(IsPowerSense);
                    }
                    
                    // When PowerSense is turned off the active booster profile is disengaged as
                    // well.
                    if (!IsPowerSense)                        // If PowerSense unchecked
                    {
                        if (Environment.Is64BitProcess)
                        {
                            LBGovernorWrapper.DisengageEnergyBoosterProfile();
                        }
                        else
                        {
                            LBGovernorWrapper32.DisengageEnergyBoosterProfile();
                        }
                        // Setting the selection to empty goes through the setter: unless the
                        // first-time flag is set it turns auto switch on and calls SetPowerSense
                        // with the empty text.
                        PowerSenseListSelectedValue = "";
                    }

                    // Queued after the governor changes so the status reflects the new flag
                    // values.
                    UpdateRealTimeStatus();
                }
                m_IsLBWorking = false;
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Get current power profile
        /// </summary>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private string GetCurrentPowerProfileName()
        {
            // The native call fills these 255-character buffers; each result is the text before
            // its first null.
            StringBuilder boosterBuffer = new StringBuilder(255);
            // Filled by the governor with the current power plan name, which may carry a prefix
            // before the first dash.
            StringBuilder guidBuffer = new StringBuilder(255);
            string boosterName = string.Empty;
            string guidName;

            try
            {
                if(Environment.Is64BitProcess)
                {
                    LBGovernorWrapper.GetCurrentPowerProfileName(guidBuffer, guidBuffer.Capacity);
                    LBGovernorWrapper.GetCurrentEnergyBoosterProfile(boosterBuffer, boosterBuffer.Capacity);
                }
                else
                {
                    LBGovernorWrapper32.GetCurrentPowerProfileName(guidBuffer, guidBuffer.Capacity);
                    LBGovernorWrapper32.GetCurrentEnergyBoosterProfile(boosterBuffer, boosterBuffer.Capacity);
                }

                boosterName = boosterBuffer.ToString();
                guidName = guidBuffer.ToString();

                // Text after the first dash is kept, trimmed; a dash at index 0 or no dash leaves
                // the name whole. For example "id-Plan" becomes "Plan".
                if (guidName.IndexOf('-') > 0)
                {
                    guidName = guidName.Substring(guidName.IndexOf('-') + 1).Trim();
                }
                // The result matches the PowerSenseList format: plan "Plan" and booster "Mode"
                // give "Plan-Mode"; an empty booster name gives just "Plan".
                if (!String.IsNullOrEmpty(boosterName))
                {
                    boosterName = guidName + "-" + boosterName;
                }
                else
                {
                    boosterName = guidName;
                }

                // When both buffers are empty the "none" entry is returned, matching what
                // PowerSenseList[0] holds.
                if (String.IsNullOrEmpty(boosterName))
                {
                    boosterName = PowerSenseList[0];
                }
            }
            catch(Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
            // On an exception the value is whatever was set before it, starting from the empty
            // string.
            return boosterName;
        }

        /// <summary>
        /// Get power profile when idle
        /// </summary>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private string GetEnergySaverIdlePowerProfile()
        {
            // Buffer of 255 characters; the text before its first null is returned.
            StringBuilder nameBuffer = new StringBuilder(255);
            string name = string.Empty;
            try
            {
                if (Environment.Is64BitProcess)
                {
                    LBGovernorWrapper.GetEnergySaverIdlePowerProfile(nameBuffer, nameBuffer.Capacity);
                }
                else
                {
                    LBGovernorWrapper32.GetEnergySaverIdlePowerProfile(nameBuffer, nameBuffer.Capacity);
                }
                name = nameBuffer.ToString();
            }
            catch(Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
            // Returns the empty string when the call throws before the buffer is read.
            return name;
        }

        /// <summary>
        /// Set or update power sense profiles
        /// </summary>
        /// <param name="energyBooster"></param>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void SetPowerSense(string energyBooster)
        {
            try
            {
                // The full combined name is kept in energyBooster for saving and for marking the
                // active row; profile is reduced to the booster part below.
                string profile = energyBooster;
                // Written to the settings table only when it differs from what is stored, so the
                // same selection twice causes one write.
                if (!UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.PowerSense).Equals(profile))
                {
                    UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, ControllerConstants.PowerSense, profile);
                }
                if (IsPowerSense)
                {
                    // Only the part after the first dash is engaged: "Plan-Mode" engages "Mode".
                    // Text without a dash, or starting with one, engages an empty profile name.
                    if (profile.IndexOf('-') > 0)
                    {
                        profile = profile.Substring(profile.IndexOf('-') + 1).Trim();
                    }
                    else
                    {
                        profile = "";
                    }

                    if (Environment.Is64BitProcess)
                    {
                        // The profile is engaged and the rows are updated only when enabling the
                        // booster reports success.
                        if (LBGovernorWrapper.SetEnergyBoosterEnabled(true))
                        {
                            LBGovernorWrapper.EngageEnergyBoosterProfile(profile);
                            UpdatePowerProfileModes(energyBooster);
                        }
                    }
                    else
                    {
                        if (LBGovernorWrapper32.SetEnergyBoosterEnabled(true))
                        {
                            LBGovernorWrapper32.EngageEnergyBoosterProfile(profile);
                            UpdatePowerProfileModes(energyBooster);
                        }
                    }
                    // Reads back the governor's combined name so PowerSenseMode shows what is
                    // actually active.
                    PowerSenseMode = GetCurrentPowerProfileName();
                }
                else
                {
                    // With PowerSense off the rows are marked against the "none" entry, which
                    // leaves every row not matching it as normal and inactive.
                    UpdatePowerProfileModes(PowerSenseList[0]);
                }
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        #endregion

        #region Ramjet

        /// <summary>
        /// RamJet Toggle Button
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void ConfigRamJetClick()
        {
            try
            {
                // Same busy-flag rule as the other toggles: a click during a tick is dropped.
                if (m_IsLBWorking)
                {
                    return;
                }
                m_IsLBWorking = true;
                lock (LockObject)
                {
                    // Enable or disable RamJet
                    InvokeRamJet();

                    UpdateRealTimeStatus();
                }
                m_IsLBWorking = false;
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Invoke / release RamJet
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void InvokeRamJet()
        {
            try
            {
                if (Environment.Is64BitProcess)
                {
                    // Enables or disables the memory component to match IsRamJet.
                    LBGovernorWrapper.SetMemMechanicEnabled(IsRamJet);
                }
                else
                {
                    LBGovernorWrapper32.SetMemMechanicEnabled(IsRamJet);
                }
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }
        #endregion

        #region AcceleWrite

        /// <summary>
        /// AcceleWrite Toggle Button
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void ConfigAcceleWriteClick()
        {
            try
            {
                // The flag is refreshed from the tool result on each tick, so until the first
                // successful read the prompt is shown.
                if (!this.isAcceleWriteDriverInstalled)
                {
                    ShowAcceleWriteMessage = true;
                }
                else
                {
                    UpdateAcceleWrite();
                }
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Click the install driver
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void AcceleWriteInstallClick()
        {
            try
            {
                // The prompt is hidden before the install processes run.
                ShowAcceleWriteMessage = false;
                InstallAcceleWriteDriver();
                // Applies the current IsAcceleWrite value immediately after the install, not
                // waiting for a tick to confirm the driver.
                UpdateAcceleWrite();
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Update AcceleWrite
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void UpdateAcceleWrite()
        {
            try
            {
                // Shares the busy flag, so an install click whose apply step meets a running tick
                // skips applying AcceleWrite.
                if (m_IsLBWorking)
                {
                    return;
                }
                m_IsLBWorking = true;
                lock (LockObject)
                {
                    // Enable or Disable AcceleWrite
                    EnableDisableAcceleWrite();

                    UpdateRealTimeStatus();
                }
                m_IsLBWorking = false;
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }
        #endregion

        /// <summary>
        /// Auto Switch Display Button
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void AutoSwitchDisplayClick()
        {
            // The bool is flipped first and the Visibility is derived from it, so the two stay
            // consistent.
            IsAutoSwitchVisible = !IsAutoSwitchVisible;
            if(IsAutoSwitchVisible)
            {
                AutoSwitchVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                AutoSwitchVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void DisplayManagePowerSenseClick()
        {
            // Navigation goes through the event aggregator; this instance's own OnLBExitEvent also
            // sees it.
            m_EventAggregator.GetEvent<MenuSelectedEvent>().Publish((int)ToolEnum.PowerSenseConfig);
        }

        private void DisplayRealTimeStatusClick()
        {
            m_EventAggregator.GetEvent<MenuSelectedEvent>().Publish((int)ToolEnum.LiveBoost);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Shared by Initialize, the timer and every toggle handler; it is only entered after the
        /// m_IsLBWorking check passes.
        /// </summary>
        private object LockObject = new object();

        /// <summary>
        /// Retrieve CPU and DISK usage
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void RetrieveProcessorInfo()
        {
            // Reused for each processor; a call that leaves them unchanged carries the previous
            // processor's values into the next iteration.
            bool overThreshold = false;
            uint dwIndex = 0;
            uint dwUtilization = 0;
            uint dwMaxClock = 0;
            uint dwCurrentClockPct = 0;
            uint dwCurrentClock = 0;

            try
            {
                // AcceleWrite figures come from the tool model, not the governor, so they are read
                // even when the governor is not running.
                ReadAcceleWriteInfo();

                bool isGovernorRunning;
                if(Environment.Is64BitProcess)
                {
                    isGovernorRunning = LBGovernorWrapper.IsGovernorRunning();
                }
                else
                {
                    isGovernorRunning = LBGovernorWrapper32.IsGovernorRunning();
                }
                // A stopped governor is restarted here, but isGovernorRunning keeps its earlier
                // false value, so this tick reads no counters and the next tick does.
                if (!isGovernorRunning)
                {
                    StartGovernor();
                }
                if (isGovernorRunning)
                {
                    double percentageFreq = 0;

                    // Power sense, lag and metrics values are read before memory and per-CPU
                    // counters.
                    ReadGovernorSettings();

                    // Retrieve Memory Usage Values
                    ReadRamJetValues();

                    for (int cpuCount = 0; cpuCount < ProcessorCount; cpuCount++)
                    {
                        // Indexes below the machine's processor count are read from the governor;
                        // any higher index copies the tile at index modulo that count.
                        if (cpuCount < Environment.ProcessorCount)
                        {
                            dwIndex = (uint)cpuCount;
                            if(Environment.Is64BitProcess)
                            {
                                LBGovernorWrapper.RetrieveCPUCountersEx(0, dwIndex, ref dwMaxClock, ref dwCurrentClock, ref dwUtilization, ref overThreshold);
                            }
                            else
                            {
                                LBGovernorWrapper32.RetrieveCPUCountersEx(0, dwIndex, ref dwMaxClock, ref dwCurrentClock, ref dwUtilization, ref overThreshold);
                            }

                            // The maximum is raised to the current clock when it is lower, so the
                            // ratio below does not exceed 100.
                            if (dwCurrentClock > dwMaxClock)
                            {
                                dwMaxClock = dwCurrentClock;
                            }

                            // Divided by 1000 and rounded to two decimals: a clock of 3600 gives
                            // 3.6. Each iteration overwrites these, so the last processor's values
                            // remain.
                            MaxFrequency = Math.Round(dwMaxClock / 1000.0, 2);
                            CurrentFrequency = Math.Round(dwCurrentClock / 1000.0, 2);
                            // One text update is queued per processor; each reads the properties
                            // when it runs.
                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                            {
                                FrequencyTxt = String.Format(Resources.CPUSpeed_Template_GHZ_frequency, CurrentFrequency, MaxFrequency);
                            }));

                            // Utilization of 0 or above 100 leaves the tile's previous percent;
                            // the count check skips tiles not yet created on the dispatcher.
                            if (cpuCount < CPUShapes.Count && dwUtilization > 0 && dwUtilization <= 100)
                            {
                                CPUShapes[cpuCount].Percent = dwUtilization;
                            }

                            // Example: current 2400 and maximum 3600 give 240000 / 3600 = 66.67,
                            // rounded to 67. When both are 0 the division gives NaN, which fails
                            // the range check and keeps the old value.
                            percentageFreq = Math.Round((double)(dwCurrentClock * 100) / (double)dwMaxClock);
                            if (percentageFreq > 0 && percentageFreq <= 100)
                            {
                                CurrentSpeedGraphPoints = Convert.ToInt32(percentageFreq);
                            }
                        }
                        else
                        {
                            // Copies from the tile at index modulo the processor count, for
                            // example index 9 of 8 copies tile 1.
                            int ind = cpuCount % Environment.ProcessorCount;
                            if (cpuCount < CPUShapes.Count && ind < CPUShapes.Count)
                            {
                                CPUShapes[cpuCount].Percent = CPUShapes[ind].Percent;
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void GetProcessorName()
        {
            try
            {
                // Queries WMI for Win32_Processor, one result object per processor package.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                    "SELECT * FROM Win32_Processor");
                foreach (ManagementObject processor in searcher.Get())
                {
                    // Each result overwrites the last, so with several packages the last name
                    // returned is kept.
                    ProcessorName = processor["Name"].ToString();
                }
            }
            catch (Exception e)
            {
                // When the WMI query throws, the PROCESSOR_IDENTIFIER environment variable is used
                // instead.
                ProcessorName = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
                
            }
        }


        /// <summary>
        /// Calculate the width of one CPU graph
        /// </summary>
        private void CalculateCPUWidth()
        {
            CPUWidth = 0;
            if (ProcessorCount > 0)
            {
                // Integer division of a fixed 240: 8 processors give 30, 7 give 34, and more than
                // 240 give 0.
                CPUWidth = 240 / ProcessorCount;
            }
        }

        /// <summary>
        /// CPU Bit maps for multi-threading
        /// </summary>
        private void CreateBitmapSquares()
        {
            // Cleared first so a repeat Initialize does not append a second set of tiles.
            CPUShapes.Clear();

            // Builds Rows × Columns shapes row by row, each tagged with its row and column: with
            // Rows 1 and Columns 4 that is (0,0), (0,1), (0,2), (0,3).
            Enumerable.Range(0, Rows)
                .SelectMany(x => Enumerable.Range(0, Columns).Select(y => new Shape {Row = x, Column = y}))
                .ToList()
                .ForEach(CPUShapes.Add);
        }

        /// <summary>
        /// Retrieve memory usage values
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void ReadRamJetValues()
        {
            try
            {
                // The struct is passed to the wrapper to be filled; on a false result the method
                // returns and all memory properties keep their previous values.
                MEMORYSTATUSEX memStatus = new MEMORYSTATUSEX();
                if(Environment.Is64BitProcess)
                {
                    if(!LBGovernorWrapper.GlobalMemoryStatusEx(memStatus))
                    {
                        return ;
                    }
                }
                else if(!LBGovernorWrapper32.GlobalMemoryStatusEx(memStatus))
                {
                    return;
                }

                // 1024 × 1024 × 1024 = 1073741824 bytes per GiB, used for all four conversions.
                ulong oneGBinByte = 1024L * 1024L * 1024L;
                TotalMemory = Math.Round((double)memStatus.ullTotalPhys / (double) oneGBinByte, 2);
                CurrentMemory = Math.Round((double)memStatus.ullAvailPhys / (double)oneGBinByte, 2);
                CachedMemory = Math.Round((double)memStatus.ullTotalPageFile / (double)oneGBinByte, 2);
                FreeMemory = Math.Round((double)memStatus.ullAvailPageFile / (double)oneGBinByte, 2);

                ulong memoryRecovered = 0;
                if(Environment.Is64BitProcess)
                {
                    // The count is taken as-is from the governor, so MemoryRecovered stays in the
                    // governor's own unit.
                    LBGovernorWrapper.get_GvrCounters_MemMech_TotalMegabytesToday(ref memoryRecovered);
                }
                else
                {
                    LBGovernorWrapper32.get_GvrCounters_MemMech_TotalMegabytesToday(ref memoryRecovered);
                }
                MemoryRecovered = memoryRecovered;
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Update Driver List
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void GetDriveInfo()
        {
            try
            {
                string driveNames = "";

                // Only fixed drives are listed; removable, network and optical drives are skipped.
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    if (drive.DriveType == DriveType.Fixed)
                    {
                        // Each entry starts with a space, so two drives give text such as " System
                        // (C:\) Data (D:\)". Reading VolumeLabel can throw for a drive that is not
                        // ready, which ends the loop and leaves DriveList unchanged.
                        driveNames += string.Format(" {0} ({1})", drive.VolumeLabel, drive.Name);
                    }
                }
                DriveList = driveNames;
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Read Governor Settings
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void ReadGovernorSettings()
        {
            try
            {
                // Power sense is synced before the lag and metrics read; an exception in either is
                // logged here.
                UpdatePowerSense();

                ReadCPULagPrevented();
            }
            catch(Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Read power sense values
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void UpdatePowerSense()
        {
            try
            {
                // An empty selection stops the sync, so after the selection is cleared the ticks
                // leave it alone until the user picks again.
                if (String.IsNullOrEmpty(PowerSenseListSelectedValue))
                {
                    return;
                }
                PowerSenseMode = GetCurrentPowerProfileName();
                // An empty name from the governor is treated as the "none" entry.
                if (String.IsNullOrEmpty(PowerSenseMode))
                {
                    PowerSenseMode = PowerSenseList[0];
                }
                if (!PowerSenseMode.Equals(PowerSenseListSelectedValue))
                {
                    // The selection follows the governor only when it is the "none" entry or no
                    // longer in the list. Example: selection "none", governor "Plan-Mode" makes
                    // the selection "Plan-Mode".
                    if(PowerSenseListSelectedValue.Equals(PowerSenseList[0]) || !PowerSenseList.Contains(PowerSenseListSelectedValue))
                    {
                        // The flag is raised so the setter only stores the value; it is reset
                        // afterwards because an unchanged value would not enter the setter and
                        // clear it.
                        m_AppFirstTimePowerSetting = true;
                        PowerSenseListSelectedValue = PowerSenseMode;
                        m_AppFirstTimePowerSetting = false;
                    }
                }

                // A listed selection that differs from the governor is cleared. Example: selection
                // "Plan-A", governor "Plan-B", both listed, gives an empty selection.
                if (!PowerSenseMode.Equals(PowerSenseListSelectedValue))
                {
                    m_AppFirstTimePowerSetting = true;
                    PowerSenseListSelectedValue = "";
                    m_AppFirstTimePowerSetting = false;
                }
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Read lag prevented
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void ReadCPULagPrevented()
        {
            try
            {
                ulong numberOfLags = 0;
                if(Environment.Is64BitProcess)
                {
                    LBGovernorWrapper.get_GvrCounters_ProBalance_TotalRestraints(ref numberOfLags);
                }
                else
                {
                    LBGovernorWrapper32.get_GvrCounters_ProBalance_TotalRestraints(ref numberOfLags);
                }
                // The ulong counter is cast to int before it reaches the property and
                // AppMessanger.
                LagsPrevented = (int)numberOfLags;
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    // Queued at Background priority; it formats LagsPrevented as it stands when
                    // the action runs.
                    LagsPreventedTxt = String.Format(Resources.CoreUsage_Template_lags_prevented, LagsPrevented);
                }));

                int responsiveness = 0;
                int memoryLoad = 0;
                int cpuLoad = 0;

                // The timestamp the governor fills is passed by reference; only responsiveness and
                // memory load are used afterwards.
                System.Runtime.InteropServices.ComTypes.FILETIME myFiletime = new System.Runtime.InteropServices.ComTypes.FILETIME();
                if(Environment.Is64BitProcess)
                {
                    LBGovernorWrapper.GetLastSystemMetrics(ref responsiveness, ref memoryLoad, ref cpuLoad, ref myFiletime);
                }
                else
                {
                    LBGovernorWrapper32.GetLastSystemMetrics(ref responsiveness, ref memoryLoad, ref cpuLoad, ref myFiletime);
                }
                Responsiveness = responsiveness;
                MemoryGraphPoints = memoryLoad;
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Read AcceleWrite Values
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void ReadAcceleWriteInfo()
        {
            try
            {
                // Asks the tool model for data under the Default profile name; the result is cast
                // to AcceleWriteToolResult and may be null, which skips every update.
                AcceleWriteToolResult acceleWriteToolResult = (AcceleWriteToolResult)m_AcceleWriteToolModel.PerformAction(ActionEnum.Data, Enum.GetName(typeof(ProfileEnum), ProfileEnum.Default), false);

                if (acceleWriteToolResult != null)
                {
                    // Counts are copied only when present, so a result without them keeps the
                    // previous numbers and text.
                    if (acceleWriteToolResult.FragmentsPreventedSinceReset.HasValue)
                    {
                        AcceleWritePreventedSinceReset = (long)acceleWriteToolResult.FragmentsPreventedSinceReset;
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                        {
                            AcceleWritePreventedSinceResetTxt = String.Format(Resources.RealTimeStatus_Template_Prevented_since_last, AcceleWritePreventedSinceReset);
                        }));
                    }

                    if (acceleWriteToolResult.FragmentsPreventedSinceInstall.HasValue)
                    {
                        AcceleWritePreventedSinceInstall = (long)acceleWriteToolResult.FragmentsPreventedSinceInstall;
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                        {
                            AcceleWritePreventedSinceInstallTxt = String.Format(Resources.RealTimeStatus_Template_total_prevented, AcceleWritePreventedSinceInstall);
                        }));
                    }

                    // AcceleWrite counts as enabled when any item is a system drive with Enabled
                    // true; an item with null IsSystemDrive or Enabled makes .Value throw and the
                    // catch logs it.
                    bool isAcceleWriteEnabled = acceleWriteToolResult.Items.Any(i => ((AcceleWriteItem)i).IsSystemDrive.Value && ((AcceleWriteItem)i).Enabled.Value);
                    
                    // Only a false flag is replaced, so the tool result can turn the flag on but
                    // never off.
                    if (!IsAcceleWrite)
                    {
                        IsAcceleWrite = isAcceleWriteEnabled;
                    }

                    // A null driver state keeps the previous isAcceleWriteDriverInstalled value.
                    if(acceleWriteToolResult.IsDriverInstalled != null)
                    {
                        isAcceleWriteDriverInstalled = acceleWriteToolResult.IsDriverInstalled.Value;
                    }
                }
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Install AcceleWrite Driver
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void InstallAcceleWriteDriver()
        {
            try
            {
                // Runs the two commands one after the other with the constant arguments; any
                // exception from either is logged and the second is skipped if the first throws.
                Utils.ExecuteProcess(ControllerConstants.RUNDLL32Exe, ControllerConstants.PDFsFilterInf, true);
                Utils.ExecuteProcess(ControllerConstants.CommandExe, ControllerConstants.NetStartPDFsFilter, true);
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        /// <summary>
        /// Enable / disable Accelewrite Driver
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void EnableDisableAcceleWrite()
        {
            try
            {
                // Fetched fresh from SDKModel.Tools rather than through the field.
                AcceleWriteToolModel acceleWriteToolModel = (AcceleWriteToolModel)SDKModel.Tools[ToolEnum.AcceleWrite];

                // The bound flag decides between enabling and disabling all items.
                ActionEnum action = IsAcceleWrite ? ActionEnum.EnableAll : ActionEnum.DisableAll;

                // Applied under the QuickQuad profile name, while reads use the Default name.
                acceleWriteToolModel.PerformAction(action, Enum.GetName(typeof(ProfileEnum), ProfileEnum.QuickQuad), false);
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        #region Modes

        #region Lists

        /// <summary>
        /// Backs the profile rows; replaced as a whole by PreparePowerSenseList and
        /// DetailDisplayClick rather than edited in place.
        /// </summary>
        private ObservableCollection<PowerProfile> _managePowerSenseModeList = new ObservableCollection<PowerProfile>();

        /// <summary>
        /// All Power Sense Profiles
        /// </summary>
        public ObservableCollection<PowerProfile> ManagePowerSenseModeList
        {
            get { return _managePowerSenseModeList; }
            // Raises PropertyChanged on every assignment, even with the same collection.
            set { _managePowerSenseModeList = value; RaisePropertyChanged(() => this.ManagePowerSenseModeList); }
        }

        /// <summary>
        /// Starts true, so the first selection change after construction is stored without being
        /// applied unless StartGovernor clears it first.
        /// </summary>
        private bool m_AppFirstTimePowerSetting = true;

        /// <summary>
        /// Prepare power sense list
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void PreparePowerSenseList()
        {
            // Built in locals and published at the end, so a parse failure leaves the previous
            // lists in place.
            List<String> powerSenseList = new List<string>();
            Dictionary<string, List<string>> powerProfileDictionary = new Dictionary<string, List<string>>();
            ObservableCollection<PowerProfile> ppList = new ObservableCollection<PowerProfile>();

            try
            {
                // How much space is needed
                int size = 0;
                if(Environment.Is64BitProcess)
                {
                    // A null buffer of size 0 asks only for the required size.
                    size = LBGovernorWrapper.GetEnergyBoosterProfileInfo(true, null, 0);
                }
                else
                {
                    size = LBGovernorWrapper32.GetEnergyBoosterProfileInfo(true, null, 0);
                }
                // The first call, with a null buffer and size 0, returns the size the buffer
                // needs. The buffer is then allocated with that many characters for the second
                // call to fill.
                StringBuilder profileBuffer = new StringBuilder(size);

                // Get all power sense mode names
                int result = 0;
                if(Environment.Is64BitProcess)
                {
                    // The second call fills the buffer allocated with the size from the first.
                    result = LBGovernorWrapper.GetEnergyBoosterProfileInfo(true, profileBuffer, size);
                }
                else
                {
                    result = LBGovernorWrapper32.GetEnergyBoosterProfileInfo(true, profileBuffer, size);
                }

                // The text ends at the buffer's first null. A result above 2 whose text is two
                // characters or fewer ends here.
                String profileString = profileBuffer.ToString();
                // Two characters or fewer of text after a larger result returns without touching
                // any list.
                if (result > 2)
                {
                    if (profileString.Length <= 2)
                    {
                        return;
                    }
                }

                // The text is parsed as JSON into a dynamic object; a missing Profiles or
                // ProfileInfo member throws and the catch logs it.
                dynamic details = JsonConvert.DeserializeObject<dynamic>(profileString);
                dynamic profileInfos = details["Profiles"]["ProfileInfo"];
                string boosterName = string.Empty;
                string guidName = string.Empty;
                String modeName = string.Empty;
                String process = string.Empty;

                // The "none" entry goes first: code elsewhere reads PowerSenseList[0] as the
                // "none / auto" choice.
                powerSenseList.Add(Resources.LB_Config_PowerSense_None);


                // Each profile adds one "Plan-Mode" style entry to the list, built from the plan
                // name and display name.
                foreach (dynamic token in profileInfos)
                {
                    boosterName = token["DisplayName"];
                    guidName = token["PowerProfile"]["Name"];
                    modeName = guidName + "-" + boosterName;
                    powerSenseList.Add(modeName);

                    dynamic processes = token["TriggerProcesses"];
                    List<String> powerProfileState = new List<string>();
                    // We will append all processes into one string and add to user
                    String allProcesses = string.Empty;
                    // Slot 0 is reserved for the summary and filled after the loop; without
                    // processes it stays empty.
                    powerProfileState.Add(allProcesses);

                    PowerProfile pp;

                    // Each trigger process is named by its parent's friendly name when a
                    // ParentProcess member exists and that name is not empty, otherwise by its
                    // own.
                    foreach (var procToken in processes)
                    {
                        if (procToken.Property("ParentProcess") != null)
                        {
                            process = procToken["ParentProcess"]["FriendlyName"];
                            if (string.IsNullOrEmpty(process))
                            {
                                process = procToken["FriendlyName"];
                            }
                        }
                        else
                        {
                            process = procToken["FriendlyName"];
                        }
                        process = process.Trim();

                        // Names that trim to empty are skipped, so they appear neither in the list
                        // nor in the summary.
                        if (process.Length > 0)
                        {
                            powerProfileState.Add(process);
                            // Every name is followed by ", ", so "a" and "b" give "a, b, " with
                            // the trailing separator kept.
                            allProcesses += process + ", ";
                        }
                    }

                    // Add this process list to active mode description
                    if (!String.IsNullOrEmpty(allProcesses))
                    {
                        // Summaries longer than 90 characters are cut to their first 90, which can
                        // end mid-name.
                        if (allProcesses.Length > 90)
                        {
                            allProcesses = allProcesses.Substring(0, 90);
                        }
                        powerProfileState[0] = allProcesses;
                    }

                    // The first profile with a given display name wins; later duplicates still get
                    // a row and a list entry.
                    if (!powerProfileDictionary.ContainsKey(boosterName))
                    {
                        powerProfileDictionary.Add(boosterName, powerProfileState);
                    }

                    
                    pp = new PowerProfile();
                    pp.Name = guidName;
                    pp.DisplayName = boosterName;
                    pp.ProcessList = powerProfileState;
                    pp.DetailVisibility = System.Windows.Visibility.Collapsed;
                    ppList.Add(pp);
                }

                // Both assignments go through the dispatcher because the view binds to them; until
                // they run, OnViewLoadedEvent still sees an empty dictionary.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    PowerProfileDictionary = powerProfileDictionary;
                }));

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ManagePowerSenseModeList = ppList;
                }));

                // Assigned directly, so the selection code in Initialize can read item 0 straight
                // after this returns.
                PowerSenseList = powerSenseList;
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        #endregion

        /// <summary>
        /// Show PowerSense mode status
        /// </summary>
        /// <param name="energyBoosterProfile"></param>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void UpdatePowerProfileModes(string energyBoosterProfile)
        {
            try
            {
                foreach(PowerProfile pp in ManagePowerSenseModeList)
                {
                    // Every row is reset first so only the matching one ends up bold and active.
                    pp.IsSelected = FontWeights.Normal;
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        // Status text changes are queued at Background priority while IsSelected
                        // is set at once, so the two can briefly disagree.
                        pp.Status = Resources.LB_MPS_CurrentlyInactive;
                    }));

                    // Rows match on the same combined "Plan-Mode" form used by PowerSenseList;
                    // text with no matching row leaves all rows inactive.
                    if((pp.Name + "-" + pp.DisplayName).Equals(energyBoosterProfile))
                    {
                        pp.IsSelected = FontWeights.Bold;
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                        {
                            pp.Status = Resources.LB_MPS_CurrentlyActive;
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }
        #endregion

        /// <summary>
        /// Set energy saver idle timeout
        /// </summary>
        /// <param name="idleSeconds"></param>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private void SetEnergySaverIdelTimeOut(int idleSeconds)
        {
            try
            {
                if(Environment.Is64BitProcess)
                {
                    // Seconds are converted to milliseconds: 30 gives 30000, and the 0 passed by
                    // Initialize gives 0.
                    LBGovernorWrapper.SetEnergySaverIdleTimeoutMS(idleSeconds * 1000);
                }
                else
                {
                    LBGovernorWrapper32.SetEnergySaverIdleTimeoutMS(idleSeconds * 1000);
                }
            }
            catch(Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e);
            }
        }

        #endregion
    }
}
