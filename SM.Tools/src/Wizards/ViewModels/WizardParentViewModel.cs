/*
 * Drives the wizard screen for one tool. It moves from a pre-analysis screen where sub-tools are
 * picked, to a progress screen while a worker thread analyzes or repairs, and then to a results
 * screen where found items can be cleaned or excluded. Analyze and clean both build a
 * ToolProgressModel tree, turn it into ToolTabList, hand it to MultiProgressBarModel and start
 * PerformToolAction on a new thread; that thread sets ToolResultModel and the state flags, and it
 * sends collection and text changes through the WPF dispatcher. m_IsAnalyze is set by the click
 * handlers before the thread starts, and it decides which action runs and which state follows.
 * Tool selection is kept in ToolSelectionStatus and written to the user database before each
 * analysis and when leaving the pre-analysis screen, except for SecurityOptimizerToolID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Utils;
using talnenia.Resources.Resources;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;
using System.Threading;
using System.Windows.Controls;

namespace SM.Tools.Wizards.ViewModels
{
    [Export(typeof(WizardParentViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class WizardParentViewModel : NotificationObject
    {
        /// <summary>
        /// Profile key passed to GetToolProgressModel and PerformAnalysis; it starts as the
        /// RecommendedSelected name.
        /// </summary>
        string ActiveProfileName = ProfileEnum.RecommendedSelected.ToString();
        readonly string[] availableProfiles = { ProfileEnum.AllSelected.ToString(),
                                  ProfileEnum.NoneSelected.ToString(),
                                  ProfileEnum.RecommendedSelected.ToString() };
        readonly IEventAggregator m_EventAggregator;
        readonly ILoggerFacade m_Logger;
        /// <summary>
        /// Chooses the branch PerformToolAction takes on the worker thread, and whether
        /// ShowResultPage ends in the result state or the clean-completed state; the click handlers
        /// set it before the thread starts.
        /// </summary>
        bool m_IsAnalyze = true;
        bool m_IsStartOverClicked;
        /// <summary>
        /// True while PerformToolAction runs an action; CancelClickEvent forwards a cancel to the
        /// progress model only while this is set.
        /// </summary>
        bool IsActionInProgress;
        /// <summary>
        /// Set by ShowResultPage to whether any first-level result has sub-results; the repair
        /// branch of PerformToolAction reads it to decide whether ToolResultModel is a wrapper
        /// whose first child must be repaired. Starts true.
        /// </summary>
        bool IsSubToolExists = true;
        /// <summary>
        /// Count of selected tools outside the five top-level cleaner IDs.
        /// ToolModelSelectionHandler raises and lowers it and SelectOriginallySelectedTools raises
        /// it; any count above zero enables Analyze.
        /// </summary>
        int m_itemSelectionCount;
        /// <summary>
        /// Tool ID to selected flag. UpdateUserDB rebuilds it from the current tool tree and
        /// SelectOriginallySelectedTools reads it back.
        /// </summary>
        Dictionary<ToolEnum, bool> ToolSelectionStatus = new Dictionary<ToolEnum, bool>();

        ToolEnum toolId;
        bool internetJunkCannotCleanOverlayVisibility;
        ObservableCollection<BrowserItem> browsersItems;
        bool internetJunkCannotCleanOverlayDontPromptAgainChecked;

        /// <summary>
        /// MEF constructor; with the Shared creation policy the container hands out a single
        /// instance, so these subscriptions and commands serve every wizard opened through it.
        /// </summary>
        [ImportingConstructor]
        public WizardParentViewModel(IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            m_EventAggregator = eventAggregator;
            m_Logger = logger;

            // Without an aggregator the app-close and wizard-selected events are not subscribed,
            // but the commands below are still created.
            if (eventAggregator != null)
            {
                m_EventAggregator.GetEvent<AppCloseEvent>().Subscribe(OnAppCloseEvent);
                m_EventAggregator.GetEvent<WizardSelectedEvent>().Subscribe(OnWizardSelectedEvent);
            }

            ExitButtonCommand = new DelegateCommand(ExitButtonClick);
            AnalyzeCommand = new DelegateCommand(AnalyzeClick);
            CleanSelectedCommand = new DelegateCommand(CleanupClick);
            // Both clean commands run the same handler, so what gets repaired depends only on what
            // is selected in ToolResultModel when the worker thread checks it.
            CleanAllCommand = new DelegateCommand(CleanupClick);
            StartOverCommand = new DelegateCommand(StartOverClick);
            OptionsButtonCommand = new DelegateCommand(OptionsButtonClicked);
            ExcludeItemCommand = new DelegateCommand<object>(ExcludeItemClick);
            InternetJunkCannotCleanOverlayOKButtonCommand = new DelegateCommand(InternetJunkCannotCleanOverlayOKButtonClick);

            IsLoadingOverlay = false;
        }

        #region #html
        /// <summary>
        /// Summary line for the whole result, written on the UI thread by ShowResultPage.
        /// </summary>
        string resultsOutputText = string.Empty;
        public string ResultsOutputText
        {
            get
            {
                return resultsOutputText;
            }
            set
            {
                if (resultsOutputText != value)
                {
                    resultsOutputText = value;
                    RaisePropertyChanged(() => ResultsOutputText);
                }
            }
        }
        #endregion

        #region #Commands
        public ICommand ExitButtonCommand { get; set; }
        public ICommand CleanSelectedCommand { get; set; }
        public ICommand CleanAllCommand { get; set; }
        public ICommand StartOverCommand { get; set; }
        public ICommand OptionsButtonCommand { get; set; }
        public ICommand ExcludeItemCommand { get; set; }
        public ICommand InternetJunkCannotCleanOverlayOKButtonCommand { get; set; }

        void InternetJunkCannotCleanOverlayOKButtonClick()
        {
            InternetJunkCannotCleanOverlayVisibility = false;
        }

        /// <summary>
        /// On application close a running analyze or repair is cancelled through the progress
        /// model; the string argument is not read.
        /// </summary>
        void OnAppCloseEvent(string appClose)
        {
            CancelClickEvent();
        }

        /// <summary>
        /// The dashboard cards' "Open tool": the cleaner wizard on that tool, or NetBooster's own
        /// wizard, opened as the Toolbox opens them.
        /// </summary>
        void OnWizardSelectedEvent(int toolId)
        {
            if (toolId == (int)ToolEnum.NetBoosterToolID)
            {
                AppContext.DisplayFullView("NetBoosterOptimizeView");
                m_EventAggregator.GetEvent<NetBoosterOptimizeSelectedEvent>().Publish(0);
                return;
            }
            Init((ToolEnum)toolId);
            AppContext.DisplayFullView("WizardParentControl");
        }

        /// <summary>
        /// Excludes the clicked row's problem: removes it from the shown results and adds its
        /// DisplayName to the matching cleaner's exclusion table. Only the internet and registry
        /// cleaner categories are handled, and a row from any other category is left as it is. obj
        /// must be a ListViewItem whose Content is a BaseProblemItem, or the casts throw.
        /// </summary>
        void ExcludeItemClick(object obj)
        {
            // The category comes from SelectedTabItem. When a tab past the first is selected and
            // ToolResultModel has that many tools, the tool at SelectedTabIndex decides it
            // instead, and index 0 keeps SelectedTabItem's ID.
            var problemCategory = SelectedTabItem.ToolID;
            if (SelectedTabIndex > 0 && ToolResultModel.Tools.Count > SelectedTabIndex)
            {
                problemCategory = ToolResultModel.Tools[SelectedTabIndex].ToolID;
            }
            var lstViewItem = (ListViewItem) obj;
            var item = (BaseProblemItem)lstViewItem.Content;
            var strItemValue = item.DisplayName;
            if (problemCategory == ToolEnum.InternetCleanerToolID)
            {
                // The new row's key is one more than the numeric Name of the table's last row: a
                // last Name of "7" gives key "8". An empty or null table, or a Name that does not
                // parse (TryParse then leaves 0), gives "1".
                var i = 0;
                if (UserDBController.Instance.UserData.InternetExclusionTable != null && UserDBController.Instance.UserData.InternetExclusionTable.Length != 0)
                    int.TryParse(
                        UserDBController.Instance.UserData.InternetExclusionTable[UserDBController.Instance.UserData.InternetExclusionTable.Length - 1].Name,
                        out i);
                i++;
                // The item is removed from SelectedTabItem's lists before the exclusion is stored.
                DeleteToolItem(SelectedTabItem, item);
                UserDBController.Instance.InsertValue(ControllerTables.InternetExclusionTable, i.ToString(), strItemValue, true);
            }
            else if (problemCategory == ToolEnum.RegCleanerToolID)
            {
                // Same key scheme as the internet branch, applied to the registry exclusion table.
                var i = 0;
                if (UserDBController.Instance.UserData.ExclusionTable != null && UserDBController.Instance.UserData.ExclusionTable.Length != 0)
                    int.TryParse(
                        UserDBController.Instance.UserData.ExclusionTable[UserDBController.Instance.UserData.ExclusionTable.Length - 1].Name,
                        out i);
                i++;
                DeleteToolItem(SelectedTabItem, item);
                UserDBController.Instance.InsertValue(ControllerTables.ExclusionTable, i.ToString(), strItemValue, true);
            }
        }

        /// <summary>
        /// Removes the problem from toolResult's own Items (the list the tab shows, which a clean
        /// sends too), then searches two levels below toolResult for it and removes it from the
        /// first list that holds it. A sub-tool left with no items is removed from its parent; a
        /// first-level tool left empty is removed from toolResult. Exceptions are logged and
        /// swallowed.
        /// </summary>
        void DeleteToolItem(ToolResultModelBase toolResult, BaseProblemItem problem)
        {
            try
            {
                // The tab's own list loses the problem first, whether or not it is also found
                // further down.
                toolResult.Items.Remove(problem);
                ToolResultModelBase holdingTool = null;
                ToolResultModelBase holdingSubTool = null;
                // Each first-level tool either has sub-tools, which are searched one level
                // further, or has its own Items, which are searched directly.
                foreach (var item1 in toolResult.Tools)
                {
                    if (item1.Tools != null && item1.Tools.Count > 0)
                    {
                        foreach (var item2 in item1.Tools)
                        {
                            if (item2.Items != null && item2.Items.Count > 0 && item2.Items.Contains(problem))
                            {
                                item2.Items.Remove(problem);
                                holdingSubTool = item2;
                                break;
                            }
                        }
                        // If no sub-tool held the problem, or the one that did still has items,
                        // the outer loop goes on to later first-level tools; holdingSubTool keeps
                        // its value across iterations.
                        if (holdingSubTool == null || holdingSubTool.Items == null || holdingSubTool.Items.Count != 0)
                            continue;
                        if (holdingSubTool.Items == null || holdingSubTool.Items.Count != 0) break;
                        // A sub-tool emptied by this removal is dropped from its parent and the
                        // search stops.
                        item1.Tools.Remove(holdingSubTool);
                        break;
                    }
                    else if (item1.Items != null && item1.Items.Count > 0 && item1.Items.Contains(problem))
                    {
                        item1.Items.Remove(problem);
                        holdingTool = item1;
                        break;
                    }
                }
                // Only a first-level tool holding items directly is removed from toolResult when
                // it is emptied; a parent whose last sub-tool was removed stays in place.
                if (holdingTool != null && holdingTool.Items != null && holdingTool.Items.Count == 0)
                    toolResult.Tools.Remove(holdingTool);
            }
            catch (Exception ex)
            {
                Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// Publishes the current tool ID as an int, then replaces the full view with the options
        /// control.
        /// </summary>
        void OptionsButtonClicked()
        {
            m_EventAggregator.GetEvent<OptionsSelectedEvent>().Publish((int)ToolId);

            AppContext.DisplayFullView("SMOptionsControl");
        }

        /// <summary>
        /// Cancels only when a progress model exists and PerformToolAction is running; otherwise
        /// nothing happens.
        /// </summary>
        private void CancelClickEvent()
        {
            if (MultiProgressBarModel != null && IsActionInProgress)
            {
                MultiProgressBarModel.CancelClick();
            }
        }

        void ExitButtonClick()
        {
            // Selection is saved only while the pre-analysis screen is showing; leaving from the
            // progress or results screen does not write it.
            if(IsAnalyzeState)
            {
                UpdateUserDB();
            }

            CancelClickEvent();

            // Unhooks the six progress callbacks so this tool model stops reporting to the
            // progress bar model. MultiProgressBarModel must be set whenever ToolModel is, or
            // building the first delegate throws.
            if (ToolModel != null)
            {
                ToolModel.ActionProgress -= MultiProgressBarModel.ProgressCallback;
                ToolModel.ActionBegin -= MultiProgressBarModel.ActionBeginCallback;
                ToolModel.ActionEnd -= MultiProgressBarModel.ActionEndCallback;
                ToolModel.PathUpdate -= MultiProgressBarModel.PathUpdateCallback;
                ToolModel.ResetCancel -= MultiProgressBarModel.ResetCancelCallback;
                ToolModel.QueryCancel -= MultiProgressBarModel.QueryCancelCallback;
            }
            AppContext.ShowMainControl();
        }
          
        public ICommand AnalyzeCommand { get; set; }

        /// <summary>
        /// Order matters: the selection is saved first, then the progress tree is built from
        /// ToolModel and turned into tabs, and only then is the worker started, because
        /// StartToolActionClick hands ParentToolProgress to the progress bar model.
        /// </summary>
        void AnalyzeClick()
        {
            UpdateUserDB();
            m_IsAnalyze = true;
            var isInternetCleaner = false;
            if (ToolId == ToolEnum.InternetCleanerToolID)
            {
                isInternetCleaner = true;
            }
            // The second argument is true only for the internet cleaner; the last argument is true
            // here, while ShowPreAnalyze passes false.
            ParentToolProgress = ToolModel.GetToolProgressModel(ActiveProfileName, isInternetCleaner, true);
            
            SetAnalyzeProgress();
            StartToolActionClick();
        }

        /// <summary>
        /// Repair tabs come from ToolResultModel, not ToolModel. StartToolActionClick first shows
        /// the analyzing text, and the worker switches to the repairing text through
        /// SetCleanProgressState only when something is selected.
        /// </summary>
        void CleanupClick()
        {
            m_IsAnalyze = false;
            SetRepairProgress();
            StartToolActionClick();
        }

        /// <summary>
        /// Returns to analyze mode and re-initialises the wizard for the current tool.
        /// </summary>
        void StartOverClick()
        {
            m_IsAnalyze = true;
            m_IsStartOverClicked = true;
            Init(ToolId);
        }

        /// <summary>
        /// The progress model must receive ParentToolProgress before the progress screen is shown
        /// and the thread starts.
        /// </summary>
        void StartToolActionClick()
        {
            MultiProgressBarModel.ParentToolProgress = ParentToolProgress;
            SetProgressState();
            StartToolActionThread();
        }

        /// <summary>
        /// Builds ToolTabList with one tab per progress entry. When the first sub-tool has no
        /// sub-tools of its own, the tool is treated as flat: ParentToolProgress is wrapped in a
        /// fresh selected holder and becomes the single tab. Otherwise each first-level sub-tool
        /// progress becomes a tab, and with no sub-tools the list is empty. A null
        /// SubToolProgressList throws, and the exception is only logged.
        /// </summary>
        void SetAnalyzeProgress()
        {
            if (ParentToolProgress == null) return;
            try
            {
                if (ParentToolProgress.SubToolProgressList.Count > 0 &&
                    ParentToolProgress.SubToolProgressList[0].SubToolProgressList.Count == 0)
                {
                    // The holder exists only to supply the list that ToolTabList is built from; it
                    // is not stored anywhere.
                    var originalSubToolProgressList = new ToolProgressModel();
                    originalSubToolProgressList.ToolModel = ParentToolProgress.ToolModel;
                    originalSubToolProgressList.SubToolProgressList = new ObservableCollection<ToolProgressModel>();
                    originalSubToolProgressList.IsSelected = true;
                    originalSubToolProgressList.SubToolProgressList.Add(ParentToolProgress);
                    ToolTabList =
                        new ObservableCollection<ToolProgressModel>(originalSubToolProgressList.SubToolProgressList);
                    return;
                }
                ToolTabList =
                    new ObservableCollection<ToolProgressModel>(ParentToolProgress.SubToolProgressList);
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.None, true);
            }
        }

        /// <summary>
        /// Builds the repair tabs from ToolResultModel, keeping only non-null entries that have
        /// sub-progress of their own. When ToolResultModel or the built progress tree is null,
        /// ToolTabList is left as it was.
        /// </summary>
        void SetRepairProgress()
        {
            try
            {
                if (ToolResultModel != null)
                {
                    ParentToolProgress = ToolResultModel.GetToolProgressModel(false);
                    if (ParentToolProgress != null && ParentToolProgress.SubToolProgressList != null)
                    {
                        ToolTabList =
                            new ObservableCollection<ToolProgressModel>(
                                ParentToolProgress.SubToolProgressList.Where((t => t != null && t.SubToolProgressList.Count > 0)));
                    }
                }
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.None, true);
            }
        }

        /// <summary>
        /// Walks the tool tree depth-first through LoopTools and stores each tool's IsSelected
        /// under its ToolID. The first value seen for an ID wins, so a later tool with the same ID
        /// is not recorded. Returns false only for a null tool, and that stops LoopTools from
        /// visiting the tool's later siblings.
        /// </summary>
        public bool RecordToolSelection(ToolModelBase tool)
        {
            if (tool == null) return false;
            try
            {
                if (!ToolSelectionStatus.ContainsKey(tool.ToolID))
                {
                    ToolSelectionStatus.Add(tool.ToolID, tool.IsSelected);
                }
                LoopTools(tool, RecordToolSelection);
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
            return true;
        }

        /// <summary>
        /// Inverse of RecordToolSelection: each tool takes back its recorded flag, and tools with
        /// no recorded entry are unselected. Selected tools outside the five top-level cleaner IDs,
        /// the same set ToolModelSelectionHandler ignores, each add one to m_itemSelectionCount.
        /// The counter is not reset here.
        /// </summary>
        bool SelectOriginallySelectedTools(ToolModelBase tool)
        {
            if (tool == null) return false;
            try
            {
                if (ToolSelectionStatus.ContainsKey(tool.ToolID))
                {
                    tool.IsSelected = ToolSelectionStatus[tool.ToolID];
                    if (tool.IsSelected && tool.ToolID!=ToolEnum.PCCleanerToolID && tool.ToolID!=ToolEnum.InternetCleanerToolID
                        && tool.ToolID != ToolEnum.WindowsCleanerToolID && tool.ToolID!=ToolEnum.RegCleanerToolID
                        && tool.ToolID!=ToolEnum.JunkCleanerToolID)
                    {
                        m_itemSelectionCount++;
                    }
                }
                else
                {
                    tool.IsSelected = false;
                }
                LoopTools(tool, SelectOriginallySelectedTools);
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
            return true;
        }

        /// <summary>
        /// Applies action to each child listed in the tool's AllSelected profile, so only tools in
        /// that profile are visited. Because of the &amp;&amp; short-circuit, once an action
        /// returns false the remaining children are skipped. Returns false when Profiles is null,
        /// and true when there is no AllSelected profile or it lists no tools.
        /// </summary>
        bool LoopTools(ToolModelBase tool, Func<ToolModelBase, bool> action)
        {
            var bAllSucceeded = true;
            if (tool.Profiles == null) return !bAllSucceeded;
            ToolProfile toolProfile = null;
            if ((tool.Profiles.ContainsKey(ProfileEnum.AllSelected.ToString())))
            {
                toolProfile = tool.Profiles[ProfileEnum.AllSelected.ToString()];
            }
            if (toolProfile != null && toolProfile.Tools != null)
            {
                foreach (var t in toolProfile.Tools)
                {
                    bAllSucceeded = bAllSucceeded && action(t);
                }
            }
            return bAllSucceeded;
        }

        /// <summary>
        /// Hooks ToolModelSelectionHandler onto every tool in the tree, skipping any tool whose
        /// event already has a handler, so repeated calls over the same tree do not subscribe
        /// twice.
        /// </summary>
        bool RegisterToolModelSelection(ToolModelBase tool)
        {
            if (tool == null) return false;
            try
            {
                if (tool.ToolSelectionEvent == null)
                {
                    tool.ToolSelectionEvent += ToolModelSelectionHandler;
                }
                LoopTools(tool, RegisterToolModelSelection);
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
            return true;
        }

        /// <summary>
        /// The five top-level cleaner IDs and the enum's default value never change the counter;
        /// every other tool moves it by one. Example: selecting two items gives 2 and enables
        /// Analyze and pre-clean; unselecting both brings it to 0 and disables them, as does any
        /// value below zero.
        /// </summary>
        void ToolModelSelectionHandler(ToolEnum toolEnum, bool isSelected)
        {
            switch (toolEnum)
            {
                case ToolEnum.PCCleanerToolID:
                    return;
                case ToolEnum.InternetCleanerToolID:
                    return;
                case ToolEnum.WindowsCleanerToolID:
                    return;
                case ToolEnum.RegCleanerToolID:
                    return;
                case ToolEnum.JunkCleanerToolID:
                    return;
                default:
                    if (toolEnum == default(ToolEnum))
                    {
                        return;
                    }
                    break;
            }
            
            if (isSelected)
            {
                m_itemSelectionCount++;
            }
            else
            {
                m_itemSelectionCount--;
            }

            if (m_itemSelectionCount > 0)
            {
                IsAnalyzeEnabled = true;
                IsPreClean = true;
            }
            else
            {
                IsAnalyzeEnabled = false;
                IsPreClean = false;
            }
            
        }

        int selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set
            {
                selectedTabIndex = value;
                RaisePropertyChanged(() => SelectedTabIndex);
            }
        }
        bool isAnalyzeEnabled;
        public bool IsAnalyzeEnabled
        {
            get { return isAnalyzeEnabled; }
            set
            {
                isAnalyzeEnabled = value;
                RaisePropertyChanged(() => IsAnalyzeEnabled);
            }
        }

        bool IsAnyToolSelected(ToolModelBase tool)
        {
            var bRet = false;
            if (tool == null) return bRet;
            try
            {
                if (!tool.IsSelected)
                {
                    bRet = LoopTools(tool, IsAnyToolSelected);
                }
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
            return bRet;
        }

        /// <summary>
        /// Skipped entirely for the security optimizer tool. Otherwise the map is rebuilt from
        /// scratch, so tools no longer in the tree drop out of it, and each entry is written as a
        /// row keyed by the tool's numeric ID before the user data is saved.
        /// </summary>
        void UpdateUserDB()
        {
            if(toolId == ToolEnum.SecurityOptimizerToolID)
            {
                return;
            }
            
            ToolSelectionStatus = new Dictionary<ToolEnum, bool>();
            RecordToolSelection(ToolModel);
            foreach (ToolEnum tool in ToolSelectionStatus.Keys)
            {
                UserDBController.Instance.InsertValue(ControllerTables.WizardToolSelection, ((int)tool).ToString(), ToolSelectionStatus[tool], false);
            }
            UserDBController.Instance.SaveUserData();
        }

        /// <summary>
        /// Prepares the pre-analysis screen: it resets the state flags, marks the root tool
        /// selected and builds the tabs from its progress tree. On a failure the exception is
        /// logged and the screen stays as far as it got.
        /// </summary>
        public void ShowPreAnalyze(ToolEnum toolId)
        {
            try
            {
                SetAnalyzeState();
                ToolModel.IsSelected = true;
                var isInternetCleaner = false;
                if (ToolId == ToolEnum.InternetCleanerToolID)
                {
                    isInternetCleaner = true;
                }
                ParentToolProgress = ToolModel.GetToolProgressModel(ActiveProfileName, isInternetCleaner, false);
                SetAnalyzeProgress();
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
        }

        ObservableCollection<ToolProgressModel> toolTabList = new ObservableCollection<ToolProgressModel>();
        ToolResultModelBase toolResultModel;
        ToolResultModelBase selectedTabItem;

        string txtHeaderToolName;
        string txtHeaderToolDescription;

        bool isAnalyzeState;
        bool isProgressState;
        bool isResultState;
        bool isCleanAll;
        ToolModelBase toolModel;
        ToolProgressModel parentToolProgress;
        MultiProgressBarModel multiProgressBarModel;
        bool isCleanCompleted;
        bool isPreClean;
        bool isCleanButtonEnabled;
        bool isLoadingOverlay;
        string progressActionText;
        
        #endregion
        #region #View Function
        public ToolEnum ToolId
        {
            get
            {
                return toolId;
            }
            set
            {
                if (toolId != value)
                {
                    toolId = value;
                    RaisePropertyChanged(() => ToolId);
                }
            }
        }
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
        /// The getter re-reads the stored setting on every call and overwrites the field, so the
        /// field only mirrors the last read; the setter stores the new value before raising the
        /// change.
        /// </summary>
        public bool InternetJunkCannotCleanOverlayDontPromptAgainChecked
        {
            get
            {
                internetJunkCannotCleanOverlayDontPromptAgainChecked = UserDBController.Instance.
                    SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.InternetJunkCannotCleanOverlayDontPromptAgain);
                return internetJunkCannotCleanOverlayDontPromptAgainChecked;
            }
            set
            {
                internetJunkCannotCleanOverlayDontPromptAgainChecked = value;
                UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.InternetJunkCannotCleanOverlayDontPromptAgain, value, true);
                RaisePropertyChanged(() => InternetJunkCannotCleanOverlayDontPromptAgainChecked);
            }
        }


        /// <summary>
        /// Must be set before any analyze or clean starts, since StartToolActionClick and
        /// StartToolActionThread use it without a null check.
        /// </summary>
        public MultiProgressBarModel MultiProgressBarModel
        {
            get { return multiProgressBarModel; }
            set
            {
                if (multiProgressBarModel != value)
                {
                    multiProgressBarModel = value;
                    RaisePropertyChanged(() => MultiProgressBarModel);
                }
            }
        }

        public ObservableCollection<ToolProgressModel> ToolTabList
        {
            get { return toolTabList; }
            set
            {
                toolTabList = value;
                RaisePropertyChanged(() => ToolTabList);
            }
        }

        /// <summary>
        /// Set by ShowResultPage on the worker thread; the repair branch, SetRepairProgress and
        /// ExcludeItemClick read it.
        /// </summary>
        public ToolResultModelBase ToolResultModel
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

        public bool IsAnalyzeState
        {
            get { return isAnalyzeState; }
            set
            {
                if (isAnalyzeState != value)
                {
                    isAnalyzeState = value;
                    RaisePropertyChanged(() => IsAnalyzeState);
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
                    RaisePropertyChanged(() => TxtHeaderToolName);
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
                    RaisePropertyChanged(() => TxtHeaderToolDescription);
                }
            }
        }

        public bool IsProgressState
        {
            get { return isProgressState; }
            set
            {
                if (isProgressState != value)
                {
                    isProgressState = value;
                    RaisePropertyChanged(() => IsProgressState);
                }
            }
        }

        public bool IsResultState
        {
            get { return isResultState; }
            set
            {
                if (isResultState != value)
                {
                    isResultState = value;
                    RaisePropertyChanged(() => IsResultState);
                }
            }
        }

        public bool IsCleanAll
        {
            get { return isCleanAll; }
            set
            {
                if (isCleanAll != value)
                {
                    isCleanAll = value;
                    RaisePropertyChanged(() => IsCleanAll);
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
                    RaisePropertyChanged(() => ToolModel);
                }
            }
        }

        public ToolProgressModel ParentToolProgress
        {
            get { return parentToolProgress; }
            set
            {
                if (parentToolProgress != value)
                {
                    parentToolProgress = value;
                    RaisePropertyChanged(() => ParentToolProgress);
                }
            }
        }

        public bool IsCleanCompleted
        {
            get { return isCleanCompleted; }
            set
            {
                if (isCleanCompleted != value)
                {
                    isCleanCompleted = value;
                    RaisePropertyChanged(() => IsCleanCompleted);
                }
            }
        }

        public bool IsPreClean
        {
            get { return isPreClean; }
            set
            {
                if (isPreClean != value)
                {
                    isPreClean = value;
                    RaisePropertyChanged(() => IsPreClean);
                }
            }
        }

        public bool IsCleanButtonEnabled
        {
            get { return isCleanButtonEnabled; }
            set
            {
                if (isCleanButtonEnabled != value)
                {
                    isCleanButtonEnabled = value;
                    RaisePropertyChanged(() => IsCleanButtonEnabled);
                }
            }
        }

        public bool IsLoadingOverlay
        {
            get { return isLoadingOverlay; }
            set
            {
                if (isLoadingOverlay != value)
                {
                    isLoadingOverlay = value;
                    RaisePropertyChanged(() => IsLoadingOverlay);
                }
            }
        }

        public string ProgressActionText
        {
            get { return progressActionText; }
            set
            {
                if (progressActionText != value)
                {
                    progressActionText = value;
                    RaisePropertyChanged(() => ProgressActionText);
                }
            }
        }

        /// <summary>
        /// Results tab whose lists ExcludeItemClick deletes from; ShowResultPage picks it after
        /// each action.
        /// </summary>
        public ToolResultModelBase SelectedTabItem
        {
            get { return selectedTabItem; }
            set
            {
                if (selectedTabItem != value)
                {
                    selectedTabItem = value;
                    RaisePropertyChanged(() => SelectedTabItem);
                }
            }
        }


        #endregion
        #region #html
        /// <summary>
        /// Each state method sets the screen flags so that exactly one of IsAnalyzeState,
        /// IsProgressState and IsResultState is true.
        /// </summary>
        void SetAnalyzeState()
        {
            IsAnalyzeState = true;
            IsProgressState = false;
            IsResultState = false;
            IsPreClean = false;
            IsCleanCompleted = false;
        }

        /// <summary>
        /// Used for both analyze and clean starts; SetCleanProgressState later switches the text to
        /// the repairing text when a repair actually runs.
        /// </summary>
        void SetProgressState()
        {
            IsAnalyzeState = false;
            IsProgressState = true;
            IsResultState = false;
            IsPreClean = false;
            IsCleanCompleted = false;
            ProgressActionText = Resources.Analyzing_now_with_elipses;
        }

        /// <summary>
        /// Reached after an analysis, and also when a clean finds nothing selected or produces a
        /// null result, which leaves the results screen in place.
        /// </summary>
        void SetResultState()
        {
            IsAnalyzeState = false;
            IsProgressState = false;
            IsResultState = true;
            IsPreClean = true;
            IsCleanAll = true;
            IsCleanCompleted = false;
        }

        void SetCleanProgressState()
        {
            IsAnalyzeState = false;
            IsProgressState = true;
            IsResultState = false;
            IsPreClean = false;
            IsCleanCompleted = false;
            ProgressActionText = Resources.RepairingNow;
        }

        /// <summary>
        /// Also publishes HomePageToolRepairedEvent with the tool ID as an int; it is called from
        /// the worker thread.
        /// </summary>
        void SetCleanCompletedState()
        {
            IsAnalyzeState = false;
            IsProgressState = false;
            IsResultState = true;
            IsPreClean = false;
            IsCleanCompleted = true;

            m_EventAggregator.GetEvent<HomePageToolRepairedEvent>().Publish((int)ToolId);
        }
        #endregion



        /// <summary>
        /// MultiProgressBarModel.Initalize runs on the calling thread before the worker starts. The
        /// worker is a default foreground thread, so it keeps the process alive until the action
        /// ends.
        /// </summary>
        void StartToolActionThread()
        {
            try
            {
                MultiProgressBarModel.Initalize();
                Thread newThread = new Thread(() => PerformToolAction());
                newThread.Start();
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// Runs on the worker thread. Analysis uses ActiveProfileName and repair uses
        /// ToolResultModel. A non-null result goes to ShowResultPage; a null one, from an analysis
        /// that returned nothing or a repair with nothing selected, leaves the results screen
        /// shown.
        /// </summary>
        public void PerformToolAction()
        {
            Controller.Log(string.Format("{0} Thread start", Utils.GetCurrentMethodName()), Category.Info, Priority.Low);
            try
            {
                IsActionInProgress = true;
                ToolResultModelBase resultModel = null;
                if (m_IsAnalyze)
                {
                    resultModel = ToolModel.PerformAnalysis(ActiveProfileName, false, "");
                    // For the security optimizer, the file-association group comes back with the
                    // group and its items unselected.
                    if (resultModel != null && ToolId == ToolEnum.SecurityOptimizerToolID)
                    {
                        UnselectToolItems(resultModel);
                    }
                }
                else
                {
                    ToolResultModelBase repairToolModel = ToolResultModel;
                    // When ShowResultPage wrapped the result (no sub-results, or the internet
                    // cleaner), ToolResultModel holds the value from GetToolResultWrapper, and the
                    // repair takes its first child instead.
                    if (!IsSubToolExists || repairToolModel.ToolID == ToolEnum.InternetCleanerToolID)
                    {
                        repairToolModel = ToolResultModel.Tools.First();
                    }
                    // With nothing selected anywhere in the tree the repair is skipped,
                    // resultModel stays null, and SetResultState keeps the results screen.
                    if (CheckIfToolsSelected(repairToolModel.Tools))
                    {
                        SetCleanProgressState();
                        resultModel = ToolModel.PerformRepair(repairToolModel, true, "");
                    }
                }
                if (resultModel != null)
                {
                    ShowResultPage(resultModel);
                }
                else
                {
                    SetResultState();
                }
                IsActionInProgress = false;
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
            Controller.Log(string.Format("{0} Thread finish", Utils.GetCurrentMethodName()), Category.Info, Priority.Low);
        }

        /// <summary>
        /// Looks up the SecurityOptimizerFileAssoc entry among the result's tools by ID and clears
        /// its selection and the selection of every problem in it. With no tools or no such entry,
        /// nothing changes.
        /// </summary>
        void UnselectToolItems(ToolResultModelBase resultModel)
        {
            if (resultModel.Tools != null && resultModel.Tools.Count > 0)
            {
                var selectedTool = resultModel.Tools[ToolEnum.SecurityOptimizerFileAssoc];
                if (selectedTool == null) return;
                selectedTool.IsSelected = false;
                if (selectedTool.Items != null && selectedTool.Items.Count > 0)
                {
                    foreach (var problem in selectedTool.Items)
                    {
                        problem.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search for any selection: a selected tool returns true at once; otherwise
        /// its sub-tools are searched, then its own problem items. Example: one unselected tool
        /// whose single item is selected gives true. A null entry ends the search with the result
        /// so far, and an empty list gives false.
        /// </summary>
        bool CheckIfToolsSelected(ToolResultList toolResultList)
        {
            var bRet = false;
            foreach (var toolResult in toolResultList)
            {
                if (bRet)
                {
                    break;
                }
                if (toolResult == null) return bRet;
                if (toolResult.IsSelected)
                {
                    return toolResult.IsSelected;
                }
                bRet = CheckIfToolsSelected(toolResult.Tools);
                if (bRet)
                {
                    break;
                }
                if (toolResult.Items != null && toolResult.Items.Count > 0)
                {
                    foreach (var problem in toolResult.Items)
                    {
                        if (problem != null && problem.IsSelected)
                        {
                            bRet = problem.IsSelected;
                            break;
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// The argument is dynamic, so Action and the browser flags are resolved at run time on
        /// whatever result object is passed. Only repair results are handled: the list of running
        /// browsers is rebuilt, and the overlay is shown when the list is non-empty and the stored
        /// don't-prompt-again setting is off.
        /// </summary>
        void ProcessInternetJunkCannotCleanDialog(dynamic internetCleanerResult)
        {

            try
            {
                if (internetCleanerResult != null && internetCleanerResult.Action == ActionEnum.Repair)
                {
                    if (BrowsersItems == null)
                    {
                        BrowsersItems = new ObservableCollection<BrowserItem>();
                    }
                    else
                    {
                        // Collection changes are run on the UI dispatcher because this runs on
                        // the worker thread. Each change completes before the Count check below.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            BrowsersItems.Clear();
                        }), System.Windows.Threading.DispatcherPriority.Background);
                    }

                    // Each running browser adds one entry, always in this order.
                    if (internetCleanerResult.IsChromeRunning)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            BrowsersItems.Add(new BrowserItem("Google Chrome"));
                        }), System.Windows.Threading.DispatcherPriority.Background);
                    }
                    
                    if (internetCleanerResult.IsEdgeRunning)
                    {                        
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            BrowsersItems.Add(new BrowserItem("Edge"));
                        }), System.Windows.Threading.DispatcherPriority.Background);
                    }
                                        
                    if (internetCleanerResult.IsFirefoxRunning)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            BrowsersItems.Add(new BrowserItem("Firefox"));
                        }), System.Windows.Threading.DispatcherPriority.Background);
                    }                    

                    if (internetCleanerResult.IsIERunning)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            BrowsersItems.Add(new BrowserItem("Internet Explorer"));
                        }), System.Windows.Threading.DispatcherPriority.Background);
                    }

                    // The getter re-reads the setting from the user database here.
                    if(!InternetJunkCannotCleanOverlayDontPromptAgainChecked && BrowsersItems.Count > 0)
                    {
                        InternetJunkCannotCleanOverlayVisibility = true;
                    }                    
                }
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// Called on the worker thread. The summary text is queued to the UI thread. The tree is
        /// then filtered, ToolResultModel is set (wrapped when there are no sub-results or for the
        /// internet cleaner), the browser overlay is checked, and the first tab with found or
        /// removed items is selected. The final state is set even after a logged exception.
        /// </summary>
        void ShowResultPage(ToolResultModelBase resultModel)
        {
            if (resultModel == null)
            {
                return;
            }
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    string strSpaceFreedFmt = string.Empty;

                    if (resultModel.Action == ActionEnum.Analyze)
                    {
                        // Brackets are added only when the size string is non-empty: a value S
                        // becomes "(S)"; otherwise the placeholder gets an empty string.
                        if (!string.IsNullOrEmpty(resultModel.SpaceOccupiedString))
                        {
                            strSpaceFreedFmt = "(" + resultModel.SpaceOccupiedString + ")";
                        }
                        ResultsOutputText = string.Format(talnenia.Resources.Resources.Resources.ResultsOutputText_PCCleanup, resultModel.ItemsFound, strSpaceFreedFmt);
                    }
                    else
                    {
                        // Repair results report ItemsRemoved and the freed size instead of
                        // ItemsFound and the occupied size.
                        if (!string.IsNullOrEmpty(resultModel.SpaceFreedFmt))
                        {
                            strSpaceFreedFmt = "(" + resultModel.SpaceFreedFmt + ")";
                        }
                        ResultsOutputText = string.Format(talnenia.Resources.Resources.Resources.ResultsOutputText_PCCleanupRepaired, resultModel.ItemsRemoved, strSpaceFreedFmt);
                    }
                }), System.Windows.Threading.DispatcherPriority.Background);
                IsCleanButtonEnabled = true;
                // FilterToolsAndItems queues its removals with BeginInvoke, so the checks below
                // may still see entries that are about to be removed.
                FilterToolsAndItems(resultModel);
                // True when any first-level result has sub-results of its own; the repair branch
                // of PerformToolAction reads it later.
                IsSubToolExists = resultModel.Tools.Where((t => t != null && t.Tools.Count > 0)).Count() > 0;
                if (!IsSubToolExists || ToolId == ToolEnum.InternetCleanerToolID)
                {
                    // Uses the toolId field, the same value that ToolId returns.
                    ToolResultModel = resultModel.GetToolResultWrapper(toolId);
                    if (ToolId == ToolEnum.InternetCleanerToolID)
                    {
                        ProcessInternetJunkCannotCleanDialog(resultModel);
                    }
                }
                else
                {
                    ToolResultModel = resultModel;
                }
                // For the PC cleaner the browser check runs on its internet-cleaner child, the
                // first one found.
                if (ToolId == ToolEnum.PCCleanerToolID && IsSubToolExists)
                {
                    foreach (ToolResultModelBase innerTool in ToolResultModel.Tools)
                    {
                        if (innerTool.ToolID == ToolEnum.InternetCleanerToolID)
                        {
                            ProcessInternetJunkCannotCleanDialog(innerTool);
                            break;
                        }
                    }
                }
                // The first tool that found or removed anything becomes the selected tab; when
                // none did, the first tool is used.
                if (ToolResultModel != null && ToolResultModel.Tools != null && ToolResultModel.Tools.Count > 0)
                {
                    SelectedTabItem = null;
                    foreach (var t in ToolResultModel.Tools)
                    {
                        if (t.ItemsFound > 0 || t.ItemsRemoved > 0)
                        {
                            SelectedTabItem = t;
                            break;
                        }
                    }
                    if (SelectedTabItem == null)
                    {
                        SelectedTabItem = ToolResultModel.Tools.First();
                    }
                }
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }

            // Runs outside the try, so the screen leaves the progress state even after a logged
            // exception.
            if (m_IsAnalyze)
            {
                SetResultState();
            }
            else
            {
                SetCleanCompletedState();
            }
        }

        /// <summary>
        /// Recursively trims a result tree for display. For each non-null child with items, it
        /// queues a per-tool summary text on the UI thread, queues removal of some of that child's
        /// items and recurses into the child; afterwards it queues removal of some of filterTool's
        /// children. Matches are copied into arrays before anything is queued, and the removals run
        /// later on the UI thread.
        /// </summary>
        void FilterToolsAndItems(ToolResultModelBase filterTool)
        {
            try
            {
                if (filterTool != null && filterTool.Tools != null && filterTool.Tools.Count > 0)
                {
                    var arrFilterTools = filterTool.Tools.Where((t => t != null)).ToArray();
                    for (var i = 0; i < arrFilterTools.Length; i++)
                    {
                        var tool = arrFilterTools[i];
                        if (tool != null && tool.Items != null && tool.Items.Count > 0)
                        {
                            // If queuing the text fails, the error is logged and the item
                            // filtering still goes ahead.
                            try
                            {
                                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    tool.ResultsOutputText = string.Format(talnenia.Resources.Resources.Resources.ResultsOutputText_PCCleanup, tool.ItemsFound);
                                }));
                            }
                            catch (Exception e)
                            {
                                Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true);
                            }

                            var arrItems = tool.Items.Where(p => (p != null && string.IsNullOrEmpty(p.ItemsCount)) || (p.ItemsCount.Equals("0"))).ToArray();
                            for (var j = 0; j < arrItems.Length; j++)
                            {
                                var item = arrItems[j];
                                Application.Current.Dispatcher.BeginInvoke((Action)(() => tool.Items.Remove(item)));
                            }
                        }
                        FilterToolsAndItems(tool);
                    }
                    arrFilterTools = filterTool.Tools.Where(t => (t != null && (string.IsNullOrEmpty(t.ItemsCount)) || (t.ItemsCount.Equals("0")))).ToArray();
                    for (var i = 0; i < arrFilterTools.Length; i++)
                    {
                        var tool = arrFilterTools[i];
                        if (tool != null)
                            Application.Current.Dispatcher.BeginInvoke((Action)(() => filterTool.Tools.Remove(tool)));
                    }
                }
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// Sets IsCleanButtonEnabled when any tool, sub-tool or problem in the list is selected,
        /// searching depth-first and stopping at the first hit. It never clears the flag, so the
        /// flag must be false beforehand for the result to mean anything. A null problem ends the
        /// search at that level.
        /// </summary>
        void CheckToolSelection(ToolResultList toolResultList)
        {
            foreach (var toolResult in toolResultList)
            {
                if (toolResult.IsSelected)
                {
                    IsCleanButtonEnabled = true;
                    return;
                }
                CheckToolSelection(toolResult.Tools);
                if (IsCleanButtonEnabled)
                {
                    return;
                }
                if (toolResult.Items != null && toolResult.Items.Count > 0)
                {
                    foreach (var problem in toolResult.Items)
                    {
                        if (problem == null) return;
                        if (problem.IsSelected)
                        {
                            IsCleanButtonEnabled = true;
                            return;
                        }
                    }
                }
            }
        }
    }
}
