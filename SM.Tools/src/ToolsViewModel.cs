/*
 * Turns the Toolbox buttons into commands that swap the main area for a full-size view and, for
 * most tools, publish the event that view's model listens for. The cleaner wizards and Security
 * Optimizer go instead through the shared WizardParentViewModel, and the uninstaller is asked to
 * reload its list. The three System Shield scans share one path: the folder and file pickers
 * supply a path, the quick scan passes an empty one, and all end in the scan wizard. The licence
 * flags read the entitlement afresh on each get.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using SM.Tools.Wizards.ViewModels;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.SDKCommon;

namespace SM.Tools
{
    /// <summary>
    /// Data context of the five Toolbox pages. Each command opens its tool the way the dashboard
    /// and the reports page do: the cleaner wizard through WizardParentViewModel.Init, the other
    /// wizards, System Shield, Drive Scrubber and Search and Recover pages full size (their Exit
    /// brings the main control back) with the event their view model waits for. Those pages check
    /// their own licence when they load; the flags below only hide the sections the licence does
    /// not cover.
    /// The Incinerator, System Troubleshooter, System Restore, Reset and Super Control Panel
    /// buttons name no screen of the program, so they have no command.
    /// </summary>
    [Export(typeof(ToolsViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ToolsViewModel : NotificationObject
    {
        /// <summary>
        /// Shared event bus; each publish reaches whichever view model subscribed to that event
        /// type.
        /// </summary>
        private readonly IEventAggregator m_EventAggregator;
        /// <summary>
        /// Shared wizard model; OpenCleanerWizard calls its Init before showing the wizard view so
        /// the view opens on the chosen tool.
        /// </summary>
        private readonly WizardParentViewModel m_WizardParentViewModel;
        private readonly AdvancedUninstallerViewModel m_AdvancedUninstallerViewModel;
        /// <summary>
        /// Supplies the folder and file pickers, which are handed the event aggregator.
        /// </summary>
        private readonly WindowsDialogs m_WindowsDialogs;

        [ImportingConstructor]
        public ToolsViewModel(IEventAggregator eventAggregator, WizardParentViewModel wizardParentViewModel,
            AdvancedUninstallerViewModel advancedUninstallerViewModel, WindowsDialogs windowsDialogs)
        {
            m_EventAggregator = eventAggregator;
            m_WizardParentViewModel = wizardParentViewModel;
            m_AdvancedUninstallerViewModel = advancedUninstallerViewModel;
            m_WindowsDialogs = windowsDialogs;

            // Clean
            PCCleanupCommand = new DelegateCommand(() => OpenCleanerWizard(ToolEnum.PCCleanerToolID));
            InternetCleanupCommand = new DelegateCommand(() => OpenCleanerWizard(ToolEnum.InternetCleanerToolID));
            WindowsCleanupCommand = new DelegateCommand(() => OpenCleanerWizard(ToolEnum.WindowsCleanerToolID));
            RegistryCleanupCommand = new DelegateCommand(() => OpenCleanerWizard(ToolEnum.RegCleanerToolID));
            AdvancedUninstallerCommand = new DelegateCommand(AdvancedUninstallerClick);

            // Speed Up
            NetBoosterCommand = new DelegateCommand(() =>
            {
                AppContext.DisplayFullView("NetBoosterOptimizeView");
                // DisplayFullView takes the name the view is exported under, as
                // SSWizardScanControl is exported under its own name.
                m_EventAggregator.GetEvent<NetBoosterOptimizeSelectedEvent>().Publish(0);
            });
            NetTunerCommand = new DelegateCommand(() =>
            {
                AppContext.DisplayFullView("NetTunerView");
                m_EventAggregator.GetEvent<NetTunerSelectedEvent>().Publish(0);
            });
            NetBoosterRestoreCommand = new DelegateCommand(() =>
            {
                AppContext.DisplayFullView("NetBoosterRestoreView");
                m_EventAggregator.GetEvent<NetBoosterRestoreSelectedEvent>().Publish(0);
            });
            // ProgramAcceleratorViewModel takes 0 for disk defrag and any other value for program
            // acceleration.
            ProgramAcceleratorCommand = new DelegateCommand(() => OpenProgramAccelerator((int)DefragToolAction.ProgramAccelerator));
            // Defrag and acceleration share one view and event; only the action id passed along
            // differs.
            DiskDefragCommand = new DelegateCommand(() => OpenProgramAccelerator((int)DefragToolAction.DiskDefrag));
            MemoryMechanicCommand = new DelegateCommand(() =>
            {
                AppContext.DisplayFullView("MemoryMechanicView");
                m_EventAggregator.GetEvent<MemoryMechanicSelectedEvent>().Publish(0);
            });
            StartupOptimizerCommand = new DelegateCommand(() =>
            {
                // Here the event goes out before the view is shown, the reverse of the
                // neighbouring commands.
                m_EventAggregator.GetEvent<StartupOptimizerSelectedEvent>().Publish(0);
                AppContext.DisplayFullView("StartupOptimizerView");
            });

            // Protect
            SystemShieldScanCommand = new DelegateCommand(() => StartSystemShieldScan(string.Empty));
            // The dialog opens each time the command runs, and whatever it returns, picked path or
            // not, goes straight to StartPickedScan.
            SystemShieldFolderScanCommand = new DelegateCommand(() => StartPickedScan(m_WindowsDialogs.OpenFolderDialog(m_EventAggregator)));
            SystemShieldFileScanCommand = new DelegateCommand(() => StartPickedScan(m_WindowsDialogs.OpenFile(m_EventAggregator)));
            SystemShieldConfigureCommand = new DelegateCommand(() =>
            {
                // The tool id identifies whose settings Options shows;
                // AdvancedUninstallerViewModel does the same with the software inventory id.
                m_EventAggregator.GetEvent<OptionsSelectedEvent>().Publish((int)ToolEnum.SystemShieldToolID);
                AppContext.DisplayFullView("SMOptionsControl");
            });
            SystemShieldQuarantineCommand = new DelegateCommand(() =>
            {
                AppContext.DisplayFullView("SSQuarantineControl");
                m_EventAggregator.GetEvent<SSQuarantineSelectedEvent>().Publish(0);
            });
            // History publishes no event: SSHistoryViewModel is NonShared and reads its rows in
            // its constructor, so showing the view is enough.
            SystemShieldHistoryCommand = new DelegateCommand(() => AppContext.DisplayFullView("SSHistoryControl"));
            DriveScrubberCommand = new DelegateCommand(() =>
            {
                AppContext.DisplayFullView("DriveScrubberWipeWizardControl");
                m_EventAggregator.GetEvent<DriveScrubberWipeWizardSelectedEvent>().Publish(0);
            });
            DriveScrubberBootUSBCommand = new DelegateCommand(() =>
            {
                AppContext.DisplayFullView("DSCreateBootableUSBWizardControl");
                m_EventAggregator.GetEvent<DriveScrubberBootableUSBWizardSelectedEvent>().Publish(0);
            });
            // Security Optimizer uses the cleaner wizard like the Clean tools, not a page of its
            // own.
            SecurityOptimizerCommand = new DelegateCommand(() => OpenCleanerWizard(ToolEnum.SecurityOptimizerToolID));
            PrivacyShieldCommand = new DelegateCommand(() =>
            {
                AppContext.DisplayFullView("PrivacyShieldView");
                m_EventAggregator.GetEvent<PrivacyShieldSelectedEvent>().Publish(0);
            });

            // Recover
            SearchAndRecoverCommand = new DelegateCommand(() =>
            {
                AppContext.DisplayFullView("SearchAndRecoverWizardControl");
                m_EventAggregator.GetEvent<SearchRecoverySelectedEvent>().Publish(0);
            });
        }

        /// <summary>
        /// All commands are assigned once in the constructor; nothing in this class assigns them
        /// later.
        /// </summary>
        public ICommand PCCleanupCommand { get; set; }
        public ICommand InternetCleanupCommand { get; set; }
        public ICommand WindowsCleanupCommand { get; set; }
        public ICommand RegistryCleanupCommand { get; set; }
        public ICommand AdvancedUninstallerCommand { get; set; }
        public ICommand NetBoosterCommand { get; set; }
        public ICommand NetTunerCommand { get; set; }
        public ICommand NetBoosterRestoreCommand { get; set; }
        public ICommand ProgramAcceleratorCommand { get; set; }
        public ICommand DiskDefragCommand { get; set; }
        public ICommand MemoryMechanicCommand { get; set; }
        public ICommand StartupOptimizerCommand { get; set; }
        public ICommand SystemShieldScanCommand { get; set; }
        public ICommand SystemShieldFolderScanCommand { get; set; }
        public ICommand SystemShieldFileScanCommand { get; set; }
        public ICommand SystemShieldConfigureCommand { get; set; }
        public ICommand SystemShieldQuarantineCommand { get; set; }
        public ICommand SystemShieldHistoryCommand { get; set; }
        public ICommand DriveScrubberCommand { get; set; }
        public ICommand DriveScrubberBootUSBCommand { get; set; }
        public ICommand SecurityOptimizerCommand { get; set; }
        public ICommand PrivacyShieldCommand { get; set; }
        public ICommand SearchAndRecoverCommand { get; set; }

        /// <summary>
        /// The pages are built anew on each visit, so each reads the licence again.
        /// </summary>
        public bool IsSystemShield
        {
            get { return EntitlementController.IsSystemShield; }
        }

        /// <summary>
        /// No change notification is raised for these flags, so a bound value changes only when the
        /// binding reads it again.
        /// </summary>
        public bool IsDriveScrubber
        {
            get { return EntitlementController.IsDriveScrubber; }
        }

        public bool IsSearchRecovery
        {
            get { return EntitlementController.IsSearchRecovery; }
        }

        private void OpenCleanerWizard(ToolEnum toolId)
        {
            // Init runs before the view is displayed so the shared wizard model already holds the
            // chosen tool when its view binds.
            m_WizardParentViewModel.Init(toolId);
            AppContext.DisplayFullView("WizardParentControl");
        }

        private void AdvancedUninstallerClick()
        {
            // The view appears first; RefreshList then reads the list on a worker thread, so the
            // page fills in when that read ends.
            AppContext.DisplayFullView("AdvancedUninstallerView");
            m_AdvancedUninstallerViewModel.RefreshList();
        }

        private void OpenProgramAccelerator(int actionId)
        {
            AppContext.DisplayFullView("ProgramAcceleratorView");
            m_EventAggregator.GetEvent<ProgramAcceleratorSelectedEvent>().Publish(actionId);
        }

        /// <summary>
        /// A cancelled folder or file dialog returns null or empty and starts nothing.
        /// </summary>
        private void StartPickedScan(string scanPath)
        {
            if (!string.IsNullOrEmpty(scanPath))
                StartSystemShieldScan(scanPath);
        }

        /// <summary>
        /// An empty path scans the drives saved in the System Shield settings.
        /// </summary>
        private void StartSystemShieldScan(string scanPath)
        {
            AppContext.DisplayFullView("SSWizardScanControl");
            // Quick, folder and file scans all end here, so one page and one event serve each;
            // only the path differs.
            m_EventAggregator.GetEvent<SSWizardScanSelectedEvent>().Publish(scanPath);
        }
    }
}
