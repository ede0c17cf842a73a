/*
 * Drives a firewall status panel. It asks the firewall tool for a full check, reduces the result
 * to one of four statuses, and turns that status into the panel flags, captions, color names and
 * image paths the view binds to. Selecting the report, clicking the refresh link or clicking the
 * control button each start a background thread, and every path ends in UpdateFWStatus.
 * UpdateFWStatus records the status it showed in fWindowsFWstatus, and the next control click
 * reads it to choose between enabling and disabling. The thirdPartyFW field is written by analysis
 * before UpdateFWStatus reads it.
 */
namespace SM.InternetSecurity.ViewModels
{
	using System;
	using System.ComponentModel.Composition;
	using System.Threading;
	using System.Windows;
	using System.Windows.Input;
	using talnenia.Controller;
	using talnenia.Controller.SQLite;
	using talnenia.Infrastructure;
	using talnenia.Resources;
	using talnenia.SDKCommon;
	using talnenia.SDKModels;
	using Microsoft.Practices.Prism.Commands;
	using Microsoft.Practices.Prism.Events;
	using Microsoft.Practices.Prism.Logging;
	using Microsoft.Practices.Prism.ViewModel;
	using SM.Tools.Wizards.ViewModels;
	using Resources = talnenia.Resources.Resources.Resources;

