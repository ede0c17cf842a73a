/*
 * Runs the drive wipe wizard against the shared DriveScrubber tool model. The load event checks
 * the entitlement, takes the tool model and re-attaches its cancel, progress and end handlers,
 * then lists the ready local drives other than the system drive. Wipe checks that a drive is
 * selected and opens the first of two confirmation overlays. The final confirmation snapshots the
 * drive, method and passes and runs the wipe on a new thread. The tool asks QueryCancel whether to
 * stop, reports ActionProgress into TotalProgress, and its non-analyze ActionEnd moves the page to
 * canceled or completed. m_Cancelled is the state that the commands and the tool handlers share.
 */
namespace SM.DriveScrubber.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Input;

    using global::talnenia.Infrastructure;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Logging;
    using Microsoft.Practices.Prism.ViewModel;

    using talneniaController = global::talnenia.Controller;
    using SDKModels = global::talnenia.SDKModels;
    using SDKCommon = global::talnenia.SDKCommon;
    using AppContext = global::SM.AppContext;

    /// <summary>
    /// Drive wipe wizard: choose a drive, the method and the passes, confirm twice, then the tool
    /// overwrites the drive. Built like the bootable USB wizard.
    /// </summary>
    [Export(typeof(DriveScrubberWipeWizardViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DriveScrubberWipeWizardViewModel : NotificationObject
    {
        /// <summary>
        /// Set only by CancelCommand and cleared on load and at the final confirmation. QueryCancel
        /// hands it to the tool, and ActionEnd uses it to pick canceled or completed.
        /// </summary>
        private bool m_Cancelled;
        /// <summary>
        /// Starts true, so the first page shows before any load event has arrived.
        /// </summary>
        private bool initialState = true;
        private bool inProgressState;
        private bool canceledState;
        private bool completedState;
        private bool noDriveSelectedOverlay;
        private bool firstWipeConfirmationOverlay;
        private bool finalWipeConfirmationOverlay;
        private bool isFirstConfirmChecked;
        private bool isFinalConfirmChecked;
        /// <summary>
        /// Defaults to the DoD method with one pass.
        /// </summary>
        private bool isDoDWipe = true;
        private int wipePasses = 1;
        private int totalProgress;
        /// <summary>
        /// Set to -1 by the load handler when no drive qualifies; the wipe guard treats -1 as no
        /// selection.
        /// </summary>
        private int eligibleDriveListIdx;
        private ObservableCollection<EligibleDrive> eligibleDriveList = new ObservableCollection<EligibleDrive>();

        [ImportingConstructor]
        public DriveScrubberWipeWizardViewModel(IEventAggregator eventAggregator)
        {
            // eventAggregator must not be null here; the subscription is the view's only load
            // hook.
            eventAggregator.GetEvent<DriveScrubberWipeWizardSelectedEvent>().Subscribe(OnViewLoadedEvent);
            WipeCommand = new DelegateCommand(WipeClicked);
            FirstConfirmCommand = new DelegateCommand(FirstConfirmClicked);
            FinalConfirmCommand = new DelegateCommand(FinalConfirmClicked);
            CloseOverlayCommand = new DelegateCommand(CloseOverlays);
            // Cancel only raises the flag; a running wipe stops only when the tool next raises
            // QueryCancel.
            CancelCommand = new DelegateCommand(() => m_Cancelled = true);
            // Start over rebuilds the whole page by running the load handler again; its toolId
            // argument is not used.
            StartOverCommand = new DelegateCommand(() => OnViewLoadedEvent(0));
            ExitCommand = new DelegateCommand(ExitClicked);
        }

        #region Properties

        public SDKModels.DriveScrubberToolModel ToolModel { get; set; }

        public ICommand WipeCommand { get; set; }
        public ICommand FirstConfirmCommand { get; set; }
        public ICommand FinalConfirmCommand { get; set; }
        public ICommand CloseOverlayCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand StartOverCommand { get; set; }
        public ICommand ExitCommand { get; set; }

        public ObservableCollection<EligibleDrive> EligibleDriveList
        {
            get { return eligibleDriveList; }
            set { eligibleDriveList = value; RaisePropertyChanged(() => EligibleDriveList); }
        }

        public int EligibleDriveListIdx
        {
            get { return eligibleDriveListIdx; }
            set { eligibleDriveListIdx = value; RaisePropertyChanged(() => EligibleDriveListIdx); }
        }

        public bool InitialState
        {
            get { return initialState; }
            set { initialState = value; RaisePropertyChanged(() => InitialState); }
        }

        public bool InProgressState
        {
            get { return inProgressState; }
            set { inProgressState = value; RaisePropertyChanged(() => InProgressState); }
        }

        public bool CanceledState
        {
            get { return canceledState; }
            set { canceledState = value; RaisePropertyChanged(() => CanceledState); }
        }

        public bool CompletedState
        {
            get { return completedState; }
            set { completedState = value; RaisePropertyChanged(() => CompletedState); }
        }

        public bool NoDriveSelectedOverlay
        {
            get { return noDriveSelectedOverlay; }
            set { noDriveSelectedOverlay = value; RaisePropertyChanged(() => NoDriveSelectedOverlay); }
        }

        public bool FirstWipeConfirmationOverlay
        {
            get { return firstWipeConfirmationOverlay; }
            set { firstWipeConfirmationOverlay = value; RaisePropertyChanged(() => FirstWipeConfirmationOverlay); }
        }

        public bool FinalWipeConfirmationOverlay
        {
            get { return finalWipeConfirmationOverlay; }
            set { finalWipeConfirmationOverlay = value; RaisePropertyChanged(() => FinalWipeConfirmationOverlay); }
        }

        // The "I understand" boxes of the two confirmations; each wipe asks afresh.
        public bool IsFirstConfirmChecked
        {
            get { return isFirstConfirmChecked; }
            set { isFirstConfirmChecked = value; RaisePropertyChanged(() => IsFirstConfirmChecked); }
        }

        public bool IsFinalConfirmChecked
        {
            get { return isFinalConfirmChecked; }
            set { isFinalConfirmChecked = value; RaisePropertyChanged(() => IsFinalConfirmChecked); }
        }

        // The two method radio buttons: DoD overwrite or random data.
        public bool IsDoDWipe
        {
            get { return isDoDWipe; }
            set
            {
                isDoDWipe = value;
                RaisePropertyChanged(() => IsDoDWipe);
                RaisePropertyChanged(() => IsRandomWipe);
            }
        }

        /// <summary>
        /// This flag has no field of its own, so the two radio buttons can never both be true. For
        /// example, setting IsRandomWipe to false sets IsDoDWipe to true.
        /// </summary>
        public bool IsRandomWipe
        {
            get { return !isDoDWipe; }
            set { IsDoDWipe = !value; }
        }

        public int WipePasses
        {
            get { return wipePasses; }
            set { wipePasses = value; RaisePropertyChanged(() => WipePasses); }
        }

        public int TotalProgress
        {
            get { return totalProgress; }
            set { totalProgress = value; RaisePropertyChanged(() => TotalProgress); }
        }

        #endregion

        #region Methods

        private void OnViewLoadedEvent(int toolId)
        {
            try
            {
                // Without the entitlement the handler returns early: ToolModel, the drive list and
                // the state flags stay as they were.
                if (!talneniaController.EntitlementController.IsDriveScrubber)
                {
                    return;
                }

                // If the entry is not a DriveScrubberToolModel, the cast throws; the catch below
                // logs the exception and the page is left unloaded.
                ToolModel = (SDKModels.DriveScrubberToolModel)SDKModels.SDKModel.Tools[SDKCommon.ToolEnum.DriveScrubberToolID];
                // Handlers are removed before they are added, so repeated loads do not stack
                // subscriptions and then run each handler several times per event. Removing a
                // handler that was never attached does nothing.
                UnhookToolEvents();
                ToolModel.QueryCancel += ToolModel_QueryCancel;
                ToolModel.ActionProgress += ToolModel_ActionProgress;
                ToolModel.ActionEnd += ToolModel_ActionEnd;

                m_Cancelled = false;
                // SetState also clears the progress, canceled and completed flags left over from
                // an earlier wipe.
                SetState(initial: true);

                // Every ready local drive but the one Windows runs from.
                string systemDrive = Path.GetPathRoot(Environment.SystemDirectory);
                // IsReady drops drives with no media, network drives are left out, and the system
                // drive is matched case-insensitively. For example, a SystemDirectory of
                // C:\Windows\system32 gives the root C:\, which equals DriveInfo.Name C:\, so C:\
                // is excluded.
                EligibleDriveList = new ObservableCollection<EligibleDrive>(DriveInfo.GetDrives()
                    .Where(d => d.IsReady && d.DriveType != DriveType.Network && !d.Name.Equals(systemDrive, StringComparison.OrdinalIgnoreCase))
                    .Select(d => new EligibleDrive { DriveName = d.Name }));
                // With no eligible drive the index becomes -1, so WipeClicked opens the no-drive
                // overlay.
                EligibleDriveListIdx = EligibleDriveList.Count > 0 ? 0 : -1;
            }
            catch (Exception ex)
            {
                talneniaController.Controller.Log(talneniaController.Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }

        private void WipeClicked()
        {
            // The same guard catches both -1 and an index that is out of range for the current
            // list.
            if (EligibleDriveListIdx < 0 || EligibleDriveListIdx >= EligibleDriveList.Count)
            {
                NoDriveSelectedOverlay = true;
                return;
            }
            // Both boxes are cleared, so each wipe has to be confirmed again from the start.
            IsFirstConfirmChecked = false;
            IsFinalConfirmChecked = false;
            FirstWipeConfirmationOverlay = true;
        }

        private void FirstConfirmClicked()
        {
            // Confirming the first overlay only swaps it for the final one.
            FirstWipeConfirmationOverlay = false;
            FinalWipeConfirmationOverlay = true;
        }

        private void FinalConfirmClicked()
        {
            FinalWipeConfirmationOverlay = false;
            // EligibleDriveListIdx was range-checked by WipeClicked before the first overlay
            // opened.
            string drive = EligibleDriveList[EligibleDriveListIdx].DriveName;
            // DoD selected gives twmDOD; random selected gives twmCustomRandom.
            var method = IsDoDWipe ? SDKModels.DriveScrubberToolModel.TWipeMethods.twmDOD : SDKModels.DriveScrubberToolModel.TWipeMethods.twmCustomRandom;
            // Drive, method and passes are copied into locals on the UI thread. The worker then
            // uses the values from confirm time, even if the bound properties change during the
            // wipe.
            int passes = WipePasses;
            // The flag and the progress are reset before the in-progress page shows, so a cancel
            // from an earlier run does not stop this wipe.
            m_Cancelled = false;
            TotalProgress = 0;
            SetState(inProgress: true);

            // The wipe runs off the UI thread. Progress and the end of the wipe arrive only
            // through the handlers attached at load.
            new Thread(() =>
            {
                try
                {
                    ToolModel.PerformDriveScrubberRepair(drive, true, false, method, "", passes);
                }
                catch (Exception ex)
                {
                    talneniaController.Controller.Log(talneniaController.Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
                }
            }).Start();
        }

        private void CloseOverlays()
        {
            NoDriveSelectedOverlay = false;
            FirstWipeConfirmationOverlay = false;
            // The confirm boxes are left as they are; WipeClicked clears them before the next
            // attempt.
            FinalWipeConfirmationOverlay = false;
        }

        private void ExitClicked()
        {
            // Detaching first means that later tool events no longer change this wizard's state
            // after it is left.
            UnhookToolEvents();
            AppContext.ShowMainControl();
        }

        private void UnhookToolEvents()
        {
            if (ToolModel != null)
            {
                ToolModel.QueryCancel -= ToolModel_QueryCancel;
                ToolModel.ActionProgress -= ToolModel_ActionProgress;
                ToolModel.ActionEnd -= ToolModel_ActionEnd;
            }
        }

        /// <summary>
        /// Every parameter defaults to false, so each call turns on at most the flag it names and
        /// turns off the others.
        /// </summary>
        private void SetState(bool initial = false, bool inProgress = false, bool canceled = false, bool completed = false)
        {
            InitialState = initial;
            InProgressState = inProgress;
            CanceledState = canceled;
            CompletedState = completed;
        }

        private void ToolModel_QueryCancel(SDKModels.ToolModelBase tool, SDKModels.ToolCancelEventArg e)
        {
            // The tool polls this handler; a true Cancel here makes it stop the wipe.
            e.Cancel = m_Cancelled;
        }

        private void ToolModel_ActionProgress(SDKModels.ToolModelBase tool, SDKModels.ProgressEventArgs e)
        {
            // e.Completed is used directly as the bar's value.
            TotalProgress = e.Completed;
        }

        private void ToolModel_ActionEnd(SDKModels.ToolModelBase tool, SDKModels.ActionEventArgs e)
        {
            // The end of an analyze is ignored, so only the end of a wipe changes the page.
            if (e.Action == (int)SDKCommon.ActionEnum.Analyze)
            {
                return;
            }
            // For example, a wipe that ends after Cancel was pressed sets CanceledState; one that
            // ends without it sets CompletedState.
            SetState(canceled: m_Cancelled, completed: !m_Cancelled);
        }

        #endregion
    }
}
