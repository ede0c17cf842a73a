/*
 * Drives the memory tool screen through a set of bound flags and texts. Each
 * MemoryMechanicSelectedEvent re-binds the view model to the tool model, hooks its cancel query
 * and picks a profile. It also starts an analysis if no memory figures have been shown yet. The
 * refresh and defragment buttons run PerformToolAction on a new thread, which switches the screen
 * states from that thread and posts the formatted memory results back to the UI dispatcher.
 * Cancelling is cooperative: the cancel button only sets m_Cancelled, which the tool model reads
 * through its QueryCancel event.
 */
namespace SM.Tools.Wizards.ViewModels
{
    using System;
    using AppContext = SM.AppContext;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Windows.Input;
    using talnenia.Common;
    using talnenia.Controller;
    using talnenia.Infrastructure;
    using talnenia.Resources.Resources;
    using talnenia.SDKCommon;
    using talnenia.SDKModels;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Logging;
    using Microsoft.Practices.Prism.ViewModel;
    using Application = System.Windows.Application;
    using Resources = talnenia.Resources.Resources.Resources;

    [Export(typeof(MemoryMechanicViewModel)), PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MemoryMechanicViewModel : NotificationObject
    {
        #region Attributes

        /// <summary>
        /// Screen state flags the view binds to; the Set*State helpers switch them together, and
        /// isCanceledState is only changed in SetResultState, so it keeps its last value across
        /// other transitions.
        /// </summary>
        private bool isAnalyzeState;
        private bool isAnalyzingState;
        private bool isProgressState;
        private bool isResultState;
        private bool isCanceledState;

        private string txt_Progress;
        private string txtAvailableMemPerc;
        private string memoryMechTemplateRecovered;

        private int resultMemRecoveredValue;
        private int resultMemInUseValue;
        private string txtHeaderToolName;
        private string txtHeaderToolDescription;
        private string txt_MemTotalValue;
        private string txt_lastPerformedDateAndTime;
        /// <summary>
        /// Written by the cancel and run buttons on the UI thread and read by ToolModel_QueryCancel
        /// and SetResultState during a run; each new run clears it first so an earlier cancel does
        /// not stop it.
        /// </summary>
        private bool m_Cancelled;
        /// <summary>
        /// Chooses the branch in PerformToolAction: true runs an analysis, false runs the repair
        /// action; every caller sets it just before StartToolActionThread.
        /// </summary>
        private bool m_IsAnalyze = true;

        private IEventAggregator m_EventAggregator;
        /// <summary>
        /// Starts as the template filled with an empty value; OnViewLoadedEvent compares against
        /// that same formatted string to tell that no result has been shown yet, so later visits
        /// after a result skip the automatic analysis.
        /// </summary>
        private string txt_MemInUseValue = string.Format(Resources.MemoryMech_Template_In_Use, "");
        private string txt_MemAvailableValue = string.Format(Resources.MemoryMech_Template_Available, "");
        private string txt_MemRecoveredValue = string.Format(Resources.MemoryMech_Template_Recovered, "");
        /// <summary>
        /// Stays Express if the tool defines none of the listed profiles on the first load; on
        /// later loads with no match it keeps whatever the previous load chose.
        /// </summary>
        private string ActiveProfileName = ProfileEnum.Express.ToString();

        // Active Profile is the first of the following 3 that the tool defines
        private string[] availableProfiles = 
            {
                ProfileEnum.Maximum.ToString(),
                ProfileEnum.Recommended.ToString(),
                ProfileEnum.Express.ToString()
            };


        #endregion

        #region Constructors

        /// <summary>
        /// The view model is exported as a shared part, so one instance serves every load of the view
        /// and keeps its fields between visits.
        /// </summary>
        [ImportingConstructor]
        public MemoryMechanicViewModel(IEventAggregator eventAggregator)
        {
            m_EventAggregator = eventAggregator;
            // Every publish of this event re-runs the load logic on this single instance.
            m_EventAggregator.GetEvent<MemoryMechanicSelectedEvent>().Subscribe(OnViewLoadedEvent);
            ExitButtonCommand = new DelegateCommand(ExitButtonClicked);
            RefreshButtonCommand = new DelegateCommand(RefreshButtonClicked);
            DefragmentMemButtonCommand = new DelegateCommand(DefragmentMemButtonClicked);
            CancelButtonCommand = new DelegateCommand(CancelButtonClicked);
            OptionsButtonCommand = new DelegateCommand(OptionsButtonClicked);
        }

        #endregion

        public ICommand CancelButtonCommand { get; set; }

        public ICommand ExitButtonCommand { get; set; }

        public ICommand RefreshButtonCommand { get; set; }

        public ICommand DefragmentMemButtonCommand { get; set; }

        public ICommand OptionsButtonCommand { get; set; }

        private void CancelButtonClicked()
        {
            CancelClickEvent();
        }

        private void OptionsButtonClicked()
        {

            // Publishes the options event with 0 before switching the full view to the options
            // control by name.
            m_EventAggregator.GetEvent<OptionsSelectedEvent>().Publish(0);
            AppContext.DisplayFullView("SMOptionsControl");

        }

        /// <summary>
        /// Cancels the current scan event.
        /// </summary>
        private void CancelClickEvent()
        {
            // Only sets the flag; the running action stops when the tool model next raises
            // QueryCancel, and the progress text stays at this value until another state change
            // replaces it.
            m_Cancelled = true;
            Txt_Progress = talnenia.Resources.Resources.Resources.Cancelling;
        }

        /// <summary>
        /// Executes the exit button clicked event.
        /// </summary>
        private void ExitButtonClicked()
        {
            // Detaches the handlers added in OnViewLoadedEvent so the tool model no longer reads
            // this view model's cancel flag after leaving the screen.
            if (this.ToolModel != null)
            {
                this.ToolModel.QueryCancel -= ToolModel_QueryCancel;
                this.ToolModel.ResetCancel -= ToolModel_ResetCancel;
            }

            AppContext.ShowMainControl();
        }

        private void RefreshButtonClicked()
        {
            // Clears any earlier cancel and selects the analysis branch before starting the
            // worker.
            m_Cancelled = false;
            m_IsAnalyze = true;
            StartToolActionThread();
        }

        private void DefragmentMemButtonClicked()
        {
            // Clears any earlier cancel and selects the repair branch, which walks the screen
            // through the progress and result states.
            m_Cancelled = false;
            m_IsAnalyze = false;
           StartToolActionThread();
        }

        private void OnViewLoadedEvent(int toolId)
        {
            try
            {
                // Resets the cancel flag and returns the screen to the analyze state on every
                // load, even when an earlier result exists.
                m_Cancelled = false;
                SetAnalyzeState();
                
                // A missing tool entry or any later failure in this method jumps to the catch, so
                // the remaining steps, including the automatic analysis, are skipped for this
                // load.
                ToolModel = SDKModel.Tools[ToolEnum.MemoryMechanicToolID];

                // Register event handler to know cancellation
                ToolModel.QueryCancel += ToolModel_QueryCancel;
                ToolModel.ResetCancel += ToolModel_ResetCancel;

                // Read the last analysis result to show when it was performed
                var result = (MemoryDefragToolResult)ToolModel.ReadToolResult(ActionEnum.Analyze, ProfileEnum.Recommended.ToString());
                if (result != null)
                {
                    Txt_lastPerformedDateAndTime = result.TimeStamp.ToShortDateString();
                }

                TxtHeaderToolName = ToolModel.DisplayName;
                TxtHeaderToolDescription = ToolModel.Description;

                // Walks availableProfiles in order, so Maximum wins over Recommended, and
                // Recommended over Express, when the tool defines more than one.
                foreach (var item in availableProfiles)
                {
                    if (ToolModel.Profiles.ContainsKey(item))
                    {
                        ActiveProfileName = item;
                        break;
                    }
                }

                // Is memory values unavailable?
                if (Txt_MemInUseValue == string.Format(Resources.MemoryMech_Template_In_Use, ""))
                {
                    // Forces analysis mode because m_IsAnalyze may still be false from an earlier
                    // defragment run.
                    m_IsAnalyze = true;
                    StartToolActionThread();
                }
           }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
        }

        private void ToolModel_ResetCancel(ToolModelBase tool, ToolCancelEventArg e)
        {
            // do nothing
        }

        /// <summary>
        /// Handles the query cancel.
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <param name="e">The <see cref="talnenia.SDKModels.ToolCancelEventArg"/> instance containing the event data.</param>
        private void ToolModel_QueryCancel(ToolModelBase tool, ToolCancelEventArg e)
        {
            // Hands the current flag to the tool model each time it asks, so a cancel set mid-run
            // is seen at the tool's next query.
            e.Cancel = m_Cancelled;
        }

        /// <summary>
        /// Returns as soon as the thread is started, so the "Thread finish" entry below marks the
        /// end of starting, not of the action; the new thread is a foreground thread, so it keeps
        /// the process alive until PerformToolAction returns.
        /// </summary>
        private void StartToolActionThread()
        {
            Controller.Log(Utils.GetCurrentMethodName() + " Thread start");
            try
            {
                Thread toolActionThread = new Thread(() =>
                {
                    PerformToolAction();
                });

                toolActionThread.Start();
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }

            Controller.Log(Utils.GetCurrentMethodName() + " Thread finish");
        }

        /// <summary>
        /// Runs on the worker thread and sets the state flags from there, while the memory texts
        /// are posted to the UI dispatcher. Analysis only raises IsAnalyzingState around the call.
        /// Repair goes through SetProgressState and then SetResultState. A null result leaves all
        /// texts unchanged, and any exception is logged without rethrowing.
        /// </summary>
        public void PerformToolAction()
        {
            Controller.Log(Utils.GetCurrentMethodName() + " Thread start");

            try
            {
                ToolResultModelBase resultModel = null;

                if (m_IsAnalyze)
                {
                    IsAnalyzingState = true;
                    resultModel = ToolModel.PerformAnalysis(ActiveProfileName, false);
                    IsAnalyzingState = false;
                }
                else
                {
                    SetProgressState();
                    // The cast throws if the action returns another result type; the catch then
                    // skips SetResultState, so the flags stay as SetProgressState left them.
                    resultModel = (MemoryDefragToolResult)ToolModel.PerformAction(ActionEnum.Repair, ActiveProfileName, false);
                    SetResultState();
                }

                if (resultModel == null)
                {
                    return;
                }

                // A result of another type passes the null check but skips this block, so the
                // displayed texts are not updated.
                var memoryDefrag = resultModel as MemoryDefragToolResult;
                if (memoryDefrag != null)
                {
                    // Queued at Background priority, so these bound properties change on the UI
                    // thread after pending higher-priority dispatcher work, possibly after this
                    // method has already logged its finish.
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                        {
                            Txt_MemInUseValue = string.Format(Resources.MemoryMech_Template_In_Use, memoryDefrag.MemoryInUseFmt);
                            Txt_MemAvailableValue = string.Format(Resources.MemoryMech_Template_Available, memoryDefrag.AvailableMemoryFmt);
                            Txt_MemTotalValue = string.Format(Resources.MemoryMech_Template_Total, memoryDefrag.TotalMemoryFmt);
                            TxtAvailableMemPerc = memoryDefrag.MemoryLoad.ToString();

                            // Both values must be positive to avoid a zero division and a
                            // meaningless bar; otherwise the two result numbers keep their
                            // previous values.
                            if ((memoryDefrag.TotalMemory > 0) && (memoryDefrag.RecoveredMemory > 0))
                            {
                                // Example: TotalMemory 8000 and RecoveredMemory 400 give 5.0
                                // percent; with MemoryLoad 60 the in-use value is 60 and the
                                // recovered value becomes 65, the load plus the rounded recovered
                                // share.
                                var recoveredPercent = (double)memoryDefrag.RecoveredMemory / (double)memoryDefrag.TotalMemory * 100.0;
                                ResultMemInUseValue = memoryDefrag.MemoryLoad;
                                ResultMemRecoveredValue = (int)Math.Round(recoveredPercent) + ResultMemInUseValue;
                            }

                            // An empty formatted amount is replaced by the literal "0 bytes" in
                            // both texts instead of a filled template; the header text uses the
                            // header template, while the second uses the recovered template.
                            if (memoryDefrag.RecoveredMemoryFmt != "")
                            {
                                Txt_MemRecoveredValue = string.Format(Resources.MemoryMech_Template_Header_text, memoryDefrag.RecoveredMemoryFmt);
                                MemoryMechTemplateRecovered = string.Format(Resources.MemoryMech_Template_Recovered, memoryDefrag.RecoveredMemoryFmt);
                            }
                            else
                            {
                                Txt_MemRecoveredValue = "0 bytes";
                                MemoryMechTemplateRecovered = "0 bytes";
                            }
                        }));
                }
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }

            Controller.Log(Utils.GetCurrentMethodName() + " Thread finish");
        }