	/// <summary>
	/// Firewall ViewModel
	/// </summary>
	[Export(typeof(FirewallViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class FirewallViewModel : NotificationObject
	{
		/// <summary>
		/// Set during analysis only when a reported firewall is enabled while the Windows firewall
		/// is not. UpdateFWStatus reads it to decide whether the Enabled and Disabled cases may set
		/// Btn_FW_ThirdParty_Control_Disabled to true.
		/// </summary>
		private bool thirdPartyFW;

		/// <summary>
		/// Constructor
		/// </summary>
		[ImportingConstructor]
		public FirewallViewModel(WizardParentViewModel wizardParentViewModel, IEventAggregator eventAggregator)
		{
			// Any exception while wiring commands or subscribing is logged, not rethrown, so
			// construction still returns an instance.
			try
			{
				Btn_FW_Control_Command = new DelegateCommand(Btn_FW_Control_Clicked);
				Link_RefreshFWStatusCommand = new DelegateCommand(Link_RefreshFWStatusClicked);
				Btn_OpenWindowsFwCommand = new DelegateCommand(Btn_OpenWindowsFwClicked);
				Btn_FW_Monitoring_Command = new DelegateCommand(Btn_FW_Monitoring_Clicked);
				LearnFirewallInstalledCommand = new DelegateCommand(LearnFirewallInstalledClick);

				// The panel starts in its scanning state. The first UpdateFWStatus call swaps
				// these two flags.
				FirewallDetectedControl_Visibility = false;
				FirewallScanningControl_Visibility = true;

				// Every publish of FirewallReportSelectedEvent runs OnViewLoadedEvent on this
				// instance. Because the creation policy is NonShared, each created view model adds
				// its own subscription.
				eventAggregator.GetEvent<FirewallReportSelectedEvent>().Subscribe(this.OnViewLoadedEvent);
			}
			catch (Exception ex)
			{
				Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}
		}

		/// <summary>
		/// The toolId argument is not used. With monitoring on, a background analysis starts first,
		/// and then ReadSMFWMonitoring analyzes once more on the calling thread. With monitoring
		/// off, both steps show NotMonitored.
		/// </summary>
		private void OnViewLoadedEvent(int toolId)
		{
			if (SMFirewallMonitor)
			{
				FirewallInfoAnalyze();
			}
			else
			{
				UpdateFWStatus(FirewallStatus.NotMonitored);
			}

			ReadSMFWMonitoring();
		}

		private void LearnFirewallInstalledClick()
		{
			// Opens the browser at whatever address EntitlementController.NoFirewallInstalled
			// returns.
			Utils.StartBrowserProcess(EntitlementController.NoFirewallInstalled());
		}

		#region Commands

		/// <summary>
		/// Each command is assigned once in the constructor and bound by the view.
		/// </summary>
		public ICommand Btn_FW_Control_Command { get; set; }
		public ICommand Link_RefreshFWStatusCommand { get; set; }
		public ICommand Btn_OpenWindowsFwCommand { get; set; }
		public ICommand Btn_FW_Monitoring_Command { get; set; }
		public ICommand LearnFirewallInstalledCommand { get; set; }

		#endregion

		#region Command Methods

		private void Btn_FW_Monitoring_Clicked()
		{
			// Passing true makes ReadSMFWMonitoring flip the stored setting before it refreshes
			// the captions and status.
			ReadSMFWMonitoring(true);
		}

		private void Btn_OpenWindowsFwClicked()
		{
			// UseShellExecute lets the shell resolve the control panel applet name without needing
			// an executable path.
			System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("firewall.cpl") { UseShellExecute = true });
		}

		private void Link_RefreshFWStatusClicked()
		{
			FirewallInfoAnalyze();
		}

		private void Btn_FW_Control_Clicked()
		{
			try
			{
				// The lambda reads fWindowsFWstatus when the thread runs, not when it is created.
				// A status written in between is the one acted on.
				var thread_repair =
					new Thread(() => FirewallInfoRepairThread(fWindowsFWstatus));
				thread_repair.Start();
			}
			catch (Exception ex)
			{
				Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}
		}

		#endregion

		#region Thread Methods

		/// <summary>
		/// The thread takes CultureManager.UICulture as its UI culture, so culture-dependent
		/// resource lookups made during analysis follow the application language.
		/// </summary>
		private void FirewallInfoAnalyze()
		{
			try
			{
				var thread_analyze =
					new Thread(() => FirewallInfoAnalyzeThread()) { CurrentUICulture = CultureManager.UICulture };
				thread_analyze.Start();
			}
			catch (Exception ex)
			{
				Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}
		}

		/// <summary>
		/// Acts on the last shown status. Enabled leads to the disable action and Disabled to the
		/// enable action. Domain and NotMonitored match no case, so the method only starts a fresh
		/// analysis. That analysis runs on its own thread, and this thread ends without waiting for
		/// it.
		/// </summary>
		private void FirewallInfoRepairThread(FirewallStatus FwStatus)
		{
			Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);

			try
			{
				// The tool is dynamic, so PerformAction is bound at run time. A binding failure
				// throws and is logged by the catch below.
				dynamic objectTool = SDKModel.Tools[ToolEnum.FIREWALL];
				switch (FwStatus)
				{
					case FirewallStatus.Enabled:
						objectTool.PerformAction(ActionEnum.ACTION_TYPE_DISABLE_FIREWALL, "recommended", true);
						break;
					case FirewallStatus.Disabled:
						objectTool.PerformAction(ActionEnum.ACTION_TYPE_ENABLE_FIREWALL, "recommended", true);
						break;
				}

				FirewallInfoAnalyze();
			}
			catch (Exception ex)
			{
				Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}

			Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
		}

		/// <summary>
		/// Runs one full check and maps it to a single status. Exceptions from the tool or the
		/// conversion are logged, and in that case the panel keeps whatever it showed before.
		/// </summary>
		private void FirewallInfoAnalyzeThread()
		{
			Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);

			try
			{
				dynamic objectTool = SDKModel.Tools[ToolEnum.FIREWALL];
				// The dynamic result is converted to SecurityInfoToolResult here. A result of
				// another type throws into the catch.
				SecurityInfoToolResult check = objectTool.PerformAction(ActionEnum.ACTION_TYPE_CHECK_ALL, "recommended", false);
				thirdPartyFW = false;
				if (check.FWList != null)
				{
					foreach (talnenia.SDKModels.FirewallItem _fw in check.FWList)
					{
						// Example: one item with Enabled true while WindowsFwEnabled is false sets
						// the flag. The same item with WindowsFwEnabled true leaves it false.
						// Items whose Enabled has no value never count.
						if (_fw.Enabled.HasValue && _fw.Enabled.HasValue && _fw.Enabled == true && check.WindowsFwEnabled == false)
						{
							// This flag is cleared at the start of each analysis, so it only
							// reflects the firewalls reported by the current check.
							thirdPartyFW = true;
						}
					}
				}

				// The branches are checked in order: Windows firewall on, then domain policy, then
				// third party, else Disabled. Example: WindowsFwEnabled false, domain policy true
				// and one enabled third-party item. The flag is true, so the first two branches
				// fail and the third reports Enabled.
				if (thirdPartyFW == false && check.WindowsFwEnabled == true)
				{
					UpdateFWStatus(FirewallStatus.Enabled);
				}
				else if (thirdPartyFW == false && check.WindowsFwUseDomainPolicy == true)
				{
					UpdateFWStatus(FirewallStatus.Domain);
				}
				else if (thirdPartyFW)
				{
					// Cleared here because the Enabled case of UpdateFWStatus only sets this flag
					// to true when thirdPartyFW is false. With a third-party firewall it therefore
					// stays false.
					Btn_FW_ThirdParty_Control_Disabled = false;
					UpdateFWStatus(FirewallStatus.Enabled);
				}
				else
				{
					UpdateFWStatus(FirewallStatus.Disabled);
				}
			}
			catch (Exception ex)
			{
				Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}

			Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Refreshes the monitoring caption and button text; with toggle true it flips the stored
		/// setting and calls itself once with toggle false so the captions match the new value.
		/// </summary>
		private void ReadSMFWMonitoring(Boolean toggle = false)
		{
			// With toggle true the recursive call and this method both reach the final status
			// step, so the status is refreshed twice for one click.
			if (SMFirewallMonitor == true)
			{
				// Monitoring is on, so the captions offer to disable it. A toggle then stores
				// false and recurses once to show the enable captions.
				Txt_WindowsFirewallMonitoring = Resources.Txt_WindowsFirewallMonitoring_Disable;
				Btn_FW_Monitoring_Content = Resources.GeneralProperty_Disable;

				if (toggle == true)
				{
					SMFirewallMonitor = false;
					ReadSMFWMonitoring();
				}
			}
			else
			{
				Txt_WindowsFirewallMonitoring = Resources.Txt_WindowsFirewallMonitoring_Enable;
				Btn_FW_Monitoring_Content = Resources.GeneralProperty_Enable;

				if (toggle == true)
				{
					SMFirewallMonitor = true;

					ReadSMFWMonitoring();
				}
			}

			// Runs FirewallInfoAnalyzeThread directly, not through FirewallInfoAnalyze. The check
			// therefore executes on the calling thread without the culture assignment.
			if (SMFirewallMonitor)
			{
				FirewallInfoAnalyzeThread();
			}
			else
			{
				UpdateFWStatus(FirewallStatus.NotMonitored);
			}
		}

		#endregion

		#region Properties

		private string fwBkgImage;

		/// <summary>
		/// Like every bound property below, this one raises PropertyChanged only when the value
		/// differs. Repeated UpdateFWStatus calls with the same status send no notifications.
		/// </summary>
		public string FwBkgImage
		{
			get { return this.fwBkgImage; }
			set
			{
				if (this.fwBkgImage != value)
				{
					this.fwBkgImage = value;
					this.RaisePropertyChanged(() => this.FwBkgImage);
				}
			}
		}

		/// <summary>
		/// Nothing is cached. Each get reads the column through InternetSecurityUtils, and each set
		/// writes the value's ToString text to the user settings table.
		/// </summary>
		public Boolean SMFirewallMonitor
		{
			get { return InternetSecurityUtils.GetUserSetting(UserDataTableColumns.SMFirewallMonitor); }
			set { UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SMFirewallMonitor, value.ToString(), true); }
		}

		private string img_FirewallShield_Src;

		public string Img_FirewallShield_Src
		{
			get { return this.img_FirewallShield_Src; }
			set
			{
				if (this.img_FirewallShield_Src != value)
				{
					this.img_FirewallShield_Src = value;
					this.RaisePropertyChanged(() => this.Img_FirewallShield_Src);
				}
			}
		}

		/// <summary>
		/// Starts as NotMonitored, so a control click before any analysis runs no enable or disable
		/// action.
		/// </summary>
		private FirewallStatus fWindowsFWstatus = FirewallStatus.NotMonitored;

		/// <summary>
		/// Sets every bound property for one status. The first two lines show the detected panel
		/// and hide the scanning one. The Disabled and NotMonitored cases then hide the detected
		/// panel again.
		/// </summary>
		private void UpdateFWStatus(FirewallStatus FWStatus)
		{
			FirewallDetectedControl_Visibility = true;
			FirewallScanningControl_Visibility = false;

			switch (FWStatus)
			{
				// Domain hides the not-monitored and disabled panels so only the detected panel
				// is shown.
				case FirewallStatus.Domain:
					FirewallNotMonitoredControl_Visibility = false;
					FirewallDisabledControl_Visibility = false;
					this.fWindowsFWstatus = FirewallStatus.Domain;
					// Domain disables the control button, and the repair switch has no Domain case
					// either.
					Btn_FW_Control_Enabled = false;
					Btn_FW_ThirdParty_Control_Disabled = false;
					Txt_DetectedFwDescription_Text = Resources.Txt_DetectedFwDescription_Text_Domain;
					TxtWindowsFirewall = Resources.TxtWindowsFirewall_Disable;
					Btn_FW_Control_Content = Resources.GeneralProperty_Disable;
					Img_FirewallShield_Src = "/SM.InternetSecurity;component/Images/GrayShield.png";
					FwBkgImage = "/talneniaInfrastructure;component/Images/X_bg_good.jpg";
					Txt_DetectedFw_Color = "Gray";
					Txt_DetectedFw_Text = Resources.Txt_DetectedFw_Text_Domain;
					break;
				case FirewallStatus.Enabled:
					FirewallNotMonitoredControl_Visibility = false;
					FirewallDetectedControl_Visibility = true;
					FirewallScanningControl_Visibility = false;
					FirewallDisabledControl_Visibility = false;
					// Set to true only when no third-party firewall was found. Otherwise the false
					// value written by analysis is left as it is.
					if (thirdPartyFW == false)
					{
						Btn_FW_ThirdParty_Control_Disabled = true;
					}
					this.fWindowsFWstatus = FirewallStatus.Enabled;
					Btn_FW_Control_Enabled = true;
					TxtWindowsFirewall = Resources.TxtWindowsFirewall_Disable;
					Btn_FW_Control_Content = Resources.GeneralProperty_Disable;
					Img_FirewallShield_Src = "/SM.InternetSecurity;component/Images/GreenShield.png";
					FwBkgImage = "/talneniaInfrastructure;component/Images/X_bg_good.jpg";
					Txt_DetectedFw_Color = "Green";
					Txt_DetectedFw_Text = Resources.Txt_DetectedFw_Text_Enabled;
					Txt_DetectedFwDescription_Text = Resources.Txt_DetectedFwDescription_Text_Enabled;
					break;
				case FirewallStatus.Disabled:
					FirewallNotMonitoredControl_Visibility = false;
					FirewallDetectedControl_Visibility = false;
					FirewallScanningControl_Visibility = false;
					// Disabled shows only the disabled panel, with a red shield, the critical
					// background and a button caption offering Enable.
					FirewallDisabledControl_Visibility = true;
					if (thirdPartyFW == false)
					{
						Btn_FW_ThirdParty_Control_Disabled = true;
					}
					this.fWindowsFWstatus = FirewallStatus.Disabled;
					Btn_FW_Control_Enabled = true;
					TxtWindowsFirewall = Resources.TxtWindowsFirewall_Enable;
					Btn_FW_Control_Content = Resources.GeneralProperty_Enable;
					Img_FirewallShield_Src = "/SM.InternetSecurity;component/Images/RedShield.png";
					FwBkgImage = "/talneniaInfrastructure;component/Images/X_bg_critical.jpg";
					Txt_DetectedFw_Color = "Red";
					Txt_DetectedFw_Text = Resources.Txt_DetectedFw_Text_Disabled;
					Txt_DetectedFwDescription_Text = Resources.Txt_DetectedFwDescription_Text_Disabled;
					break;
				// NotMonitored shows only the not-monitored panel and disables the control button.
				// The main text here comes from the NotMonitored description resource.
				case FirewallStatus.NotMonitored:
					FirewallNotMonitoredControl_Visibility = true;
					FirewallDetectedControl_Visibility = false;
					FirewallScanningControl_Visibility = false;
					FirewallDisabledControl_Visibility = false;
					Btn_FW_ThirdParty_Control_Disabled = false;
					this.fWindowsFWstatus = FirewallStatus.NotMonitored;
					Btn_FW_Control_Enabled = false;
					Txt_DetectedFwDescription_Text = Resources.Txt_DetectedFwDescription_Text_Disabled;
					TxtWindowsFirewall = Resources.TxtWindowsFirewall_Disable;
					Btn_FW_Control_Content = Resources.GeneralProperty_Disable;
					Img_FirewallShield_Src = "/SM.InternetSecurity;component/Images/GrayShield.png";
					FwBkgImage = "/talneniaInfrastructure;component/Images/X_bg_unknown.jpg";
					Txt_DetectedFw_Color = "Gray";
					Txt_DetectedFw_Text = Resources.Txt_DetectedFwDescription_Text_NotMonitored;
					break;
			}
		}

		private bool firewallDetectedControl_Visibility;

		public bool FirewallDetectedControl_Visibility
		{
			get { return this.firewallDetectedControl_Visibility; }
			set
			{
				if (this.firewallDetectedControl_Visibility != value)
				{
					this.firewallDetectedControl_Visibility = value;
					this.RaisePropertyChanged(() => this.FirewallDetectedControl_Visibility);
				}
			}
		}

		private bool firewallDisabledControl_Visibility;

		public bool FirewallDisabledControl_Visibility
		{
			get { return this.firewallDisabledControl_Visibility; }
			set
			{
				if (this.firewallDisabledControl_Visibility != value)
				{
					this.firewallDisabledControl_Visibility = value;
					this.RaisePropertyChanged(() => this.FirewallDisabledControl_Visibility);
				}
			}
		}

		private bool firewallNotMonitoredControl_Visibility;

		public bool FirewallNotMonitoredControl_Visibility
		{
			get { return this.firewallNotMonitoredControl_Visibility; }
			set
			{
				if (this.firewallNotMonitoredControl_Visibility != value)
				{
					this.firewallNotMonitoredControl_Visibility = value;
					this.RaisePropertyChanged(() => this.FirewallNotMonitoredControl_Visibility);
				}
			}
		}

		private bool firewallScanningControl_Visibility;

		public bool FirewallScanningControl_Visibility
		{
			get { return this.firewallScanningControl_Visibility; }
			set
			{
				if (this.firewallScanningControl_Visibility != value)
				{
					this.firewallScanningControl_Visibility = value;
					this.RaisePropertyChanged(() => this.FirewallScanningControl_Visibility);
				}
			}
		}

		private bool btn_FW_Control_Enabled;

		public bool Btn_FW_Control_Enabled
		{
			get { return this.btn_FW_Control_Enabled; }
			set
			{
				if (this.btn_FW_Control_Enabled != value)
				{
					this.btn_FW_Control_Enabled = value;
					this.RaisePropertyChanged(() => this.Btn_FW_Control_Enabled);
				}
			}
		}

		private bool btn_FW_ThirdParty_Control_Disabled;

		/// <summary>
		/// True only after an Enabled or Disabled status with no third-party firewall. Domain,
		/// NotMonitored and the third-party path leave it false.
		/// </summary>
		public bool Btn_FW_ThirdParty_Control_Disabled
		{
			get { return this.btn_FW_ThirdParty_Control_Disabled; }
			set
			{
				if (this.btn_FW_ThirdParty_Control_Disabled != value)
				{
					this.btn_FW_ThirdParty_Control_Disabled = value;
					this.RaisePropertyChanged(() => this.Btn_FW_ThirdParty_Control_Disabled);
				}
			}
		}

		private string txt_DetectedFwDescription_Text;

		public string Txt_DetectedFwDescription_Text
		{
			get { return this.txt_DetectedFwDescription_Text; }
			set
			{
				if (this.txt_DetectedFwDescription_Text != value)
				{
					this.txt_DetectedFwDescription_Text = value;
					this.RaisePropertyChanged(() => this.Txt_DetectedFwDescription_Text);
				}
			}
		}

		private string txt_DetectedFw_Text;

		public string Txt_DetectedFw_Text
		{
			get { return this.txt_DetectedFw_Text; }
			set
			{
				if (this.txt_DetectedFw_Text != value)
				{
					this.txt_DetectedFw_Text = value;
					this.RaisePropertyChanged(() => this.Txt_DetectedFw_Text);
				}
			}
		}

		private string txt_DetectedFw_Color;
		/// <summary>
		/// Holds a color name, which UpdateFWStatus sets to Green, Red or Gray.
		/// </summary>
		public string Txt_DetectedFw_Color
		{
			get { return this.txt_DetectedFw_Color; }
			set
			{
				if (this.txt_DetectedFw_Color != value)
				{
					this.txt_DetectedFw_Color = value;
					this.RaisePropertyChanged(() => this.Txt_DetectedFw_Color);
				}
			}
		}

		private string btn_FW_Control_Content;

		public string Btn_FW_Control_Content
		{
			get { return this.btn_FW_Control_Content; }
			set
			{
				if (this.btn_FW_Control_Content != value)
				{
					this.btn_FW_Control_Content = value;
					this.RaisePropertyChanged(() => this.Btn_FW_Control_Content);
				}
			}
		}

		private string btn_FW_Monitoring_Content;
		/// <summary>
		/// Written only by ReadSMFWMonitoring, from the stored monitoring setting.
		/// </summary>
		public string Btn_FW_Monitoring_Content
		{
			get { return this.btn_FW_Monitoring_Content; }
			set
			{
				if (this.btn_FW_Monitoring_Content != value)
				{
					this.btn_FW_Monitoring_Content = value;
					this.RaisePropertyChanged(() => this.Btn_FW_Monitoring_Content);
				}
			}
		}

		private string txtWindowsFirewall;

		public string TxtWindowsFirewall
		{
			get { return this.txtWindowsFirewall; }
			set
			{
				if (this.txtWindowsFirewall != value)
				{
					this.txtWindowsFirewall = value;
					this.RaisePropertyChanged(() => this.TxtWindowsFirewall);
				}
			}
		}

		private string txt_WindowsFirewallMonitoring;

		/// <summary>
		/// Written only by ReadSMFWMonitoring, together with the monitoring button caption.
		/// </summary>
		public string Txt_WindowsFirewallMonitoring
		{
			get { return this.txt_WindowsFirewallMonitoring; }
			set
			{
				if (this.txt_WindowsFirewallMonitoring != value)
				{
					this.txt_WindowsFirewallMonitoring = value;
					this.RaisePropertyChanged(() => this.Txt_WindowsFirewallMonitoring);
				}
			}
		}

		/// <summary>
		/// The four statuses UpdateFWStatus can show. fWindowsFWstatus holds the one most recently
		/// shown.
		/// </summary>
		private enum FirewallStatus
		{
			Enabled,
			Disabled,
			Domain,
			NotMonitored
		}

		#endregion
	}
}
