/*
 * Runs one unattended analysis-and-repair pass of the SuperTool and feeds its progress to the
 * toaster window. When an ActiveCareToasterEvent is published, the view model builds the progress
 * bar model, hooks the tool's progress events to it and loads the saved settings.
 * StartActiveCareThread then selects the tools to analyze and runs ActiveCare on a new thread.
 * That thread analyzes, prunes the result's selections, repairs, stores the run time and starts a
 * one-minute timer. The close and cancel buttons, that timer, and the case where the settings say
 * not to run all go through CloseClick, which cancels unfinished work, unhooks the tool events and
 * ends the process.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using talnenia.Resources.Resources;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Controller.Analytics;
using talnenia.Common;
using talnenia.Infrastructure;
using talnenia.SDKModels;
using talnenia.SDKCommon;
using talnenia.Infrastructure.Utils;
using System.Threading;
using System.Timers;
using Microsoft.Practices.Prism.ViewModel;

namespace SM.SystemMechanic
{
    [Export(typeof(ActiveCareToasterViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ActiveCareToasterViewModel : NotificationObject
    {
        //used for ac
        static string ActiveCareProfile = ProfileEnum.AUTOMATIC.ToString();
        /// <summary>
        /// Settings source: its flags decide which tools are analyzed and repaired, and its checks
        /// decide whether the pass runs at all.
        /// </summary>
        private ActiveCareViewModel ActiveCareVM;
        /// <summary>
        /// The SuperTool model from SDKModel.Tools; its events are hooked to the progress bar on
        /// load and unhooked in CloseClick.
        /// </summary>
        private HomePageToolModel m_Tool;
        private IEventAggregator m_EventAggregator;
        /// <summary>
        /// Set only after a repair returns a result; while it is true, CloseClick skips the cancel
        /// request.
        /// </summary>
        private bool m_IsCompleted;
        /// <summary>
        /// Created by each StartCloseTimer call; stopped and disposed in Close_Elapsed.
        /// </summary>
        private System.Timers.Timer m_CloseUITimer;

        [ImportingConstructor]
        public ActiveCareToasterViewModel(IEventAggregator eventAggregator)
        {
            m_EventAggregator = eventAggregator;
            // The toaster's work starts only when this event is published, not at construction.
            eventAggregator.GetEvent<ActiveCareToasterEvent>().Subscribe(this.OnViewLoadedEvent);
            HelpCommand = new DelegateCommand(this.HelpClick);
            CloseCommand = new DelegateCommand(this.CloseClick);
            CancelCommand = new DelegateCommand(this.CancelClick);
            ViewDetailCommand = new DelegateCommand(this.ViewDetailClick);
        }

        /// <summary>
        /// The published id is not read; the progress bar and tool are always the SuperTool's. The
        /// model is created and hooked before StartActiveCareThread, because
        /// PrepareAnalyzeMultiProgressBar writes into it.
        /// </summary>
        private void OnViewLoadedEvent(int toolId)
        {
            this.MultiProgressBarModel = new MultiProgressBarModel(ToolEnum.SuperToolToolID);

            m_Tool = (HomePageToolModel)SDKModel.Tools[ToolEnum.SuperToolToolID];
            m_Tool.ActionProgress += this.MultiProgressBarModel.ProgressCallback;
            m_Tool.ActionBegin += this.MultiProgressBarModel.ActionBeginCallback;
            m_Tool.ActionEnd += this.MultiProgressBarModel.ActionEndCallback;
            m_Tool.PathUpdate += this.MultiProgressBarModel.PathUpdateCallback;
            m_Tool.ResetCancel += this.MultiProgressBarModel.ResetCancelCallback;
            m_Tool.QueryCancel += this.MultiProgressBarModel.QueryCancelCallback;

            // Init the AC view model
            ActiveCareVM = new ActiveCareViewModel(null);
            ActiveCareVM.LoadCurrentSettings(false);

            // Start the thread doing the AC Analysis & Repair
            StartActiveCareThread();
        }
        /// <summary>
        /// Returns the same list instance, so callers see and can change its contents.
        /// </summary>
        public List<ToolEnum> CanceledToolId
        {
            get
            {
                return cancelToolId;
            }
        }
        private List<ToolEnum> cancelToolId = new List<ToolEnum>();
        #region Button Command
        public ICommand CloseCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand HelpCommand { get; set; }
        public ICommand ViewDetailCommand { get; set; }

        private void HelpClick()
        {
            // Opens the entitlement help link in a browser process.
            Utils.StartBrowserProcess(EntitlementController.GetHelpLink());
        }
        private void ViewDetailClick()
        {

        }
        /// <summary>
        /// Cancel and Close behave the same way.
        /// </summary>
        private void CancelClick()
        {
            CloseClick();
        }
        /// <summary>
        /// Runs on the UI thread from the buttons or the dispatcher, and on a timer thread from
        /// Close_Elapsed. Once the repair has completed, the progress bar cancel is skipped.
        /// </summary>
        private void CloseClick()
        {
            // Cancel running tools
            // Send a cancel event to the analysis and repair                    
            // progress bar will cancel repair and analysis.           
            if (this.MultiProgressBarModel != null && !m_IsCompleted)
            {
                this.MultiProgressBarModel.CancelClick();
            }

            // Pauses one second after the cancel request before detaching the callbacks and ending
            // the process.
            Thread.Sleep(1000);
            if (m_Tool != null)
            {
                m_Tool.ActionProgress -= this.MultiProgressBarModel.ProgressCallback;
                m_Tool.ActionBegin -= this.MultiProgressBarModel.ActionBeginCallback;
                m_Tool.ActionEnd -= this.MultiProgressBarModel.ActionEndCallback;
                m_Tool.PathUpdate -= this.MultiProgressBarModel.PathUpdateCallback;
                m_Tool.ResetCancel -= this.MultiProgressBarModel.ResetCancelCallback;
                m_Tool.QueryCancel -= this.MultiProgressBarModel.QueryCancelCallback;
            }
            // Queues a WPF shutdown on the dispatcher; Environment.Exit then ends the process at
            // once with exit code 0.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { Application.Current.Shutdown(0); }));
            Environment.Exit(0);
        }
        #endregion

        #region Progressbar
        /// <summary>
        /// Raises PropertyChanged only when a different instance is assigned.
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

        /// <summary>
        /// Narrows a fresh copy of the progress tree to the tools chosen for repair. A sub-entry is
        /// kept only if m_HomePageToolResult has a non-null, selected result with the same tool id,
        /// so an analysis result must exist first. Example: if only the registry and startup
        /// results stay selected, the new list holds just those two entries, in their original
        /// order.
        /// </summary>
        private void PrepareRepairMultiProgressBar()
        {
            // Clone analyze progressbar and get the selected tools in item list
            ToolProgressModel clonedModel = m_Tool.GetToolProgressModel(ActiveCareProfile, false, true);
            List<ToolProgressModel> toolProgressItemList = new List<ToolProgressModel>();

            foreach (ToolProgressModel model in clonedModel.SubToolProgressList)
            {
                if (model != null)
                {
                    ToolResultModelBase toolResult = m_HomePageToolResult.Tools.Where(
                        tr => tr != null
                        && tr.IsSelected
                        && tr.ToolID == model.ToolModel.ToolID).FirstOrDefault();

                    if (toolResult != null)
                        toolProgressItemList.Add(model);
                }
            }

            clonedModel.SubToolProgressList = new ObservableCollection<ToolProgressModel>(toolProgressItemList);
            this.MultiProgressBarModel.ParentToolProgress = clonedModel;
        }

        /// <summary>
        /// Rebuilds tool selection in the profile from the Active Care settings: every tool is
        /// cleared, then each tool whose setting is on is selected again. The internet and Windows
        /// cleaners also take their sub-tool choices from user data. Only then is the progress
        /// model copied, so the copy reflects these selections.
        /// </summary>
        private void PrepareAnalyzeMultiProgressBar()
        {
            // Unselect all tools by first
            foreach (ToolModelBase model in m_Tool.Profiles[ActiveCareProfile].Tools)
            {
                if (model == null)
                    continue;
                model.IsSelected = false;
                if (ActiveCareVM.IsPCCleanupRegistry && model.ToolID == ToolEnum.RegCleanerToolID)
                    model.IsSelected = true;
                if (ActiveCareVM.IsPCCleanupInternet && model.ToolID == ToolEnum.InternetCleanerToolID)
                {
                    model.IsSelected = true;
                    UpdateUserToolSelection(model, UserDBController.Instance.UserData.ActiveCareInternetTools);
                }
                if (ActiveCareVM.IsPCCleanupWindows && model.ToolID == ToolEnum.WindowsCleanerToolID)
                {
                    model.IsSelected = true;
                    UpdateUserToolSelection(model, UserDBController.Instance.UserData.ActiveCareWindowsTools);
                }
                if (ActiveCareVM.IsOptimizeSystemDrive && model.ToolID == ToolEnum.DiskDefragToolID)
                    model.IsSelected = true;
                if (ActiveCareVM.IsOptimizeStartup && model.ToolID == ToolEnum.StartupOptimizerToolID)
                    model.IsSelected = true;
            }

            ToolProgressModel clonedModel = m_Tool.GetToolProgressModel(ActiveCareProfile, false, true);
            this.MultiProgressBarModel.ParentToolProgress = clonedModel;
        }
        /// <summary>
        /// Applies saved sub-tool choices to the tool's AUTOMATIC profile. An entry matches when
        /// its Name equals the sub-tool's numeric id as text; for example, a sub-tool with id 7
        /// matches Name "7", and its Value is read with bool.Parse. Sub-tools without a matching
        /// entry keep their current selection, and a null or empty array changes nothing.
        /// </summary>
        private void UpdateUserToolSelection(ToolModelBase tool, NameValueColumns[] currentSelection)
        {
            if (tool == null)
                return;

            try
            {
                if (tool.Profiles == null)
                    return;

                ToolProfile toolProfile = null;
                if (tool.Profiles.ContainsKey(ProfileEnum.AUTOMATIC.ToString()))
                    toolProfile = tool.Profiles[ProfileEnum.AUTOMATIC.ToString()];

                if (toolProfile != null && toolProfile.Tools != null)
                {
                    foreach (ToolModelBase subTool in toolProfile.Tools)
                    {
                        NameValueColumns subToolUserSelection = null;
                        if (currentSelection != null && currentSelection.Length > 0)
                        {
                            subToolUserSelection = Array.Find(currentSelection,
                                nv => nv.Name.Equals(((int)subTool.ToolID).ToString()));
                            if (subToolUserSelection != null)
                                subTool.IsSelected = bool.Parse(subToolUserSelection.Value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A Value that bool.Parse rejects throws inside the loop, so the sub-tools after
                // it are left unchanged; the error is only logged.
                Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low);
            }
        }
        #endregion
        #region Active Care
        /// <summary>
        /// Recomputed at the start of each pass, and checked again before the repair.
        /// </summary>
        private bool m_activeCareEnabled = true;
        private void StartActiveCareThread()
        {
            // Without the entitlement, nothing is prepared, no thread starts and no close timer is
            // set.
            if (!EntitlementController.ActiveCare)
                return;

            PrepareAnalyzeMultiProgressBar();

            try
            {
                // The pass runs off the UI thread; progress reaches the window through the tool's
                // events and the bound properties.
                Thread ActiveCareThread = new Thread(() => ActiveCare());
                ActiveCareThread.Start();
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low);
            }
        }

        /// <summary>
        /// Body of the worker thread. Because it is not the UI thread, the close for the not-ready
        /// case is queued through the dispatcher rather than called directly.
        /// </summary>
        private void ActiveCare()
        {
            Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);
            //Check to see if active care is ready to run
            m_activeCareEnabled = ActiveCareVM.IsActiveCareSettingEnabled()
                                  && ActiveCareVM.IsActiveCareReadyToRun();
            if (!m_activeCareEnabled)
            {
                try
                {
                    // CloseClick is queued on the UI thread, and this thread returns without
                    // saving a run time or starting the timer.
                    Application.Current.Dispatcher.BeginInvoke(new Action(
                    () =>
                    {
                        CloseClick();
                    }));

                    Controller.Log(Utils.GetCurrentMethodName() + " AC need not run Thread finish", Category.Info, Priority.Low);
                }
                catch (Exception e)
                {
                    Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low);
                }
                return;
            }

            // Read once per pass; together these two settings decide when the window is shown or
            // hidden during the repair step.
            bool ShowProgressAnalysis = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowProgressACAnalysis);
            bool ShowProgressRepair = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowProgressACRepairs);

            SetViewState(DisplayState.AnalyzeProgress);
            bool ShowToastMsg = false;

            // Analysis
            try
            {
                this.MultiProgressBarModel.Initalize();

                if (ShowProgressAnalysis)
                    m_EventAggregator.GetEvent<ActiveCareShowEvent>().Publish(0);

                // Set before PerformAnalysis, so the close timer still starts if the analysis
                // throws.
                ShowToastMsg = true;

                // If this call throws, m_HomePageToolResult keeps its earlier value; when that
                // value is null, the whole repair step is skipped.
                m_HomePageToolResult = (HomePageToolResult)m_Tool.PerformAnalysis(ActiveCareProfile, false, "");
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Medium);
            }

            // Repair
            if (m_HomePageToolResult != null)
            {
                ToolResultModelBase regTr = m_HomePageToolResult.Tools[ToolEnum.RegCleanerToolID];
                ToolResultModelBase internetTr = m_HomePageToolResult.Tools[ToolEnum.InternetCleanerToolID];
                ToolResultModelBase windowsTr = m_HomePageToolResult.Tools[ToolEnum.WindowsCleanerToolID];
                ToolResultModelBase diskDefragTr = m_HomePageToolResult.Tools[ToolEnum.DiskDefragToolID];
                ToolResultModelBase securityOpTr = m_HomePageToolResult.Tools[ToolEnum.SecurityOptimizerToolID];
                ToolResultModelBase netBoostTr = m_HomePageToolResult.Tools[ToolEnum.NetBoosterToolID];
                ToolResultModelBase repairConnTr = m_HomePageToolResult.Tools[ToolEnum.RepairConnectionToolID];
                // Cast to StartupOptimizerToolResult so that its categories can be walked below.
                StartupOptimizerToolResult startupTr = (StartupOptimizerToolResult)m_HomePageToolResult.Tools[ToolEnum.StartupOptimizerToolID];
                ToolResultModelBase memMechanicTr = m_HomePageToolResult.Tools[ToolEnum.MemoryMechanicToolID];

                // Determine if we will use saved tool results (skip).
                if (regTr != null &&
                    (!ActiveCareVM.IsPCCleanupRegistry ||
                    UseSavedToolResult(ToolEnum.RegCleanerToolID)))
                {
                    // A tool is left out of the repair when its setting is off, or when
                    // UseSavedToolResult finds an unexpired credit-hide date for it. The same rule
                    // applies to the four tools that follow.
                    regTr.IsSelected = false;
                }

                if (internetTr != null &&
                    (!ActiveCareVM.IsPCCleanupInternet ||
                    UseSavedToolResult(ToolEnum.InternetCleanerToolID)))
                {
                    internetTr.IsSelected = false;
                }

                if (windowsTr != null &&
                    (!ActiveCareVM.IsPCCleanupWindows ||
                    UseSavedToolResult(ToolEnum.WindowsCleanerToolID)))
                {
                    windowsTr.IsSelected = false;
                }

                if (diskDefragTr != null &&
                    (!ActiveCareVM.IsOptimizeSystemDrive ||
                    UseSavedToolResult(ToolEnum.DiskDefragToolID)))
                {
                    diskDefragTr.IsSelected = false;
                }

                if (startupTr != null &&
                    (!ActiveCareVM.IsOptimizeStartup ||
                    UseSavedToolResult(ToolEnum.StartupOptimizerToolID)))
                {
                    startupTr.IsSelected = false;
                }
                else if (startupTr != null)
                {
                    // Force unnecessary startup item to BE fixed if they exist.
                    startupTr.IsSelected = true;
                    // Only enabled items in the Unnecessary category are selected. Items whose
                    // Enabled has no value or is false keep their current selection, and other
                    // categories are untouched.
                    foreach (TCategory category in startupTr.Categories)
                    {
                        if (category.Category == TUDCategory.Unnecessary && category.Items.Count > 0)
                        {
                            // Make sure all UNNECESSARY startup items are selected.
                            foreach (StartupItemBase startupItem in category.Items)
                            {
                                if (startupItem.Enabled.HasValue)
                                {
                                    if (startupItem.Enabled.Value == true)
                                        startupItem.IsSelected = true;
                                }
                            }
                        }
                    }
                }

                // These four results are always deselected in an Active Care pass.
                if (repairConnTr != null)
                    repairConnTr.IsSelected = false;
                if (securityOpTr != null)
                    securityOpTr.IsSelected = false;
                if (netBoostTr != null)
                    netBoostTr.IsSelected = false;
                if (memMechanicTr != null)
                    memMechanicTr.IsSelected = false;

                // Repair if the AC is enabled and ProgressBar is not "Cancel"
                if (m_activeCareEnabled && MultiProgressBarModel.IsCancelEnabled)
                {
                    // Visibility changes only when the two settings differ: analysis shown and
                    // repair hidden publishes the hide event, the reverse publishes the show
                    // event, and equal settings leave the window as it is.
                    if (!ShowProgressAnalysis && ShowProgressRepair)
                        m_EventAggregator.GetEvent<ActiveCareShowEvent>().Publish(0);
                    else if (ShowProgressAnalysis && !ShowProgressRepair)
                        m_EventAggregator.GetEvent<ActiveCareHideEvent>().Publish(0);

                    SetViewState(DisplayState.RepairProgress);

                    ShowToastMsg = true;

                    try
                    {
                        // A null result leaves the view in RepairProgress with m_IsCompleted still
                        // false, so a later close still sends a cancel.
                        HomePageToolResult hptr = (HomePageToolResult)m_Tool.PerformRepair(m_HomePageToolResult, true, Resources._ActiveCare);
                        if (hptr != null)
                        {
                            // Labels every progress entry as optimized before switching to the
                            // completed view.
                            SetProgressState();
                            hptr.UpdateHomePageResult(new List<ToolEnum>());

                            SetViewState(DisplayState.RepairCompleted);

                            // Marks the pass as finished, so a later CloseClick does not send a
                            // cancel.
                            m_IsCompleted = true;
                        }
                    }
                    catch (Exception e)
                    {
                        Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Medium);
                    }
                }
            }

            // Save the time the ActiveCare Ran
            // The run time is stored as ticks and is written even when analysis or repair failed
            // or was cancelled.
            UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ACLastTimeRunTicks, Utils.DateTimeNow.Ticks.ToString(), true);

            Controller.Log(Utils.GetCurrentMethodName() + " Thread finish with repair", Category.Info, Priority.Low);

            // Without an application instance there is no dispatcher for CloseClick to use, so no
            // timer is started.
            if (Application.Current == null)
                return;

            if (ShowToastMsg)
            {
                // The window then closes itself after one minute.
                StartCloseTimer();
            }
        }

        /// <summary>
        /// Sets the same optimized text on every entry of the progress list; does nothing when no
        /// progress bar model exists.
        /// </summary>
        private void SetProgressState()
        {
            if (MultiProgressBarModel == null)
                return;

            foreach (ToolProgressModel Model in MultiProgressBarModel.ToolProgressList)
            {
                Model.ProgressText = Resources.Optmized;
            }
        }

        private void StartCloseTimer()
        {
            // Interval is 60000 ms, that is, 60 seconds.
            m_CloseUITimer = new System.Timers.Timer(60000);
            m_CloseUITimer.Elapsed += this.Close_Elapsed;
            m_CloseUITimer.Start();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so CloseClick runs off the
        /// UI thread here. The timer is stopped first because AutoReset defaults to true, and it
        /// would otherwise fire again every 60 seconds.
        /// </summary>
        private void Close_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (m_CloseUITimer != null)
                {
                    m_CloseUITimer.Stop();
                    m_CloseUITimer.Dispose();
                }

                CloseClick();
            }
            catch (Exception ex)
            {
                Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low);
            }
        }
        #endregion

        #region Visual Specifics

        /// <summary>
        /// Each state turns exactly one of the three bound flags on; SetViewState maps each value
        /// to its flag.
        /// </summary>
        private enum DisplayState
        {
            AnalyzeProgress,
            RepairProgress,
            RepairCompleted
        }

        private bool analyzeProgress;
        /// <summary>
        /// These bound flags raise PropertyChanged on every set, even when the value does not
        /// change.
        /// </summary>
        public bool AnalyzeProgress
        {
            get
            {
                return analyzeProgress;
            }
            set
            {
                analyzeProgress = value;
                RaisePropertyChanged(() => AnalyzeProgress);
            }
        }

        private bool repairProgress;
        public bool RepairProgress
        {
            get
            {
                return repairProgress;
            }
            set
            {
                repairProgress = value;
                RaisePropertyChanged(() => RepairProgress);
            }
        }

        private bool repairCompleted;
        public bool RepairCompleted
        {
            get
            {
                return repairCompleted;
            }
            set
            {
                repairCompleted = value;
                RaisePropertyChanged(() => RepairCompleted);
            }
        }

        /// <summary>
        /// Clears all three flags before setting one, so two states are never active together; an
        /// unlisted value leaves all three false.
        /// </summary>
        private void SetViewState(DisplayState state)
        {
            AnalyzeProgress = false;
            RepairProgress = false;
            RepairCompleted = false;

            switch (state)
            {
                default:
                    break;
                case DisplayState.AnalyzeProgress:
                    AnalyzeProgress = true;
                    break;
                case DisplayState.RepairProgress:
                    RepairProgress = true;
                    break;
                case DisplayState.RepairCompleted:
                    RepairCompleted = true;
                    break;
            }
        }

        /// <summary>
        /// Returns true only while the stored credit-hide expiry for this tool lies in the future.
        /// If no value is stored, it returns false. The key is the column name, "_", and the
        /// numeric tool id, as the dashboard writes it.
        /// </summary>
        private bool UseSavedToolResult(ToolEnum toolId)
        {
            bool bRet = false;

            string key = UserDataTableColumns.CreditHideToolExpiryDate + "_" + (int)toolId;
            string dtstr_creditHide = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, key);
            if (!string.IsNullOrEmpty(dtstr_creditHide))
            {
                DateTime dt_creditHide = Utils.ConvertToDate(dtstr_creditHide);
                // Example: an expiry 30 seconds ahead gives 30 and returns true; an expiry equal
                // to now gives 0 and returns false.
                if ((dt_creditHide - Utils.DateTimeNow).TotalSeconds > 0)
                {
                    bRet = true;
                }
            }

            return bRet;
        }
        #endregion
    }
}
