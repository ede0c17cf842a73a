/*
 * Drives the workspace overlays and the AV engine ("SystemShield") install flow through one shared
 * view model. The activation, about, activation-key and install-on-another-computer overlays are
 * boolean flags. Each handler creates a fresh child view model, raises its own flag and clears the
 * others, so one overlay shows at a time. Input arrives three ways: Prism event-aggregator events,
 * DelegateCommands bound from XAML, and a messaging server on a worker thread. RouteResponse turns
 * that server's text messages into numbered SystemShieldUpdateEvent and SystemShieldInstalledEvent
 * payloads. The install flow then runs from IsFirstProRunPrompt to InstallingAVEngine to
 * RestartRequiredToInstallAVEngine.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Infrastructure;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using talnenia.Infrastructure.Utils;

namespace SM.SystemMechanic
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    [Export("MainUserControl")]
    [ViewExport(RegionName = "WorkspaceRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MainUserControl : UserControl
    {
        public MainUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The same shared view model that ClassicUIView passes down; set here too so that the
        /// overlays bind when the control is shown full size in the workspace region.
        /// </summary>
        [Import]
        MainUserControlViewModel ViewModel
        {
            get { return DataContext as MainUserControlViewModel; }
            set { DataContext = value; }
        }
    }

    /// <summary>
    /// Shared, so MainUserControl and any other importer get one instance and see the same flags.
    /// </summary>
    [Export(typeof(MainUserControlViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MainUserControlViewModel : NotificationObject
    {
        private IWindowFactory m_WindowFactory;
		private IEventAggregator m_EventAggregator;
        /// <summary>
        /// Created at field initialization, before the constructor body, so it already exists when
        /// StartMessagingServer launches the thread and when OnAppCloseEvent closes it.
        /// </summary>
        private MessagingServer messagingServer = new MessagingServer();
        private bool activateNow;
        private bool showAbout;
        private bool restartRequired;
        private bool activationControl;
        private bool installOnAnotherComputer;
        private SerialNumberValidationViewModel serialNumberVM;
        private AboutControlViewModel aboutControlVM;
        private ActivationOverlayControlViewModel activationOverlay;
        private InstallOnAnotherComputerViewModel installOnAnotherComputerVM;
        private bool isFirstProRunPrompt;
        private bool isOtherAVsFound;
        private bool installingAVEngine;
        private bool restartRequiredToInstallAVEngine;
        private string listOfConflictingAVs;

        /// <summary>
        /// Order matters: m_EventAggregator is assigned before anything else, and the messaging
        /// server starts last. RouteResponse publishes through the aggregator as soon as the server
        /// delivers a message.
        /// </summary>
        [ImportingConstructor]
		public MainUserControlViewModel(IEventAggregator eventAggregator, WindowFactory windowFactory)
		{
            m_WindowFactory = windowFactory;
			m_EventAggregator = eventAggregator;

            eventAggregator.GetEvent<ActivateNowSelectedEvent>().Subscribe(OnActivateNowEvent);
			eventAggregator.GetEvent<AboutWindowSelectedEvent>().Subscribe(AboutClick);
			eventAggregator.GetEvent<InstallOnAnotherComputerSelectedEvent>().Subscribe(InstallOnAnotherComputerClick);
			eventAggregator.GetEvent<ActivationKeySelectedEvent>().Subscribe(ActivationKeySelectedClick);
            eventAggregator.GetEvent<AppCloseEvent>().Subscribe(OnAppCloseEvent);
            GlobalSDKEvents.WindowsUpdatedEvent += OnWindowsUpdatedEvent;

            eventAggregator.GetEvent<ActiveCareSchedulerEvent>().Subscribe(ShowActiveCareWindow);

            eventAggregator.GetEvent<InstallSystemShieldEvent>().Subscribe(InstallSSEvent);
            eventAggregator.GetEvent<SystemShieldInstalledEvent>().Subscribe(SSInstalledEvent);
            eventAggregator.GetEvent<FistTimeSystemShieldInstallEvent>().Subscribe(FirstTimeInstallSS);
            eventAggregator.GetEvent<SystemShieldAVConflictEvent>().Subscribe(AVConflictHandler);
            

            CloseButtonCommand = new DelegateCommand(CloseButtonClick);
            SMScanCommand = new DelegateCommand(SMScanClick);
			ActivateCommand = new DelegateCommand(ActivateClick);
            InstallSSCommand = new DelegateCommand(InstallSS);
            DontInstallSSCommand = new DelegateCommand(DontInstallSSClick);
            ConfirmedSSInstallCommand = new DelegateCommand(ConfirmedInstallSSClick);
            OKConflictCommand = new DelegateCommand(OKConflictClick);
            RestartExitButtonCommand = new DelegateCommand(RestartExitButtonClicked);
            RestartNowButtonCommand = new DelegateCommand(RestartNowButtonClicked);
            RestartExitSSButtonCommand = new DelegateCommand(RestartExitSSButtonClicked);

            EntitlementController.Instance.ProductChangedEvent += ProductChangedHandler;

            // If Windows is already updating when the view model is built, the restart overlay
            // shows from the start.
            CheckRestartRequiredWindowsUpdated();
            StartMessagingServer();
		}

        private void OnWindowsUpdatedEvent(ToolEnum toolId)
        {
            Controller.Log("OnWindowsUpdatedEvent. Evacuating...ToolID: " + toolId.ToString(), Category.Info, Priority.Low);
            CheckRestartRequiredWindowsUpdated();
        }

		public ICommand CloseButtonCommand { get; set; }
		public ICommand SMScanCommand { get; set; }
		public ICommand ActivateCommand { get; set; }
        public ICommand InstallSSCommand { get; set; }
        public ICommand DontInstallSSCommand { get; set; }
        public ICommand ConfirmedSSInstallCommand { get; set; }
        public ICommand OKConflictCommand { get; set; }
        public ICommand RestartExitButtonCommand { get; set; }
        public ICommand RestartNowButtonCommand { get; set; }
        public ICommand RestartExitSSButtonCommand { get; set; }

        /// <summary>
        /// The event payload is ignored; receiving the event has the same effect as the
        /// InstallSSCommand button.
        /// </summary>
        private void InstallSSEvent(int id)
        {
            InstallSS();
        }

        private void RestartNowButtonClicked()
        {
            // The argument string reads as the Windows shutdown options: -f forces applications
            // closed, -r restarts, and -t 5 waits five seconds.
            CommonUtil.StartShutDown("-f -r -t 5");
        }

        /// <summary>
        /// AppCloseEvent is published first so subscribers run while the app is alive, including
        /// OnAppCloseEvent below, which closes the messaging server. Environment.Exit then ends the
        /// process even if a foreground thread, such as the server thread created without
        /// IsBackground, is still running.
        /// </summary>
        private void RestartExitButtonClicked()
        {
            if (m_EventAggregator != null)
            {
                m_EventAggregator.GetEvent<AppCloseEvent>().Publish("AppClose");
            }

            Application.Current.Shutdown(0);
            Environment.Exit(0);
        }

        private void CheckRestartRequiredWindowsUpdated()
        {
            //Even after completion of windows update restart is required. So showing the message again. 
            if (!CommonUtil.IsWindowsUpdating()) return;
            // Nothing in this class sets RestartRequired back to false.
            RestartRequired = true;
        }

        /// <summary>
        /// Shows the install prompt and stores "False" under ShowInstallSystemShieldDialog in the
        /// user settings table.
        /// </summary>
        private void FirstTimeInstallSS(int id)
        {
            IsFirstProRunPrompt = true;
            UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowInstallSystemShieldDialog, Boolean.FalseString, true);
        }

        private void AVConflictHandler(int id)
        {
            // The list is copied before the flag is raised, so the conflict overlay has its text
            // when it appears.
            ListOfConflictingAVs = InfrastructureUtils.ListOfConflictingAVs;
            IsOtherAVsFound = true;
        }

        private void OKConflictClick()
        {
            IsOtherAVsFound = false;
        }

        /// <summary>
        /// Hides the prompt, then goes straight to the confirmed install path.
        /// </summary>
        private void InstallSS()
        {
            IsFirstProRunPrompt = false;
            ConfirmedInstallSSClick();
        }

        private void DontInstallSSClick()
        {
            IsFirstProRunPrompt = false;
        }

        private void ConfirmedInstallSSClick()
        {
            // InstallingAVEngine stays true until SystemShieldInstalledEvent reaches
            // SSInstalledEvent. From RouteResponse, that event comes from the AVInstalled or
            // AVInstallFailed message.
            InstallingAVEngine = true;
            Controller.Instance.InstallAVEngine(InfrastructureUtils.MultipleAVsFound);
        }

        private void SSInstalledEvent(int id)
        {
            InstallingAVEngine = false;
            // From RouteResponse, payload 1 is the AVInstallFailed message, and it raises the
            // restart-to-install overlay. Payload 0 (AVInstalled) only clears the busy flag.
            if (id == 1)
            {
                RestartRequiredToInstallAVEngine = true;
            }
        }

        private void RestartExitSSButtonClicked()
        {
            // Only hides the overlay; no restart or exit is started here.
            RestartRequiredToInstallAVEngine = false;
        }

        private void ProductChangedHandler(object sender, EventArgs e)
        {
            // While the activation overlay is open the prompt is held back. CloseButtonClick
            // raises it later, when that overlay closes under the same conditions.
            if (EntitlementController.IsSystemShield && !Controller.Instance.IsAVInstalled() && !ActivateNow)
            {
                IsFirstProRunPrompt = true;
            }

            // Losing the SystemShield entitlement while the engine is installed removes the
            // engine.
            if (!EntitlementController.IsSystemShield && Controller.Instance.IsAVInstalled())
            {
                Controller.Instance.UnInstallAVEngine();
            }
        }

		private void AboutClick(object window)
		{
            // A new child view model is built on every open, so the overlay never shows state left
            // from a previous visit. The window argument is unused.
            AboutControlVM = new AboutControlViewModel(m_EventAggregator);
			ActivateNow = false;
			InstallOnAnotherComputer = false;
            ActivationControl = false;			
            ShowAbout = true;
		}

		private void ActivationKeySelectedClick(int obj)
		{
            ActivationOverlay = new ActivationOverlayControlViewModel(m_EventAggregator);
            ActivationControl = true;
			ActivateNow = false;
			InstallOnAnotherComputer = false;
			ShowAbout = false;
		}

		private void InstallOnAnotherComputerClick(int obj)
		{
            InstallOnAnotherComputerVM = new InstallOnAnotherComputerViewModel(m_EventAggregator);
			ActivateNow = false;
            ActivationControl = false;						
			InstallOnAnotherComputer = true;
			ShowAbout = false;
		}

        private void ShowActiveCareWindow(int toolId)
        {
            m_WindowFactory.ShowActiveCareWindow(m_EventAggregator);
            // The toaster event is published with payload 0 after the window is shown.
            m_EventAggregator.GetEvent<ActiveCareToasterEvent>().Publish(0);
        }

        /// <summary>
        /// The default id lets ActivateClick call this without an argument; the event subscription
        /// passes its own payload.
        /// </summary>
        private void OnActivateNowEvent(int id = 0)
        {
            SerialNumberDisplay();
            SerialNumberVM.OnActivateNowEvent();
        }

        private void SerialNumberDisplay()
        {
            SerialNumberVM = new SerialNumberValidationViewModel(m_EventAggregator);
            // Closing the serial-number UI routes through CloseButtonClick, so the deferred
            // install prompt rule applies there too.
            SerialNumberVM.CloseSerialNumberUI += CloseButtonClick;
            ActivateNow = true;
            ShowAbout = false;
            ActivationControl = false;
            InstallOnAnotherComputer = false;
        }

        private void CloseButtonClick()
        {
            // ActivateNow is tested before it is cleared below. Reversing these steps would mean
            // the prompt deferred by ProductChangedHandler never appears.
            if (EntitlementController.IsSystemShield && !Controller.Instance.IsAVInstalled() && ActivateNow)
            {
                IsFirstProRunPrompt = true;
            }
            ActivateNow = false;
            ShowAbout = false;
            InstallOnAnotherComputer = false;
            ActivationControl = false;
        }

        private void SMScanClick()
        {
            // SerialNumberVM is only created by OnActivateNowEvent. If this command runs before
            // that, SerialNumberVM is null and this line throws.
            SerialNumberVM.SMScanClick();
            CloseButtonClick();
        }

		private void ActivateClick()
		{
			OnActivateNowEvent();
		}

		/// <summary>
		/// Like every property below, the setter raises PropertyChanged even when the value has not
		/// changed.
		/// </summary>
		public bool ActivateNow
		{
			get
			{
				return activateNow;
			}
			set
			{
				activateNow = value;
				RaisePropertyChanged(() => ActivateNow);
			}
		}

		public bool ShowAbout
		{
			get
			{
				return showAbout;
			}
			set
			{
				showAbout = value;
				RaisePropertyChanged(() => ShowAbout);
			}
		}        

        public bool RestartRequired
        {
            get
            {
                return restartRequired;
            }
            set
            {
                restartRequired = value;
                RaisePropertyChanged(() => RestartRequired);
            }
        }

		public bool ActivationControl
		{
			get
			{
				return activationControl;
			}
			set
			{
                activationControl = value;
				RaisePropertyChanged(() => ActivationControl);
			}
		}

		public bool InstallOnAnotherComputer
		{
			get
			{
				return installOnAnotherComputer;
			}
			set
			{
				installOnAnotherComputer = value;
				RaisePropertyChanged(() => InstallOnAnotherComputer);
			}
		}

        public SerialNumberValidationViewModel SerialNumberVM
        {
			get
			{
				return serialNumberVM;
			}
			set
			{
				serialNumberVM = value;
				RaisePropertyChanged(() => SerialNumberVM);
			}
        }

        public AboutControlViewModel AboutControlVM
		{
			get
			{
				return aboutControlVM;
			}
			set
			{
				aboutControlVM = value;
				RaisePropertyChanged(() => AboutControlVM);
			}
		}

        public ActivationOverlayControlViewModel ActivationOverlay
		{
			get
			{
				return activationOverlay;
			}
			set
			{
				activationOverlay = value;
				RaisePropertyChanged(() => ActivationOverlay);
			}
		}

        public InstallOnAnotherComputerViewModel InstallOnAnotherComputerVM
        {
			get
			{
				return installOnAnotherComputerVM;
			}
			set
			{
				installOnAnotherComputerVM = value;
				RaisePropertyChanged(() => InstallOnAnotherComputerVM);
			}
        }

        /// <summary>
        /// Set by FirstTimeInstallSS, ProductChangedHandler and CloseButtonClick; cleared by
        /// InstallSS and DontInstallSSClick.
        /// </summary>
        public bool IsFirstProRunPrompt
        {
            get
            {
                return isFirstProRunPrompt;
            }
            set
            {
                isFirstProRunPrompt = value;
                RaisePropertyChanged(() => IsFirstProRunPrompt);
            }
        }

        public bool IsOtherAVsFound
        {
            get
            {
                return isOtherAVsFound;
            }
            set
            {
                isOtherAVsFound = value;
                RaisePropertyChanged(() => IsOtherAVsFound);
            }
        }

        public bool InstallingAVEngine
        {
            get
            {
                return installingAVEngine;
            }
            set
            {
                installingAVEngine = value;
                RaisePropertyChanged(() => InstallingAVEngine);
            }
        }

        /// <summary>
        /// Raised when SystemShieldInstalledEvent carries 1; cleared only by
        /// RestartExitSSButtonCommand.
        /// </summary>
        public bool RestartRequiredToInstallAVEngine
        {
            get
            {
                return restartRequiredToInstallAVEngine;
            }
            set
            {
                restartRequiredToInstallAVEngine = value;
                RaisePropertyChanged(() => RestartRequiredToInstallAVEngine);
            }
        }

        public string ListOfConflictingAVs
        {
            get
            {
                return listOfConflictingAVs;
            }
            set
            {
                listOfConflictingAVs = value;
                RaisePropertyChanged(() => ListOfConflictingAVs);
            }
        }

        /// <summary>
        /// The try covers only creating and starting the thread. An exception thrown inside
        /// UpdateDefinitionThread happens on the new thread and is not caught here.
        /// </summary>
        void StartMessagingServer()
        {
            try
            {
                // A foreground thread, so it keeps the process alive until StartServer returns.
                // RestartExitButtonClicked ends the process with Environment.Exit for that reason.
                Thread thread = new Thread(() =>
                {
                    {
                        UpdateDefinitionThread();
                    }
                });

                thread.Start();
            }
            catch (Exception ex)
            {

                Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }

        void OnAppCloseEvent(string appClose)
        {
            // The string payload is not used; any AppCloseEvent closes the server.
            if (messagingServer != null)
            {
                messagingServer.CloseServer();
                Controller.Log(Utils.GetCurrentMethodName() + " UpdateDefinitionThread Thread finish", Category.Info, Priority.Low);
            }
        }

        void UpdateDefinitionThread()
        {
            Controller.Log(Utils.GetCurrentMethodName() + " UpdateDefinitionThread Thread start", Category.Info, Priority.Low);
            // RouteResponse is handed over as the callback for each message the server receives.
            messagingServer.StartServer(RouteResponse);
        }

        void RouteResponse(string message)
        {
          // Messages are compared in order and the first match publishes and returns. Equals is
          // case-sensitive, and an unmatched message publishes nothing. Update payloads: 0
          // definitions updated, 1 definitions failed, 2 show SystemShield, 3 show its scan, 4
          // show its settings. A null message would throw at this first comparison.
          if (message.Equals(CommonConstants.AVDefsMessage))
            {
              m_EventAggregator.GetEvent<SystemShieldUpdateEvent>().Publish(0);
              return;
            }

            if (message.Equals(CommonConstants.AVDefsFailedMessage))
            {
              m_EventAggregator.GetEvent<SystemShieldUpdateEvent>().Publish(1);
              return;
            }

            if (message.Equals(CommonConstants.AVInstalled))
            {
              m_EventAggregator.GetEvent<SystemShieldInstalledEvent>().Publish(0);
              return;
            }

            if (message.Equals(CommonConstants.AVInstallFailed))
            {
              m_EventAggregator.GetEvent<SystemShieldInstalledEvent>().Publish(1);
              return;
            }
            if (message.Equals(CommonConstants.AVDisplaySS))
            {
                m_EventAggregator.GetEvent<SystemShieldUpdateEvent>().Publish(2);
                return;
            }
            if (message.Equals(CommonConstants.AVDisplaySSScan))
            {
                m_EventAggregator.GetEvent<SystemShieldUpdateEvent>().Publish(3);
                return;
            }
            if (message.Equals(CommonConstants.AVDisplaySSSettings))
            {
                m_EventAggregator.GetEvent<SystemShieldUpdateEvent>().Publish(4);
                return;
            }

        }
    }
}
