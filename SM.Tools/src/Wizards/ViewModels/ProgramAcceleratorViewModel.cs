/*
 * Runs the disk-defragment and program-accelerator wizard page as a shared, exported view model.
 * Each ProgramAcceleratorSelectedEvent hooks the defrag tool's events and picks a profile from the
 * action id. It then lists fixed drives on a background thread and starts a one-second timer that
 * keeps the Analyze button in step with the drive selection. Analyze and Optimize collect the
 * chosen drives and run PerformToolAction on a new thread, which calls the tool and posts result
 * rows and totals to the UI dispatcher. Throughout, m_Cancelled, m_IsAnalyze, CurrentDriveLetter
 * and DriveChartValues are shared between the UI thread, worker threads and tool callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using talnenia.Common;
using talnenia.Infrastructure;
using talnenia.Controller;
using System.Windows;
using System.Windows.Input;
using talnenia.Resources;
using System.Collections.ObjectModel;
using System.Threading;
using Microsoft.Win32;
using System.Windows.Threading;
using talnenia.SDKModels;
using talnenia.SDKCommon;


namespace SM.Tools.Wizards.ViewModels
{
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export(typeof(ProgramAcceleratorViewModel))]
	public partial class ProgramAcceleratorViewModel : NotificationObject
	{
		/// <summary>
		/// Bound to the view's buttons; each is a DelegateCommand created in the constructor, with
		/// no can-execute check, so enabling is driven by the *Enable properties instead.
		/// </summary>
		public ICommand AnalyzeSelectedbuttonCommand { get; set; }
        public ICommand ExitButtonCommand { get; set; }
        public ICommand OptimizeSelectedButtonCommand { get; set; }
        public ICommand OptionsButtonCommand { get; set; }
        public ICommand CancelButtonCommand { get; set; }
        public ICommand StartoverButtonCommand { get; set; }

		/// <summary>
		/// Set by the Cancel button and by any power-mode change; read by ToolModel_QueryCancel
		/// while the tool runs and again when PerformToolAction ends, to choose the Canceled state.
		/// It is cleared on each view load and before each action starts.
		/// </summary>
		private bool m_Cancelled = false;
		private String ActiveProfileName = ProfileEnum.Standard.ToString();
        private String[] availableProfiles = new String[] { ProfileEnum.Aggressive.ToString(), ProfileEnum.Quick.ToString(), ProfileEnum.Standard.ToString() };
        /// <summary>
        /// Set by the button handler before its worker thread starts. It selects Analyze or Repair
        /// in PerformToolAction, and whether ActionProgress updates Drives or DrivesEx.
        /// </summary>
        private bool m_IsAnalyze = true;
        /// <summary>
        /// Chosen in OnViewLoadedEvent from the action id and passed unchanged to every
        /// PerformDefragAction call.
        /// </summary>
        private string m_ProfileName = "";
        /// <summary>
        /// Kept so Start over can republish the same action id and rebuild the page in the same
        /// mode.
        /// </summary>
        private int m_ActionId = 0;
        private IEventAggregator m_EventAggregator;

        /// <summary>
        /// Backing text for the summary shown after an action; PerformToolAction rewrites all of
        /// these together on the UI thread.
        /// </summary>
        private string defragmentedFiles = "";
        private string dataDefragmentedFiles = "";
        private string defragmentedFilesDisplay = "";
        private string dataDefragmentedFilesDisplay = "";
        private string dataDefragmentedFilesSize;
        private string defragmentedFilesSize;

        private string currentlyProcessingFile = "";
        /// <summary>
        /// Path from the most recent PathUpdate; the bitmap handlers use it as the key, so they
        /// always write to the drive the tool last reported.
        /// </summary>
        private String CurrentDriveLetter = "";
        private bool optimizeSelectedButtonEnable = false;
	    private bool analyzeSelectedbuttonEnabled = false;
        private bool isOptimizingState = false;
        private bool grid_AnalysisInProgressVisibility = false;
        private bool isAnalyzeResultsState = false;
        private bool isCanceledState = false;
        private bool isAnalyzingDriveState = false;
        private bool isSelectDriveState = false;
        private bool isOptimizedState = false;
        /// <summary>
        /// Chart data keyed by drive path. PathUpdate adds a null placeholder, DataBitmapComplete
        /// stores the array and DataBitmapUpdate patches it. Analysis copies the array reference
        /// onto result items. No shown code removes entries, so they outlast a visit on this shared
        /// instance.
        /// </summary>
        private Dictionary<string, int[]> DriveChartValues = new Dictionary<string, int[]>();

        /// <summary>
        /// Exactly one of these two flags is true after a view load, telling the view which tool it
        /// is presenting.
        /// </summary>
        private bool diskDefrag = false;
        private bool programAccelerator = false;

        private string txtHeaderToolName;
        private string txtHeaderToolDescription;
        private string txt_Misaligned_number;
        private string txt_Misaligned_size;
        /// <summary>
        /// Drives holds the fixed drives from the storage scan and is the selection source;
        /// DrivesEx holds per-drive defrag results shown after analysis or repair.
        /// </summary>
        private ObservableCollection<LDriveItem> drives;
        private ObservableCollection<DiskDefragItem> drivesEx;

        /// <summary>
        /// MEF constructor. The subscription means every later publish of the selection event,
        /// including the one from Start over, re-runs OnViewLoadedEvent.
        /// </summary>
        [ImportingConstructor]
        public ProgramAcceleratorViewModel(IEventAggregator eventAggregator)
        {
            m_EventAggregator = eventAggregator;
            m_EventAggregator.GetEvent<ProgramAcceleratorSelectedEvent>().Subscribe(OnViewLoadedEvent);
            Drives = new ObservableCollection<LDriveItem>();
            DrivesEx = new ObservableCollection<DiskDefragItem>();

            AnalyzeSelectedbuttonCommand = new DelegateCommand(AnalyzeSelectedButtonClicked);
            OptimizeSelectedButtonCommand = new DelegateCommand(OptimizeSelectedButtonClicked);
            CancelButtonCommand = new DelegateCommand(CancelButtonClicked);
            ExitButtonCommand = new DelegateCommand(ExitButtonClicked);
            OptionsButtonCommand = new DelegateCommand(OptionsButtonClicked);
            StartoverButtonCommand = new DelegateCommand(StartoverButtonClicked);
        }

        /// <summary>
        /// Cancel does not stop anything directly; it raises the flag that the running tool polls
        /// through ToolModel_QueryCancel.
        /// </summary>
        private void CancelButtonClicked()
        {
            CancelClickEvent();
        }

        /// <summary>
        /// Republishing the stored action id runs OnViewLoadedEvent again. That adds the tool and
        /// system event handlers once more, starts a new storage scan and starts a new timer.
        /// </summary>
        private void StartoverButtonClicked()
        {
            AppContext.ShowMainControl();
            AppContext.DisplayFullView("ProgramAcceleratorView");
            m_EventAggregator.GetEvent<ProgramAcceleratorSelectedEvent>().Publish(m_ActionId);
        }

		/// <summary>
		/// Only writes the flag; the transition to the Canceled state happens when
		/// PerformToolAction returns.
		/// </summary>
		private void CancelClickEvent()
		{
			m_Cancelled = true;
		}

		/// <summary>
		/// Publishes the options event with 0 before switching the full view to the options
		/// control.
		/// </summary>
		private void OptionsButtonClicked()
		{
			m_EventAggregator.GetEvent<OptionsSelectedEvent>().Publish(0);
			AppContext.DisplayFullView("SMOptionsControl");
		}

		/// <summary>
		/// Collects every selected drive, regardless of SSD or file system, trimmed to its first
		/// two characters; for a drive string such as "C:\", Remove(2) leaves "C:". With nothing
		/// selected no thread starts and the page stays as it is.
		/// </summary>
		private void AnalyzeSelectedButtonClicked()
		{
			List<String> drives = new List<String>();
            m_IsAnalyze = true;
			foreach (LDriveItem drv in Drives)
			{
				if (drv.IsSelected == true)
					drives.Add(drv.Drive.Remove(2));
			}

            if (drives.Count > 0)
            {
                StartToolActionThread(drives);
            }
        }

		/// <summary>
		/// Like Analyze, but only selected drives that are not SSD and are NTFS are sent to Repair.
		/// If every selected drive is an SSD or non-NTFS, the list is empty and nothing starts.
		/// </summary>
		private void OptimizeSelectedButtonClicked()
		{
            List<String> drives = new List<String>();
            m_IsAnalyze = false;
            foreach (LDriveItem drv in Drives)
            {
                if (drv.IsSelected == true && drv.IsSSD == false && drv.IsNTFS)
                    drives.Add(drv.Drive.Remove(2));
            }

            if (drives.Count > 0)
            {
                StartToolActionThread(drives);
            }
		}

		/// <summary>
		/// Detaches the six tool handlers that OnViewLoadedEvent attached, then returns to the main
		/// control; the null check covers an exit before any view load assigned ToolModel.
		/// </summary>
		private void ExitButtonClicked()
		{
			if (ToolModel != null)
			{
				ToolModel.QueryCancel -= new ToolCancelEventHandler(ToolModel_QueryCancel);
				ToolModel.ResetCancel -= new ToolResetCancelEventHandler(ToolModel_ResetCancel);

				ToolModel.ActionProgress -= new ToolProgressEventHandler(ToolModel_ActionProgress);
				ToolModel.PathUpdate -= new ToolCurrentPathEventHandler(ToolModel_PathUpdate);
				ToolModel.DataBitmapUpdate -= new BitmapUpdateEventHandler(ToolModel_DataBitmapUpdate);
				ToolModel.DataBitmapComplete -= new BitmapCompleteEventHandler(ToolModel_DataBitmapComplete);
			}

			AppContext.ShowMainControl();
		}

		/// <summary>
		/// Initializes the page for a run: hooks tool events, chooses mode and profile, hooks
		/// system events, clears cancellation, shows drive selection, sets the header, then starts
		/// the drive scan and the timer. Any exception is logged and the remaining steps are
		/// skipped.
		/// </summary>
		private void OnViewLoadedEvent(int actionId)
		{
			try
			{
				// hook up tool events.
				ToolModel = (DiskDefragToolModel)SDKModel.Tools[ToolEnum.DiskDefragToolID];
				ToolModel.QueryCancel += new ToolCancelEventHandler(ToolModel_QueryCancel);
				ToolModel.ResetCancel += new ToolResetCancelEventHandler(ToolModel_ResetCancel);
				ToolModel.ActionProgress += new ToolProgressEventHandler(ToolModel_ActionProgress);
				ToolModel.PathUpdate += new ToolCurrentPathEventHandler(ToolModel_PathUpdate);
				ToolModel.DataBitmapUpdate += new BitmapUpdateEventHandler(ToolModel_DataBitmapUpdate);
				ToolModel.DataBitmapComplete += new BitmapCompleteEventHandler(ToolModel_DataBitmapComplete);

                m_ActionId = actionId;
                // Only DefragToolAction.DiskDefrag gives the DiskDefragment profile; every other
                // id, for example ProgramAccelerator's own, falls to the ProgramAccelerator
                // profile.
                if (actionId == (int)DefragToolAction.DiskDefrag)
                {
                    m_ProfileName = ProfileEnum.DiskDefragment.ToString();
                    ProgramAccelerator = false;
                    DiskDefrag = true;
                }
                else
                {
                    m_ProfileName = ProfileEnum.ProgramAccelerator.ToString();
                    DiskDefrag = false;
                    ProgramAccelerator = true;
                }

                // A power-mode change cancels any running action, and session ending is refused
                // while optimizing; see the two handlers below.
                SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                SystemEvents.SessionEnding += new SessionEndingEventHandler(SystemEvents_SessionEnding);

				// reset local reference.
				m_Cancelled = false;

                SetSelectDriveState();

                TxtHeaderToolName = ToolModel.DisplayName;
                TxtHeaderToolDescription = ToolModel.Description;

                // Drives is filled asynchronously, so it may still be empty when this method
                // returns.
                StartStorageInfoThread();

				// Elapsed runs on a thread-pool thread every 1000 ms, so
				// CheckDrivesSelectionTimeEvent reads Drives and sets the button flag off the UI
				// thread.
				System.Timers.Timer t = new System.Timers.Timer();
				t.Elapsed += new System.Timers.ElapsedEventHandler(CheckDrivesSelectionTimeEvent);
				t.Interval = 1000;
				t.Start();
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
		}

        void ToolModel_BitmapComplete(BitmapComplete e)
        {
        }

        void ToolModel_BitmapUpdate(BitmapUpdate e)
        {
        }

        /// <summary>
        /// Records which drive the tool is on. The first report for a path adds a null entry, which
        /// DataBitmapComplete needs because it only stores for existing keys; a repeated path keeps
        /// whatever array is already there.
        /// </summary>
        void ToolModel_PathUpdate(ToolModelBase tool, PathEventArgs e)
        {
            CurrentDriveLetter = e.Path;
            if( !DriveChartValues.ContainsKey(CurrentDriveLetter))
            {
                DriveChartValues.Add(e.Path, null);
            }
        }

		/// <summary>
		/// Converts the finished bitmap to ints and stores it for the current drive. A null
		/// argument, a null bitmap or a drive never reported through PathUpdate leaves the
		/// dictionary unchanged, and exceptions are logged.
		/// </summary>
		void ToolModel_DataBitmapComplete(BitmapComplete e)
		{
            try
            {
                if (e != null && e.Bitmap != null && DriveChartValues.ContainsKey(CurrentDriveLetter))
                {
                    int[] vals = e.Bitmap.Select(x => (int)x).ToArray();
                    // The length check keeps the write to entry 255 within the array; arrays of
                    // 255 or fewer entries are stored as converted.
                    if( vals != null && vals.Length > 255)
                    {
                        vals[255] = 200;
                    }
                    DriveChartValues[CurrentDriveLetter] = vals;
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
		}

		/// <summary>
		/// Updates one cell of the stored array in place. Before DataBitmapComplete has stored an
		/// array the entry is null and the update is dropped. Because analysis hands this same
		/// array to the result item, later updates also show in that item's ChartValues.
		/// </summary>
		void ToolModel_DataBitmapUpdate(BitmapUpdate e)
		{
			// Update Units here.
            if (e != null && DriveChartValues.ContainsKey(CurrentDriveLetter))
            {
                int[] vals = DriveChartValues[CurrentDriveLetter];
                if (vals != null)
                {
                    vals[e.Index] = Convert.ToInt32(e.Value);
                }
            }
		}

        /// <summary>
        /// Recomputed on every tick from the current selection, so manual ticking or unticking is
        /// reflected within about a second. It also overrides the value PerformStorageInfoAnalyze
        /// set.
        /// </summary>
        private void CheckDrivesSelectionTimeEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            AnalyzeSelectedbuttonEnabled = false;
            foreach (LDriveItem drv in Drives)
            {
                if (drv.IsSelected == true)
                {
                    AnalyzeSelectedbuttonEnabled = true;
                }
            }
        }

        /// <summary>
        /// Logoff or shutdown is only asked to wait during a repair; idle, analyzing and finished
        /// states let the session end.
        /// </summary>
        void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            if (IsOptimizingState == true)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Any mode change, such as suspend, resume or a power-status change, cancels the current
        /// action. The flag stays set until the next action start or view load clears it.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            m_Cancelled = true;
        }

		/// <summary>
		/// Turns tool progress into UI updates. A numeric message is looked up in the string table
		/// on the UI thread; any other message clears the text. The same completion value is then
		/// applied to every selected drive in analyze mode, or to every DrivesEx row in repair
		/// mode.
		/// </summary>
		void ToolModel_ActionProgress(ToolModelBase tool, ProgressEventArgs e)
		{
            try
            {
                // retrieve text from string table
                Int32 msgId = 0;
                if (Int32.TryParse(e.Msg, out msgId))
                {
                    try
                    {
                        // The table lookup runs later inside the dispatched lambda, so this catch
                        // only covers scheduling it, not a missing id.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                        DispatcherPriority.Background,
                        new Action(() =>
                        {
                            CurrentlyProcessingFile = ResourceUtil.IDStringTable[msgId];
                        }));
                    }
                    catch
                    {
                        CurrentlyProcessingFile = "";
                    }
                }
                else
                {
                    CurrentlyProcessingFile = "";
                }

                // Prevent UI from displaying progress decreases.
                Int32 i = 0;
                // Progress only moves up: with a current value of 40, an event of 35 leaves 40 and
                // an event of 55 sets 55. i tracks the loop position, so Drives[i] is the same
                // item as di.
                if (m_IsAnalyze == true)
                {
                    if(Drives != null && Drives.Count > 0)
                    {
                        foreach (LDriveItem di in Drives)
                        {
                            if (di.IsSelected)
                            {
                                if (e.Completed >= Drives[i].CurrentProgress)
                                {
                                    Drives[i].CurrentProgress = e.Completed;
                                }
                            }
                            i++;
                        }
                    }
                }
                else
                {
                    if (DrivesEx != null && DrivesEx.Count > 0)
                    {
                        foreach (DiskDefragItem di in DrivesEx)
                        {
                            if (e.Completed >= DrivesEx[i].CurrentProgress)
                            {
                                DrivesEx[i].CurrentProgress = e.Completed;
                            }
                            i++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
		}

		/// <summary>
		/// Runs the drive scan on a new thread so the synchronous storage tool call does not block
		/// the UI; a failure to start is logged.
		/// </summary>
		private void StartStorageInfoThread()
		{
			try
			{
				Thread thread = new Thread(() =>
					{
						PerformStorageInfoAnalyze();
					});

				thread.Start();
			}
			catch (Exception ex)
			{
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
			}
		}

        /// <summary>
        /// Each call starts a new thread running PerformToolAction with the captured drive list,
        /// keeping the blocking defrag call off the UI thread.
        /// </summary>
        private void StartToolActionThread(List<String> drives)
        {
            try
            {
                // A cancel or power change from before this action does not cancel it.
                m_Cancelled = false;
                Thread thread = new Thread(() =>
                {
                    PerformToolAction(drives);
                });

                thread.Start();
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }

        /// <summary>
        /// Worker-thread body for both actions. Analyze rebuilds DrivesEx from the results and
        /// attaches chart data. Repair replaces matching rows. Both then set the final state from
        /// m_Cancelled and post totals. UI collection changes go through BeginInvoke, and posts at
        /// the same priority run in order, so Clear runs before the Adds.
        /// </summary>
        public void PerformToolAction(List<String> drives)
        {
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Debug, Priority.Medium);

            DiskDefragToolResult defragResult = null;
            try
            {
                if (m_IsAnalyze == true)
                {
                    // State setters are called here on the worker thread, so their change
                    // notifications are raised off the UI thread.
                    SetAnalyzingDriveState();
                    defragResult = ToolModel.PerformDefragAction(ActionEnum.Analyze, drives, m_ProfileName, true);

					ToolModel_DataBitmapComplete(null);

                    if (defragResult != null && defragResult.Items != null && defragResult.Items.Count > 0)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            DispatcherPriority.Background,
                            new Action(() =>
                            {
                                DrivesEx.Clear();
                            }));
                        // Each iteration's lambdas capture that iteration's item, so the formatted
                        // text and Add apply to the right row even though they run later.
                        foreach (DiskDefragItem di in defragResult.Items)
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                                DispatcherPriority.Background,
                                new Action(() =>
                                {
                                    di.FileFragmentationTxt = String.Format(talnenia.Resources.Resources.Resources.PA_DD_Template_File_fragmentation, di.FileFragmentation.Value);
                                    if (di.DataFragmentedFiles.HasValue == true)
                                    {
                                        di.DataFragmentedFilesTxt = String.Format(talnenia.Resources.Resources.Resources.PA_DD_Template_File_misalignment, di.DataFragmentedFiles.Value);
                                    }
                                }));

                            // Chart data is attached only when the item's Drive text exactly
                            // matches a path reported by PathUpdate; otherwise ChartValues is left
                            // as the tool returned it.
                            if(DriveChartValues.Count > 0 && DriveChartValues.ContainsKey(di.Drive))
                            {
                                di.ChartValues = DriveChartValues[di.Drive];
                            }

                                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                                DispatcherPriority.Background,
                                new Action(() =>
                                {
                                    DrivesEx.Add(di);
                                }));
                        }
                    }

                    // The state is decided by the flag at the time the tool returns, so a cancel
                    // that arrives after the call ends still shows Canceled.
                    if (m_Cancelled == false)
                    {
                        SetAnalyzeResultsState();
                    }
                    else
                    {
                        SetCanceledState();
                    }
                }
                else
                {
                    SetOptimizingState();
                    defragResult = ToolModel.PerformDefragAction(ActionEnum.Repair, drives, m_ProfileName, true);

                    // Each repaired item replaces the row with the same Drive, found in a snapshot
                    // of DrivesEx taken on this thread, so rows keep their positions. Items with
                    // no matching row are not shown. i is declared in the loop, so each posted
                    // lambda keeps its own index.
                    foreach (DiskDefragItem di in defragResult.Items)
                    {
                        Int32 i = DrivesEx.ToList().FindIndex(d => d.Drive == di.Drive);
                        if (i >= 0)
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            DispatcherPriority.Background,
                            new Action(() =>
                            {
                                DrivesEx[i] = di;
                            }));
                        }
                    }


                    if (m_Cancelled == false)
                    {
                        SetOptimizedState();
                    }
                    else
                    {
                        SetCanceledState();
                    }
                }

                // Sums use lifted nullable addition, so one null value makes that total null; for
                // example 3 + null gives null. A null total prints as an empty string and fails
                // every > 0 and == 0 test below.
                if (defragResult != null)
                {
                    Nullable<Int64> tot_defragmented_files = 0;
                    Nullable<Int64> tot_defragmented_files_size = 0;
                    Nullable<Int64> tot_data_defragmented_files = 0;
                    Nullable<Int64> tot_data_defragmented_files_size = 0;
                    Nullable<Int64> tot_fragmented_files = 0;
                    Nullable<Int64> tot_fragmented_files_size = 0;
                    Nullable<Int64> tot_data_fragmented_files = 0;
                    Nullable<Int64> tot_data_fragmented_files_size = 0;

                    foreach (DiskDefragItem di in defragResult.Items)
                    {
                        tot_defragmented_files += di.DeFragmentedFilesAndFolders;
                        tot_defragmented_files_size += di.DeFragmentedFilesSize;
                        tot_data_defragmented_files += di.DataDeFragmentedFilesAndFolders;
                        tot_data_defragmented_files_size += di.DataDeFragmentedFilesSize;
                        tot_fragmented_files += di.FragmentedFilesLeft;
                        tot_fragmented_files_size += di.FragmentedFilesLeftSize;
                        tot_data_fragmented_files += di.DataFragmentedFilesLeft;
                        tot_data_fragmented_files_size += di.DataFragmentedFilesLeftSize;
                    }

                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                        DispatcherPriority.Background,
                        new Action(() =>
                        {
                            DataDefragmentedFilesDisplay = "";
                            DefragmentedFilesDisplay = "";
                            DefragmentedFiles = tot_defragmented_files.ToString();
                            DataDefragmentedFiles = tot_data_defragmented_files.ToString();

                            // Each summary line is built only when its file count is positive,
                            // combining count, formatted size and files left; otherwise that
                            // display stays empty.
                            if (tot_defragmented_files > 0)
                            {
                                DefragmentedFilesSize = "(" + Utils.FormatBytes(tot_defragmented_files_size.Value) + ")";
                                DefragmentedFilesDisplay = String.Format(talnenia.Resources.Resources.Resources.DefragmentedFilesDisplayTemplate, DefragmentedFiles, DefragmentedFilesSize, tot_fragmented_files);
                            }

                            if (tot_data_defragmented_files > 0)
                            {
                                DataDefragmentedFilesSize = "(" + Utils.FormatBytes(tot_data_defragmented_files_size.Value) + ")";
                                DataDefragmentedFilesDisplay = String.Format(talnenia.Resources.Resources.Resources.AcceleratedFilesDisplayTemplate, DataDefragmentedFiles, DataDefragmentedFilesSize, tot_data_fragmented_files);
                            }

                            // When both sizes are exactly zero, the two no-defrag messages replace
                            // whatever the count-based branches wrote.
                            if (tot_data_defragmented_files_size == 0 && (tot_defragmented_files_size == 0))
                            {
                                DefragmentedFilesDisplay = talnenia.Resources.Resources.Resources.DefragmentedFilesDisplayNoDefreg;
                                DataDefragmentedFilesDisplay = talnenia.Resources.Resources.Resources.DataDefragmentedFilesDisplayNoDefreg;
                            }
                        }));
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }

            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Debug, Priority.Medium);
        }

        /// <summary>
        /// Thread body for the drive scan. It shows the in-progress grid, clears Drives on the UI
        /// thread and calls the storage tool with "recommended". Only fixed drives are queued into
        /// Drives. The Analyze flag set here counts any non-SSD NTFS drive in the result, including
        /// non-fixed ones.
        /// </summary>
        private void PerformStorageInfoAnalyze()
        {
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Debug, Priority.Medium);

            try
            {
                Grid_AnalysisInProgressVisibility = true;

                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Background,
                new Action(() =>
                {
                    Drives.Clear();
                }));

                // The tool is used through dynamic, so PerformAction is bound at runtime and the
                // result is converted on assignment. A mismatch throws and is logged below.
                dynamic storageInfoTool = SDKModel.Tools[ToolEnum.StorageInfoToolID];
                StorageInfoToolResult storageInfoToolResult = storageInfoTool.PerformAction(ActionEnum.Analyze, "recommended", false);

                // Hidden as soon as the tool returns, before the queued Adds have run on the UI
                // thread.
                Grid_AnalysisInProgressVisibility = false;
                if (storageInfoToolResult != null && storageInfoToolResult.LDrives != null && storageInfoToolResult.LDrives.Count > 0)
                {
                    AnalyzeSelectedbuttonEnabled = false;
                    foreach (LDriveItem ld in storageInfoToolResult.LDrives)
                    {
                        if (ld.IsSSD == false && ld.IsNTFS)
                        {
                            AnalyzeSelectedbuttonEnabled = true;
                        }
                        
                        
                        if(ld.Fixed)
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                                    DispatcherPriority.Background,
                                    new Action(() =>
                                    {
                                        Drives.Add(ld);
                                    }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }

            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Debug, Priority.Medium);
        }


        /// <summary>
        /// Each Set*State method leaves exactly one of the six state flags true; the view binds to
        /// these flags to pick the panel to show.
        /// </summary>
        private void SetOptimizingState()
        {
            IsOptimizingState = true;
            IsAnalyzeResultsState = false;
            IsAnalyzingDriveState = false;
            IsSelectDriveState = false;
            IsOptimizedState = false;
            IsCanceledState = false;
        }

        /// <summary>
        /// Optimize is enabled if any listed drive, selected or not, is non-SSD and NTFS. This
        /// matches the filter OptimizeSelectedButtonClicked applies to selected drives.
        /// </summary>
        private void SetAnalyzeResultsState()
        {
            OptimizeSelectedButtonEnable = false;
            foreach (LDriveItem ld in Drives)
            {
                if (ld.IsSSD == false && ld.IsNTFS)
                {
                    OptimizeSelectedButtonEnable = true;
                }
            }

            IsOptimizingState = false;
            IsAnalyzeResultsState = true;
            IsAnalyzingDriveState = false;
            IsSelectDriveState = false;
            IsOptimizedState = false;
            IsCanceledState = false;
        }

        private void SetAnalyzingDriveState()
        {
            IsOptimizingState = false;
            IsAnalyzeResultsState = false;
            IsAnalyzingDriveState = true;
            IsSelectDriveState = false;
            IsOptimizedState = false;
            IsCanceledState = false;
        }

        private void SetSelectDriveState()
        {
            IsOptimizingState = false;
            IsAnalyzeResultsState = false;
            IsAnalyzingDriveState = false;
            IsSelectDriveState = true;
            IsOptimizedState = false;
            IsCanceledState = false;
        }

        /// <summary>
        /// Only a repair that was not canceled reaches this, so the home page is told about a
        /// finished repair through the defrag tool id.
        /// </summary>
        private void SetOptimizedState()
        {
            IsOptimizingState = false;
            IsAnalyzeResultsState = false;
            IsAnalyzingDriveState = false;
            IsSelectDriveState = false;
            IsOptimizedState = true;
            IsCanceledState = false;

			m_EventAggregator.GetEvent<HomePageToolRepairedEvent>().Publish((int)ToolEnum.DiskDefragToolID);
        }

        private void SetCanceledState()
        {
            IsOptimizingState = false;
            IsAnalyzeResultsState = false;
            IsAnalyzingDriveState = false;
            IsSelectDriveState = false;
            IsOptimizedState = false;
            IsCanceledState = true;
        }

		void ToolModel_ResetCancel(ToolModelBase tool, ToolCancelEventArg e)
		{
		}

		/// <summary>
		/// Polled by the tool during an action; returning the shared flag is how the Cancel button
		/// and power changes reach it.
		/// </summary>
		void ToolModel_QueryCancel(ToolModelBase tool, ToolCancelEventArg e) 
        { 
            e.Cancel = m_Cancelled; 
        }

        /// <summary>
        /// These properties raise a change notification only when the new value differs from the
        /// stored one.
        /// </summary>
        public String DefragmentedFiles
        {
            get { return defragmentedFiles; }
            set
            {
                if (defragmentedFiles != value)
                {
                    defragmentedFiles = value;
                    this.RaisePropertyChanged(() => this.DefragmentedFiles);
                }
            }
        }

        public String DataDefragmentedFiles
        {
            get { return dataDefragmentedFiles; }
            set
            {
                if (dataDefragmentedFiles != value)
                {
                    dataDefragmentedFiles = value;
                    this.RaisePropertyChanged(() => this.DataDefragmentedFiles);
                }
            }
        }

        public String DefragmentedFilesDisplay
        {
            get { return defragmentedFilesDisplay; }
            set
            {
                if (defragmentedFilesDisplay != value)
                {
                    defragmentedFilesDisplay = value;
                    this.RaisePropertyChanged(() => this.DefragmentedFilesDisplay);
                }
            }
        }

        public String DataDefragmentedFilesDisplay
        {
            get { return dataDefragmentedFilesDisplay; }
            set
            {
                if (dataDefragmentedFilesDisplay != value)
                {
                    dataDefragmentedFilesDisplay = value;
                    this.RaisePropertyChanged(() => this.DataDefragmentedFilesDisplay);
                }
            }
        }

        public String DataDefragmentedFilesSize
        {
            get { return dataDefragmentedFilesSize; }
            set
            {
                if (dataDefragmentedFilesSize != value)
                {
                    dataDefragmentedFilesSize = value;
                    this.RaisePropertyChanged(() => this.DataDefragmentedFilesSize);
                }
            }
        }

        public String DefragmentedFilesSize
        {
            get { return defragmentedFilesSize; }
            set
            {
                if (defragmentedFilesSize != value)
                {
                    defragmentedFilesSize = value;
                    this.RaisePropertyChanged(() => this.DefragmentedFilesSize);
                }
            }
        }

        /// <summary>
        /// Unlike its neighbours, this setter notifies even when the value is unchanged.
        /// </summary>
        public String CurrentlyProcessingFile
        {
            get { return currentlyProcessingFile; }
            set
            {
                currentlyProcessingFile = value;
                this.RaisePropertyChanged(() => this.CurrentlyProcessingFile);
            }
        }

        public Boolean OptimizeSelectedButtonEnable
        {
            get { return optimizeSelectedButtonEnable; }
            set
            {
                if (optimizeSelectedButtonEnable != value)
                {
                    optimizeSelectedButtonEnable = value;
                    this.RaisePropertyChanged(() => this.OptimizeSelectedButtonEnable);
                }
            }
        }

		public Boolean AnalyzeSelectedbuttonEnabled
		{
			get { return analyzeSelectedbuttonEnabled; }
			set
			{
				if (analyzeSelectedbuttonEnabled != value)
				{
					analyzeSelectedbuttonEnabled = value;
					this.RaisePropertyChanged(() => this.AnalyzeSelectedbuttonEnabled);
				}
			}
		}

        public Boolean IsOptimizingState
        {
            get { return isOptimizingState; }
            set
            {
                if (isOptimizingState != value)
                {
                    isOptimizingState = value;

                    this.RaisePropertyChanged(() => this.IsOptimizingState);
                }
            }
        }

        /// <summary>
        /// True only while PerformStorageInfoAnalyze waits on the storage tool.
        /// </summary>
        public Boolean Grid_AnalysisInProgressVisibility
        {
            get { return grid_AnalysisInProgressVisibility; }
            set
            {
                if (grid_AnalysisInProgressVisibility != value)
                {
                    grid_AnalysisInProgressVisibility = value;
                    this.RaisePropertyChanged(() => this.Grid_AnalysisInProgressVisibility);
                }
            }
        }

        public Boolean IsAnalyzeResultsState
        {
            get { return isAnalyzeResultsState; }
            set
            {
                if (isAnalyzeResultsState != value)
                {
                    isAnalyzeResultsState = value;
                    this.RaisePropertyChanged(() => this.IsAnalyzeResultsState);
                }
            }
        }

        public Boolean IsCanceledState
        {
            get { return isCanceledState; }
            set
            {
                if (isCanceledState != value)
                {
                    isCanceledState = value;
                    this.RaisePropertyChanged(() => this.IsCanceledState);
                }
            }
        }

        public Boolean IsAnalyzingDriveState
        {
            get { return isAnalyzingDriveState; }
            set
            {
                if (isAnalyzingDriveState != value)
                {
                    isAnalyzingDriveState = value;
                    this.RaisePropertyChanged(() => this.IsAnalyzingDriveState);
                }
            }
        }

        public Boolean IsSelectDriveState
        {
            get { return isSelectDriveState; }
            set
            {
                if (isSelectDriveState != value)
                {
                    isSelectDriveState = value;
                    this.RaisePropertyChanged(() => this.IsSelectDriveState);
                }
            }
        }

        public Boolean IsOptimizedState
        {
            get { return isOptimizedState; }
            set
            {
                if (isOptimizedState != value)
                {
                    isOptimizedState = value;
                    this.RaisePropertyChanged(() => this.IsOptimizedState);
                }
            }
        }

        public Boolean DiskDefrag
        {
            get { return diskDefrag; }
            set
            {
                if (diskDefrag != value)
                {
                    diskDefrag = value;
                    this.RaisePropertyChanged(() => this.DiskDefrag);
                }
            }
        }

        public Boolean ProgramAccelerator
        {
            get { return programAccelerator; }
            set
            {
                if (programAccelerator != value)
                {
                    programAccelerator = value;
                    this.RaisePropertyChanged(() => this.ProgramAccelerator);
                }
            }
        }

        public string TxtHeaderToolName
        {
            get { return txtHeaderToolName; }
            set
            {
                if (txtHeaderToolName != value)
                {
                    txtHeaderToolName = value;
                    this.RaisePropertyChanged(() => this.TxtHeaderToolName);
                }
            }
        }

        public string TxtHeaderToolDescription
        {
            get { return txtHeaderToolDescription; }
            set
            {
                if (txtHeaderToolDescription != value)
                {
                    txtHeaderToolDescription = value;
                    this.RaisePropertyChanged(() => this.TxtHeaderToolDescription);
                }
            }
        }

        public string Txt_Misaligned_number
        {
            get { return txt_Misaligned_number; }
            set
            {
                if (txt_Misaligned_number != value)
                {
                    txt_Misaligned_number = value;
                    this.RaisePropertyChanged(() => this.Txt_Misaligned_number);
                }
            }
        }

        public string Txt_Misaligned_size
        {
            get { return txt_Misaligned_size; }
            set
            {
                if (txt_Misaligned_size != value)
                {
                    txt_Misaligned_size = value;
                    this.RaisePropertyChanged(() => this.Txt_Misaligned_size);
                }
            }
        }

        /// <summary>
        /// Compared by reference, so only assigning a different collection notifies; adding or
        /// removing items is reported by the collection itself.
        /// </summary>
        public ObservableCollection<LDriveItem> Drives
        {
            get
            {
                return drives;
            }
            set
            {
                if (drives != value)
                {
                    drives = value;
                    this.RaisePropertyChanged(() => this.Drives);
                }
            }
        }

        /// <summary>
        /// Notifies on every assignment, including assigning the same collection again.
        /// </summary>
        public ObservableCollection<DiskDefragItem> DrivesEx
        {
            get
            {
                return drivesEx;
            }
            set
            {
                    drivesEx = value;
                    this.RaisePropertyChanged(() => this.DrivesEx);
            }
        }
	}
}
