/*
 * Backs the network tuning screen. It reads the current, original and default TCP settings through
 * a tool model, shows them as labels and editable values, and writes a chosen set back after the
 * user confirms. A NetTunerSelectedEvent attaches ToolModel_ActionEnd to the tool, sets the read
 * mode and starts an action; each ModelChanged then lets UpdateView copy resultModel into the
 * bound properties. Apply, OK and the three restore commands only choose m_OptMode and raise
 * NetBoosterConfirm, and the action starts when that confirmation is accepted. After any action
 * other than a read, ActionEnd starts a read, so the screen is refilled with the values the system
 * now holds.
 */
using System;
using talnenia.Resources.Resources;
using System.ComponentModel.Composition;
using talnenia.Infrastructure;
using System.Linq.Expressions;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using talnenia.SDKCommon;
using talnenia.Controller;
using talnenia.SDKModels;

namespace SM.Tools.Wizards.ViewModels
{
    /// <summary>
    /// Provides properties to display and manage Net Tuner result data.
    /// </summary>
    [Export(typeof(NetTunerViewModel))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public class NetTunerViewModel : NetBoosterViewModelBase
    {
        #region Private fields

        /// <summary>
        /// Set only by OKButtonClicked and cleared by RestoreOKButtonClicked or
        /// RestoreCancelButtonClicked. While it is true, accepting the confirmation also returns to
        /// the main control after the action has been started.
        /// </summary>
        bool m_OKButtonClicked;
        /// <summary>
        /// True only after UpdateView was given a faster DNS server. ApplyButtonClicked reads it
        /// together with DNS_idx to choose between a DNS update and a settings write.
        /// </summary>
        bool dNSComboEnabled;
        /// <summary>
        /// Show or hide the two DNS choice labels. The optimal label is shown in both branches of
        /// UpdateView; the default label is hidden when no faster server was found.
        /// </summary>
        bool dNS_Use_DefaultVisible;
        bool dNS_Use_OptimalVisible;
        /// <summary>
        /// Backs OKButtonCommandEnabled. Changed edit values and changed DNS labels set it; the end
        /// of UpdateView and the start of an action clear it.
        /// </summary>
        bool oKButtonCommandEnabled;
        /// <summary>
        /// True while an action runs. It is set when OnViewLoadedEvent or RestoreOKButtonClicked
        /// starts one, and cleared by the next ModelChanged.
        /// </summary>
        bool grid_AnalysisInProgressVisibility;

        /// <summary>
        /// Current values as shown. MTU, InitialRTO and MaxSYNRetransmissions hold number text;
        /// each of the others holds the TcpValues label for its code.
        /// </summary>
        string tCP_MTU_Value;
        string tCP_ADD_ON_CONGESTION_PRV;
        string tCP_CHIMMEY_OFFLOAD_STATE;
        string tCP_Non_Sack_RTT_Resiliency;
        string tCP_RCV_SEGMENT_COAL_STATE;
        string tCP_NET_DMA_STATE;
        
        string tCP_InitialRTO;
        string tCP_RCV_WIN_AUTO_TUN;
        string tCP_RCV_SIDE_SCALING_STATE;
        
        string tCP_MaxSYNRetransmissions;
        string tCP_NaglesAlgorithmState;
        string tCP_ECN_CAPABILITY;
        string tCP_DIRECT_DCA;
        string tCP_RFC_1323_TIMESTAMPS;

        /// <summary>
        /// Values from resultModel.OriginalTCP, as labels or number text. They are filled only by
        /// UpdateView and are not copied into tcpSettings.
        /// </summary>
        string tCP_MTU_Value_o;
        string tCP_ADD_ON_CONGESTION_PRV_o;
        string tCP_CHIMMEY_OFFLOAD_STATE_o;
        string tCP_Non_Sack_RTT_Resiliency_o;
        string tCP_RCV_SEGMENT_COAL_STATE_o;
        string tCP_NET_DMA_STATE_o;
        
        string tCP_InitialRTO_o;
        string tCP_RCV_WIN_AUTO_TUN_o;
        string tCP_RCV_SIDE_SCALING_STATE_o;
        
        string tCP_MaxSYNRetransmissions_o;
        string tCP_NaglesAlgorithmState_o;
        string tCP_ECN_CAPABILITY_o;
        string tCP_DIRECT_DCA_o;
        string tCP_RFC_1323_TIMESTAMPS_o;

        /// <summary>
        /// Values from resultModel.DefaultTCP, filled the same way as the original set and also
        /// display only.
        /// </summary>
        string tCP_MTU_Value_w;
        string tCP_ADD_ON_CONGESTION_PRV_w;
        string tCP_CHIMMEY_OFFLOAD_STATE_w;
        string tCP_Non_Sack_RTT_Resiliency_w;
        string tCP_RCV_SEGMENT_COAL_STATE_w;
        string tCP_NET_DMA_STATE_w;
        
        string tCP_InitialRTO_w;
        string tCP_RCV_WIN_AUTO_TUN_w;
        string tCP_RCV_SIDE_SCALING_STATE_w;
        
        string tCP_MaxSYNRetransmissions_w;
        string tCP_NaglesAlgorithmState_w;
        string tCP_ECN_CAPABILITY_w;
        string tCP_DIRECT_DCA_w;
        string tCP_RFC_1323_TIMESTAMPS_w;
        
        /// <summary>
        /// dNS_o holds the original DNS server text that UpdateView takes from
        /// resultModel.OriginalDNSServer.
        /// </summary>
        string dNS;
        string dNS_o;

        /// <summary>
        /// Int codes of the choice options. UpdateView takes them from resultModel.CurrentTCP, the
        /// view may change them, and ApplyButtonClicked copies them into tcpSettings. Each code is
        /// also the position of its label in TcpValues.
        /// </summary>
        int tCP_ADD_ON_CONGESTION_PRV_idx;
        int tCP_CHIMMEY_OFFLOAD_STATE_idx;
        int tCP_Non_Sack_RTT_Resiliency_idx;
        int tCP_RCV_SEGMENT_COAL_STATE_idx;
        int tCP_NET_DMA_STATE_idx;
        
        int tCP_RCV_WIN_AUTO_TUN_idx;
        int tCP_RCV_SIDE_SCALING_STATE_idx;
        int tCP_NaglesAlgorithmState_idx;
        int tCP_ECN_CAPABILITY_idx;
        int tCP_DIRECT_DCA_idx;
        int tCP_RFC_1323_TIMESTAMPS_idx;
        /// <summary>
        /// Selected DNS choice. With the DNS combo enabled, 0 makes Apply request a DNS update and
        /// any other value a settings write.
        /// </summary>
        int dNS_idx;



        /// <summary>
        /// Texts of the two DNS choice labels, built by UpdateView from resource formats and the
        /// server values.
        /// </summary>
        string dNS_Use_Optimal;
        string dNS_Use_Default;
        /// <summary>
        /// Backs NetBoosterConfirm, the flag that asks the user to confirm the pending action.
        /// </summary>
        bool netBoosterConfirm;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of NetTunerViewModel.
        /// </summary>
        /// <param name="wizardParentViewModel">instance of wizard parent view model provided by MEF container.</param>
        /// <param name="eventAggregator">instance of event aggregator</param>
        [ImportingConstructor]
        public NetTunerViewModel(WizardParentViewModel wizardParentViewModel, IEventAggregator eventAggregator)
        {
            // Any exception during the wiring is logged and swallowed. The instance is still
            // handed to the container, even if some subscriptions or commands were not set up.
            try
            {
                this.m_EventAggregator = eventAggregator;
                // Each selection of the tuner starts a fresh read through OnViewLoadedEvent. A
                // culture change relabels the values already shown.
                m_EventAggregator.GetEvent<NetTunerSelectedEvent>().Subscribe(OnViewLoadedEvent);
                m_EventAggregator.GetEvent<UICultureChangeEvent>().Subscribe(OnUICultureChangedEvent);
                // Each button maps to one handler. Apply and the three restore commands only pick
                // a mode, and the two Optimize commands accept or cancel the confirmation.
                this.ExitButtonCommand = new DelegateCommand(ExitButtonClicked);
                this.ApplyButtonCommand = new DelegateCommand(ApplyButtonClicked);
                this.OKButtonCommand = new DelegateCommand(OKButtonClicked);
                this.RestoreOptimalButtonCommand = new DelegateCommand(RestoreOptimalButtonCommandClicked);
                this.RestoreDefaultButtonCommand = new DelegateCommand(RestoreDefaultButtonCommandClicked);
                this.RestoreOriginalButtonCommand = new DelegateCommand(RestoreOriginalButtonCommandClicked);
                this.OptimizeOKButtonCommand = new DelegateCommand(RestoreOKButtonClicked);
                this.OptimizeCancelButtonCommand = new DelegateCommand(RestoreCancelButtonClicked);

                // Model changes drive the display: every ModelChanged refills all properties from
                // resultModel and hides the progress grid.
                this.ModelChanged += new ChangedEventHandler(NetTunerViewModel_ModelChanged);
                // The field already starts false, so the setter's change check raises no
                // PropertyChanged here.
                NetBoosterConfirm = false;
            }
            catch (Exception ex)
            {
                // Logged under the exception category with the name of the current method.
                Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// The int argument is not used. The labels are rebuilt first because UpdateView looks up
        /// every code in TcpValues; in the reverse order the screen would keep labels in the old
        /// language. UpdateView also replaces edited values with those in resultModel and disables
        /// OK.
        /// </summary>
        private void OnUICultureChangedEvent(int _call)
        {            
            RefreshTcpValuesnames();
            UpdateView();
        }

        /// <summary>
        /// Reads the Resources strings again, so the labels follow the current UI culture. The
        /// position in the array is the code: code 0 shows NB_Default, 1 NB_Enabled, 2 NB_Disabled,
        /// and so on up to 10, which shows the fixed text "N/A" in every culture.
        /// </summary>
        private void RefreshTcpValuesnames()
        {            
            TcpValues = new[] 
            {
                Resources.NB_Default, Resources.NB_Enabled, Resources.NB_Disabled, Resources.NB_Normal, Resources.NB_Highlyrestricted, Resources.NB_Restricted, Resources.NB_Experimental, 
                Resources.NB_Automatic, Resources.NB_None, Resources.NB_Ctcp, "N/A" 
            };
        }

        /// <summary>
        /// Runs on each ModelChanged of this view model. The grid is hidden after UpdateView, so
        /// the progress display stays until every value has been copied.
        /// </summary>
        void NetTunerViewModel_ModelChanged(object sender, EventArgs e)
        {
            UpdateView();
            Grid_AnalysisInProgressVisibility = false;
        }

        #endregion

        #region Commands and Event Handlers

        #region Commands

        /// <summary>
        /// Gets or sets a command which is triggered when Exit button is clicked.
        /// </summary>
        public ICommand ExitButtonCommand { get; set; }


        /// <summary>
        /// Gets or sets a command which is triggered when Apply button is clicked.
        /// </summary>
        public ICommand ApplyButtonCommand { get; set; }

        /// <summary>
        /// Gets or sets a command to save settings.
        /// </summary>
        public ICommand OKButtonCommand { get; set; }
        /// <summary>
        /// Each of the three restore commands picks an m_OptMode and raises NetBoosterConfirm
        /// without starting anything.
        /// </summary>
        public ICommand RestoreOptimalButtonCommand { get; set; }
        public ICommand RestoreDefaultButtonCommand { get; set; }
        public ICommand RestoreOriginalButtonCommand { get; set; }
        /// <summary>
        /// Accept and cancel for the confirmation raised by Apply, OK or a restore command.
        /// </summary>
        public ICommand OptimizeOKButtonCommand { get; set; }
        public ICommand OptimizeCancelButtonCommand { get; set; }

        #endregion

        #region Hanlders

        /// <summary>
        /// Show main control.
        /// </summary>
        void ExitButtonClicked()
        {
            // Leaves the screen without writing anything. Values edited but not applied are not
            // copied into tcpSettings.
            AppContext.ShowMainControl();
        }

        /// <summary>
        /// Runs when the user confirms the pending action. The mode, and for Apply the values in
        /// tcpSettings, must already be set by the button that opened the confirmation.
        /// </summary>
        void RestoreOKButtonClicked()
        {
            // The flag is cleared first so the confirmation closes; then the progress grid is
            // shown and OK disabled before the action starts.
            NetBoosterConfirm = false;
            Grid_AnalysisInProgressVisibility = true;
            OKButtonCommandEnabled = false;
            // Runs the action for the current m_OptMode. Its ActionEnd then leads to the follow-up
            // read in ToolModel_ActionEnd.
            StartToolActionThread();
            // Only the OK path leaves the screen; Apply and the restore commands keep it open so
            // the refreshed values appear. The flag is reset so that a later confirmation from
            // Apply stays here.
            if (m_OKButtonClicked)
            {
                m_OKButtonClicked = false;
                AppContext.ShowMainControl();
            }
        }
        /// <summary>
        /// Cancelling the confirmation starts no action. It clears the OK flag so a later Apply
        /// confirmation does not close the screen. m_OptMode and tcpSettings keep their values
        /// until the next button sets them.
        /// </summary>
        void RestoreCancelButtonClicked()
        {
            m_OKButtonClicked = false;
            NetBoosterConfirm = false;
        }

        /// <summary>
        /// Only the mode is chosen. tcpSettings is not touched, so values edited on screen play no
        /// part in this action.
        /// </summary>
        void RestoreOptimalButtonCommandClicked()
        {
            m_OptMode = OptimizationMode.Optimize;
            NetBoosterConfirm = true;
        }

        /// <summary>
        /// Chooses the Windows default mode. The _w properties hold the values UpdateView read from
        /// resultModel.DefaultTCP.
        /// </summary>
        void RestoreDefaultButtonCommandClicked()
        {
            m_OptMode = OptimizationMode.RestoreWindowsDefault;
            NetBoosterConfirm = true;
        }
        /// <summary>
        /// Chooses the restore-original mode. The _o properties hold what resultModel.OriginalTCP
        /// reported.
        /// </summary>
        void RestoreOriginalButtonCommandClicked()
        {
            m_OptMode = OptimizationMode.RestoreOriginal;
            NetBoosterConfirm = true;
        }

        /// <summary>
        /// Chooses the write mode, then copies the edited values into tcpSettings for the worker
        /// thread to use.
        /// </summary>
        void ApplyButtonClicked()
        {
            // A DNS update is chosen only when a faster server was offered and the first DNS
            // choice is selected. For example, DNSComboEnabled true with DNS_idx 0 gives
            // UpdateDNS; DNS_idx 1, or a disabled combo with any index, gives
            // WriteCurrentSettings.
            if (DNSComboEnabled == true && DNS_idx == 0)
                m_OptMode = OptimizationMode.UpdateDNS;
            else
                m_OptMode = OptimizationMode.WriteCurrentSettings;
            // The confirmation flag is raised before tcpSettings is filled. Both happen
            // synchronously on this thread, and the worker starts only after the user confirms, so
            // tcpSettings is complete by then.
            NetBoosterConfirm = true;
            // The three number fields go over as the text in their boxes. Every other option goes
            // over as its int code, not its label, so the language of TcpValues plays no part in
            // what is written.
            tcpSettings.TCP_MTU_Value = TCP_MTU_Value;
            tcpSettings.TCP_ADD_ON_CONGESTION_PRV = TCP_ADD_ON_CONGESTION_PRV_idx;
            tcpSettings.TCP_CHIMMEY_OFFLOAD_STATE = TCP_CHIMMEY_OFFLOAD_STATE_idx;
            tcpSettings.TCP_Non_Sack_RTT_Resiliency = TCP_Non_Sack_RTT_Resiliency_idx;
            tcpSettings.TCP_RCV_SEGMENT_COAL_STATE = TCP_RCV_SEGMENT_COAL_STATE_idx;
            tcpSettings.TCP_NET_DMA_STATE = TCP_NET_DMA_STATE_idx;
            tcpSettings.TCP_InitialRTO = TCP_InitialRTO;
            tcpSettings.TCP_RCV_WIN_AUTO_TUN = TCP_RCV_WIN_AUTO_TUN_idx;
            tcpSettings.TCP_RCV_SIDE_SCALING_STATE = TCP_RCV_SIDE_SCALING_STATE_idx;
            tcpSettings.TCP_MaxSYNRetransmissions = TCP_MaxSYNRetransmissions;
            tcpSettings.TCP_NaglesAlgorithmState = TCP_NaglesAlgorithmState_idx;
            tcpSettings.TCP_ECN_CAPABILITY = TCP_ECN_CAPABILITY_idx;
            tcpSettings.TCP_DIRECT_DCA = TCP_DIRECT_DCA_idx;
            tcpSettings.TCP_RFC_1323_TIMESTAMPS = TCP_RFC_1323_TIMESTAMPS_idx;
        }

        /// <summary>
        /// Works like Apply but marks the run, so accepting the confirmation also returns to the
        /// main control.
        /// </summary>
        void OKButtonClicked()
        {
            m_OKButtonClicked = true;
            ApplyButtonClicked();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The toolId argument is not used. Every selection of the tuner starts over in read mode,
        /// whatever mode an earlier visit left behind.
        /// </summary>
        void OnViewLoadedEvent(int toolId)
        {
            m_OptMode = OptimizationMode.ReadCurrentSettings;
            // On the first selection ToolModel is null and there is nothing to detach.
            if (ToolModel != null)
                ToolModel.ActionEnd -= new ToolActionEventHandler(ToolModel_ActionEnd);
            // The tool is looked up again on each selection, and the cast throws if that entry is
            // not a NetBoosterToolModel.
            ToolModel = (NetBoosterToolModel)SDKModel.Tools[ToolEnum.NetBoosterToolID];
            // The handler is detached from the previous model before being attached again, so
            // each finished action makes one ToolModel_ActionEnd call.
            ToolModel.ActionEnd += new ToolActionEventHandler(ToolModel_ActionEnd);
            // Shows progress and blocks OK until ModelChanged hides the grid and UpdateView
            // refills the values.
            Grid_AnalysisInProgressVisibility = true;
            OKButtonCommandEnabled = false;
            StartToolActionThread();
        }
        
        /// <summary>
        /// After every action except a read, a read of the current settings is started so the
        /// screen shows what was actually applied. A repair's own scan ends first and is passed
        /// over, so the read starts once the repair has ended. That read ends with another
        /// ActionEnd, which finds m_OptMode at ReadCurrentSettings and ends the chain.
        /// </summary>
        void ToolModel_ActionEnd(ToolModelBase tool, ActionEventArgs e)
        {
            // UpdateDNS and WriteCurrentSettings count as non-read modes too, so a DNS update or a
            // settings write is also followed by a read. The mode is switched before the thread
            // starts, so the next ActionEnd already sees ReadCurrentSettings.
            if (m_OptMode != OptimizationMode.ReadCurrentSettings && e.Action != (int)ActionEnum.Scan)
            {
                m_OptMode = OptimizationMode.ReadCurrentSettings;
                StartToolActionThread();
            }
        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Updates the view by using the properties of retrieved NetBooster result
        /// </summary>
        void UpdateView()
        {
            // With no result yet the method changes nothing, not even the OK state.
            if (resultModel != null)
            {
                // Numbers are shown as text. This setter, like the InitialRTO and
                // MaxSYNRetransmissions setters, enables OK when the text changes, and the last
                // step of this method undoes that.
                TCP_MTU_Value = resultModel.CurrentTCP.MTU_Value.ToString();

                // The display string and the _idx code are set from the same source value, so the
                // string shown and the code later sent in tcpSettings agree.
                TCP_ADD_ON_CONGESTION_PRV = TcpValues[resultModel.CurrentTCP.ADD_ON_CONGESTION_PRV];
                // Setting an _idx property to a changed value also sets OKButtonCommandEnabled to
                // true. The last step of UpdateView clears it again once loading is done.
                TCP_ADD_ON_CONGESTION_PRV_idx = resultModel.CurrentTCP.ADD_ON_CONGESTION_PRV;
                // Each code is used directly as an index into TcpValues, so it must lie inside the
                // array. With the table from RefreshTcpValuesnames that means 0 to 10, and code 10
                // shows "N/A".
                TCP_CHIMMEY_OFFLOAD_STATE = TcpValues[resultModel.CurrentTCP.CHIMMEY_OFFLOAD_STATE];
                TCP_CHIMMEY_OFFLOAD_STATE_idx = resultModel.CurrentTCP.CHIMMEY_OFFLOAD_STATE;

                TCP_Non_Sack_RTT_Resiliency = TcpValues[resultModel.CurrentTCP.Non_Sack_RTT_Resiliency];
                TCP_Non_Sack_RTT_Resiliency_idx = resultModel.CurrentTCP.Non_Sack_RTT_Resiliency;
                TCP_RCV_SEGMENT_COAL_STATE = TcpValues[resultModel.CurrentTCP.RCV_SEGMENT_COAL_STATE];
                TCP_RCV_SEGMENT_COAL_STATE_idx = resultModel.CurrentTCP.RCV_SEGMENT_COAL_STATE;
                TCP_NET_DMA_STATE = TcpValues[resultModel.CurrentTCP.NET_DMA_STATE];
                TCP_NET_DMA_STATE_idx = resultModel.CurrentTCP.NET_DMA_STATE;


                // InitialRTO and MaxSYNRetransmissions have no label and no _idx code; they are
                // shown and sent as number text.
                TCP_InitialRTO = resultModel.CurrentTCP.InitialRTO.ToString();

                TCP_RCV_WIN_AUTO_TUN = TcpValues[resultModel.CurrentTCP.RCV_WIN_AUTO_TUN];
                TCP_RCV_WIN_AUTO_TUN_idx = resultModel.CurrentTCP.RCV_WIN_AUTO_TUN;
                TCP_RCV_SIDE_SCALING_STATE = TcpValues[resultModel.CurrentTCP.RCV_SIDE_SCALING_STATE];
                TCP_RCV_SIDE_SCALING_STATE_idx = resultModel.CurrentTCP.RCV_SIDE_SCALING_STATE;

                TCP_MaxSYNRetransmissions = resultModel.CurrentTCP.MaxSYNRetransmissions.ToString();

                TCP_NaglesAlgorithmState = TcpValues[resultModel.CurrentTCP.NaglesAlgorithmState];
                TCP_NaglesAlgorithmState_idx = resultModel.CurrentTCP.NaglesAlgorithmState;

                TCP_ECN_CAPABILITY = TcpValues[resultModel.CurrentTCP.ECN_CAPABILITY];
                TCP_ECN_CAPABILITY_idx = resultModel.CurrentTCP.ECN_CAPABILITY;
                TCP_DIRECT_DCA = TcpValues[resultModel.CurrentTCP.DIRECT_DCA];
                TCP_DIRECT_DCA_idx = resultModel.CurrentTCP.DIRECT_DCA;
                TCP_RFC_1323_TIMESTAMPS = TcpValues[resultModel.CurrentTCP.RFC_1323_TIMESTAMPS];
                TCP_RFC_1323_TIMESTAMPS_idx = resultModel.CurrentTCP.RFC_1323_TIMESTAMPS;

                // The default and original sets fill only display properties with no _idx code,
                // and their setters do not change OK.
                TCP_MTU_Value_w = resultModel.DefaultTCP.MTU_Value.ToString();
                TCP_ADD_ON_CONGESTION_PRV_w = TcpValues[resultModel.DefaultTCP.ADD_ON_CONGESTION_PRV];
                TCP_CHIMMEY_OFFLOAD_STATE_w = TcpValues[resultModel.DefaultTCP.CHIMMEY_OFFLOAD_STATE];
                TCP_Non_Sack_RTT_Resiliency_w = TcpValues[resultModel.DefaultTCP.Non_Sack_RTT_Resiliency];
                TCP_RCV_SEGMENT_COAL_STATE_w = TcpValues[resultModel.DefaultTCP.RCV_SEGMENT_COAL_STATE];
                TCP_NET_DMA_STATE_w = TcpValues[resultModel.DefaultTCP.NET_DMA_STATE];

                TCP_InitialRTO_w = resultModel.DefaultTCP.InitialRTO.ToString();
                TCP_RCV_WIN_AUTO_TUN_w = TcpValues[resultModel.DefaultTCP.RCV_WIN_AUTO_TUN];
                TCP_RCV_SIDE_SCALING_STATE_w = TcpValues[resultModel.DefaultTCP.RCV_SIDE_SCALING_STATE];
                
                TCP_MaxSYNRetransmissions_w = resultModel.DefaultTCP.MaxSYNRetransmissions.ToString();
                TCP_NaglesAlgorithmState_w = TcpValues[resultModel.DefaultTCP.NaglesAlgorithmState];
                TCP_ECN_CAPABILITY_w = TcpValues[resultModel.DefaultTCP.ECN_CAPABILITY];
                TCP_DIRECT_DCA_w = TcpValues[resultModel.DefaultTCP.DIRECT_DCA];
                TCP_RFC_1323_TIMESTAMPS_w = TcpValues[resultModel.DefaultTCP.RFC_1323_TIMESTAMPS];

                // A code outside TcpValues in any of the three sets throws from the indexer, and
                // the later steps of UpdateView, including the DNS step and disabling OK, are then
                // not reached.
                TCP_MTU_Value_o = resultModel.OriginalTCP.MTU_Value.ToString();
                TCP_ADD_ON_CONGESTION_PRV_o = TcpValues[resultModel.OriginalTCP.ADD_ON_CONGESTION_PRV];
                TCP_CHIMMEY_OFFLOAD_STATE_o = TcpValues[resultModel.OriginalTCP.CHIMMEY_OFFLOAD_STATE];
                TCP_Non_Sack_RTT_Resiliency_o = TcpValues[resultModel.OriginalTCP.Non_Sack_RTT_Resiliency];
                TCP_RCV_SEGMENT_COAL_STATE_o = TcpValues[resultModel.OriginalTCP.RCV_SEGMENT_COAL_STATE];
                TCP_NET_DMA_STATE_o = TcpValues[resultModel.OriginalTCP.NET_DMA_STATE];
                
                TCP_InitialRTO_o = resultModel.OriginalTCP.InitialRTO.ToString();
                TCP_RCV_WIN_AUTO_TUN_o = TcpValues[resultModel.OriginalTCP.RCV_WIN_AUTO_TUN];
                TCP_RCV_SIDE_SCALING_STATE_o = TcpValues[resultModel.OriginalTCP.RCV_SIDE_SCALING_STATE];
                
                TCP_MaxSYNRetransmissions_o = resultModel.OriginalTCP.MaxSYNRetransmissions.ToString();
                TCP_NaglesAlgorithmState_o = TcpValues[resultModel.OriginalTCP.NaglesAlgorithmState];
                TCP_ECN_CAPABILITY_o = TcpValues[resultModel.OriginalTCP.ECN_CAPABILITY];
                TCP_DIRECT_DCA_o = TcpValues[resultModel.OriginalTCP.DIRECT_DCA];
                TCP_RFC_1323_TIMESTAMPS_o = TcpValues[resultModel.OriginalTCP.RFC_1323_TIMESTAMPS];


                // The DNS labels are set through the application dispatcher at Background
                // priority, so they run on the UI thread after this method has returned, and
                // therefore after the last step of UpdateView has disabled the OK button. The
                // DNS_Use_Optimal and DNS_Use_Default setters set OKButtonCommandEnabled to true
                // when their text changes.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(

        System.Windows.Threading.DispatcherPriority.Background, (Action)(() =>
        {

            // The lambda reads resultModel when it runs on the UI thread, not when it is queued,
            // so it uses whatever result is current at that time.
            if (resultModel.FasterDNSServerFound != null)
             {
                 // Both labels are resource formats filled with a server value. The combo is
                 // enabled only here, which is what lets Apply choose a DNS update.
                 DNS_Use_Optimal = string.Format(Resources.NetBooster_DNS_Recommended, resultModel.FasterDNSServerFound);
                 DNS_Use_Default = string.Format(Resources.NetBoosterDNS_Current, resultModel.CurrentDNSServer);
                 DNS_Use_DefaultVisible = true;
                 DNS_Use_OptimalVisible = true;
                 DNSComboEnabled = true;
            }
            else
            {
                // Only the keep-current label is shown. DNS_Use_Default keeps its earlier text but
                // is hidden, and the disabled combo makes Apply always write settings.
                DNS_Use_Optimal =string.Format(Resources.NetBoosterDNSKeepCurrent);
                DNS_Use_DefaultVisible = false;
                DNS_Use_OptimalVisible = true;
                DNSComboEnabled = false;
            }

        }));


                // Runs at once, before the queued DNS step.
                DNS_o = resultModel.OriginalDNSServer;

                OKButtonCommandEnabled = false;
            }
        }

        #endregion

        #region public properties
        /// <summary>
        /// Enabled only when UpdateView found a faster DNS server; ApplyButtonClicked reads it.
        /// </summary>
        public bool DNSComboEnabled
        {
            get { return dNSComboEnabled; }
            set
            {
                if (dNSComboEnabled != value)
                {
                    dNSComboEnabled = value;
                    this.RaisePropertyChanged(() => DNSComboEnabled);
                }
            }
        }

        /// <summary>
        /// Hidden when no faster DNS server was found, shown when one was.
        /// </summary>
        public bool DNS_Use_DefaultVisible
        {
            get { return dNS_Use_DefaultVisible; }
            set
            {
                if (dNS_Use_DefaultVisible != value)
                {
                    dNS_Use_DefaultVisible = value;
                    this.RaisePropertyChanged(() => DNS_Use_DefaultVisible);
                }
            }
        }
        /// <summary>
        /// Set to true in both branches of the DNS step, so the optimal label is shown after any
        /// completed load.
        /// </summary>
        public bool DNS_Use_OptimalVisible
        {
            get { return dNS_Use_OptimalVisible; }
            set
            {
                if (dNS_Use_OptimalVisible != value)
                {
                    dNS_Use_OptimalVisible = value;
                    this.RaisePropertyChanged(() => DNS_Use_OptimalVisible);
                }
            }
        }
        /// <summary>
        /// Set true by any change to an editable value or a DNS label, and false at the end of
        /// UpdateView and when an action starts. The change check means repeated sets of the same
        /// value raise no further notification.
        /// </summary>
        public bool OKButtonCommandEnabled
        {
            get { return oKButtonCommandEnabled; }
            set
            {
                if (oKButtonCommandEnabled != value)
                {
                    oKButtonCommandEnabled = value;
                    this.RaisePropertyChanged(() => OKButtonCommandEnabled);
                }
            }
        }

        /// <summary>
        /// Bound to the progress display: true from the start of an action until the next
        /// ModelChanged.
        /// </summary>
        public bool Grid_AnalysisInProgressVisibility
        {
            get { return grid_AnalysisInProgressVisibility; }
            set
            {
                if (grid_AnalysisInProgressVisibility != value)
                {
                    grid_AnalysisInProgressVisibility = value;
                    this.RaisePropertyChanged(() => Grid_AnalysisInProgressVisibility);
                }
            }
        }
        //MTU
        public string TCP_MTU_Value
        {
            get { return tCP_MTU_Value; }
            set
            {
                // Compared with string inequality, which is ordinal and case-sensitive, so "1500"
                // and " 1500" count as a change and enable OK. Like every setter in this class, it
                // stores and notifies only when the value differs.
                if (tCP_MTU_Value != value)
                {
                    // OK is enabled before the new value is stored and announced.
                    OKButtonCommandEnabled = true;
                    tCP_MTU_Value = value;
                    this.RaisePropertyChanged(() => TCP_MTU_Value);
                }
            }
        }


        //ADD_ON_CONGESTION_PRV
        public string TCP_ADD_ON_CONGESTION_PRV
        {
            get { return tCP_ADD_ON_CONGESTION_PRV; }
            set
            {
                // The label setters do not touch OK. A change in a choice counts through the
                // matching _idx property.
                if (tCP_ADD_ON_CONGESTION_PRV != value)
                {
                    tCP_ADD_ON_CONGESTION_PRV = value;
                    this.RaisePropertyChanged(() => TCP_ADD_ON_CONGESTION_PRV);
                }
            }
        }


        //CHIMMEY_OFFLOAD_STATE
        public string TCP_CHIMMEY_OFFLOAD_STATE
        {
            get { return tCP_CHIMMEY_OFFLOAD_STATE; }
            set
            {
                // Filled by UpdateView from TcpValues at the CurrentTCP.CHIMMEY_OFFLOAD_STATE
                // code, together with its _idx value.
                if (tCP_CHIMMEY_OFFLOAD_STATE != value)
                {
                    tCP_CHIMMEY_OFFLOAD_STATE = value;
                    this.RaisePropertyChanged(() => TCP_CHIMMEY_OFFLOAD_STATE);
                }
            }
        }

        
        //Non_Sack_RTT_Resiliency
        public string TCP_Non_Sack_RTT_Resiliency
        {
            get { return tCP_Non_Sack_RTT_Resiliency; }
            set
            {
                // Filled from the Non_Sack_RTT_Resiliency code in the same pass that sets its _idx
                // value.
                if (tCP_Non_Sack_RTT_Resiliency != value)
                {
                    tCP_Non_Sack_RTT_Resiliency = value;
                    this.RaisePropertyChanged(() => TCP_Non_Sack_RTT_Resiliency);
                }
            }
        }
        
        
        //RCV_SEGMENT_COAL_STATE
        public string TCP_RCV_SEGMENT_COAL_STATE
        {
            get { return tCP_RCV_SEGMENT_COAL_STATE; }
            set
            {
                // Label for the current RCV_SEGMENT_COAL_STATE code; a culture change rebuilds it
                // through UpdateView.
                if (tCP_RCV_SEGMENT_COAL_STATE != value)
                {
                    tCP_RCV_SEGMENT_COAL_STATE = value;
                    this.RaisePropertyChanged(() => TCP_RCV_SEGMENT_COAL_STATE);
                }
            }
        }


        //NET_DMA_STATE
        public string TCP_NET_DMA_STATE
        {
            get { return tCP_NET_DMA_STATE; }
            set
            {
                // Label for the current NET_DMA_STATE code; assigning the same label again raises
                // nothing.
                if (tCP_NET_DMA_STATE != value)
                {
                    tCP_NET_DMA_STATE = value;
                    this.RaisePropertyChanged(() => TCP_NET_DMA_STATE);
                }
            }
        }

        
        //InitialRTO
        public string TCP_InitialRTO
        {
            get { return tCP_InitialRTO; }
            set
            {
                // Number text that ApplyButtonClicked copies as is into
                // tcpSettings.TCP_InitialRTO.
                if (tCP_InitialRTO != value)
                {
                    // A changed text enables OK, as for the MTU value.
                    OKButtonCommandEnabled = true;
                    tCP_InitialRTO = value;
                    this.RaisePropertyChanged(() => TCP_InitialRTO);
                }
            }
        }
        
        
        //RCV_WIN_AUTO_TUN
        public string TCP_RCV_WIN_AUTO_TUN
        {
            get { return tCP_RCV_WIN_AUTO_TUN; }
            set
            {
                // Label for the current RCV_WIN_AUTO_TUN code; the value sent on Apply comes from
                // TCP_RCV_WIN_AUTO_TUN_idx.
                if (tCP_RCV_WIN_AUTO_TUN != value)
                {
                    tCP_RCV_WIN_AUTO_TUN = value;
                    this.RaisePropertyChanged(() => TCP_RCV_WIN_AUTO_TUN);
                }
            }
        }


        //RCV_SIDE_SCALING_STATE
        public string TCP_RCV_SIDE_SCALING_STATE
        {
            get { return tCP_RCV_SIDE_SCALING_STATE; }
            set
            {
                // Label for the current RCV_SIDE_SCALING_STATE code; the value sent on Apply comes
                // from its _idx property.
                if (tCP_RCV_SIDE_SCALING_STATE != value)
                {
                    tCP_RCV_SIDE_SCALING_STATE = value;
                    this.RaisePropertyChanged(() => TCP_RCV_SIDE_SCALING_STATE);
                }
            }
        }

        
        //MaxSYNRetransmissions
        public string TCP_MaxSYNRetransmissions
        {
            get { return tCP_MaxSYNRetransmissions; }
            set
            {
                // Number text that ApplyButtonClicked copies as is into
                // tcpSettings.TCP_MaxSYNRetransmissions.
                if (tCP_MaxSYNRetransmissions != value)
                {
                    // A changed text enables OK, as for the MTU value.
                    OKButtonCommandEnabled = true;
                    tCP_MaxSYNRetransmissions = value;
                    this.RaisePropertyChanged(() => TCP_MaxSYNRetransmissions);
                }
            }
        }
        
        
        //NaglesAlgorithmState
        public string TCP_NaglesAlgorithmState
        {
            get { return tCP_NaglesAlgorithmState; }
            set
            {
                // Label for the current NaglesAlgorithmState code; the value sent on Apply comes
                // from its _idx property.
                if (tCP_NaglesAlgorithmState != value)
                {
                    tCP_NaglesAlgorithmState = value;
                    this.RaisePropertyChanged(() => TCP_NaglesAlgorithmState);
                }
            }
        }


        //ECN_CAPABILITY
        public string TCP_ECN_CAPABILITY
        {
            get { return tCP_ECN_CAPABILITY; }
            set
            {
                // Label for the current ECN_CAPABILITY code, looked up in TcpValues.
                if (tCP_ECN_CAPABILITY != value)
                {
                    tCP_ECN_CAPABILITY = value;
                    this.RaisePropertyChanged(() => TCP_ECN_CAPABILITY);
                }
            }
        }


        //DIRECT_DCA
        public string TCP_DIRECT_DCA
        {
            get { return tCP_DIRECT_DCA; }
            set
            {
                // Label for the current DIRECT_DCA code, looked up in TcpValues.
                if (tCP_DIRECT_DCA != value)
                {
                    tCP_DIRECT_DCA = value;
                    this.RaisePropertyChanged(() => TCP_DIRECT_DCA);
                }
            }
        }


        //RFC_1323_TIMESTAMPS
        public string TCP_RFC_1323_TIMESTAMPS
        {
            get { return tCP_RFC_1323_TIMESTAMPS; }
            set
            {
                // Label for the current RFC_1323_TIMESTAMPS code, looked up in TcpValues.
                if (tCP_RFC_1323_TIMESTAMPS != value)
                {
                    tCP_RFC_1323_TIMESTAMPS = value;
                    this.RaisePropertyChanged(() => TCP_RFC_1323_TIMESTAMPS);
                }
            }
        }
        
        
        //MTU_Value (original)
        public string TCP_MTU_Value_o
        {
            get { return tCP_MTU_Value_o; }
            set
            {
                // Original MTU as number text from resultModel.OriginalTCP; setting it does not
                // affect OK.
                if (tCP_MTU_Value_o != value)
                {
                    tCP_MTU_Value_o = value;
                    this.RaisePropertyChanged(() => TCP_MTU_Value_o);
                }
            }
        }
        
        
        //ADD_ON_CONGESTION_PRV (original)
        public string TCP_ADD_ON_CONGESTION_PRV_o
        {
            get { return tCP_ADD_ON_CONGESTION_PRV_o; }
            set
            {
                // The original-value labels below are looked up in TcpValues the same way as the
                // current ones and are rebuilt on each UpdateView.
                if (tCP_ADD_ON_CONGESTION_PRV_o != value)
                {
                    tCP_ADD_ON_CONGESTION_PRV_o = value;
                    this.RaisePropertyChanged(() => TCP_ADD_ON_CONGESTION_PRV_o);
                }
            }
        }
        
        
        //CHIMMEY_OFFLOAD_STATE (original)
        public string TCP_CHIMMEY_OFFLOAD_STATE_o
        {
            get { return tCP_CHIMMEY_OFFLOAD_STATE_o; }
            set
            {
                if (tCP_CHIMMEY_OFFLOAD_STATE_o != value)
                {
                    tCP_CHIMMEY_OFFLOAD_STATE_o = value;
                    this.RaisePropertyChanged(() => TCP_CHIMMEY_OFFLOAD_STATE_o);
                }
            }
        }
        
        
        //Non_Sack_RTT_Resiliency (original)
        public string TCP_Non_Sack_RTT_Resiliency_o
        {
            get { return tCP_Non_Sack_RTT_Resiliency_o; }
            set
            {
                // Original label for Non_Sack_RTT_Resiliency; display only, with no _idx code.
                if (tCP_Non_Sack_RTT_Resiliency_o != value)
                {
                    tCP_Non_Sack_RTT_Resiliency_o = value;
                    this.RaisePropertyChanged(() => TCP_Non_Sack_RTT_Resiliency_o);
                }
            }
        }
        
        
        //RCV_SEGMENT_COAL_STATE (original)
        public string TCP_RCV_SEGMENT_COAL_STATE_o
        {
            get { return tCP_RCV_SEGMENT_COAL_STATE_o; }
            set
            {
                if (tCP_RCV_SEGMENT_COAL_STATE_o != value)
                {
                    tCP_RCV_SEGMENT_COAL_STATE_o = value;
                    this.RaisePropertyChanged(() => TCP_RCV_SEGMENT_COAL_STATE_o);
                }
            }
        }
        
        
        //NET_DMA_STATE (original)
        public string TCP_NET_DMA_STATE_o
        {
            get { return tCP_NET_DMA_STATE_o; }
            set
            {
                if (tCP_NET_DMA_STATE_o != value)
                {
                    tCP_NET_DMA_STATE_o = value;
                    this.RaisePropertyChanged(() => TCP_NET_DMA_STATE_o);
                }
            }
        }
        
        
        //InitialRTO (original)
        public string TCP_InitialRTO_o
        {
            get { return tCP_InitialRTO_o; }
            set
            {
                // Original InitialRTO as number text; it is not copied into tcpSettings.
                if (tCP_InitialRTO_o != value)
                {
                    tCP_InitialRTO_o = value;
                    this.RaisePropertyChanged(() => TCP_InitialRTO_o);
                }
            }
        }
        
        
        //RCV_WIN_AUTO_TUN (original)
        public string TCP_RCV_WIN_AUTO_TUN_o
        {
            get { return tCP_RCV_WIN_AUTO_TUN_o; }
            set
            {
                if (tCP_RCV_WIN_AUTO_TUN_o != value)
                {
                    tCP_RCV_WIN_AUTO_TUN_o = value;
                    this.RaisePropertyChanged(() => TCP_RCV_WIN_AUTO_TUN_o);
                }
            }
        }
        
        
        //RCV_SIDE_SCALING_STATE (original)
        public string TCP_RCV_SIDE_SCALING_STATE_o
        {
            get { return tCP_RCV_SIDE_SCALING_STATE_o; }
            set
            {
                if (tCP_RCV_SIDE_SCALING_STATE_o != value)
                {
                    tCP_RCV_SIDE_SCALING_STATE_o = value;
                    this.RaisePropertyChanged(() => TCP_RCV_SIDE_SCALING_STATE_o);
                }
            }
        }
        
        
        //MaxSYNRetransmissions (original)
        public string TCP_MaxSYNRetransmissions_o
        {
            get { return tCP_MaxSYNRetransmissions_o; }
            set
            {
                // Original MaxSYNRetransmissions as number text; it is not copied into
                // tcpSettings.
                if (tCP_MaxSYNRetransmissions_o != value)
                {
                    tCP_MaxSYNRetransmissions_o = value;
                    this.RaisePropertyChanged(() => TCP_MaxSYNRetransmissions_o);
                }
            }
        }
        
        
        //NaglesAlgorithmState (original)
        public string TCP_NaglesAlgorithmState_o
        {
            get { return tCP_NaglesAlgorithmState_o; }
            set
            {
                if (tCP_NaglesAlgorithmState_o != value)
                {
                    tCP_NaglesAlgorithmState_o = value;
                    this.RaisePropertyChanged(() => TCP_NaglesAlgorithmState_o);
                }
            }
        }
        
        
        //ECN_CAPABILITY (original)
        public string TCP_ECN_CAPABILITY_o
        {
            get { return tCP_ECN_CAPABILITY_o; }
            set
            {
                if (tCP_ECN_CAPABILITY_o != value)
                {
                    tCP_ECN_CAPABILITY_o = value;
                    this.RaisePropertyChanged(() => TCP_ECN_CAPABILITY_o);
                }
            }
        }
        
        
        //DIRECT_DCA (original)
        public string TCP_DIRECT_DCA_o
        {
            get { return tCP_DIRECT_DCA_o; }
            set
            {
                if (tCP_DIRECT_DCA_o != value)
                {
                    tCP_DIRECT_DCA_o = value;
                    this.RaisePropertyChanged(() => TCP_DIRECT_DCA_o);
                }
            }
        }
        
        
        //RFC_1323_TIMESTAMPS (original)
        public string TCP_RFC_1323_TIMESTAMPS_o
        {
            get { return tCP_RFC_1323_TIMESTAMPS_o; }
            set
            {
                if (tCP_RFC_1323_TIMESTAMPS_o != value)
                {
                    tCP_RFC_1323_TIMESTAMPS_o = value;
                    this.RaisePropertyChanged(() => TCP_RFC_1323_TIMESTAMPS_o);
                }
            }
        }
        
        
        //MTU_Value (Windows Default)
        public string TCP_MTU_Value_w
        {
            get { return tCP_MTU_Value_w; }
            set
            {
                // Default MTU as number text from resultModel.DefaultTCP; setting it does not
                // affect OK.
                if (tCP_MTU_Value_w != value)
                {
                    tCP_MTU_Value_w = value;
                    this.RaisePropertyChanged(() => TCP_MTU_Value_w);
                }
            }
        }
        
        
        //ADD_ON_CONGESTION_PRV (Windows Default)
        public string TCP_ADD_ON_CONGESTION_PRV_w
        {
            get { return tCP_ADD_ON_CONGESTION_PRV_w; }
            set
            {
                // The default-value labels below come from resultModel.DefaultTCP codes looked up
                // in TcpValues; they are display only.
                if (tCP_ADD_ON_CONGESTION_PRV_w != value)
                {
                    tCP_ADD_ON_CONGESTION_PRV_w = value;
                    this.RaisePropertyChanged(() => TCP_ADD_ON_CONGESTION_PRV_w);
                }
            }
        }
        
        
        //CHIMMEY_OFFLOAD_STATE (Windows Default)
        public string TCP_CHIMMEY_OFFLOAD_STATE_w
        {
            get { return tCP_CHIMMEY_OFFLOAD_STATE_w; }
            set
            {
                if (tCP_CHIMMEY_OFFLOAD_STATE_w != value)
                {
                    tCP_CHIMMEY_OFFLOAD_STATE_w = value;
                    this.RaisePropertyChanged(() => TCP_CHIMMEY_OFFLOAD_STATE_w);
                }
            }
        }
        
        
        //Non_Sack_RTT_Resiliency (Windows Default)
        public string TCP_Non_Sack_RTT_Resiliency_w
        {
            get { return tCP_Non_Sack_RTT_Resiliency_w; }
            set
            {
                if (tCP_Non_Sack_RTT_Resiliency_w != value)
                {
                    tCP_Non_Sack_RTT_Resiliency_w = value;
                    this.RaisePropertyChanged(() => TCP_Non_Sack_RTT_Resiliency_w);
                }
            }
        }
        
        
        //RCV_SEGMENT_COAL_STATE (Windows Default))
        public string TCP_RCV_SEGMENT_COAL_STATE_w
        {
            get { return tCP_RCV_SEGMENT_COAL_STATE_w; }
            set
            {
                if (tCP_RCV_SEGMENT_COAL_STATE_w != value)
                {
                    tCP_RCV_SEGMENT_COAL_STATE_w = value;
                    this.RaisePropertyChanged(() => TCP_RCV_SEGMENT_COAL_STATE_w);
                }
            }
        }
        
        
        //NET_DMA_STATE (Windows Default)
        public string TCP_NET_DMA_STATE_w
        {
            get { return tCP_NET_DMA_STATE_w; }
            set
            {
                if (tCP_NET_DMA_STATE_w != value)
                {
                    tCP_NET_DMA_STATE_w = value;
                    this.RaisePropertyChanged(() => TCP_NET_DMA_STATE_w);
                }
            }
        }
        
        
        //InitialRTO (Windows Default)
        public string TCP_InitialRTO_w
        {
            get { return tCP_InitialRTO_w; }
            set
            {
                // Default InitialRTO as number text; display only.
                if (tCP_InitialRTO_w != value)
                {
                    tCP_InitialRTO_w = value;
                    this.RaisePropertyChanged(() => TCP_InitialRTO_w);
                }
            }
        }
        
        
        //RCV_WIN_AUTO_TUN (Windows Default)
        public string TCP_RCV_WIN_AUTO_TUN_w
        {
            get { return tCP_RCV_WIN_AUTO_TUN_w; }
            set
            {
                if (tCP_RCV_WIN_AUTO_TUN_w != value)
                {
                    tCP_RCV_WIN_AUTO_TUN_w = value;
                    this.RaisePropertyChanged(() => TCP_RCV_WIN_AUTO_TUN_w);
                }
            }
        }
        
        
        //RCV_SIDE_SCALING_STATE (Windows Default)
        public string TCP_RCV_SIDE_SCALING_STATE_w
        {
            get { return tCP_RCV_SIDE_SCALING_STATE_w; }
            set
            {
                if (tCP_RCV_SIDE_SCALING_STATE_w != value)
                {
                    tCP_RCV_SIDE_SCALING_STATE_w = value;
                    this.RaisePropertyChanged(() => TCP_RCV_SIDE_SCALING_STATE_w);
                }
            }
        }
        
        
        //MaxSYNRetransmissions (Windows Default)
        public string TCP_MaxSYNRetransmissions_w
        {
            get { return tCP_MaxSYNRetransmissions_w; }
            set
            {
                // Default MaxSYNRetransmissions as number text; display only.
                if (tCP_MaxSYNRetransmissions_w != value)
                {
                    tCP_MaxSYNRetransmissions_w = value;
                    this.RaisePropertyChanged(() => TCP_MaxSYNRetransmissions_w);
                }
            }
        }
        
        
        //NaglesAlgorithmState (Windows Default)
        public string TCP_NaglesAlgorithmState_w
        {
            get { return tCP_NaglesAlgorithmState_w; }
            set
            {
                if (tCP_NaglesAlgorithmState_w != value)
                {
                    tCP_NaglesAlgorithmState_w = value;
                    this.RaisePropertyChanged(() => TCP_NaglesAlgorithmState_w);
                }
            }
        }
        
        
        //ECN_CAPABILITY (Windows Default)
        public string TCP_ECN_CAPABILITY_w
        {
            get { return tCP_ECN_CAPABILITY_w; }
            set
            {
                if (tCP_ECN_CAPABILITY_w != value)
                {
                    tCP_ECN_CAPABILITY_w = value;
                    this.RaisePropertyChanged(() => TCP_ECN_CAPABILITY_w);
                }
            }
        }
        
        
        //DIRECT_DCA (Windows Default)
        public string TCP_DIRECT_DCA_w
        {
            get { return tCP_DIRECT_DCA_w; }
            set
            {
                if (tCP_DIRECT_DCA_w != value)
                {
                    tCP_DIRECT_DCA_w = value;
                    this.RaisePropertyChanged(() => TCP_DIRECT_DCA_w);
                }
            }
        }
        
        
        //RFC_1323_TIMESTAMPS (Windows Default)
        public string TCP_RFC_1323_TIMESTAMPS_w
        {
            get { return tCP_RFC_1323_TIMESTAMPS_w; }
            set
            {
                if (tCP_RFC_1323_TIMESTAMPS_w != value)
                {
                    tCP_RFC_1323_TIMESTAMPS_w = value;
                    this.RaisePropertyChanged(() => TCP_RFC_1323_TIMESTAMPS_w);
                }
            }
        }
        
        
        //DNS (Recommended)
        public string DNS
        {
            get { return dNS; }
            set
            {
                // Holds text with change notification. ApplyButtonClicked does not read it; it
                // uses DNS_idx instead.
                if (dNS != value)
                {
                    dNS = value;
                    this.RaisePropertyChanged(() => DNS);
                }
            }
        }
        
        //DNS (Original)
        public string DNS_o
        {
            get { return dNS_o; }
            set
            {
                // Set from resultModel.OriginalDNSServer on each UpdateView that finds a result.
                if (dNS_o != value)
                {
                    dNS_o = value;
                    this.RaisePropertyChanged(() => DNS_o);
                }
            }
        }
        

        //ADD_ON_CONGESTION_PRV
        public int TCP_ADD_ON_CONGESTION_PRV_idx
        {
            get { return tCP_ADD_ON_CONGESTION_PRV_idx; }
            set
            {
                // Copied into tcpSettings.TCP_ADD_ON_CONGESTION_PRV by Apply. The same code picks
                // the label TcpValues[code] on the next UpdateView.
                if (tCP_ADD_ON_CONGESTION_PRV_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    tCP_ADD_ON_CONGESTION_PRV_idx = value;
                    this.RaisePropertyChanged(() => TCP_ADD_ON_CONGESTION_PRV_idx);
                }
            }
        }


        //CHIMMEY_OFFLOAD_STATE
        public int TCP_CHIMMEY_OFFLOAD_STATE_idx
        {
            get { return tCP_CHIMMEY_OFFLOAD_STATE_idx; }
            set
            {
                // Copied into tcpSettings.TCP_CHIMMEY_OFFLOAD_STATE by Apply; a changed code
                // enables OK.
                if (tCP_CHIMMEY_OFFLOAD_STATE_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    tCP_CHIMMEY_OFFLOAD_STATE_idx = value;
                    this.RaisePropertyChanged(() => TCP_CHIMMEY_OFFLOAD_STATE_idx);
                }
            }
        }

        
        //Non_Sack_RTT_Resiliency
        public int TCP_Non_Sack_RTT_Resiliency_idx
        {
            get { return tCP_Non_Sack_RTT_Resiliency_idx; }
            set
            {
                // Copied into tcpSettings.TCP_Non_Sack_RTT_Resiliency by Apply; a changed code
                // enables OK.
                if (tCP_Non_Sack_RTT_Resiliency_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    tCP_Non_Sack_RTT_Resiliency_idx = value;
                    this.RaisePropertyChanged(() => TCP_Non_Sack_RTT_Resiliency_idx);
                }
            }
        }
        
        
        //RCV_SEGMENT_COAL_STATE
        public int TCP_RCV_SEGMENT_COAL_STATE_idx
        {
            get { return tCP_RCV_SEGMENT_COAL_STATE_idx; }
            set
            {
                // Copied into tcpSettings.TCP_RCV_SEGMENT_COAL_STATE by Apply; a changed code
                // enables OK.
                if (tCP_RCV_SEGMENT_COAL_STATE_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    tCP_RCV_SEGMENT_COAL_STATE_idx = value;
                    this.RaisePropertyChanged(() => TCP_RCV_SEGMENT_COAL_STATE_idx);
                }
            }
        }

        
        //NET_DMA_STATE
        public int TCP_NET_DMA_STATE_idx
        {
            get { return tCP_NET_DMA_STATE_idx; }
            set
            {
                // Copied into tcpSettings.TCP_NET_DMA_STATE by Apply; a changed code enables OK.
                if (tCP_NET_DMA_STATE_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    tCP_NET_DMA_STATE_idx = value;
                    this.RaisePropertyChanged(() => TCP_NET_DMA_STATE_idx);
                }
            }
        }
  
        
        //RCV_WIN_AUTO_TUN
        public int TCP_RCV_WIN_AUTO_TUN_idx
        {
            get { return tCP_RCV_WIN_AUTO_TUN_idx; }
            set
            {
                // Copied into tcpSettings.TCP_RCV_WIN_AUTO_TUN by Apply; a changed code enables
                // OK.
                if (tCP_RCV_WIN_AUTO_TUN_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    tCP_RCV_WIN_AUTO_TUN_idx = value;
                    this.RaisePropertyChanged(() => TCP_RCV_WIN_AUTO_TUN_idx);
                }
            }
        }


        //RCV_SIDE_SCALING_STATE
        public int TCP_RCV_SIDE_SCALING_STATE_idx
        {
            get { return tCP_RCV_SIDE_SCALING_STATE_idx; }
            set
            {
                // Copied into tcpSettings.TCP_RCV_SIDE_SCALING_STATE by Apply; a changed code
                // enables OK.
                if (tCP_RCV_SIDE_SCALING_STATE_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    tCP_RCV_SIDE_SCALING_STATE_idx = value;
                    this.RaisePropertyChanged(() => TCP_RCV_SIDE_SCALING_STATE_idx);
                }
            }
        }
        
        
        //NaglesAlgorithmState
        public int TCP_NaglesAlgorithmState_idx
        {
            get { return tCP_NaglesAlgorithmState_idx; }
            set
            {
                // Copied into tcpSettings.TCP_NaglesAlgorithmState by Apply; a changed code
                // enables OK.
                if (tCP_NaglesAlgorithmState_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    tCP_NaglesAlgorithmState_idx = value;
                    this.RaisePropertyChanged(() => TCP_NaglesAlgorithmState_idx);
                }
            }
        }


        //ECN_CAPABILITY
        public int TCP_ECN_CAPABILITY_idx
        {
            get { return tCP_ECN_CAPABILITY_idx; }
            set
            {
                // Copied into tcpSettings.TCP_ECN_CAPABILITY by Apply; a changed code enables OK.
                if (tCP_ECN_CAPABILITY_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    tCP_ECN_CAPABILITY_idx = value;
                    this.RaisePropertyChanged(() => TCP_ECN_CAPABILITY_idx);
                }
            }
        }


        //DIRECT_DCA
        public int TCP_DIRECT_DCA_idx
        {
            get { return tCP_DIRECT_DCA_idx; }
            set
            {
                // Copied into tcpSettings.TCP_DIRECT_DCA by Apply; a changed code enables OK.
                if (tCP_DIRECT_DCA_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    tCP_DIRECT_DCA_idx = value;
                    this.RaisePropertyChanged(() => TCP_DIRECT_DCA_idx);
                }
            }
        }


        //RFC_1323_TIMESTAMPS
        public int TCP_RFC_1323_TIMESTAMPS_idx
        {
            get { return tCP_RFC_1323_TIMESTAMPS_idx; }
            set
            {
                // Copied into tcpSettings.TCP_RFC_1323_TIMESTAMPS by Apply; a changed code enables
                // OK.
                if (tCP_RFC_1323_TIMESTAMPS_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    tCP_RFC_1323_TIMESTAMPS_idx = value;
                    this.RaisePropertyChanged(() => TCP_RFC_1323_TIMESTAMPS_idx);
                }
            }
        }

        //DNS_idx
        public int DNS_idx
        {
            get { return dNS_idx; }
            set
            {
                // Changing the choice enables OK. With the combo enabled, 0 turns Apply into a DNS
                // update.
                if (dNS_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    dNS_idx = value;
                    this.RaisePropertyChanged(() => DNS_idx);
                }
            }
        }

        public string DNS_Use_Optimal
        {
            get { return dNS_Use_Optimal; }
            set
            {
                // The DNS step runs after UpdateView has cleared OK, so a text change here leaves
                // OK enabled after a load. For example, a first load that sets the text from null
                // enables OK, while a later load with the same text leaves OK disabled.
                if (dNS_Use_Optimal != value)
                {
                    OKButtonCommandEnabled = true;
                    dNS_Use_Optimal = value;
                    this.RaisePropertyChanged(() => DNS_Use_Optimal);
                }
            }
        }

        public string DNS_Use_Default
        {
            get { return dNS_Use_Default; }
            set
            {
                // Only the faster-server branch updates this text; the other branch hides it and
                // leaves the old text in place.
                if (dNS_Use_Default != value)
                {
                    OKButtonCommandEnabled = true;
                    dNS_Use_Default = value;
                    this.RaisePropertyChanged(() => DNS_Use_Default);
                }
            }
        }

        public bool NetBoosterConfirm
        {
            get { return netBoosterConfirm; }
            set
            {
                // In this class it is raised by Apply, OK and the restore commands, and cleared
                // only by the constructor and the two confirmation handlers. Pressing a second
                // restore command while it is true changes m_OptMode with no new notification; for
                // example, Optimize and then Default leaves RestoreWindowsDefault pending.
                if (netBoosterConfirm != value)
                {
                    netBoosterConfirm = value;
                    this.RaisePropertyChanged(() => NetBoosterConfirm);
                }
            }
        }
        #endregion
    }
}
