/*
 * Drives the LiveBoost menu. Two Prism DelegateCommands switch the shown view through
 * AppContext.DisplayView, one to the real-time status view and one to the PowerSense management
 * view, and expanding the menu runs the real-time path automatically. That path also publishes
 * LBRealTimeSelectedEvent through the injected event aggregator. The focus properties are pulsed
 * false then true, so a bound view sees a change on every click.
 */
using System;
using System.ComponentModel.Composition;
using global::SM.LiveBoost;
using talnenia.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using talnenia.Controller;
using talnenia.SDKCommon;
using System.Windows;
using System.Windows.Automation;

namespace SM.LiveBoost
{
    [Export(typeof(LiveBoostMenuViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LiveBoostMenuViewModel : NotificationObject
    {
        private IEventAggregator m_EventAggregator;

        private bool liveBoostExpanded;
        public DelegateCommand RealTimeStausCommand { get; private set; }
        public DelegateCommand ManagePowerSenseCommand { get; private set; }

        private bool isRealTimeStatusFocused;
        private bool isManagePowerSenseFocused;


        /// <summary>
        /// MEF picks this constructor and supplies the shared event aggregator; both commands are
        /// bound here, before any view can invoke them.
        /// </summary>
        [ImportingConstructor]
        public LiveBoostMenuViewModel(IEventAggregator eventAggregator)
        {
            m_EventAggregator = eventAggregator;
            RealTimeStausCommand = new DelegateCommand(OnLBRealTimeStatusClicked);
            ManagePowerSenseCommand = new DelegateCommand(OnLBManagePowerSenseClicked);
        }

        public bool LiveBoostExpanded
        {
            get { return liveBoostExpanded; }
            set
            {
                if (liveBoostExpanded != value)
                {
                    liveBoostExpanded = value;

                    RaisePropertyChanged(() => LiveBoostExpanded);
                    // Only the change to true selects real-time status; collapsing, or setting the
                    // current value again, navigates nowhere.
                    if (value)
                    {
                        OnLBRealTimeStatusClicked();
                    }
                }
            }
        }

        public bool IsRealTimeStatusFocused
        {
            get { return isRealTimeStatusFocused; }
            set
            {
                // The assigned value is ignored: the field is dropped to false and raised, then
                // set to true and raised, so a binding that reacts to true fires even when it was
                // already true.
                isRealTimeStatusFocused = false;
                RaisePropertyChanged(() => IsRealTimeStatusFocused);
                isRealTimeStatusFocused = true;
                RaisePropertyChanged(() => IsRealTimeStatusFocused);
            }
        }

        public bool IsManagePowerSenseFocused
        {
            get { return isManagePowerSenseFocused; }
            set
            {
                isManagePowerSenseFocused = false;
                RaisePropertyChanged(() => IsManagePowerSenseFocused);
                isManagePowerSenseFocused = true;
                RaisePropertyChanged(() => IsManagePowerSenseFocused);
            }
        }

        private void OnLBRealTimeStatusClicked()
        {
            AppContext.DisplayView("RealTimeStatusView", Controller.NavigationCallback, true);
            // The enum is cast to int because the event carries an int payload identifying the
            // tool.
            m_EventAggregator.GetEvent<LBRealTimeSelectedEvent>().Publish((int)ToolEnum.LiveBoost);
            IsRealTimeStatusFocused = true;
            
        }

        private void OnLBManagePowerSenseClicked()
        {
            AppContext.DisplayView("ManagePowerSenseView", Controller.NavigationCallback, true);
            IsManagePowerSenseFocused = true;
        }
    }
}
