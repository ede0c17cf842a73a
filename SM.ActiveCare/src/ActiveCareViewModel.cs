using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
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

// In namespace SM so that its three users (SM.ActiveCare, SM.Dashboard, SM.SystemMechanic) reach it
// without a using.
namespace SM
{
    /// <summary>
    /// The ActiveCare (automated tasks) settings: the five task flags, the per-item selections of
    /// the two junk cleaners, and the rules that decide whether a scheduled run may start. Shared
    /// by AutomatedTasksView, the dashboard and the toaster (which builds its own with a null
    /// aggregator).
    /// </summary>
    [Export(typeof(ActiveCareViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ActiveCareViewModel : NotificationObject
    {
        static string ActiveCareProfile = ProfileEnum.AUTOMATIC.ToString();
        private IEventAggregator m_EventAggregator;
        /// <summary>
        /// Set while settings are read, so the setters do not write them straight back.
        /// </summary>
        private bool m_IsLoading;

        [ImportingConstructor]
        public ActiveCareViewModel(IEventAggregator eventAggregator)
        {
            m_EventAggregator = eventAggregator;
            SettingsCommand = new DelegateCommand(SettingsClick);
            ApplyRecommendedSettingsCommand = new DelegateCommand(ApplyRecommendedSettingsClick);
            if (eventAggregator != null)
            {
                eventAggregator.GetEvent<ActiveCareSelectedEvent>().Subscribe(OnViewLoadedEvent);
            }
        }

        public ICommand SettingsCommand { get; set; }
        public ICommand ApplyRecommendedSettingsCommand { get; set; }

        private void OnViewLoadedEvent(int toolId)
        {
            LoadCurrentSettings(true);
        }

        /// <summary>
        /// Reads the five task flags; with loadToolSelections also builds the item check-box lists
        /// of the two junk cleaners from the AUTOMATIC profile and the saved choices.
        /// </summary>
        public void LoadCurrentSettings(bool loadToolSelections)
        {
            m_IsLoading = true;
            try
            {
                IsPCCleanupRegistry = ReadSetting(UserDataTableColumns.ACPCCleanupRegistry);
                IsPCCleanupInternet = ReadSetting(UserDataTableColumns.ACPCCleanupInternet);
                IsPCCleanupWindows = ReadSetting(UserDataTableColumns.ACPCCleanupWindows);
                IsOptimizeSystemDrive = ReadSetting(UserDataTableColumns.ACOptimizeSystemDrive);
                IsOptimizeStartup = ReadSetting(UserDataTableColumns.ACOptimizeStartup);
                if (loadToolSelections)
                {
                    InternetJunkTools = GetToolSelections(ToolEnum.InternetCleanerToolID, ControllerTables.ActiveCareInternetTools, UserDBController.Instance.UserData.ActiveCareInternetTools);
                    WindowsJunkTools = GetToolSelections(ToolEnum.WindowsCleanerToolID, ControllerTables.ActiveCareWindowsTools, UserDBController.Instance.UserData.ActiveCareWindowsTools);
                }
            }
            catch (Exception e)
            {
                Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low);
            }
            m_IsLoading = false;
        }

        private static bool ReadSetting(string column)
        {
            return UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, column);
        }

        private void WriteSetting(string column, bool value)
        {
            if (!m_IsLoading)
            {
                UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, column, value.ToString());
            }
        }

        /// <summary>
        /// One check box per sub-tool of the cleaner's AUTOMATIC profile. A saved choice (name =
        /// numeric tool id) wins over the profile's own selection; later changes are saved.
        /// </summary>
        private ObservableCollection<ACToolSelection> GetToolSelections(ToolEnum cleanerId, string tableName, NameValueColumns[] saved)
        {
            var selections = new ObservableCollection<ACToolSelection>();
            ToolModelBase cleaner = SDKModel.Tools[cleanerId];
            if (cleaner == null || !cleaner.Profiles.ContainsKey(ActiveCareProfile))
                return selections;

            foreach (ToolModelBase subTool in cleaner.Profiles[ActiveCareProfile].Tools)
            {
                if (subTool == null)
                    continue;
                var choice = saved == null ? null : saved.FirstOrDefault(nv => nv.Name == ((int)subTool.ToolID).ToString());
                selections.Add(new ACToolSelection
                {
                    TableName = tableName,
                    DisplayName = subTool.DisplayName,
                    ToolID = subTool.ToolID,
                    IsSelected = choice == null ? subTool.IsSelected : bool.Parse(choice.Value),
                    IsUpdateDB = true
                });
            }
            return selections;
        }

        /// <summary>
        /// ActiveCare counts as set up when at least one automated task is on in the stored
        /// settings (read again here, since the dashboard never loads them). The dashboard shows a
        /// recommendation otherwise.
        /// </summary>
        public bool IsActiveCareSettingEnabled()
        {
            LoadCurrentSettings(false);
            return IsPCCleanupRegistry || IsPCCleanupInternet || IsPCCleanupWindows || IsOptimizeSystemDrive || IsOptimizeStartup;
        }

        /// <summary>
        /// The scheduled task fires on every idle period; a run goes ahead only when the frequency
        /// chosen in Options (an index into ScheduleTimes, 0 = off) has elapsed since the last run
        /// and, with "don't run between" on, the hour is outside that window (start and end are
        /// hours of the day; the window may wrap past midnight). The battery rule is the task's own.
        /// </summary>
        public bool IsActiveCareReadyToRun()
        {
            int[] scheduleTimes = TaskScheduleUtils.TaskScheduledSettings.ScheduleTimes;
            int frequencyIndex = ReadIndex(UserDataTableColumns.TimeFrameFrequencyIndex);
            if (frequencyIndex <= 0 || frequencyIndex >= scheduleTimes.Length)
                return false;

            DateTime now = Utils.DateTimeNow;
            string lastRun = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ACLastTimeRunTicks);
            if (!string.IsNullOrEmpty(lastRun) && (now - Utils.ConvertToDate(lastRun)).TotalHours < scheduleTimes[frequencyIndex])
                return false;

            if (ReadSetting(UserDataTableColumns.DontRunBetweenCheckbox))
            {
                int start = ReadIndex(UserDataTableColumns.DontRunStartIdx);
                int end = ReadIndex(UserDataTableColumns.DontRunEndIdx);
                bool inWindow = start <= end ? (now.Hour >= start && now.Hour < end) : (now.Hour >= start || now.Hour < end);
                if (inWindow)
                    return false;
            }
            return true;
        }

