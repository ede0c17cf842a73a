/*
 * Drives the net booster tool's panels through one mode value, m_OptMode, which the button
 * handlers set and the tool model's ActionBegin and ActionEnd handlers read. Each load event
 * fetches the tool model from SDKModel.Tools, re-hooks those two handlers, clears the confirmation
 * and returns to the initial panel. Optimize first raises a confirmation flag and starts work only
 * from its OK command, while both restore buttons set their mode and call StartToolActionThread at
 * once. ActionBegin switches to the matching progress panel, and ActionEnd switches to the
 * matching results panel and then publishes HomePageToolRepairedEvent for the home page.
 */
namespace SM.Tools.Wizards.ViewModels
{
    using System;
    using AppContext = SM.AppContext;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Windows.Input;
    using talnenia.Common;
    using talnenia.Controller;
    using talnenia.SDKCommon;
    using talnenia.SDKModels;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Logging;
    using talnenia.Infrastructure;

    /// <summary>
    /// NonShared: each import gets a fresh instance, but each one subscribes in its constructor to
    /// the selected event, so several live instances may all react to a single load.
    /// </summary>
    [Export(typeof(NetBoosterOptimizeViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class NetBoosterOptimizeViewModel : NetBoosterViewModelBase
    {
        #region Attributes

        /// <summary>
        /// Each of these seven flags backs one bindable property that shows or hides one panel, and
        /// the Set methods below are the only code here that writes them.
        /// </summary>
        private bool optimizeResultsState;
        private bool restoreResultsState;
        private bool restoreResultsWindowsState;
        private bool optimizingState;
        private bool restoringState;
        private bool restoringWindowsState;
        private bool initialState;
        /// <summary>
        /// The confirmation flag is kept apart from the seven panel flags, and no Set method
        /// changes it, so it can show over whichever panel is current.
        /// </summary>
        private bool netBoosterConfirm;
         #endregion

        #region Constructors

        [ImportingConstructor]
        public NetBoosterOptimizeViewModel(WizardParentViewModel wizardParentViewModel, IEventAggregator eventAggregator)
        {
            // Any exception during setup is logged and swallowed, so the instance is still
            // created, but every command after the failing step stays null.
            try
            {
                m_EventAggregator = eventAggregator;
                // This subscription happens once per instance and is never removed here.
                m_EventAggregator.GetEvent<NetBoosterOptimizeSelectedEvent>().Subscribe(OnViewLoadedEvent); ;
                // Each command wraps a parameterless handler, so the bound buttons pass no command
                // parameter.
                this.ExitButtonCommand = new DelegateCommand(ExitButtonClicked);
                this.OptimizeButtonCommand = new DelegateCommand(OptimizeButtonClicked);
                this.OptimizeOKButtonCommand = new DelegateCommand(OptimizeOKButtonClicked);
                this.OptimizeCancelButtonCommand = new DelegateCommand(OptimizeCancelButtonClicked);
                this.RestoreOriginalButtonCommand = new DelegateCommand(RestoreOriginalButtonClicked);
                this.RestoreDefaultButtonCommand = new DelegateCommand(RestoreDefaultButtonClicked);
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
        }

        #endregion

        public ICommand ExitButtonCommand { get; set; }

        public ICommand OptimizeButtonCommand { get; set; }

        public ICommand OptimizeOKButtonCommand { get; set; }

        public ICommand OptimizeCancelButtonCommand { get; set; }

        public ICommand RestoreOriginalButtonCommand { get; set; }

        public ICommand RestoreDefaultButtonCommand { get; set; }

        private void ExitButtonClicked()
        {
            // Exit leaves the ActionBegin and ActionEnd handlers attached to the tool model, and
            // the next load removes them before adding them again.
            AppContext.ShowMainControl();
        }

        private void OnViewLoadedEvent(int toolId)
        {
            // The mode read in ActionBegin and ActionEnd is what picks the panel, so it must be
            // set before each run starts.
            m_OptMode = NetBoosterViewModelBase.OptimizationMode.ReadCurrentSettings;
            // The cast throws InvalidCastException if the registered tool is not a
            // NetBoosterToolModel, and this method has no try block, so that exception reaches the
            // code that published the event.
            ToolModel = (NetBoosterToolModel)SDKModel.Tools[ToolEnum.NetBoosterToolID];

            // Register event handlers to know when an action begins and ends
            ToolModel.ActionBegin -= ToolModel_ActionBegin;
            // Removing before adding keeps exactly one subscription per handler for this instance,
            // however often the view is loaded. Removing a handler that is not attached does
            // nothing, so the first load is safe.
            ToolModel.ActionEnd -= ToolModel_ActionEnd;
            ToolModel.ActionBegin += ToolModel_ActionBegin;
            ToolModel.ActionEnd += ToolModel_ActionEnd;
            // This clears a confirmation left open on an earlier visit, so the view never reopens
            // with the dialog showing.
            NetBoosterConfirm = false;
            SetInitialState();
        }

        private void OptimizeButtonClicked()
        {
          // Optimize only shows the confirmation; the work starts from OptimizeOKButtonClicked.
          NetBoosterConfirm = true;
        }

        private void OptimizeOKButtonClicked()
        {
            // The dialog is closed before the mode is set and the thread is started.
            NetBoosterConfirm = false;
            // The mode has to be in place before the thread starts, because ActionBegin reads it
            // to choose the progress panel.
            m_OptMode = OptimizationMode.Optimize;
            StartToolActionThread();
        }

        private void OptimizeCancelButtonClicked()
        {
            NetBoosterConfirm = false;
        }

        private void RestoreOriginalButtonClicked()
        {
            // Unlike Optimize, restoring skips the confirmation flag and starts immediately.
            m_OptMode = OptimizationMode.RestoreOriginal;
            StartToolActionThread();
        }

        private void RestoreDefaultButtonClicked()
        {
            // This is the Windows-default restore, and ActionBegin maps it to the
            // RestoringWindowsState panel.
            m_OptMode = OptimizationMode.RestoreWindowsDefault;
            StartToolActionThread();
        }

        /// <summary>
        /// This is raised by the tool model, likely off the UI thread. The mode chosen when the
        /// action started decides which results panel is shown; in ReadCurrentSettings mode no
        /// state changes, but the home page is still told.
        /// </summary>
        void ToolModel_ActionEnd(ToolModelBase tool, ActionEventArgs e)
        {
            // For example, after Restore Default the mode is RestoreWindowsDefault, so
            // RestoringWindowsState shown at ActionBegin is replaced here by
            // RestoreResultsWindowsState. If an action ends while the mode is still
            // ReadCurrentSettings, the default branch keeps the current panel.
            switch (m_OptMode)
            {
                case OptimizationMode.Optimize:
                    SetOptimizeResultsState();
                    break;
                case OptimizationMode.RestoreOriginal:
                    SetRestoreResultsState();
                    break;
                case OptimizationMode.RestoreWindowsDefault:
                    SetRestoreResultsWindowsState();
                    break;
                default:
                    break;
            }

            // Update home page
            m_EventAggregator.GetEvent<HomePageToolRepairedEvent>().Publish((int)ToolEnum.NetBoosterToolID);
        }

        /// <summary>
        /// This reads the same m_OptMode as ActionEnd, so a button pressed during a run changes
        /// which results panel the current run ends on.
        /// </summary>
        void ToolModel_ActionBegin(ToolModelBase tool, ActionEventArgs e)
        {
            // Only the three user actions have a progress panel; reading the current settings
            // leaves the visible state as it is.
            switch (m_OptMode)
            {
                case OptimizationMode.Optimize:
                    SetOptimizingState();
                    break;
                case OptimizationMode.RestoreOriginal:
                    SetRestoringState();
                    break;
                case OptimizationMode.RestoreWindowsDefault:
                    SetRestoringWindowsState();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Exactly one of the seven state flags is true after each Set method. A new state must be
        /// added to all of them, or two panels may show at once.
        /// </summary>
        private void SetInitialState()
        {
            // InitialState is turned on while the other six are cleared, and it is the state every
            // load returns to.
            OptimizeResultsState = false;
            RestoreResultsState = false;
            OptimizingState = false;
            RestoringState = false;
            RestoringWindowsState = false;
            InitialState = true;
            RestoreResultsWindowsState = false;
        }

        /// <summary>
        /// The three results states differ only in which panel flag is set, and each is reached
        /// only from ActionEnd after its matching progress state.
        /// </summary>
        private void SetOptimizeResultsState()
        {
            OptimizeResultsState = true;
            RestoreResultsState = false;
            RestoreResultsWindowsState  = false;
            OptimizingState = false;
            RestoringState = false;
            RestoringWindowsState = false ;
            InitialState = false;
        }

        private void SetRestoreResultsState()
        {
            OptimizeResultsState = false;
            RestoreResultsState = true;
            RestoreResultsWindowsState = false;
            OptimizingState = false;
            RestoringState = false;
            RestoringWindowsState = false;
            InitialState = false;
        }

        private void SetRestoreResultsWindowsState()
        {
            OptimizeResultsState = false;
            RestoreResultsState = false;
            RestoreResultsWindowsState = true;
            OptimizingState = false;
            RestoringState = false;
            RestoringWindowsState = false;
            InitialState = false;
        }

        /// <summary>
        /// The three progress states are set only from ActionBegin, one per user action mode.
        /// </summary>
        private void SetOptimizingState()
        {
            OptimizeResultsState = false;
            RestoreResultsState = false;
            RestoreResultsWindowsState = false;
            OptimizingState = true;
            RestoringState = false;
            RestoringWindowsState = false;
            InitialState = false;
        }

        private void SetRestoringState()
        {
            OptimizeResultsState = false;
            RestoreResultsState = false;
            RestoreResultsWindowsState = false;
            OptimizingState = false;
            RestoringState = true;
            RestoringWindowsState = false;
            InitialState = false;
        }

        private void SetRestoringWindowsState()
        {
            OptimizeResultsState = false;
            RestoreResultsState = false;
            RestoreResultsWindowsState = false;
            OptimizingState = false;
            RestoringState = false;
            RestoringWindowsState = true;
            InitialState = false;
        }

        /// <summary>
        /// Every flag setter raises PropertyChanged only when the value really changes, so a Set
        /// method that repeats the current state sends no notifications for the unchanged flags.
        /// </summary>
        public bool OptimizeResultsState
        {
            get
            {
                return optimizeResultsState;
            }
            set
            {
                if (optimizeResultsState != value)
                {
                    optimizeResultsState = value;
                    RaisePropertyChanged(() => OptimizeResultsState);
                }
            }
        }

        public bool RestoreResultsState
        {
            get
            {
                return restoreResultsState;
            }
            set
            {
                if (restoreResultsState != value)
                {
                    restoreResultsState = value;
                    RaisePropertyChanged(() => RestoreResultsState);
                }
            }
        }

        public bool RestoreResultsWindowsState
        {
            get
            {
                return restoreResultsWindowsState;
            }
            set
            {
                if (restoreResultsWindowsState != value)
                {
                    restoreResultsWindowsState = value;
                    RaisePropertyChanged(() => RestoreResultsWindowsState);
                }
            }
        }

        public bool OptimizingState
        {
            get
            {
                return optimizingState;
            }
            set
            {
                if (optimizingState != value)
                {
                    optimizingState = value;
                    RaisePropertyChanged(() => OptimizingState);
                }
            }
        }

        public bool RestoringState
        {
            get
            {
                return restoringState;
            }
            set
            {
                if (restoringState != value)
                {
                    restoringState = value;
                    RaisePropertyChanged(() => RestoringState);
                }
            }
        }
        public bool RestoringWindowsState
        {
            get
            {
                return restoringWindowsState;
            }
            set
            {
                if (restoringWindowsState != value)
                {
                    restoringWindowsState = value;
                    RaisePropertyChanged(() => RestoringWindowsState);
                }
            }
        }

        /// <summary>
        /// The InitialState panel is the one holding the Optimize and restore buttons, and the view
        /// shows it after every load event.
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

        /// <summary>
        /// NetBoosterConfirm is true only between the Optimize click and either OK or Cancel, and a
        /// new load also resets it to false.
        /// </summary>
        public bool NetBoosterConfirm
        {
            get
            {
                return netBoosterConfirm;
            }
            set
            {
                if (netBoosterConfirm != value)
                {
                    netBoosterConfirm = value;
                    RaisePropertyChanged(() => NetBoosterConfirm);
                }
            }
        }
    }
}
