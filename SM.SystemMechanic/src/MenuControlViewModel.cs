/*
 * Connects the left menu's commands to the main region's screens. Most entries go through
 * ShowView, which displays the screen and publishes MenuSelectedEvent(0), and then publish their
 * screen's own load event. The real-time status and PowerSense entries display their screens
 * directly and skip that publish. The menu also listens on two events: MenuLockUnlockEvent toggles
 * IsMenuEnabled, and MenuSelectedEvent lets another page open the PowerSense or LiveBoost entry by
 * tool id. The feedback entry opens a browser and changes no screen.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.SDKCommon;

namespace SM.SystemMechanic
{
    /// <summary>
    /// Left menu. Each entry shows its screen and then publishes the event that screen waits for as
    /// its load hook. Entries that leave LiveBoost publish MenuSelectedEvent(0), which stops the
    /// real-time status timer. The dashboard locks the menu while it analyses or repairs.
    /// </summary>
    [Export(typeof(MenuControlViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MenuControlViewModel : NotificationObject
    {
        /// <summary>
        /// Kept so that the click handlers can publish after construction.
        /// </summary>
        private IEventAggregator m_EventAggregator;
        /// <summary>
        /// Starts true, so the menu is usable until a lock event arrives.
        /// </summary>
        private bool isMenuEnabled = true;

        [ImportingConstructor]
        public MenuControlViewModel(IEventAggregator eventAggregator)
        {
            m_EventAggregator = eventAggregator;

            DashboardCommand = new DelegateCommand(DashboardClick);
            // The toolbox entries only show their view and publish MenuSelectedEvent(0); they
            // publish no load event of their own.
            ToolboxCleanCommand = new DelegateCommand(() => ShowView("ToolboxCleanView"));
            ToolboxSpeedUpCommand = new DelegateCommand(() => ShowView("ToolboxSpeedUpView"));
            ToolboxProtectCommand = new DelegateCommand(() => ShowView("ToolboxProtectView"));
            ToolboxRecoverCommand = new DelegateCommand(() => ShowView("ToolboxRecoverView"));
            ToolboxManageCommand = new DelegateCommand(() => ShowView("ToolboxManageView"));
            AutomatedTasksCommand = new DelegateCommand(AutomatedTasksClick);
            RealTimeStatusCommand = new DelegateCommand(RealTimeStatusClick);
            ManagePowerSenseCommand = new DelegateCommand(ManagePowerSenseClick);
            AntiMalwareCommand = new DelegateCommand(AntiMalwareClick);
            FirewallCommand = new DelegateCommand(FirewallClick);
            IntelliStatusCommand = new DelegateCommand(IntelliStatusClick);
            HistoryCommand = new DelegateCommand(HistoryClick);
            GiveFeedbackCommand = new DelegateCommand(GiveFeedbackClick);

            // A true payload locks the menu and a false one unlocks it.
            eventAggregator.GetEvent<MenuLockUnlockEvent>().Subscribe(OnMenuLockUnlock);
            // The real-time status page asks for its sibling pages through this event.
            eventAggregator.GetEvent<MenuSelectedEvent>().Subscribe(OnMenuSelected);
        }

        public ICommand DashboardCommand { get; set; }
        public ICommand ToolboxCleanCommand { get; set; }
        public ICommand ToolboxSpeedUpCommand { get; set; }
        public ICommand ToolboxProtectCommand { get; set; }
        public ICommand ToolboxRecoverCommand { get; set; }
        public ICommand ToolboxManageCommand { get; set; }
        public ICommand AutomatedTasksCommand { get; set; }
        public ICommand RealTimeStatusCommand { get; set; }
        public ICommand ManagePowerSenseCommand { get; set; }
        public ICommand AntiMalwareCommand { get; set; }
        public ICommand FirewallCommand { get; set; }
        public ICommand IntelliStatusCommand { get; set; }
        public ICommand HistoryCommand { get; set; }
        public ICommand GiveFeedbackCommand { get; set; }

        /// <summary>
        /// False while the dashboard analyses or repairs. Published from the worker thread.
        /// </summary>
        public bool IsMenuEnabled
        {
            get { return isMenuEnabled; }
            set
            {
                isMenuEnabled = value;
                RaisePropertyChanged(() => IsMenuEnabled);
            }
        }

        private void OnMenuLockUnlock(bool isLocked)
        {
            // The payload means "locked", so it is inverted: true gives a disabled menu.
            IsMenuEnabled = !isLocked;
        }

        private void OnMenuSelected(int toolId)
        {
            // Only the PowerSense and LiveBoost ids are acted on; any other id is ignored.
            if (toolId == (int)ToolEnum.PowerSenseConfig)
            {
                ManagePowerSenseClick();
            }
            else if (toolId == (int)ToolEnum.LiveBoost)
            {
                RealTimeStatusClick();
            }
        }

        private void ShowView(string viewName)
        {
            // The screen is displayed first and the event is published afterwards. Every entry
            // that goes through ShowView therefore publishes 0 after the new screen is shown.
            AppContext.DisplayView(viewName, Controller.NavigationCallback, true);
            m_EventAggregator.GetEvent<MenuSelectedEvent>().Publish(0);
        }

        private void DashboardClick()
        {
            ShowView("Overview");
            // Published after ShowView, so the dashboard's load handler runs with its view already
            // displayed.
            m_EventAggregator.GetEvent<OverviewSelectedEvent>().Publish(0);
        }

        private void AutomatedTasksClick()
        {
            ShowView("AutomatedTasksView");
            m_EventAggregator.GetEvent<ActiveCareSelectedEvent>().Publish(0);
        }

        private void RealTimeStatusClick()
        {
            // This entry bypasses ShowView, so it does not publish MenuSelectedEvent(0) for the
            // page it is opening. It publishes the LiveBoost id to that page's own event instead.
            AppContext.DisplayView("RealTimeStatusView", Controller.NavigationCallback, true);
            m_EventAggregator.GetEvent<LBRealTimeSelectedEvent>().Publish((int)ToolEnum.LiveBoost);
        }

        private void ManagePowerSenseClick()
        {
            // The PowerSense page is displayed directly, with no load event and no
            // MenuSelectedEvent.
            AppContext.DisplayView("ManagePowerSenseView", Controller.NavigationCallback, true);
        }

        private void AntiMalwareClick()
        {
            ShowView("SSAntiMalwareProControl");
            m_EventAggregator.GetEvent<AntiMalwareProSelectedEvent>().Publish(0);
        }

        private void FirewallClick()
        {
            ShowView("FirewallView");
            m_EventAggregator.GetEvent<FirewallReportSelectedEvent>().Publish(0);
        }

        private void IntelliStatusClick()
        {
            ShowView("IntelliStatusView");
            m_EventAggregator.GetEvent<IntelliStatusSelectedEvent>().Publish(0);
        }

        /// <summary>
        /// The history list lives in the dashboard's problems page (Reports_HistoryRegion).
        /// </summary>
        private void HistoryClick()
        {
            // The history entry shows ProblemsView and then publishes HistorySelectedEvent.
            ShowView("ProblemsView");
            m_EventAggregator.GetEvent<HistorySelectedEvent>().Publish(0);
        }

        private void GiveFeedbackClick()
        {
            // The feedback entry leaves the current screen and the menu state as they are and only
            // opens the help link in a browser.
            Utils.StartBrowserProcess(EntitlementController.GetHelpLink());
        }
    }
}
