/*
 * Loads the privacy shield tool when a PrivacyShieldSelectedEvent arrives and analyzes it on a
 * background thread. It then maps the result into four index properties that the view binds to.
 * After that first analysis, changing an index property records that one setting as the pending
 * change, clears the other pending fields, and starts another background run that applies it.
 * m_IsAnalyze switches PerformToolAction between analyze and apply: it stays true until an
 * analysis result is loaded, and while it is true the setters start no apply run.
 */
using talnenia.Common;
using talnenia.Controller;
using Controller = talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.ComponentModel.Composition;
using System.Security.Principal;
using System.Threading;
using System.Windows.Input;

namespace SM.Tools.Wizards.ViewModels
{
    [Export(typeof(PrivacyShieldViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class PrivacyShieldViewModel : NotificationObject
    {
        #region Fields
        /// <summary>
        /// Pending apply values: null means "not requested this run", and each index setter fills
        /// one of these and nulls the rest.
        /// </summary>
        private bool? m_disable_telemetry = null;
        private bool? m_disable_wifisense = null;
        private bool? m_disable_wudo = null;
        private Microsoft.Practices.Prism.Events.IEventAggregator m_EventAggregator;

        /// <summary>
        /// Starts true so the first run analyzes and so the setters called while loading the
        /// analysis result do not trigger an apply.
        /// </summary>
        private bool m_IsAnalyze = true;

        /// <summary>
        /// Pending SmartScreen mode; an empty string means no SmartScreen change is requested.
        /// </summary>
        private string m_smart_screen = string.Empty;
        #endregion Fields

        #region ctor
        #region Import Constructor
        [ImportingConstructor]
        public PrivacyShieldViewModel(WizardParentViewModel wizardParentViewModel,
            Microsoft.Practices.Prism.Events.IEventAggregator eventAggregator)
        {
            // A failure here is only logged; if the subscription throws, ExitButtonCommand is
            // never assigned.
            try
            {
                m_EventAggregator = eventAggregator;
                m_EventAggregator.GetEvent<PrivacyShieldSelectedEvent>().Subscribe(OnViewLoadedEvent);
                ExitButtonCommand = new DelegateCommand(ExitButtonClicked);
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(),
                    ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }
        #endregion Import Constructor
        #endregion ctor

        #region Event Handler
        public ICommand ExitButtonCommand
        {
            get;
            set;
        }
        private void ExitButtonClicked()
        {
            AppContext.ShowMainControl();
        }
        /// <summary>
        /// Each selection reloads the tool model and forces a fresh analysis, whatever state the
        /// previous visit left behind.
        /// </summary>
        private void OnViewLoadedEvent(int toolId)
        {
            ToolModel = (PrivacyShieldToolModel)SDKModel.Tools[ToolEnum.PrivacyShieldToolID];
            m_IsAnalyze = true;
            StartToolActionThread();
        }
        private void StartToolActionThread()
        {
            try
            {
                // Each call starts its own thread, and nothing waits for or joins an earlier run.
                Thread t = new Thread(delegate ()
                {
                    PerformToolAction();
                });
                t.Start();
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(),
                    ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }
        public void PerformToolAction()
        {
            Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start",
                        Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);

            PrivacyShieldToolResult toolResult = null;
            try
            {
                // Analysis uses the Recommended profile name.
                if (m_IsAnalyze)
                {
                    toolResult = ToolModel.PerformAction(ActionEnum.Analyze,
                        ProfileEnum.Recommended.ToString(), false);
                }
                else
                {
                    // Only the first apply call in a run gets true; later calls in the same run
                    // get false.
                    bool isPSApply = true;
                    if (m_disable_telemetry != null)
                    {
                        toolResult = ToolModel.PerformPrivacyShieldAction(ActionEnum.Apply, null, null,
                            m_disable_telemetry, null, isPSApply);
                        isPSApply = false;
                    }
                    if (m_disable_wudo != null)
                    {
                        toolResult = ToolModel.PerformPrivacyShieldAction(ActionEnum.Apply, null, null, null,
                            m_disable_wudo, isPSApply);
                        isPSApply = false;
                    }
                    if (m_disable_wifisense != null)
                    {
                        toolResult = ToolModel.PerformPrivacyShieldAction(ActionEnum.Apply, m_disable_wifisense,
                            null, null, null, isPSApply);
                        isPSApply = false;
                    }
                    if (m_smart_screen != string.Empty)
                    {
                        toolResult = ToolModel.PerformPrivacyShieldAction(ActionEnum.Apply, null,
                            m_smart_screen, null, null, isPSApply);
                        isPSApply = false;
                    }
                    // An index of 1 means disabled, so this publishes the repaired event only when
                    // telemetry, WUDO and WiFi Sense are all shown as disabled.
                    if (TelemetryIdx == 1 && WUDOIdx == 1 && WifiSenseIdx == 1)
                    {
                        m_EventAggregator.GetEvent<HomePageToolRepairedEvent>().Publish((int)toolResult.ToolID);
                    }
                }
                // Results from apply runs are not read back into the properties; only analysis
                // fills them.
                if (toolResult != null && m_IsAnalyze)
                {
                    TxtHeaderToolName = ToolModel.DisplayName;
                    TxtHeaderToolDescription = ToolModel.Description;

                    // Maps "enabled" to index 0 and "disabled" to 1, for example wudo_enabled =
                    // false gives !false = true, which converts to 1. m_IsAnalyze is still true
                    // here, so these setters record pending values but start no apply thread, and
                    // the property-changed notifications are raised on this worker thread.
                    WUDOIdx = Convert.ToInt16(!toolResult.wudo_enabled);
                    WifiSenseIdx = Convert.ToInt16(!toolResult.wifisense_enabled);
                    TelemetryIdx = Convert.ToInt16(!toolResult.telemetry_enabled);
                    // Assigned last, so after analysis the SmartScreen setter has cleared the
                    // other pending fields and only the SmartScreen value remains pending.
                    SmartScreenIdx = toolResult.smartscreen_status;
                    
                    // From here on, a change to any index property starts an apply run.
                    m_IsAnalyze = false;
                }
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(),
                    ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }

            Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish",
                        Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
        }
        #endregion Event Handler

        #region Properties
        private string txtHeaderToolName;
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

        private string txtHeaderToolDescription;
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

        /// <summary>
        /// Index 0 means WUDO left on, and any non-zero value requests disabling it.
        /// </summary>
        private int wUDOIdx;
        public int WUDOIdx
        {
            get { return wUDOIdx; }
            set
            {
                // The pending fields are updated even when the value is unchanged; only a change
                // starts a run.
                m_disable_wudo = (value != 0);
                m_disable_telemetry = null;
                m_disable_wifisense = null;
                m_smart_screen = string.Empty;
                if (wUDOIdx != value)
                {
                    wUDOIdx = value;
                    if (!m_IsAnalyze)
                    {
                        StartToolActionThread();
                    }
                    RaisePropertyChanged(() => WUDOIdx);
                }
            }
        }

        /// <summary>
        /// Index 0, 1 and 2 select the modes "Off", "Prompt" and "RequireAdmin".
        /// </summary>
        private int smartScreenIdx;
        public int SmartScreenIdx
        {
            get { return smartScreenIdx; }
            set
            {
                // Any other value leaves m_smart_screen as it was but still clears the other
                // pending fields.
                switch (value)
                {
                    case 0:
                        m_smart_screen = "Off";
                        break;
                    case 1:
                        m_smart_screen = "Prompt";
                        break;
                    case 2:
                        m_smart_screen = "RequireAdmin";
                        break;
                }

                m_disable_telemetry = null;
                m_disable_wudo = null;
                m_disable_wifisense = null;
                if (smartScreenIdx != value)
                {
                    smartScreenIdx = value;
                    // During analysis this only stores the value; once m_IsAnalyze is false it
                    // triggers an apply run with SmartScreen as the sole pending change.
                    if (!m_IsAnalyze)
                    {
                        StartToolActionThread();
                    }
                    RaisePropertyChanged(() => SmartScreenIdx);
                }
            }
        }

        /// <summary>
        /// Same scheme as WUDOIdx: non-zero requests disabling WiFi Sense, and the other pending
        /// fields are cleared so that only this setting is applied.
        /// </summary>
        private int wifiSenseIdx;
        public int WifiSenseIdx
        {
            get { return wifiSenseIdx; }
            set
            {
                m_disable_wifisense = (value != 0);
                m_disable_telemetry = null;
                m_disable_wudo = null;
                m_smart_screen = string.Empty;
                if (wifiSenseIdx != value)
                {
                    wifiSenseIdx = value;
                    if (!m_IsAnalyze)
                    {
                        StartToolActionThread();
                    }
                    RaisePropertyChanged(() => WifiSenseIdx);
                }
            }
        }

        /// <summary>
        /// Same scheme for telemetry, though here the other pending fields are cleared before its
        /// own pending value is set.
        /// </summary>
        private int telemetryIdx;
        public int TelemetryIdx
        {
            get { return telemetryIdx; }
            set
            {
                m_disable_wudo = null;
                m_disable_wifisense = null;
                m_smart_screen = string.Empty;
                m_disable_telemetry = (value != 0);
                // For example, when going from 0 to 1 after analysis, m_disable_telemetry becomes
                // true and a thread applies only the telemetry change.
                if (telemetryIdx != value)
                {
                    telemetryIdx = value;
                    if (!m_IsAnalyze)
                    {
                        StartToolActionThread();
                    }
                    RaisePropertyChanged(() => TelemetryIdx);
                }
            }
        }
        #endregion Properties
    }
}