        /// <summary>
        /// Returns the screen to its initial state; it leaves IsCanceledState untouched.
        /// </summary>
        private void SetAnalyzeState()
        {
            IsAnalyzeState = true;
            IsProgressState = false;
            IsAnalyzingState = false;
            IsResultState = false;
        }

        /// <summary>
        /// Shows the defragmenting message; a later cancel click replaces it with the cancelling
        /// text while still in this state.
        /// </summary>
        private void SetProgressState()
        {
            IsAnalyzeState = false;
            IsProgressState = true;
            IsAnalyzingState = false;
            IsResultState = false;
            Txt_Progress = talnenia.Resources.Resources.Resources.Defragmenting_system_memory_with_elipsis;
        }

        /// <summary>
        /// Called from the worker thread after the repair call returns; the cancel flag decides
        /// between the result and canceled screens, and only a completed run publishes the repaired
        /// event so the home page can refresh this tool.
        /// </summary>
        private void SetResultState()
        {
            IsAnalyzeState = false;
            IsProgressState = false;
            IsAnalyzingState = false;
            if (!m_Cancelled)
            {
                IsCanceledState = false;
                IsResultState = true;

                // Update home page
                m_EventAggregator.GetEvent<HomePageToolRepairedEvent>().Publish((int)ToolEnum.MemoryMechanicToolID);
            }
            else
            {
                IsResultState = false;
                IsCanceledState = true;
            }
        }