        private static int ReadIndex(string column)
        {
            int index;
            int.TryParse(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, column), out index);
            return index;
        }

        private void SettingsClick()
        {
            m_EventAggregator.GetEvent<OptionsSelectedEvent>().Publish((int)ToolEnum.ActiveCareToolID);
            AppContext.DisplayFullView("SMOptionsControl");
        }

        /// <summary>
        /// Turns every automated task on.
        /// </summary>
        private void ApplyRecommendedSettingsClick()
        {
            IsPCCleanupRegistry = true;
            IsPCCleanupInternet = true;
            IsPCCleanupWindows = true;
            IsOptimizeSystemDrive = true;
            IsOptimizeStartup = true;
        }

        private bool isPCCleanupRegistry;
        public bool IsPCCleanupRegistry
        {
            get { return isPCCleanupRegistry; }
            set
            {
                isPCCleanupRegistry = value;
                RaisePropertyChanged(() => IsPCCleanupRegistry);
                WriteSetting(UserDataTableColumns.ACPCCleanupRegistry, value);
            }
        }

        private bool isPCCleanupInternet;
        public bool IsPCCleanupInternet
        {
            get { return isPCCleanupInternet; }
            set
            {
                isPCCleanupInternet = value;
                RaisePropertyChanged(() => IsPCCleanupInternet);
                WriteSetting(UserDataTableColumns.ACPCCleanupInternet, value);
            }
        }

        private bool isPCCleanupWindows;
        public bool IsPCCleanupWindows
        {
            get { return isPCCleanupWindows; }
            set
            {
                isPCCleanupWindows = value;
                RaisePropertyChanged(() => IsPCCleanupWindows);
                WriteSetting(UserDataTableColumns.ACPCCleanupWindows, value);
            }
        }

        private bool isOptimizeSystemDrive;
        public bool IsOptimizeSystemDrive
        {
            get { return isOptimizeSystemDrive; }
            set
            {
                isOptimizeSystemDrive = value;
                RaisePropertyChanged(() => IsOptimizeSystemDrive);
                WriteSetting(UserDataTableColumns.ACOptimizeSystemDrive, value);
            }
        }

        private bool isOptimizeStartup;
        public bool IsOptimizeStartup
        {
            get { return isOptimizeStartup; }
            set
            {
                isOptimizeStartup = value;
                RaisePropertyChanged(() => IsOptimizeStartup);
                WriteSetting(UserDataTableColumns.ACOptimizeStartup, value);
            }
        }

        private ObservableCollection<ACToolSelection> internetJunkTools = new ObservableCollection<ACToolSelection>();
        public ObservableCollection<ACToolSelection> InternetJunkTools
        {
            get { return internetJunkTools; }
            set
            {
                internetJunkTools = value;
                RaisePropertyChanged(() => InternetJunkTools);
            }
        }

        private ObservableCollection<ACToolSelection> windowsJunkTools = new ObservableCollection<ACToolSelection>();
        public ObservableCollection<ACToolSelection> WindowsJunkTools
        {
            get { return windowsJunkTools; }
            set
            {
                windowsJunkTools = value;
                RaisePropertyChanged(() => WindowsJunkTools);
            }
        }
    }
}
