/*
 * Drives a wizard screen that lists one tool's analysis results and lets the user act on them.
 * Init looks up the tool's model, picks its first available profile and shows the current scan
 * result. It then starts a background thread that either reads the stored safety-check result or
 * runs an Analyze action, wraps the result for display and hooks item selection to the buttons.
 * When the tool is the safety check, or every prerequisite state is None, a second thread passes
 * the raw result to the tool's repair. Refresh and clean both rerun the analysis, while uninstall
 * and the uninstall selector start the repair thread directly.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;


namespace SM.Tools.Wizards.ViewModels
{
    /// <summary>
    /// Exported as shared, so the composition container hands the same instance to every importer.
    /// </summary>
    [Export(typeof(WizardParentListViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WizardParentListViewModel : NotificationObject
    {
        private IEventAggregator m_EventAggregator;
        private ILoggerFacade m_Logger;
        private ToolEnum toolId;
        private string txtHeaderToolName;
        private string txtHeaderToolDescription;
        /// <summary>
        /// Profile used for the Analyze action, kept as Standard when the tool offers none of the
        /// listed profiles.
        /// </summary>
        string ActiveProfileName = ProfileEnum.Standard.ToString();
        /// <summary>
        /// Order of preference for Init: the first name found in the tool's Profiles wins, so a
        /// tool offering Companion and Standard runs with Companion.
        /// </summary>
        string[] availableProfiles = new string[] { ProfileEnum.PCTuneup.ToString(), ProfileEnum.Companion.ToString(), ProfileEnum.Standard.ToString() };
        private ToolModelBase toolModel;
        private ToolProgressModel parentToolProgress;
        private ListViewColumnList columnList;

        /// <summary>
        /// Dependencies come from the composition container; the commands are bound here so the
        /// view can use them before Init runs.
        /// </summary>
        [ImportingConstructor]
        public WizardParentListViewModel(IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            m_EventAggregator = eventAggregator;
            m_Logger = logger;
            this.ExitButtonCommand = new DelegateCommand(ExitButtonClick);
            this.CleanSelectedCommand = new DelegateCommand(this.CleanupClick);
            BtnRefreshListCommand = new DelegateCommand(this.BtnRefreshListClick);
            this.UninstallCommand = new DelegateCommand(this.UninstallClick);            
            this.OptionsButtonCommand = new DelegateCommand(OptionsButtonClicked);
        }

        #region ICommands
        public ICommand ExitButtonCommand { get; set; }
        public ICommand CleanSelectedCommand { get; set; }
        public ICommand BtnRefreshListCommand { get; set; }
        public ICommand UninstallCommand { get; set; }
        public ICommand OptionsButtonCommand { get; set; }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Refresh and clean both rerun the full analysis on a new thread rather than acting on the
        /// current list.
        /// </summary>
        private void BtnRefreshListClick()
        {
            this.StartToolActionThread();
        }
       
        private void ExitButtonClick()
        {
            AppContext.ShowMainControl();
        }

        private void OptionsButtonClicked()
        {
            // Publishes the options event with a payload of 0 before switching the full view to
            // the options control.
            m_EventAggregator.GetEvent<OptionsSelectedEvent>().Publish(0);
            AppContext.DisplayFullView("SMOptionsControl");
        }
        private void CleanupClick()
        {
            this.StartToolActionThread();
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Backing field for IsProgressState, true while the analysis thread is loading a result.
        /// </summary>
        bool isProgressState = false;
       

        /// <summary>
        /// Must run before the commands are used, since it sets ToolModel and the first analysis
        /// result that the handlers and the repair step read.
        /// </summary>
        public void Init(talnenia.SDKCommon.ToolEnum toolId)
        {
            this.ToolId = toolId;
            ToolModel = SDKModel.Tools[ToolId];
            this.TxtHeaderToolName = this.ToolModel.DisplayName;
            this.TxtHeaderToolDescription = this.ToolModel.Description;

            foreach (String profile in availableProfiles)
            {
                if (this.ToolModel.Profiles.ContainsKey(profile))
                {
                    this.ActiveProfileName = profile;
                    break;
                }
            }
            SafetyCheckResultModel prerequisites = null;
            // Shows the current scan result straight away; the analysis thread later replaces it
            // with a fresh wrapper, and the prerequisites output is not read.
            this.ToolResultModel = SDKModel.CurrentScanResult.SelectToolResultModel(toolId, out prerequisites, true);
            StartToolActionThread();
        }
      
        /// <summary>
        /// Raw result from the last analysis, kept so PerformUninstallRepair can clear its
        /// selection and hand it to PerformRepair.
        /// </summary>
        talnenia.SDKModels.ToolResultModelBase m_ResultModel;
        /// <summary>
        /// Start a separate thread for the Load and Render actions
        /// to take advantage of multiple cpus if available, on multiple cpu machines
        /// the UI is still responsive to the user
        /// </summary>
        private void StartToolActionThread()
        {
            try
            {
                Thread thread = new Thread(() => SetupSpecificToolView());
                thread.Start();
            }
            catch (Exception x)
            {
                // This catch only covers creating and starting the thread; failures inside the
                // analysis are caught and logged in SetupSpecificToolView.
                talnenia.Controller.Controller.Log(talnenia.Controller.Utils.GetCurrentMethodName(), x, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Medium);
            }
        }

        private void SetupSpecificToolView()
        {
            try
            {
                this.IsProgressState = true;
                // The safety-check tool reads the stored scan result instead of running a new
                // Analyze action.
                if (this.toolId == ToolEnum.SafetyCheckToolID)
                {
                    m_ResultModel = SDKModel.CurrentScanResult.GetToolResult(this.toolId);
                }
                else
                {
                    m_ResultModel = this.ToolModel.PerformAction(ActionEnum.Analyze, ActiveProfileName);
                }

                // Without a result the method stops here: no wrapper, item handlers or repair step
                // are set up.
                if (m_ResultModel == null)
                {
                    return;
                }
                this.ToolResultModel = m_ResultModel.GetToolResultWrapper(toolId);

                // Reset on every analysis so a later repair starts with ConfirmUninstall cleared.
                m_ResultModel.ConfirmUninstall = false;

                // Any selection in the wrapper or in one of its items calls ItemSelected, which
                // turns the buttons back on.
                this.ToolResultModel.ListItemSelectionHandle += new ListItemSelectionHandler(ItemSelected);
                SetItemSelectionEvent(this.toolResultModel);
                
                // Buttons stay disabled until the user selects an item.
                IsButtonEnabled = false;
                if (this.toolResultModel != null && this.toolResultModel.Tools != null && this.toolResultModel.Tools.Count > 0)
                {
                    // Assigns the backing field directly, so SelectedTabItem raises no change
                    // notification here.
                    this.selectedTabItem = this.toolResultModel.Tools.First();
                }
                this.IsProgressState = false;
                
                // Stays true only when every remediation state is None; an empty set of states
                // also leaves it true.
                bool safetyCheckResult = true;
                foreach (ItemStateEnum item in m_ResultModel.Prerequistes.GetRemediationStateData())
                {
                    if (item != ItemStateEnum.None)
                    {
                        safetyCheckResult = false;
                        break;
                    }
                }
                // The safety-check tool always goes on to the repair thread; any other tool goes
                // on only when safetyCheckResult is still true.
                if (ToolId == ToolEnum.SafetyCheckToolID || (ToolId != ToolEnum.SafetyCheckToolID && safetyCheckResult))
                {
                    this.StartUninstallRepairThread(this.ToolId);
                }
            }
            catch (Exception x)
            {
                talnenia.Controller.Controller.Log(talnenia.Controller.Utils.GetCurrentMethodName(), x, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Low);
            }
        }
        /// <summary>
        /// Hooks the items of each child entry in Tools and then the wrapper's own items.
        /// </summary>
        private void SetItemSelectionEvent(ToolResultModelBase toolResult)
        {
            if (toolResult != null && toolResult.Tools != null && toolResult.Tools.Count > 0)
            {
                foreach (ToolResultModelBase cat in toolResult.Tools)
                {
                    SetItemsSelectionEvent(cat.Items);
                }
            }
            SetItemsSelectionEvent(toolResult.Items);
        }
        private void SetItemsSelectionEvent(ProblemItemList items)
        {
            if (items != null && items.Count > 0)
            {
                foreach (BaseProblemItem item in items)
                {
                    item.ListItemSelectionHandle += new ListItemSelectionHandler(ItemSelected);
                }
            }
        }
        /// <summary>
        /// The tool id argument is not read; any selection simply enables the buttons.
        /// </summary>
        void ItemSelected(ToolEnum toolId)
        {
            this.IsButtonEnabled = true;
        }
        #endregion

        #region Notifiable Props
        public ToolEnum ToolId
        {
            get { return toolId; }
            set
            {
                if (toolId != value)
                {
                    toolId = value;
                    this.RaisePropertyChanged(() => ToolId);
                }
            }
        }
        ToolResultModelBase toolResultModel;
        /// <summary>
        /// Unlike the other properties, this setter raises a notification even when the same value
        /// is assigned.
        /// </summary>
        public ToolResultModelBase ToolResultModel
        {
            get
            {
                return toolResultModel;
            }
            set
            {
                toolResultModel = value;
                this.RaisePropertyChanged(() => this.ToolResultModel);
            }
        }
        public string TxtHeaderToolName
        {
            get
            {
                return txtHeaderToolName;
            }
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
            get
            {
                return txtHeaderToolDescription;
            }
            set
            {
                if (txtHeaderToolDescription != value)
                {
                    txtHeaderToolDescription = value;
                    this.RaisePropertyChanged(() => this.TxtHeaderToolDescription);
                }
            }
        }
        public ToolModelBase ToolModel
        {
            get { return toolModel; }
            set
            {
                if (toolModel != value)
                {
                    toolModel = value;
                    this.RaisePropertyChanged(() => this.ToolModel);
                }
            }
        }
        public ToolProgressModel ParentToolProgress
        {
            get
            {
                return parentToolProgress;
            }
            set
            {
                if (parentToolProgress != value)
                {
                    parentToolProgress = value;
                    this.RaisePropertyChanged(() => this.ParentToolProgress);
                }
            }
        }
        public ListViewColumnList ColumnList
        {
            get
            {
                return columnList;
            }
            set
            {
                if (columnList != value)
                {
                    columnList = value;
                    this.RaisePropertyChanged(() => this.ColumnList);
                }
            }
        }

        private int selectedTabIndex = 0;
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set
            {
                if (selectedTabIndex != value)
                {
                    selectedTabIndex = value;
                    this.RaisePropertyChanged(() => SelectedTabIndex);
                }
            }
        }
        /// <summary>
        /// Starts at -1, meaning no entry chosen.
        /// </summary>
        private int uninstallSelectedIndex = -1;
        public int UninstallSelectedIndex
        {
            get { return uninstallSelectedIndex; }
            // Choosing entry 0 starts the repair thread for the software inventory tool. Every
            // assignment resets the value to -1 and notifies, so the getter always reports -1
            // afterwards and the same entry can be chosen again.
            set
            {
                ToolEnum toolId = ToolEnum.SoftwareInventoryToolID;
                if (value == 0)
                {
                    this.StartUninstallRepairThread(toolId);
                }
                uninstallSelectedIndex = -1;
                this.RaisePropertyChanged(() => UninstallSelectedIndex);
            }
        }
        public bool IsProgressState
        {
            get { return this.isProgressState; }
            set
            {
                if (this.isProgressState != value)
                {
                    this.isProgressState = value;
                    this.RaisePropertyChanged(() => this.IsProgressState);
                }
            }
        }
        /// <summary>
        /// Starts enabled; each analysis sets it to false until an item selection raises
        /// ItemSelected.
        /// </summary>
        private bool isButtonEnabled = true;
        public bool IsButtonEnabled
        {
            get { return this.isButtonEnabled; }
            set
            {
                if (this.isButtonEnabled != value)
                {
                    this.isButtonEnabled = value;
                    this.RaisePropertyChanged(() => this.IsButtonEnabled);
                }
            }
        }
        ToolResultModelBase selectedTabItem;
        public ToolResultModelBase SelectedTabItem
        {
            get
            {
                return selectedTabItem;
            }
            set
            {
                if (this.selectedTabItem != value)
                {
                    selectedTabItem = value;
                    this.RaisePropertyChanged(() => this.SelectedTabItem);
                }
            }
        }
        #endregion

        private void UninstallClick()
        {
            StartUninstallRepairThread(ToolEnum.SoftwareInventoryToolID);
        }
        /// <summary>
        /// Runs the repair on its own thread; as in StartToolActionThread, this catch only covers
        /// starting the thread.
        /// </summary>
        private void StartUninstallRepairThread(ToolEnum toolId)
        {
            try
            {
                Thread thread = new Thread(()
                    => this.PerformUninstallRepair(toolId));
                thread.Start();
            }
            catch (Exception x)
            {
                talnenia.Controller.Controller.Log(talnenia.Controller.Utils.GetCurrentMethodName(), x, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.High);
            }
        }
        /// <summary>
        /// Clears the raw result's selection, marks the tab at SelectedTabIndex and its selected
        /// list item, then passes the raw result to PerformRepair. If Tools has no entry at that
        /// index or no selected list item, the exception is caught and logged at medium priority.
        /// </summary>
        public void PerformUninstallRepair(ToolEnum toolId)
        {
            try
            {
                m_ResultModel.IsSelected = false;
                this.toolResultModel.Tools[SelectedTabIndex].IsSelected = true;
                this.toolResultModel.Tools[SelectedTabIndex].SelectedListItem.IsSelected = true;

                this.ToolModel.PerformRepair(m_ResultModel);
            }
            catch (Exception x)
            {
                talnenia.Controller.Controller.Log(talnenia.Controller.Utils.GetCurrentMethodName(), x, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Medium);
            }
        }
    }
}