        /// <summary>
        /// Each bound property below raises PropertyChanged only when the new value differs, so
        /// repeated state assignments from the Set*State helpers do not notify the view again.
        /// </summary>
        public bool IsAnalyzeState
        {
            get
            {
                return isAnalyzeState;
            }
            set
            {
                if (isAnalyzeState != value)
                {
                    isAnalyzeState = value;
                    RaisePropertyChanged(() => IsAnalyzeState);
                }
            }
        }

        public bool IsAnalyzingState
        {
            get
            {
                return isAnalyzingState;
            }
            set
            {
                if (isAnalyzingState != value)
                {
                    isAnalyzingState = value;
                    RaisePropertyChanged(() => IsAnalyzingState);
                }
            }
        }

        public bool IsProgressState
        {
            get
            {
                return isProgressState;
            }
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
            get
            {
                return isResultState;
            }
            set
            {
                if (isResultState != value)
                {
                    isResultState = value;
                    RaisePropertyChanged(() => IsResultState);
                }
            }
        }

        public bool IsCanceledState
        {
            get
            {
                return isCanceledState;
            }
            set
            {
                if (isCanceledState != value)
                {
                    isCanceledState = value;
                    RaisePropertyChanged(() => IsCanceledState);
                }
            }
        }

        /// <summary>
        /// String properties compare by value with the string inequality operator, so assigning an
        /// equal text, such as the same formatted result on a refresh, raises no notification.
        /// </summary>
        public string Txt_Progress
        {
            get
            {
                return txt_Progress;
            }
            set
            {
                if (txt_Progress != value)
                {
                    txt_Progress = value;
                    RaisePropertyChanged(() => Txt_Progress);
                }
            }
        }

