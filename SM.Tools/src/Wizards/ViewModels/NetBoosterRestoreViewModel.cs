/*
 * Runs a NetBooster repair with either the Current or the Default profile and switches the screen
 * between its stages. When NetBoosterRestoreSelectedEvent is published, the view model takes the
 * NetBooster tool model from SDKModel.Tools, hooks its ActionBegin and ActionEnd events and shows
 * the initial screen. Restore only raises the confirmation flag. OK picks a mode from the radio
 * choice and hands the work to the base class's worker thread, and Cancel clears the flag. The
 * tool model's begin and end events then call one of the Set methods, each of which leaves exactly
 * one of the five screen flags true.
 */
#region

using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using talnenia.Infrastructure;
using talnenia.SDKModels;

#endregion

namespace SM.Tools.Wizards.ViewModels
{
    /// <summary>
    /// MEF builds a new instance for every import because of NonShared, so each instance makes its
    /// own event subscription in its constructor.
    /// </summary>
    [Export(typeof (NetBoosterRestoreViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NetBoosterRestoreViewModel : NetBoosterViewModelBase
    {
        /// <summary>
        /// Backing fields for the two radio buttons; only RadioRestoreOriginal is read when
        /// choosing the mode.
        /// </summary>
        private bool radioRestoreWindows;
        private bool radioRestoreOriginal;
        /// <summary>
        /// Five screen flags; after any Set method runs, exactly one of them is true.
        /// </summary>
        private bool initialState;
        private bool restoreResultsState;
        private bool restoreResultsWindowsState;
        private bool restoringWindowsState;
        private bool optimizingState;
        /// <summary>
        /// True while the confirmation prompt is up: set by Restore, cleared by OK and Cancel.
        /// </summary>
        private bool netBoosterConfirm;

        [ImportingConstructor]
        public NetBoosterRestoreViewModel(WizardParentViewModel wizardParentViewModel, IEventAggregator eventAggregator)
        {
            try
            {
                m_EventAggregator = eventAggregator;

                // With Prism's default options the handler runs on the thread that publishes the
                // event.
                m_EventAggregator.GetEvent<NetBoosterRestoreSelectedEvent>().Subscribe(OnViewLoadedEvent);

                ExitButtonCommand = new DelegateCommand(ExitButtonClicked);
                RestoreButtonCommand = new DelegateCommand(RestoreButtonClicked);
                // OK starts the restore, while Cancel only closes the confirmation.
                OptimizeOKButtonCommand = new DelegateCommand(RestoreOKButtonClicked);
                OptimizeCancelButtonCommand = new DelegateCommand(RestoreCancelButtonClicked);

                // The field already starts false, so this assignment raises no PropertyChanged.
                NetBoosterConfirm = false;

            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so construction still completes.
                talnenia.Controller.Controller.Log(talnenia.Controller.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        public ICommand ExitButtonCommand { get; set; }
        public ICommand RestoreButtonCommand { get; set; }
        public ICommand OptimizeOKButtonCommand { get; set; }
        public ICommand OptimizeCancelButtonCommand { get; set; }

        /// <summary>
        /// Each time the view loads, handlers are attached to the shared tool model after any
        /// earlier attachment of this instance is removed, so each begin and end event is handled
        /// once.
        /// </summary>
        private void OnViewLoadedEvent(int toolId)
        {
            // The begin and end handlers have no case for ReadCurrentSettings, so events from a
            // settings read leave the screen flags unchanged until OK picks a restore mode.
            m_OptMode = OptimizationMode.ReadCurrentSettings;

            ToolModel = null;
            // The entry must be a NetBoosterToolModel, or the cast throws out of this handler.
            ToolModel =
                (NetBoosterToolModel)
                talnenia.SDKModels.SDKModel.Tools[talnenia.SDKCommon.ToolEnum.NetBoosterToolID];
            ToolModel.ActionBegin -= ToolModel_ActionBegin;
            ToolModel.ActionEnd -= ToolModel_ActionEnd;
            ToolModel.ActionBegin += ToolModel_ActionBegin;
            ToolModel.ActionEnd += ToolModel_ActionEnd;

            // Every load resets the screen, even if an earlier restore had reached its results.
            SetInitialState();
        }

        private void RestoreOKButtonClicked()
        {
            NetBoosterConfirm = false;

            // Windows default is the fallback. For example, with RadioRestoreOriginal true the
            // mode becomes RestoreOriginal, and the worker calls PerformRepair with "Current".
            // Otherwise it uses "Default".
            m_OptMode = OptimizationMode.RestoreWindowsDefault;
            if (RadioRestoreOriginal)
                m_OptMode = OptimizationMode.RestoreOriginal;

            // The mode must be set before this call, because the worker reads m_OptMode when it
            // runs.
            StartToolActionThread();
        }

        private void RestoreCancelButtonClicked()
        {
            NetBoosterConfirm = false;
        }

        private void RestoreButtonClicked()
        {
            NetBoosterConfirm = true;
        }

        private void ExitButtonClicked()
        {
            AppContext.ShowMainControl();
        }

        private void ToolModel_ActionEnd(ToolModelBase tool, ActionEventArgs e)
        {
            // Modes with no case here leave the screen unchanged.
            switch (m_OptMode)
            {
                case OptimizationMode.RestoreWindowsDefault:
                    SetRestoreResultsWindowsState();
                    break;
                case OptimizationMode.RestoreOriginal:
                    SetRestoreResultsState();
                    break;
            }

        }

        private void ToolModel_ActionBegin(ToolModelBase tool, ActionEventArgs e)
        {
            switch (m_OptMode)
            {
                // A Windows-default run shows RestoringWindowsState, and a RestoreOriginal run
                // shows OptimizingState.
                case OptimizationMode.RestoreWindowsDefault:
                    SetRestoringWindowsState();
                    break;
                case OptimizationMode.RestoreOriginal:
                    SetOptimizingState();
                    break;
            }
        }

        private void SetInitialState()
        {
            // Preselects the Original choice, so an immediate OK uses RestoreOriginal.
            // RadioRestoreWindows is not touched.
            RadioRestoreOriginal = true;
            InitialState = true;
            OptimizingState = false;
            RestoringWindowsState = false;
            RestoreResultsState = false;
            RestoreResultsWindowsState = false;
        }

        private void SetRestoreResultsState()
        {
            InitialState = false;
            OptimizingState = false;
            RestoreResultsState = true;
            RestoringWindowsState = false;
            RestoreResultsWindowsState = false;
        }

        private void SetOptimizingState()
        {
            InitialState = false;
            OptimizingState = true;
            RestoreResultsState = false;
            RestoringWindowsState = false;
            RestoreResultsWindowsState = false;
        }

        private void SetRestoringWindowsState()
        {
            InitialState = false;
            OptimizingState = false;
            RestoreResultsState = false;
            RestoringWindowsState = true;
            RestoreResultsWindowsState = false;
        }

        private void SetRestoreResultsWindowsState()
        {
            InitialState = false;
            OptimizingState = false;
            RestoreResultsState = false;
            RestoringWindowsState = false;
            RestoreResultsWindowsState = true;
        }

        /// <summary>
        /// Like every property below, the setter raises PropertyChanged only when the value
        /// actually changes.
        /// </summary>
        public bool RadioRestoreWindows
        {
            get { return radioRestoreWindows; }
            set
            {
                if (radioRestoreWindows != value)
                {
                    radioRestoreWindows = value;
                    RaisePropertyChanged(() => RadioRestoreWindows);
                }
            }
        }

        public bool RadioRestoreOriginal
        {
            get { return radioRestoreOriginal; }
            set
            {
                if (radioRestoreOriginal != value)
                {
                    radioRestoreOriginal = value;
                    RaisePropertyChanged(() => RadioRestoreOriginal);
                }
            }
        }

        public bool InitialState
        {
            get { return initialState; }
            set
            {
                if (initialState != value)
                {
                    initialState = value;
                    RaisePropertyChanged(() => InitialState);
                }
            }
        }

        public bool RestoreResultsState
        {
            get { return restoreResultsState; }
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
            get { return restoreResultsWindowsState; }
            set
            {
                if (restoreResultsWindowsState != value)
                {
                    restoreResultsWindowsState = value;
                    RaisePropertyChanged(() => RestoreResultsWindowsState);
                }
            }
        }

        public bool RestoringWindowsState
        {
            get { return restoringWindowsState; }
            set
            {
                if (restoringWindowsState != value)
                {
                    restoringWindowsState = value;
                    RaisePropertyChanged(() => RestoringWindowsState);
                }
            }
        }

        public bool OptimizingState
        {
            get { return optimizingState; }
            set
            {
                if (optimizingState != value)
                {
                    optimizingState = value;
                    RaisePropertyChanged(() => OptimizingState);
                }
            }
        }

        public bool NetBoosterConfirm
        {
            get { return netBoosterConfirm; }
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