        public string TxtAvailableMemPerc
        {
            get
            {
                return txtAvailableMemPerc;
            }
            set
            {
                if (txtAvailableMemPerc != value)
                {
                    txtAvailableMemPerc = value;
                    RaisePropertyChanged(() => TxtAvailableMemPerc);
                }
            }
        }

        public string MemoryMechTemplateRecovered
        {
            get
            {
                return memoryMechTemplateRecovered;
            }
            set
            {
                if (memoryMechTemplateRecovered != value)
                {
                    memoryMechTemplateRecovered = value;
                    RaisePropertyChanged(() => MemoryMechTemplateRecovered);
                }
            }
        }

        /// <summary>
        /// Combined percentage for the result bar; it can exceed 100 when the load and the
        /// recovered share add up past it.
        /// </summary>
        public int ResultMemRecoveredValue
        {
            get
            {
                return resultMemRecoveredValue;
            }
            set
            {
                if (resultMemRecoveredValue != value)
                {
                    resultMemRecoveredValue = value;
                    RaisePropertyChanged(() => ResultMemRecoveredValue);
                }
            }
        }

        public int ResultMemInUseValue
        {
            get
            {
                return resultMemInUseValue;
            }
            set
            {
                if (resultMemInUseValue != value)
                {
                    resultMemInUseValue = value;
                    RaisePropertyChanged(() => ResultMemInUseValue);
                }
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
                    RaisePropertyChanged(() => TxtHeaderToolName);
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
                    RaisePropertyChanged(() => TxtHeaderToolDescription);
                }
            }
        }

        /// <summary>
        /// Besides display, its value is the marker OnViewLoadedEvent checks to decide whether an
        /// automatic analysis is needed.
        /// </summary>
        public string Txt_MemInUseValue
        {
            get
            {
                return txt_MemInUseValue;
            }
            set
            {
                if (txt_MemInUseValue != value)
                {
                    txt_MemInUseValue = value;
                    RaisePropertyChanged(() => Txt_MemInUseValue);
                }
            }
        }

        public string Txt_MemAvailableValue
        {
            get
            {
                return txt_MemAvailableValue;
            }
            set
            {
                if (txt_MemAvailableValue != value)
                {
                    txt_MemAvailableValue = value;
                    RaisePropertyChanged(() => Txt_MemAvailableValue);
                }
            }
        }


        public string Txt_MemRecoveredValue
        {
            get
            {
                return txt_MemRecoveredValue;
            }
            set
            {
                if (txt_MemRecoveredValue != value)
                {
                    txt_MemRecoveredValue = value;
                    RaisePropertyChanged(() => Txt_MemRecoveredValue);
                }
            }
        }

        public string Txt_MemTotalValue
        {
            get
            {
                return txt_MemTotalValue;
            }
            set
            {
                if (txt_MemTotalValue != value)
                {
                    txt_MemTotalValue = value;
                    RaisePropertyChanged(() => Txt_MemTotalValue);
                }
            }
        }

        /// <summary>
        /// Filled only from a stored Recommended analysis result, and only when one exists at load
        /// time.
        /// </summary>
        public string Txt_lastPerformedDateAndTime
        {
            get
            {
                return txt_lastPerformedDateAndTime;
            }
            set
            {
                if (txt_lastPerformedDateAndTime != value)
                {
                    txt_lastPerformedDateAndTime = value;
                    RaisePropertyChanged(() => Txt_lastPerformedDateAndTime);
                }
            }
        }
    }
}
