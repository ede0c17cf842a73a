/*
 * Backs an options screen: one shared view model whose bindable properties mirror rows of the user
 * settings table and the live scheduled-task settings, and whose commands edit junk-file patterns,
 * registry and internet exclusions and per-tool hide periods. Each OptionsSelectedEvent picks the
 * visible settings panels from its tool id, then reloads every value with m_IsLoading raised, so
 * setters that would normally write to the database or the task scheduler stay silent during the
 * load. Outside a load, most option setters persist their own value, so a change in a bound
 * control is saved at once. Hiding a tool runs through ProcessChangeClick, HideOKClick, HideTool
 * and SetToolTime, and ReadHiddenTools replays the stored expiry on the next load.
 */
using System.ComponentModel.Composition;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Commands;

using Microsoft.Practices.Prism.Events;
using talnenia.Infrastructure;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using talnenia.SDKModels;
using talnenia.SDKCommon;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Common;
using talnenia.Resources.Resources;

namespace SM.SystemMechanic
{
    [Export(typeof(OptionsViewModel)), PartCreationPolicy(CreationPolicy.Shared)]
    public partial class OptionsViewModel : NotificationObject
    {
        /// <summary>
        /// Raised by OnViewLoadedEvent for the whole reload. While it is true, SetOptionsSetting
        /// skips its database write and TaskSchedulerChanged returns early, so values just read
        /// from storage are not written straight back to where they came from.
        /// </summary>
        bool m_IsLoading = false;
        /// <summary>
        /// Tool id recorded by ProcessChangeClick when the hide dialog opens and read back by
        /// HideOKClick; it holds either a ToolEnum or a ToolEnumExtension value cast to int, so
        /// both enums share one number space here.
        /// </summary>
        int HideToolId = 0;
        /// <summary>
        /// Kept so OnViewLoadedEvent and SetToolTime can publish events long after construction.
        /// </summary>
        IEventAggregator m_EventAggregator;

        /// <summary>
        /// MEF calls this constructor and supplies the event aggregator. The export uses
        /// CreationPolicy.Shared, so every importer gets this one instance, and fields such as
        /// HideToolId and the pattern list outlast each visit to the screen.
        /// </summary>
        [ImportingConstructor]
        public OptionsViewModel(IEventAggregator eventAggregator)
        {
            m_EventAggregator = eventAggregator;

            // Created once here; ReadJunkFilelist and the edit handlers only clear, add and remove
            // items, so the bound list control keeps the same collection instance.
            this.JunkFilePatterns = new ObservableCollection<JunkFilePattern>();

            #region Commands

            // Each command wraps a private handler in Prism's DelegateCommand with no CanExecute
            // delegate, so every button stays enabled and the handlers guard themselves, for
            // example by checking JunkFileList_SelectedIndex.
            this.ExitButtonCommand
                = new DelegateCommand(ExitButtonClick);

            this.RemoveRegistryCommand
                = new DelegateCommand(RemoveRegistryClick);
            this.RemoveInternetCommand
               = new DelegateCommand(RemoveInternetClick);

            this.FilePatterOKbuttonCommand
                     = new DelegateCommand(FilePatterOKbuttonClick);

            this.FilePatterCancelbuttonCommand
                = new DelegateCommand(FilePatterCancelbuttonClick);

            this.New_Junk_File_PatternsButtonCommand
                = new DelegateCommand(New_Junk_File_PatternsButtonClick);

            this.Edit_Junk_File_PatternsButtonCommand
                = new DelegateCommand(Edit_Junk_File_PatternsButtonClick);

            this.Delete_Junk_File_PatternsButtonCommand
                = new DelegateCommand(Delete_Junk_File_PatternsButtonClick);

            this.Default_Junk_File_PatternsButtonCommand
                = new DelegateCommand(Default_Junk_File_PatternsButtonClick);

            // The two change commands take different nullable enum parameters, ToolEnum and
            // ToolEnumExtension, yet both end in ProcessChangeClick after an int cast, so one hide
            // dialog serves both id sets.
            this.ChangeCommand
                = new DelegateCommand<ToolEnum?>(ChangeClick);

            this.IntChangeCommand
                = new DelegateCommand<ToolEnumExtension?>(IntChangeClick);

            // HideOKCommand and HideCancelCommand both close the dialog opened by
            // ProcessChangeClick; only OK stores a hide period.
            this.HideOKCommand
                = new DelegateCommand(HideOKClick);

            this.HideCancelCommand
                = new DelegateCommand(HideCancelClick);

            #endregion

            //Monitor to see when this view has loaded.
            eventAggregator.GetEvent<OptionsSelectedEvent>().Subscribe(OnViewLoadedEvent);
        }

        #region Settings Read/Write

        /// <summary>
        /// Reads every general, undo, proxy, progress and scheduling option from the user settings
        /// table into its property. Any exception is logged and ends the reads at that point, so
        /// options after the failing one keep their previous values. Called outside
        /// OnViewLoadedEvent, m_IsLoading is false, so each setter that sees a new value writes it
        /// straight back to its column.
        /// </summary>
        public void LoadCurrentSettings()
        {
            try
            {
                // SelectBoolValue serves the flags and SelectValue the text values; the bool
                // overload of SetOptionsSetting stores value.ToString(), so these flag columns
                // hold the text True or False.
                this.PromptBeforeRepair = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.PromptBeforeRepair);
                this.DisplaySummaryAfterRepair = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.DisplaySummaryAfterRepair);
                // The undo flag is stored per tool: the column name is SaveUndo with the tool enum
                // name appended. The same keys are built in the three SaveUndo setters, so each
                // read must stay in step with its setter.
                this.SaveUndoRegistryRepairProblems = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SaveUndo + ToolEnum.RegCleanerToolID.ToString());
                this.SaveUndoInternetSettings = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SaveUndo + ToolEnum.NetBoosterToolID.ToString());
                this.SaveUndoSecurityVulnerabilities = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SaveUndo + ToolEnum.SecurityOptimizerToolID.ToString());
                this.ShowHintsAndTips = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowHintsAndTips);
                this.DisplayDesktopMessages = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.DisplayDesktopMessages);

                // InternetFilesDelete and InternetFilesIncinerate are read and stored as two
                // separate flags; nothing in this class clears one when the other is set.
                this.InternetFilesDelete = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.InternetFilesDelete);
                this.InternetFilesIncinerate = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.InternetFilesIncinerate);

                this.AutoExcludeRegistry = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.AutoExcludeRegistry);

                this.ShowProgressACAnalysisCheckBox = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowProgressACAnalysis);
                this.ShowProgressACRepairsCheckBox = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowProgressACRepairs);

                this.DontRunBetweenCheckbox = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.DontRunBetweenCheckbox);
                // SelectValue returns text here; Convert.ToInt16 turns a null string into 0, so a
                // missing row gives index 0, while non-numeric text throws FormatException and
                // skips every read below through the catch.
                this.DontRunStartIdx = Convert.ToInt16(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.DontRunStartIdx));
                this.DontRunEndIdx = Convert.ToInt16(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.DontRunEndIdx));
                // ReadTaskSchedulerSettings, right after, sets this to 0 when the scheduled
                // task's trigger is off.
                this.TimeFrameFrequencyIndex = Convert.ToInt16(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.TimeFrameFrequencyIndex));

                // The three proxy mode flags are separate columns read one after another; this
                // class does not enforce that exactly one of them is true.
                this.AutoDetectProxyIsChecked = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.AutoDetectProxyIsChecked);
                this.DontUseProxyIsChecked = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.DontUseProxyIsChecked);
                this.UseSpecificProxyIsChecked = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.UseSpecificProxyIsChecked);
                // Server, port and user name come back as the stored text. ProxyPasswordTxt is not
                // loaded here; its property only ever shows the mask set by its own setter.
                this.ProxyServerTxt = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ProxyServerTxt);
                this.ProxyPortTxt = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ProxyPortTxt);
                this.ProxyRequiresAuthenticationChecked = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ProxyRequiresAuthenticationChecked);
                this.ProxyUserNameTxt = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ProxyUserNameTxt);
            }
            catch (Exception ex)
            {
                // Logs under the current method's name and swallows the exception, so a database
                // failure never propagates to OnViewLoadedEvent.
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        /// <summary>
        /// Persists one flag as its bool text, True or False, into the user settings table, but
        /// only when no load is running.
        /// </summary>
        void SetOptionsSetting(string columnName, bool value)
        {
            // Without this check every property assigned during OnViewLoadedEvent would be written
            // straight back to the column it was just read from.
            if (!m_IsLoading) 
            {

                UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, columnName, value.ToString());
            }
        }

        /// <summary>
        /// Same as the bool overload but stores the text unchanged; int settings arrive already
        /// converted, for example index 3 arrives as "3".
        /// </summary>
        void SetOptionsSetting(string columnName, string value)
        {
            if (!m_IsLoading)
            {

                UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, columnName, value);
            }
        }

        /// <summary>
        /// Pushes the frequency (index 0 switches the task off), battery and wake options to the
        /// scheduled task together. It does nothing during a load, because the values then come
        /// from the scheduler itself and sending them back would be a redundant write.
        /// </summary>
        void TaskSchedulerChanged()
        {
            if (m_IsLoading) { return; }

            // All three values are sent together, so changing only WakeACCheckbox still resends
            // the current frequency index and battery option. The initialiser reads the properties
            // at call time, after the calling setter has stored its new value, so the change being
            // made is included.
            TaskScheduleUtils.SetActiveCareTaskScheduledSettings
                (
                new TaskScheduleUtils.TaskScheduledSettings()
                    {
                        HoursIntervalIndex = this.TimeFrameFrequencyIndex,
                        DisallowStartIfOnBatteryPower = this.DontRunOnBatteryCheckBox,
                        WakeToRun = this.WakeACCheckbox,
                    });
        }
        /// <summary>
        /// Reads the live scheduled-task settings. The task keeps no frequency, only whether its
        /// trigger is on: an off trigger shows as index 0, otherwise the stored index stays. A null
        /// result leaves the current values untouched.
        /// </summary>
        void ReadTaskSchedulerSettings()
        {
            try
            {
                // Exceptions from the scheduler are logged inside this method, so
                // OnViewLoadedEvent still goes on to its SSSettingsSelectedEvent publish.
                TaskScheduleUtils.TaskScheduledSettings settings = TaskScheduleUtils.GetTaskScheduledSettings();

                if (settings != null)
                {
                    // Only the off state is copied: with the stored index 2 and the trigger on,
                    // the index stays 2; with the trigger off it becomes 0. Because m_IsLoading is
                    // true here, the setter neither saves 0 to the database nor calls back into
                    // the scheduler.
                    if (!settings.IsEnabled) this.TimeFrameFrequencyIndex = 0;
                    // Both assignments go through setters that call TaskSchedulerChanged on a real
                    // change; that call returns at once while loading, so the values just read are
                    // not pushed back.
                    this.DontRunOnBatteryCheckBox = settings.DisallowStartIfOnBatteryPower;
                    this.WakeACCheckbox = settings.WakeToRun;
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        /// <summary>
        /// Handles OptionsSelectedEvent: the payload is a tool id that chooses the visible settings
        /// panel, after which every setting is reloaded from the database and the task scheduler.
        /// With Prism's default subscription option this runs on the publishing thread.
        /// </summary>
        void OnViewLoadedEvent(int toolId)
        {
            // Starts from the general-settings layout so panels chosen for a previous tool id
            // never stay visible; an id that matches no case below keeps exactly this layout.
            SecurityOptimizerVisibility = Visibility.Collapsed;
            PCCleanupVisibility = Visibility.Collapsed;
            ACVisibility = Visibility.Collapsed;
            GeneralSettingsVisibility = Visibility.Visible;
            // Taken from the entitlement first; only the SystemShieldToolID case can change it,
            // and only to true.
            IsSystemShield = EntitlementController.IsSystemShield;

            switch ((ToolEnum)toolId)
            {
                case ToolEnum.PCCleanerToolID:
                    {
                        PCCleanupVisibility = Visibility.Visible;
                        GeneralSettingsVisibility = Visibility.Collapsed;
                        ACVisibility = Visibility.Collapsed;
                    }
                    break;

                case ToolEnum.SecurityOptimizerToolID:
                    {
                        SecurityOptimizerVisibility = Visibility.Visible;
                        GeneralSettingsVisibility = Visibility.Collapsed;
                        ACVisibility = Visibility.Collapsed;
                    }
                    break;
                // SuperToolToolID shows the same PC-cleanup panel as PCCleanerToolID.
                case ToolEnum.SuperToolToolID:
                    {
                        PCCleanupVisibility = Visibility.Visible;
                        GeneralSettingsVisibility = Visibility.Collapsed;
                        ACVisibility = Visibility.Collapsed;
                    }
                    break;

                case ToolEnum.ActiveCareToolID:
                    {
                        PCCleanupVisibility = Visibility.Collapsed;
                        GeneralSettingsVisibility = Visibility.Collapsed;
                        ACVisibility = Visibility.Visible;
                    }
                    break;
                // SystemShieldToolID collapses all three panels and sets IsSystemShield, which
                // makes the load below end by publishing SSSettingsSelectedEvent.
                case ToolEnum.SystemShieldToolID:
                    {
                        PCCleanupVisibility = Visibility.Collapsed;
                        GeneralSettingsVisibility = Visibility.Collapsed;
                        ACVisibility = Visibility.Collapsed;
                        IsSystemShield = true;                        
                    }
                    break;
            }

            // The flag brackets every read below so properties assigned from storage neither write
            // to the database nor push to the task scheduler.
            m_IsLoading = true;
            try
            {
                // Order matters: LoadCurrentSettings must run before ReadTaskSchedulerSettings,
                // because the latter overwrites TimeFrameFrequencyIndex with 0 for a disabled
                // trigger; in the reverse order the stored index would replace the live off state.
                LoadCurrentSettings();
                ReadRegistryExclusions();
                ReadInternetExclusions();
                ReadJunkFilelist();
                // Sets each tool's Border flag, and for hidden tools its HideUntil text, from the
                // stored expiry values.
                ReadHPTToolHideStatus();
                ReadTaskSchedulerSettings();
                if (IsSystemShield)
                {
                    // Published only after every read has finished, and only when IsSystemShield
                    // is true; the payload is always 0.
                    m_EventAggregator.GetEvent<SSSettingsSelectedEvent>().Publish(0);
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
            // Cleared after the catch rather than inside the try, so an exception from any of the
            // reads still turns saving back on.
            m_IsLoading = false;
        }

        #endregion

        #region CommandButtons
        /// <summary>
        /// The command properties are assigned once in the constructor; their setters raise no
        /// change notification.
        /// </summary>
        public ICommand ExitButtonCommand { get; set; }
        public ICommand RemoveRegistryCommand { get; set; }

        public ICommand RemoveInternetCommand { get; set; }

        //Filepatter OK button command
        public ICommand FilePatterOKbuttonCommand { get; set; }

        //Filepatter Cancel button command
        public ICommand FilePatterCancelbuttonCommand { get; set; }

        //New_Junk_File_Patterns button command
        public ICommand New_Junk_File_PatternsButtonCommand { get; set; }

        //Edit_Junk_File_Patterns button command
        public ICommand Edit_Junk_File_PatternsButtonCommand { get; set; }

        //Delete_Junk_File_Patterns button command
        public ICommand Delete_Junk_File_PatternsButtonCommand { get; set; }

        //Default_Junk_File_Patterns button command
        public ICommand Default_Junk_File_PatternsButtonCommand { get; set; }

        public ICommand ChangeCommand{ get; set; }

        public ICommand IntChangeCommand { get; set; }

        public ICommand HideOKCommand { get; set; }

        public ICommand HideCancelCommand { get; set; }

        /// <summary>
        /// Casting a null toolId to int throws InvalidOperationException, so the bound command
        /// parameter must carry a value.
        /// </summary>
        void ChangeClick(ToolEnum? toolId)
        {
            ProcessChangeClick((int)toolId);
        }

        /// <summary>
        /// Same path for ToolEnumExtension ids; their int values reach ProcessChangeClick
        /// unchanged.
        /// </summary>
        void IntChangeClick(ToolEnumExtension? toolId)
        {
            ProcessChangeClick((int)toolId);
        }

        /// <summary>
        /// Opens the hide dialog for one tool and chooses its title. The id is stored in HideToolId
        /// before the lookup, so HideOKClick acts on the right tool even when the title lookup
        /// fails.
        /// </summary>
        private void ProcessChangeClick(int toolId)
        {
            this.IsHideDialogVisible = true;
            HideToolId = toolId;
            try
            {
                // Extension ids are cast to ToolEnum for the lookup; any exception from the lookup
                // or from reading the title sends control to the catch, which picks a fixed
                // resource title instead.
                ToolModelBase toolModel = SDKModel.Tools[(ToolEnum)HideToolId];
                HideDialogTitle = toolModel.ProblemDescription;
                // StartupServicesToolID is titled with its display name rather than its problem
                // description.
                if (HideToolId == (int)ToolEnum.StartupServicesToolID)
                {
                    HideDialogTitle = toolModel.DisplayName;
                }
            }
            catch
            {
                // Fallback titles: ActiveCare, OptiCore and RAMJet have their own recommendation
                // strings, and every other id that reaches here gets the generic Resources.Change
                // text.
                switch (HideToolId)
                {
                    case (int)ToolEnum.ActiveCareToolID:
                        HideDialogTitle = Resources.ActiveCare_Recommendation;
                        break;
                    case (int)ToolEnum.OptiCoreToolID:
                        HideDialogTitle = Resources.OptiCore_Recommendation;
                        break;
                    case (int)ToolEnum.RAMJetToolID:
                        HideDialogTitle = Resources.RAMJet_Recommendation;
                        break;
                    default:
                        HideDialogTitle = Resources.Change;
                        break;
                }
            }
        }
        #endregion

        #region Help
        bool isHideDialogVisible = false;
        /// <summary>
        /// Opened by ProcessChangeClick and closed by HideOKClick and HideCancelClick; the setter
        /// raises PropertyChanged even when the value does not change.
        /// </summary>
        public bool IsHideDialogVisible
        {
            get { return isHideDialogVisible; }
            set
            {
                isHideDialogVisible = value;
                this.RaisePropertyChanged(() => IsHideDialogVisible);
            }
        }
        #endregion

        #region task scheduler events

        /// <summary>
        /// Defaults to true until ReadTaskSchedulerSettings copies the live value. The setter acts
        /// only on a real change, so rebinding the same value never reaches TaskSchedulerChanged.
        /// </summary>
        bool dontRunOnBatteryCheckBox = true;
        public bool DontRunOnBatteryCheckBox
        {
            get { return dontRunOnBatteryCheckBox; }
            set
            {
                if (dontRunOnBatteryCheckBox != value)
                {
                    dontRunOnBatteryCheckBox = value;
                    this.RaisePropertyChanged(() => DontRunOnBatteryCheckBox);

                    TaskSchedulerChanged();
                }
            }
        }

        /// <summary>
        /// Same pattern as DontRunOnBatteryCheckBox: only a real change reaches
        /// TaskSchedulerChanged, which does nothing while loading.
        /// </summary>
        bool wakeACCheckbox = false;
        public bool WakeACCheckbox
        {
            get { return wakeACCheckbox; }
            set
            {
                if (wakeACCheckbox != value)
                {
                    wakeACCheckbox = value;
                    this.RaisePropertyChanged(() => WakeACCheckbox);

                    TaskSchedulerChanged();
                }
            }
        }

        /// <summary>
        /// DontRunEndIdx and DontRunStartIdx have no equality check, so every assignment, even of
        /// the same number, raises PropertyChanged and, outside a load, rewrites its column;
        /// neither value is sent to the task scheduler by this class.
        /// </summary>
        int dontRunEndIdx;
        public int DontRunEndIdx
        {
            get { return dontRunEndIdx; }
            set
            {
                dontRunEndIdx = value;
                this.RaisePropertyChanged(() => DontRunEndIdx);
                SetOptionsSetting(UserDataTableColumns.DontRunEndIdx, value.ToString());
            }
        }
        int dontRunStartIdx;
        public int DontRunStartIdx
        {
            get { return dontRunStartIdx; }
            set
            {
                dontRunStartIdx = value;
                this.RaisePropertyChanged(() => DontRunStartIdx);
                SetOptionsSetting(UserDataTableColumns.DontRunStartIdx, value.ToString());
            }
        }
        /// <summary>
        /// The only setter that both saves to the database and pushes to the task scheduler; index
        /// 0 is also what ReadTaskSchedulerSettings sets for a disabled trigger.
        /// </summary>
        int timeFrameFrequencyIndex;
        public int TimeFrameFrequencyIndex
        {
            get { return timeFrameFrequencyIndex; }
            set
            {
                if (timeFrameFrequencyIndex != value)
                {
                    timeFrameFrequencyIndex = value;
                    this.RaisePropertyChanged(() => TimeFrameFrequencyIndex);
                    SetOptionsSetting(UserDataTableColumns.TimeFrameFrequencyIndex, value.ToString());
                    TaskSchedulerChanged();
                }
            }
        }

        /// <summary>
        /// No equality check, so each assignment outside a load rewrites the column; this flag is
        /// saved but not sent to the scheduler by this class.
        /// </summary>
        bool dontRunBetweenCheckbox;
        public bool DontRunBetweenCheckbox
        {
            get { return dontRunBetweenCheckbox; }
            set
            {
                dontRunBetweenCheckbox = value;
                this.RaisePropertyChanged(() => DontRunBetweenCheckbox);
                SetOptionsSetting(UserDataTableColumns.DontRunBetweenCheckbox, value);
            }
        }

        /// <summary>
        /// The two progress flags are saved under the ShowProgressACAnalysis and
        /// ShowProgressACRepairs columns, whose names differ from the property names.
        /// </summary>
        bool showProgressACAnalysisCheckBox;
        public bool ShowProgressACAnalysisCheckBox
        {
            get { return showProgressACAnalysisCheckBox; }
            set
            {
                showProgressACAnalysisCheckBox = value;
                this.RaisePropertyChanged(() => ShowProgressACAnalysisCheckBox);
                SetOptionsSetting(UserDataTableColumns.ShowProgressACAnalysis, value);
            }
        }

        bool showProgressACRepairsCheckBox;
        public bool ShowProgressACRepairsCheckBox
        {
            get { return showProgressACRepairsCheckBox; }
            set
            {
                showProgressACRepairsCheckBox = value;
                this.RaisePropertyChanged(() => ShowProgressACRepairsCheckBox);
                SetOptionsSetting(UserDataTableColumns.ShowProgressACRepairs, value);
            }
        }


        #endregion

        #region Hide
        /// <summary>
        /// Index of the chosen hide period, decoded by HideOKClick.
        /// </summary>
        int hideSelectedIndex;
        public int HideSelectedIndex
        {
            get { return hideSelectedIndex; }
            set
            {
                hideSelectedIndex = value;
                this.RaisePropertyChanged(() => HideSelectedIndex);
            }
        }

        /// <summary>
        /// Turns the chosen index into hours and stores the hide period for the tool recorded by
        /// ProcessChangeClick. Index 0 gives 1 day, 24 hours; 1 gives 72; 2 gives 168; 3 gives 1000
        /// days, 24000 hours, which HideTool treats as permanent because it exceeds 1000; 4 gives
        /// 0, which clears the hide. Any other index leaves days at 0 and also clears.
        /// </summary>
        void HideOKClick()
        {
            this.IsHideDialogVisible = false;
            int days = 0;
            switch (HideSelectedIndex)
            { 
                case 0:
                    days = 1;
                    break;
                case 1:
                    days = 3;
                    break;
                case 2:
                    days = 7;
                    break;
                case 3:
                    days = 1000;
                    break;
                case 4:
                    days = 0;
                    break;
            }
            // Uses HideToolId, the id recorded when the dialog opened, so a later change of
            // selection elsewhere does not affect which tool is hidden.
            HideTool(HideToolId, days * 24);
            // Resetting through the property raises PropertyChanged, so the bound selector reopens
            // on the first choice next time.
            HideSelectedIndex = 0;
        }
        /// <summary>
        /// Closes the dialog without writing anything; HideToolId and HideSelectedIndex keep their
        /// values until the next open or OK.
        /// </summary>
        void HideCancelClick()
        {
            IsHideDialogVisible = false;
        }

        /// <summary>
        /// Stores one hide expiry per tool, then updates the matching bound properties through
        /// SetToolTime. The stored value is either DateTime ticks as text or the
        /// Resources.DontShowToolAgain string, which ReadHiddenTools tells apart on load. Any
        /// exception is logged and leaves the bound properties unchanged.
        /// </summary>
        void HideTool(int toolId, int hours)
        {
            try
            {
                // The current time is the base for every branch; in the clear branch its ticks are
                // still stored, a moment that ReadHiddenTools later compares against a newer
                // current time.
                DateTime date = Utils.DateTimeNow;
                string hideTime = date.Ticks.ToString();
                string hideTimeString = Utils.GetDateString(hideTime);
                bool hide = true;

                // Example: index 3 passes 24000 hours, so the permanent marker is stored instead
                // of ticks; index 1 passes 72 hours, which moves the expiry 72 hours ahead and
                // stores those ticks.
                if (hours > 1000)
                { 
                    hideTime = Resources.DontShowToolAgain;
                }
                else if (hours > 0)
                {
                    date = date.AddHours(hours);
                    hideTime = date.Ticks.ToString();
                    hideTimeString = Utils.GetDateString(hideTime);
                }
                else
                {
                    // Zero or negative hours mean unhide: the flag goes false, which also makes
                    // SetToolTime publish HideClearedEvent.
                    hide = false;
                }

                // ReadHiddenTools builds the same key, so prefix, separator and id text must match
                // in both places; tool id 7, for example, gives the HideToolExpiryDate text
                // followed by _7.
                string columnName = UserDataTableColumns.HideToolExpiryDate + "_" + toolId.ToString();
                // The row is written whether hiding or clearing; clearing leaves a past timestamp
                // rather than deleting the row.
                UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, columnName, hideTime);

                SetToolTime(toolId, hideTimeString, hide);
                
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }

        /// <summary>
        /// Routes a display string and hidden flag to the HideUntil and Border property pair of one
        /// tool. ToolEnum and ToolEnumExtension values share this switch, so their int values must
        /// all differ or the duplicate case labels stop the code compiling. An id with no case
        /// changes no property.
        /// </summary>
        void SetToolTime(int toolId, string hideTime, bool hide)
        {
            switch (toolId)
            {
                case (int)ToolEnum.InternetCleanerToolID://Internet Cleaner
                     InternetCleanerHideUntil = hideTime;
                     InternetCleanerBorder = hide;
                    break;

                case (int)ToolEnum.WindowsCleanerToolID://Windows Cleaner
                     WindowsCleanerHideUntil = hideTime;
                     WindowsCleanerBorder = hide;
                    break;

                case (int)ToolEnum.RegCleanerToolID://Reg Cleaner
                     RegCleanerHideUntil = hideTime;
                     RegCleanerBorder = hide;
                    break;

                case (int)ToolEnum.DiskDefragToolID://Disk Defrag
                     DiskDefragHideUntil = hideTime;
                     DiskDefragBorder = hide;
                    break;

                case (int)ToolEnum.MemoryMechanicToolID://Memory Mechanic
                     MemoryMechanicHideUntil = hideTime;
                     MemoryMechanicBorder = hide;
                    break;

                case (int)ToolEnum.NetBoosterToolID://NetBooster
                     NetBoosterHideUntil = hideTime;
                     NetBoosterBorder = hide;
                    break;

                case (int)ToolEnum.RepairConnectionToolID://Repair Connections
                     RepairConnectionHideUntil = hideTime;
                     RepairConnectionBorder = hide;
                    break;

                case (int)ToolEnum.PrivacyShieldToolID://Privacy Shield
                     PrivacyShieldHideUntil = hideTime;
                     PrivacyShieldBorder = hide;
                    break;

                case (int)ToolEnum.SecurityOptimizerToolID://Security Optimizer
                     SecurityOptimizerHideUntil = hideTime;
                     SecurityOptimizerBorder = hide;
                    break;

                // StartupOptimizerToolID uses StartupOptimizerUntil and
                // StartupOptimizerIssuenBorder, while StartupServicesToolID below has its own
                // recommendation pair.
                case (int)ToolEnum.StartupOptimizerToolID://Startup Optimizer
                     StartupOptimizerUntil = hideTime;
                     StartupOptimizerIssuenBorder = hide;
                    break;

                case (int)ToolEnum.StartupServicesToolID://Startup Optimizer recommendation
                     StartupOptimizerRecommendationHideUntil = hideTime;
                     StartupOptimizerRecommendationBorder = hide;
                    break;

                case (int)ToolEnum.ActiveCareToolID://ActiveCare
                     ActiveCareHideUntil = hideTime;
                     ActiveCareBorder = hide;
                     break;

                // OptiCoreToolID pairs OptiCareHideUntil with OptiCoreBorder; the names differ but
                // both belong to this tool.
                case (int)ToolEnum.OptiCoreToolID://Opticore
                     OptiCareHideUntil = hideTime;
                     OptiCoreBorder = hide;
                     break;
                case (int)ToolEnum.RAMJetToolID://Ram Jet
                     RAMJetHideUntil = hideTime;
                     RAMJetBorder = hide;
                     break;

                case (int)ToolEnum.SystemShieldToolID:
                     this.InstallSystemShieldHideUntil = hideTime;
                     this.InstallSystemShieldBorder = hide;
                     break;

                // For AVUninstallToolId the flag is UninstallConflictingAV, which has no Border
                // suffix but plays the same role as the other Border flags.
                case (int)ToolEnumExtension.AVUninstallToolId:
                     this.UninstallConflictingAVHideUntil = hideTime;
                     this.UninstallConflictingAV = hide;
                     break;

                case (int)ToolEnumExtension.AVDefsToolId:
                     this.DefsOutOfDateDetectedHideUntil = hideTime;
                     this.DefsOutOfDateDetectedBorder = hide;
                     break;

                case (int)ToolEnumExtension.AVMissingToolId:
                     this.PremiumNoAVDetectedHideUntil = hideTime;
                     this.PremiumNoAVDetectedBorder = hide;
                     break;
            }
            // Only a clear publishes HideClearedEvent, with payload 0, and it does so even for an
            // id that matched no case. ReadHiddenTools always passes hide as true, so loading
            // never publishes it.
            if (!hide)
            {
                m_EventAggregator.GetEvent<HideClearedEvent>().Publish(0);
            }
        }

        #endregion

        #region Edit JunkFilePattern
        /// <summary>
        /// Tells FilePatterOKbuttonClick whether the overlay was opened by New or by Edit; those
        /// two handlers set it, and Cancel leaves it as it was.
        /// </summary>
        enum JunkFilePatternOperations
        {
            Insert,
            Update
        }
        JunkFilePatternOperations m_junkFileOperation;

        /// <summary>
        /// One row of the junk-file pattern list: Pattern is the table key and Description its
        /// value. Every path in this class creates rows with IsSelected false.
        /// </summary>
        public class JunkFilePattern
        {
            public string Pattern { get; set; }
            public string Description { get; set; }
            public bool IsSelected { get; set; }
        }
        /// <summary>
        /// Pattern text as it was when Edit opened the overlay, used by OK to detect a rename;
        /// empty skips that check. New and the Update branch of OK reset it to empty.
        /// </summary>
        string m_BeforeUpdatePattern = string.Empty;

        //Filepatter OK button command action functionality
        void FilePatterOKbuttonClick()
        {
            // The pattern and description are written first for both operations, keyed by
            // FilePatternTxt; if that write throws, the exception is logged and the overlay stays
            // open with the list untouched.
            try
            {
                UserDBController.Instance.InsertValue(ControllerTables.JunkFilePatternsTable, FilePatternTxt, DescriptionTxt);
                Junk_File_PatternsButtonEnabled = true;

                switch (m_junkFileOperation)
                {
                    // Insert adds the new row to the bound list directly instead of reloading the
                    // whole table.
                    case JunkFilePatternOperations.Insert:
                        {
                            JunkFilePattern junkPattern = new JunkFilePattern
                            {
                                Pattern = FilePatternTxt,
                                Description = DescriptionTxt,
                                IsSelected = false
                            };
                            JunkFilePatterns.Add(junkPattern);
                        }
                        break;

                    case JunkFilePatternOperations.Update:
                        {
                            // Rename check: the old row is deleted only when the text changed by
                            // more than letter case. Editing *.tmp to *.log deletes *.tmp; editing
                            // it to *.TMP deletes nothing.
                            if (!string.IsNullOrEmpty(m_BeforeUpdatePattern))
                            {
                                if (!m_BeforeUpdatePattern.ToLower().Equals(FilePatternTxt.ToLower()))
                                {
                                    UserDBController.Instance.DeleteValue(ControllerTables.JunkFilePatternsTable, m_BeforeUpdatePattern);
                                }
                            }
                            m_BeforeUpdatePattern = string.Empty;
                            // Reloading rebuilds the list from the table, so an edited or renamed
                            // row replaces its old entry in the view.
                            ReadJunkFilelist();
                        }
                        break;
                }
                // Reached only after the database work succeeded; an exception skips it and leaves
                // the overlay open.
                NewJunkFilePatternOverlayVisibility = System.Windows.Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        /// <summary>
        /// Prepares the overlay for a new pattern: clears both text fields and the remembered old
        /// pattern, so OK takes the Insert path.
        /// </summary>
        void New_Junk_File_PatternsButtonClick()
        {
            m_junkFileOperation = JunkFilePatternOperations.Insert;

            NewJunkFilePatternOverlayVisibility = System.Windows.Visibility.Visible;
            m_BeforeUpdatePattern = string.Empty;
            FilePatternTxt = string.Empty;
            DescriptionTxt = string.Empty;
        }
        /// <summary>
        /// Opens the overlay in Update mode, filled from the selected row.
        /// </summary>
        void Edit_Junk_File_PatternsButtonClick()
        {
            try
            {
                // An index of -1 means nothing is selected, so nothing happens; an index beyond
                // the list throws and is logged.
                if (JunkFileList_SelectedIndex >= 0)
                {
                    m_junkFileOperation = JunkFilePatternOperations.Update;

                    FilePatternTxt = JunkFilePatterns[JunkFileList_SelectedIndex].Pattern;
                    DescriptionTxt = JunkFilePatterns[JunkFileList_SelectedIndex].Description;
                    NewJunkFilePatternOverlayVisibility = System.Windows.Visibility.Visible;
                    // Captured after FilePatternTxt is filled from the selected row, so it holds
                    // the pre-edit text that OK compares against.
                    m_BeforeUpdatePattern = FilePatternTxt;
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        /// <summary>
        /// Deletes the selected pattern from the table and then removes the same index from the
        /// bound list; the pattern is read by index first, so the deleted key and the removed entry
        /// are the same row.
        /// </summary>
        void Delete_Junk_File_PatternsButtonClick()
        {
            try
            {
                if (JunkFileList_SelectedIndex >= 0)
                {
                    // Both null checks must pass before anything is deleted; if either object is
                    // null the click does nothing.
                    if (talnenia.Controller.SQLite.UserDBController.Instance.UserData != null)
                    {
                        if (UserDBController.Instance.UserData.JunkFilePatternsTable != null)
                        {
                            string pattern = JunkFilePatterns[JunkFileList_SelectedIndex].Pattern;
                            UserDBController.Instance.DeleteValue(ControllerTables.JunkFilePatternsTable, pattern);
                            JunkFilePatterns.RemoveAt(JunkFileList_SelectedIndex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        /// <summary>
        /// Only hides the overlay; the text fields and m_junkFileOperation stay as they were until
        /// New or Edit resets them.
        /// </summary>
        void FilePatterCancelbuttonClick()
        {
            NewJunkFilePatternOverlayVisibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Needs no save step, because the persisted option setters have already written each
        /// change as it was made.
        /// </summary>
        void ExitButtonClick()
        {
            AppContext.ShowPreviousView();
        }

        /// <summary>
        /// Visibility of the pattern editor overlay; New and Edit show it, and OK, on success, and
        /// Cancel hide it.
        /// </summary>
        Visibility newJunkFilePatternOverlayVisibility = Visibility.Collapsed;
        public Visibility NewJunkFilePatternOverlayVisibility
        {
            get {
                return this.newJunkFilePatternOverlayVisibility;
            }
            set
            {
                if (this.newJunkFilePatternOverlayVisibility != value)
                {
                    this.newJunkFilePatternOverlayVisibility = value;
                    this.RaisePropertyChanged(() => this.NewJunkFilePatternOverlayVisibility);
                }
            }
        }

        #endregion


        #region Exclusion (Registry)

        /// <summary>
        /// Bound to the pattern list's selection; -1 means no selection, and both Edit and Delete
        /// check for it.
        /// </summary>
        int junkFileList_SelectedIndex;
        public int JunkFileList_SelectedIndex
        {
            get { return junkFileList_SelectedIndex; }
            set
            {
                if (junkFileList_SelectedIndex != value)
                {
                    junkFileList_SelectedIndex = value;
                    this.RaisePropertyChanged(() => JunkFileList_SelectedIndex);
                }
            }
        }

        /// <summary>
        /// FilePatternTxt and DescriptionTxt are the overlay's text fields; OK stores them as the
        /// table key and value.
        /// </summary>
        string filePatternTxt;
        public string FilePatternTxt
        {
            get { return filePatternTxt; }
            set
            {
                if (filePatternTxt != value)
                {
                    filePatternTxt = value;
                    this.RaisePropertyChanged(() => FilePatternTxt);
                }
            }
        }

        string descriptionTxt;
        public string DescriptionTxt
        {
            get { return descriptionTxt; }
            set
            {
                if (descriptionTxt != value)
                {
                    descriptionTxt = value;
                    this.RaisePropertyChanged(() => DescriptionTxt);
                }
            }
        }
        /// <summary>
        /// The setter raises PropertyChanged only when a different collection is assigned; item
        /// changes reach the view through the ObservableCollection's own events.
        /// </summary>
        ObservableCollection<JunkFilePattern> junkFilePatterns;
        public ObservableCollection<JunkFilePattern> JunkFilePatterns
        {
            get { return junkFilePatterns; }
            set
            {
                if (junkFilePatterns != value)
                {
                    junkFilePatterns = value;
                    this.RaisePropertyChanged(() => JunkFilePatterns);
                }
            }
        }
        /// <summary>
        /// Set true after the pattern list loads and after a successful OK; this class never sets
        /// it false.
        /// </summary>
        bool junk_File_PatternsButtonEnabled;
        public bool Junk_File_PatternsButtonEnabled
        {
            get { return junk_File_PatternsButtonEnabled; }
            set
            {
                if (junk_File_PatternsButtonEnabled != value)
                {
                    junk_File_PatternsButtonEnabled = value;
                    this.RaisePropertyChanged(() => Junk_File_PatternsButtonEnabled);
                }
            }
        }

        /// <summary>
        /// Rebuilds the bound pattern list from JunkFilePatternsTable. A null or empty table hands
        /// over to Default_Junk_File_PatternsButtonClick and returns without touching the list.
        /// </summary>
        void ReadJunkFilelist()
        {
            try
            {

                // If UserData is null, reading the table throws NullReferenceException, which the
                // catch logs, leaving the list unchanged.
                NameValueColumns[] JunkFileList = UserDBController.Instance.UserData.JunkFilePatternsTable;
                if (JunkFileList == null || JunkFileList.Length == 0)
                {
                    Default_Junk_File_PatternsButtonClick();
                    return;
                }

                // The Clear and each Add are queued to the UI dispatcher at Background priority.
                // Items queued at the same priority run in the order they were queued, so the
                // Clear runs before the Adds that follow, and all of them run after this method
                // returns.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,(Action)(() => {
                    JunkFilePatterns.Clear();
                }));

                foreach (var data in JunkFileList)
                {
                    // A new row object is made on each pass, so each queued lambda captures its
                    // own row.
                    JunkFilePattern junkPattern = new JunkFilePattern
                    {
                        Pattern = data.Name,
                        Description = data.Value,
                        IsSelected = false
                    };
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() =>
                    {
                        JunkFilePatterns.Add(junkPattern);
                    }));

                }
                // Set at once, before the queued Adds have run, so the button is enabled while the
                // list may still be filling.
                Junk_File_PatternsButtonEnabled = true;
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }

        /// <summary>
        /// Rebuilds RegistryExcluded from ExclusionTable as name/value pairs. It assigns an empty
        /// list first, so a null or empty table, or an exception before the final assignment,
        /// leaves the view showing no exclusions.
        /// </summary>
        void ReadRegistryExclusions()
        {
            try
            {
                RegistryExcluded = new List<KeyValuePair<string, string>>();
                NameValueColumns[] exList = UserDBController.Instance.UserData.ExclusionTable;
                if (exList == null || exList.Length == 0)
                {
                    return;
                }

                // A fresh list is built and assigned in one step because List<T> raises no change
                // events; only the property setter tells the view to refresh.
                List<KeyValuePair<string, string>> exclusions = new List<KeyValuePair<string, string>>();
                foreach (var ex in exList)
                {
                    exclusions.Add(new KeyValuePair<string, string>(ex.Name, ex.Value));
                }
                RegistryExcluded = exclusions;
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        /// <summary>
        /// Same steps as ReadRegistryExclusions, applied to InternetExclusionTable and
        /// InternetExcluded.
        /// </summary>
        void ReadInternetExclusions()
        {
            try
            {
                InternetExcluded = new List<KeyValuePair<string, string>>();
                NameValueColumns[] exList = UserDBController.Instance.UserData.InternetExclusionTable;
                if (exList == null || exList.Length == 0)
                {
                    return;
                }

                List<KeyValuePair<string, string>> exclusions = new List<KeyValuePair<string, string>>();
                foreach (var ex in exList)
                {
                    exclusions.Add(new KeyValuePair<string, string>(ex.Name, ex.Value));
                }
                InternetExcluded = exclusions;
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        /// <summary>
        /// Reads the stored hide state of every tool with a HideUntil and Border pair, including
        /// the three ToolEnumExtension ids. Each Border is set twice: inside ReadHiddenTools
        /// through SetToolTime when hidden, then from its return value, which also turns the flag
        /// false for tools no longer hidden.
        /// </summary>
        void ReadHPTToolHideStatus()
        {
            this.InternetCleanerBorder = ReadHiddenTools((int)ToolEnum.InternetCleanerToolID);
            this.WindowsCleanerBorder = ReadHiddenTools((int)ToolEnum.WindowsCleanerToolID);
            this.RegCleanerBorder = ReadHiddenTools((int)ToolEnum.RegCleanerToolID);
            this.DiskDefragBorder = ReadHiddenTools((int)ToolEnum.DiskDefragToolID);
            this.MemoryMechanicBorder = ReadHiddenTools((int)ToolEnum.MemoryMechanicToolID);
            this.NetBoosterBorder = ReadHiddenTools((int)ToolEnum.NetBoosterToolID);
            this.RepairConnectionBorder = ReadHiddenTools((int)ToolEnum.RepairConnectionToolID);
            this.SecurityOptimizerBorder = ReadHiddenTools((int)ToolEnum.SecurityOptimizerToolID);
            this.PrivacyShieldBorder = ReadHiddenTools((int)ToolEnum.PrivacyShieldToolID);
            this.StartupOptimizerIssuenBorder = ReadHiddenTools((int)ToolEnum.StartupOptimizerToolID);
            this.StartupOptimizerRecommendationBorder = ReadHiddenTools((int)ToolEnum.StartupServicesToolID);
            this.ActiveCareBorder = ReadHiddenTools((int)ToolEnum.ActiveCareToolID);
            this.OptiCoreBorder = ReadHiddenTools((int)ToolEnum.OptiCoreToolID);
            this.RAMJetBorder = ReadHiddenTools((int)ToolEnum.RAMJetToolID);
            this.UninstallConflictingAV = ReadHiddenTools((int)ToolEnumExtension.AVUninstallToolId);
            this.DefsOutOfDateDetectedBorder = ReadHiddenTools((int)ToolEnumExtension.AVDefsToolId);
            this.PremiumNoAVDetectedBorder = ReadHiddenTools((int)ToolEnumExtension.AVMissingToolId);
            this.InstallSystemShieldBorder = ReadHiddenTools((int)ToolEnum.SystemShieldToolID);
        }
        /// <summary>
        /// Returns true when the tool's stored value is the permanent marker or a time still in the
        /// future; an empty value, a past time or any exception gives false.
        /// </summary>
        bool ReadHiddenTools(int toolId)
        {
            bool hideTool = false;
            try
            {
                string columnName = UserDataTableColumns.HideToolExpiryDate + "_" + toolId.ToString();
                string hideTime = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, columnName);

                if (!string.IsNullOrEmpty(hideTime))
                {
                    string hideTimeString = "";
                    // The marker is matched by exact text against the current
                    // Resources.DontShowToolAgain value, the same string HideTool stores.
                    if (hideTime.Equals(Resources.DontShowToolAgain))
                    {
                        hideTool = true;
                        hideTimeString = Resources.DontShowToolAgain;
                    }
                    else
                    {
                        // Positive seconds mean the expiry is still ahead: just after a 72-hour
                        // hide this is about 259200 seconds; once the expiry passes it turns
                        // negative and the tool shows again.
                        if ((Utils.ConvertToDate(hideTime) - Utils.DateTimeNow).TotalSeconds > 0)
                        {
                            hideTool = true;
                            hideTimeString = Utils.GetDateAndTimeString(hideTime);
                        }
                    }
                    if (hideTool)
                    {
                        // Called only for a hidden tool and with hide true, so loading never
                        // publishes HideClearedEvent; tools that are not hidden keep whatever
                        // HideUntil text they already had.
                        SetToolTime(toolId, hideTimeString, hideTool);
                    }
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }

            return hideTool;
        }
        /// <summary>
        /// Removes the selected registry exclusion from the stored table, saves the user data and
        /// reloads the list. Before any selection, SelectedRegistry has a null Key and the click
        /// does nothing.
        /// </summary>
        void RemoveRegistryClick()
        {
            if (!string.IsNullOrEmpty(SelectedRegistry.Key))
            {
                NameValueColumns[] exList = UserDBController.Instance.UserData.ExclusionTable;
                if (exList == null || exList.Length == 0)
                {
                    return;
                }
                // The array is copied into a List so one element can be removed and the rest
                // written back as a new array.
                List<NameValueColumns> exclusions = new List<NameValueColumns>(exList);
                foreach (var ex in exclusions)
                {
                    // string.Equals compares ordinally and with case, and only the first matching
                    // name is removed.
                    if (ex.Name.Equals(SelectedRegistry.Key))
                    {
                        exclusions.Remove(ex);
                        // The shortened array replaces the table, and SaveUserData then persists
                        // the whole user data.
                        UserDBController.Instance.UserData.ExclusionTable = exclusions.ToArray();
                        UserDBController.Instance.SaveUserData();
                        // The break right after Remove is required: resuming the foreach over a
                        // list that has just been changed would throw InvalidOperationException.
                        break;
                    }
                }
                // Reloads from the table whether or not a match was found, so the view shows what
                // is stored.
                ReadRegistryExclusions();
            }
        }
        /// <summary>
        /// Mirror of RemoveRegistryClick for InternetExclusionTable and SelectedInternet, with the
        /// same break-after-Remove rule in its loop.
        /// </summary>
        void RemoveInternetClick()
        {
            if (!string.IsNullOrEmpty(SelectedInternet.Key))
            {
                NameValueColumns[] exList = UserDBController.Instance.UserData.InternetExclusionTable;
                if (exList == null || exList.Length == 0)
                {
                    return;
                }
                List<NameValueColumns> exclusions = new List<NameValueColumns>(exList);
                foreach (var ex in exclusions)
                {
                    if (ex.Name.Equals(SelectedInternet.Key))
                    {
                        exclusions.Remove(ex);
                        UserDBController.Instance.UserData.InternetExclusionTable = exclusions.ToArray();
                        UserDBController.Instance.SaveUserData();
                        break;
                    }
                }
                ReadInternetExclusions();
            }
        }

        /// <summary>
        /// From here on, each persisted option follows one pattern: the setter acts only on a real
        /// change, raises PropertyChanged, then calls SetOptionsSetting, which writes unless a load
        /// is running.
        /// </summary>
        bool promptBeforeRepair;
        public bool PromptBeforeRepair
        {
            get {
                return promptBeforeRepair;
            }
            set
            {
                if (promptBeforeRepair != value)
                {
                    promptBeforeRepair = value;
                    this.RaisePropertyChanged(() => PromptBeforeRepair);
                    SetOptionsSetting(UserDataTableColumns.PromptBeforeRepair, PromptBeforeRepair);
                }
            }
        }

        bool displaySummaryAfterRepair;
        public bool DisplaySummaryAfterRepair
        {
            get {
                return this.displaySummaryAfterRepair;
            }
            set
            {
                if (this.displaySummaryAfterRepair != value)
                {
                    this.displaySummaryAfterRepair = value;
                    this.RaisePropertyChanged(() => this.DisplaySummaryAfterRepair);
                    SetOptionsSetting(UserDataTableColumns.DisplaySummaryAfterRepair, DisplaySummaryAfterRepair);
                }
            }
        }

        bool saveUndoInternetSettings;
        public bool SaveUndoInternetSettings
        {
            get {
                return saveUndoInternetSettings;
            }
            set
            {
                if (saveUndoInternetSettings != value)
                {
                    saveUndoInternetSettings = value;
                    this.RaisePropertyChanged(() => SaveUndoInternetSettings);
                    SetOptionsSetting(UserDataTableColumns.SaveUndo + ToolEnum.NetBoosterToolID.ToString(), SaveUndoInternetSettings);
                }
            }
        }
        bool saveUndoSecurityVulnerabilities;
        public bool SaveUndoSecurityVulnerabilities
        {
            get {
                return saveUndoSecurityVulnerabilities;
            }
            set
            {
                if (saveUndoSecurityVulnerabilities != value)
                {
                    saveUndoSecurityVulnerabilities = value;
                    this.RaisePropertyChanged(() => SaveUndoSecurityVulnerabilities);
                    SetOptionsSetting(UserDataTableColumns.SaveUndo + ToolEnum.SecurityOptimizerToolID.ToString(), SaveUndoSecurityVulnerabilities);
                }
            }
        }
        bool saveUndoRegistryRepairProblems;
        public bool SaveUndoRegistryRepairProblems
        {
            get {
                return saveUndoRegistryRepairProblems;
            }
            set
            {
                if (saveUndoRegistryRepairProblems != value)
                {
                    saveUndoRegistryRepairProblems = value;
                    this.RaisePropertyChanged(() => SaveUndoRegistryRepairProblems);
                    SetOptionsSetting(UserDataTableColumns.SaveUndo + ToolEnum.RegCleanerToolID.ToString(), SaveUndoRegistryRepairProblems);
                }
            }
        }
        bool hintsAndTips;
        public bool ShowHintsAndTips
        {
            get {
                return hintsAndTips;
            }
            set
            {
                if (hintsAndTips != value)
                {
                    hintsAndTips = value;
                    this.RaisePropertyChanged(() => ShowHintsAndTips);
                    SetOptionsSetting(UserDataTableColumns.ShowHintsAndTips, ShowHintsAndTips);
                }
            }
        }

        bool autoDetectProxyIsChecked;
        public bool AutoDetectProxyIsChecked
        {
            get { return autoDetectProxyIsChecked; }
            set
            {
                if (autoDetectProxyIsChecked != value)
                {
                    autoDetectProxyIsChecked = value;
                    this.RaisePropertyChanged(() => this.AutoDetectProxyIsChecked);
                    SetOptionsSetting(UserDataTableColumns.AutoDetectProxyIsChecked, AutoDetectProxyIsChecked);
                }
            }
        }
        bool proxyRequiresAuthenticationChecked;
        public bool ProxyRequiresAuthenticationChecked
        {
            get {
                return this.proxyRequiresAuthenticationChecked;
            }
            set
            {
                if (this.proxyRequiresAuthenticationChecked != value)
                {
                    this.proxyRequiresAuthenticationChecked = value;
                    this.RaisePropertyChanged(() => this.ProxyRequiresAuthenticationChecked);
                    SetOptionsSetting(UserDataTableColumns.ProxyRequiresAuthenticationChecked, this.ProxyRequiresAuthenticationChecked);
                }
            }
        }

        /// <summary>
        /// Once any value has been set, the field holds only the twelve-asterisk mask, so the
        /// getter never returns a typed password. A value other than the mask is saved first,
        /// unless loading; the mask itself is never saved, so a control echoing it back keeps the
        /// stored password. Typing abc stores abc, and the property then reads as the mask.
        /// </summary>
        string proxyPasswordTxt = "";
        public string ProxyPasswordTxt
        {
            get {
                return this.proxyPasswordTxt;
            }
            set
            {
                if (this.proxyPasswordTxt != value)
                {
                    if (value != "************")
                    {
                        SetOptionsSetting(UserDataTableColumns.ProxyPasswordTxt, value);
                    }
                    // Because the field now holds the mask, the equality check compares later
                    // values against the mask, so setting the same real text again saves it again.
                    this.proxyPasswordTxt = "************";
                    this.RaisePropertyChanged(() => this.ProxyPasswordTxt);
                }
            }
        }

        /// <summary>
        /// Server, port and user name are stored exactly as entered with no format or range check,
        /// so the port stays text throughout.
        /// </summary>
        string proxyServerTxt = "";
        public string ProxyServerTxt
        {
            get {
                return this.proxyServerTxt;
            }
            set {
                if (this.proxyServerTxt != value)
                {
                    this.proxyServerTxt = value;
                    this.RaisePropertyChanged(() => this.ProxyServerTxt);
                    SetOptionsSetting(UserDataTableColumns.ProxyServerTxt, this.ProxyServerTxt);
                }
            }
        }

        string proxyPortTxt = "";
        public string ProxyPortTxt
        {
            get {
                return this.proxyPortTxt;
            }
            set {
                if (this.proxyPortTxt != value)
                {
                    this.proxyPortTxt = value;
                    this.RaisePropertyChanged(() => this.ProxyPortTxt);
                    SetOptionsSetting(UserDataTableColumns.ProxyPortTxt, this.ProxyPortTxt);
                }
            }
        }

        string proxyUserNameTxt = "";
        public string ProxyUserNameTxt
        {
            get {
                return this.proxyUserNameTxt;
            }
            set {
                if (this.proxyUserNameTxt != value)
                {
                    this.proxyUserNameTxt = value;
                    this.RaisePropertyChanged(() => this.ProxyUserNameTxt);
                    SetOptionsSetting(UserDataTableColumns.ProxyUserNameTxt, this.ProxyUserNameTxt);
                }
            }
        }


        bool dontUseProxyIsChecked;
        public bool DontUseProxyIsChecked
        {
            get { return dontUseProxyIsChecked; }
            set
            {
                if (dontUseProxyIsChecked != value)
                {
                    dontUseProxyIsChecked = value;
                    this.RaisePropertyChanged(() => this.DontUseProxyIsChecked);
                    SetOptionsSetting(UserDataTableColumns.DontUseProxyIsChecked, DontUseProxyIsChecked);
                }
            }
        }
        bool useSpecificProxyIsChecked;
        public bool UseSpecificProxyIsChecked
        {
            get { return useSpecificProxyIsChecked; }
            set
            {
                if (useSpecificProxyIsChecked != value)
                {
                    useSpecificProxyIsChecked = value;
                    this.RaisePropertyChanged(() => UseSpecificProxyIsChecked);
                    SetOptionsSetting(UserDataTableColumns.UseSpecificProxyIsChecked, UseSpecificProxyIsChecked);
                }
            }
        }

        bool displayDesktopMessages;
        public bool DisplayDesktopMessages
        {
            get { return displayDesktopMessages; }
            set
            {
                if (displayDesktopMessages != value)
                {
                    displayDesktopMessages = value;
                    this.RaisePropertyChanged(() => this.DisplayDesktopMessages);
                    SetOptionsSetting(UserDataTableColumns.DisplayDesktopMessages, DisplayDesktopMessages);
                }
            }
        }

        bool internetFilesDelete;
        public bool InternetFilesDelete
        {
            get { return internetFilesDelete; }
            set
            {
                if (internetFilesDelete != value)
                {
                    internetFilesDelete = value;
                    this.RaisePropertyChanged(() => InternetFilesDelete);
                    SetOptionsSetting(UserDataTableColumns.InternetFilesDelete, InternetFilesDelete);
                }
            }
        }

        bool internetFilesIncinerate;
        public bool InternetFilesIncinerate
        {
            get { return internetFilesIncinerate; }
            set
            {
                if (internetFilesIncinerate != value)
                {
                    internetFilesIncinerate = value;
                    this.RaisePropertyChanged(() => this.InternetFilesIncinerate);
                    SetOptionsSetting(UserDataTableColumns.InternetFilesIncinerate, InternetFilesIncinerate);
                }
            }
        }

        bool autoExcludeRegistry;
        public bool AutoExcludeRegistry
        {
            get { return autoExcludeRegistry; }
            set
            {
                if (autoExcludeRegistry != value)
                {
                    autoExcludeRegistry = value;
                    this.RaisePropertyChanged(() => this.AutoExcludeRegistry);
                    SetOptionsSetting(UserDataTableColumns.AutoExcludeRegistry, AutoExcludeRegistry);
                }
            }
        }
        /// <summary>
        /// Unlike its neighbours, this flag is neither written to the settings table nor read by
        /// LoadCurrentSettings; it lives only in this instance.
        /// </summary>
        bool internetWarningMessage;
        public bool InternetWarningMessage
        {
            get { return internetWarningMessage; }
            set
            {
                if (internetWarningMessage != value)
                {
                    internetWarningMessage = value;
                    this.RaisePropertyChanged(() => this.InternetWarningMessage);
                }
            }
        }


        /// <summary>
        /// Each tool below has a HideUntil string shown beside it and a Border flag that is true
        /// while the tool is hidden. This class sets them only through SetToolTime and
        /// ReadHPTToolHideStatus, and none of these setters checks for equality, so every
        /// assignment raises PropertyChanged.
        /// </summary>
        string internetCleanerHideUntil = "";
        public string InternetCleanerHideUntil
        {
            get { return internetCleanerHideUntil; }
            set
            {
                internetCleanerHideUntil = value;
                this.RaisePropertyChanged(() => this.InternetCleanerHideUntil);
            }
        }

        bool internetCleanerBorder;
        public bool InternetCleanerBorder
        {
            get { return internetCleanerBorder; }
            set
            {
                internetCleanerBorder = value;
                this.RaisePropertyChanged(() => this.InternetCleanerBorder);
            }
        }

        string windowsCleanerHideUntil = "";
        public string WindowsCleanerHideUntil
        {
            get { return windowsCleanerHideUntil; }
            set
            {
                windowsCleanerHideUntil = value;
                this.RaisePropertyChanged(() => this.WindowsCleanerHideUntil);
            }
        }
        bool windowsCleanerBorder;
        public bool WindowsCleanerBorder
        {
            get { return windowsCleanerBorder; }
            set
            {
                windowsCleanerBorder = value;
                this.RaisePropertyChanged(() => this.WindowsCleanerBorder);
            }
        }
        string regCleanerHideUntil = "";
        public string RegCleanerHideUntil
        {
            get { return regCleanerHideUntil; }
            set
            {
                regCleanerHideUntil = value;
                this.RaisePropertyChanged(() => this.RegCleanerHideUntil);
            }
        }
        bool regCleanerBorder;
        public bool RegCleanerBorder
        {
            get { return regCleanerBorder; }
            set
            {
                regCleanerBorder = value;
                this.RaisePropertyChanged(() => this.RegCleanerBorder);
            }
        }

        string diskDefragHideUntil = "";
        public string DiskDefragHideUntil
        {
            get { return diskDefragHideUntil; }
            set
            {
                diskDefragHideUntil = value;
                this.RaisePropertyChanged(() => this.DiskDefragHideUntil);
            }
        }
        bool diskDefragBorder;
        public bool DiskDefragBorder
        {
            get { return diskDefragBorder; }
            set
            {
                diskDefragBorder = value;
                this.RaisePropertyChanged(() => this.DiskDefragBorder);
            }
        }
        string memoryMechanicHideUntil = "";
        public string MemoryMechanicHideUntil
        {
            get { return memoryMechanicHideUntil; }
            set
            {
                memoryMechanicHideUntil = value;
                this.RaisePropertyChanged(() => this.MemoryMechanicHideUntil);
            }
        }
        bool memoryMechanicBorder;
        public bool MemoryMechanicBorder
        {
            get { return memoryMechanicBorder; }
            set
            {
                memoryMechanicBorder = value;
                this.RaisePropertyChanged(() => this.MemoryMechanicBorder);
            }
        }
        string netBoosterHideUntil = "";
        public string NetBoosterHideUntil
        {
            get { return netBoosterHideUntil; }
            set
            {
                netBoosterHideUntil = value;
                this.RaisePropertyChanged(() => this.NetBoosterHideUntil);
            }
        }
        bool netBoosterBorder;
        public bool NetBoosterBorder
        {
            get { return netBoosterBorder; }
            set
            {
                netBoosterBorder = value;
                this.RaisePropertyChanged(() => this.NetBoosterBorder);
            }
        }

        string startupOptimizerUntil = "";
        public string StartupOptimizerUntil
        {
            get { return startupOptimizerUntil; }
            set
            {
                startupOptimizerUntil = value;
                this.RaisePropertyChanged(() => this.StartupOptimizerUntil);
            }
        }
        bool startupOptimizerIssuenBorder;
        public bool StartupOptimizerIssuenBorder
        {
            get { return startupOptimizerIssuenBorder; }
            set
            {
                startupOptimizerIssuenBorder = value;
                this.RaisePropertyChanged(() => this.StartupOptimizerIssuenBorder);
            }
        }
        string startupOptimizerRecommendationHideUntil = "";
        public string StartupOptimizerRecommendationHideUntil
        {
            get { return startupOptimizerRecommendationHideUntil; }
            set
            {
                startupOptimizerRecommendationHideUntil = value;
                this.RaisePropertyChanged(() => this.StartupOptimizerRecommendationHideUntil);
            }
        }
        bool startupOptimizerRecommendationBorder;
        public bool StartupOptimizerRecommendationBorder
        {
            get { return startupOptimizerRecommendationBorder; }
            set
            {
                startupOptimizerRecommendationBorder = value;
                this.RaisePropertyChanged(() => this.StartupOptimizerRecommendationBorder);
            }
        }
        string securityOptimizerHideUntil = "";
        public string SecurityOptimizerHideUntil
        {
            get { return securityOptimizerHideUntil; }
            set
            {
                securityOptimizerHideUntil = value;
                this.RaisePropertyChanged(() => this.SecurityOptimizerHideUntil);
            }
        }
        bool securityOptimizerBorder;
        public bool SecurityOptimizerBorder
        {
            get { return securityOptimizerBorder; }
            set
            {
                securityOptimizerBorder = value;
                this.RaisePropertyChanged(() => this.SecurityOptimizerBorder);
            }
        }
        string repairConnectionHideUntil = "";
        public string RepairConnectionHideUntil
        {
            get { return repairConnectionHideUntil; }
            set
            {
                repairConnectionHideUntil = value;
                this.RaisePropertyChanged(() => this.RepairConnectionHideUntil);
            }
        }
        bool repairConnectionBorder;
        public bool RepairConnectionBorder
        {
            get { return repairConnectionBorder; }
            set
            {
                repairConnectionBorder = value;
                this.RaisePropertyChanged(() => this.RepairConnectionBorder);
            }
        }
        string privacyShieldHideUntil = "";
        public string PrivacyShieldHideUntil
        {
            get { return privacyShieldHideUntil; }
            set
            {
                privacyShieldHideUntil = value;
                this.RaisePropertyChanged(() => this.PrivacyShieldHideUntil);
            }
        }
        bool privacyShieldBorder;
        public bool PrivacyShieldBorder
        {
            get { return privacyShieldBorder; }
            set
            {
                privacyShieldBorder = value;
                this.RaisePropertyChanged(() => this.PrivacyShieldBorder);
            }
        }

        string activeCareHideUntil = "";
        public string ActiveCareHideUntil
        {
            get { return activeCareHideUntil; }
            set
            {
                activeCareHideUntil = value;
                this.RaisePropertyChanged(() => this.ActiveCareHideUntil);
            }
        }
        bool activeCareBorder;
        public bool ActiveCareBorder
        {
            get { return activeCareBorder; }
            set
            {
                activeCareBorder = value;
                this.RaisePropertyChanged(() => this.ActiveCareBorder);
            }
        }

        string optiCareHideUntil = "";
        public string OptiCareHideUntil
        {
            get { return optiCareHideUntil; }
            set
            {
                optiCareHideUntil = value;
                this.RaisePropertyChanged(() => this.OptiCareHideUntil);
            }
        }
        bool optiCoreBorder;
        public bool OptiCoreBorder
        {
            get { return optiCoreBorder; }
            set
            {
                optiCoreBorder = value;
                this.RaisePropertyChanged(() => this.OptiCoreBorder);
            }
        }

        bool uninstallConflictingAV;
        public bool UninstallConflictingAV
        {
            get { return uninstallConflictingAV; }
            set
            {
                uninstallConflictingAV = value;
                this.RaisePropertyChanged(() => this.UninstallConflictingAV);
            }
        }
        
        string uninstallConflictingAVHideUntil = "";
        public string UninstallConflictingAVHideUntil
        {
            get { return uninstallConflictingAVHideUntil; }
            set
            {
                uninstallConflictingAVHideUntil = value;
                this.RaisePropertyChanged(() => this.UninstallConflictingAVHideUntil);
            }
        }
        bool defsOutOfDateDetectedBorder;
        public bool DefsOutOfDateDetectedBorder
        {
            get { return defsOutOfDateDetectedBorder; }
            set
            {
                defsOutOfDateDetectedBorder = value;
                this.RaisePropertyChanged(() => this.DefsOutOfDateDetectedBorder);
            }
        }

        string defsOutOfDateDetectedHideUntil = "";
        public string DefsOutOfDateDetectedHideUntil
        {
            get { return defsOutOfDateDetectedHideUntil; }
            set
            {
                defsOutOfDateDetectedHideUntil = value;
                this.RaisePropertyChanged(() => this.DefsOutOfDateDetectedHideUntil);
            }
        }

        bool premiumNoAVDetectedBorder;
        public bool PremiumNoAVDetectedBorder
        {
            get { return premiumNoAVDetectedBorder; }
            set
            {
                premiumNoAVDetectedBorder = value;
                this.RaisePropertyChanged(() => this.PremiumNoAVDetectedBorder);
            }
        }

        string premiumNoAVDetectedHideUntil = "";
        public string PremiumNoAVDetectedHideUntil
        {
            get { return premiumNoAVDetectedHideUntil; }
            set
            {
                premiumNoAVDetectedHideUntil = value;
                this.RaisePropertyChanged(() => this.PremiumNoAVDetectedHideUntil);
            }
        }
        bool installSystemShieldBorder;
        public bool InstallSystemShieldBorder
        {
            get { return installSystemShieldBorder; }
            set
            {
                installSystemShieldBorder = value;
                this.RaisePropertyChanged(() => this.InstallSystemShieldBorder);
            }
        }

        string installSystemShieldHideUntil = "";
        public string InstallSystemShieldHideUntil
        {
            get { return installSystemShieldHideUntil; }
            set
            {
                installSystemShieldHideUntil = value;
                this.RaisePropertyChanged(() => this.InstallSystemShieldHideUntil);
            }
        }

        string ramJetHideUntil = "";
        public string RAMJetHideUntil
        {
            get { return ramJetHideUntil; }
            set
            {
                ramJetHideUntil = value;
                this.RaisePropertyChanged(() => this.RAMJetHideUntil);
            }
        }
        bool ramJetBorder;
        public bool RAMJetBorder
        {
            get { return ramJetBorder; }
            set
            {
                ramJetBorder = value;
                this.RaisePropertyChanged(() => this.RAMJetBorder);
            }
        }


        /// <summary>
        /// Title of the hide dialog, set by ProcessChangeClick from the tool model or from a
        /// fallback resource.
        /// </summary>
        string hideDialogTitle = "";
        public string HideDialogTitle
        {
            get { return hideDialogTitle; }
            set
            {
                hideDialogTitle = value;
                this.RaisePropertyChanged(() => this.HideDialogTitle);
            }
        }


        /// <summary>
        /// The panel visibility properties are set together at the start of OnViewLoadedEvent;
        /// GeneralSettingsVisibility starts collapsed here but is made visible at the start of each
        /// load.
        /// </summary>
        Visibility securityOptimizerVisibility = Visibility.Collapsed;
        public Visibility SecurityOptimizerVisibility
        {
            get {
                return this.securityOptimizerVisibility;
            }
            set
            {
                if (this.securityOptimizerVisibility != value)
                {
                    this.securityOptimizerVisibility = value;
                    this.RaisePropertyChanged(() => this.SecurityOptimizerVisibility);
                }
            }
        }

        Visibility aCVisibility = Visibility.Collapsed;
        public Visibility ACVisibility
        {
            get {
                return this.aCVisibility;
            }
            set
            {
                if (this.aCVisibility != value)
                {
                    this.aCVisibility = value;
                    this.RaisePropertyChanged(() => this.ACVisibility);
                }
            }
        }

        Visibility pCCleanupVisibility = Visibility.Collapsed;
        public Visibility PCCleanupVisibility
        {
            get {
                return this.pCCleanupVisibility;
            }
            set
            {
                if (this.pCCleanupVisibility != value)
                {
                    this.pCCleanupVisibility = value;
                    this.RaisePropertyChanged(() => this.PCCleanupVisibility);
                }
            }
        }

        Visibility generalSettingsVisibility = Visibility.Collapsed;
        public Visibility GeneralSettingsVisibility
        {
            get {
                return this.generalSettingsVisibility;
            }
            set
            {
                if (this.generalSettingsVisibility != value)
                {
                    this.generalSettingsVisibility = value;
                    this.RaisePropertyChanged(() => this.GeneralSettingsVisibility);
                }
            }
        }

        #endregion
        /// <summary>
        /// RegistryExcluded and InternetExcluded are replaced as whole lists by the two exclusion
        /// readers, and their setters raise PropertyChanged on every assignment so the bound lists
        /// refresh.
        /// </summary>
        List<KeyValuePair<string, string>> registryExcluded;
        public List<KeyValuePair<string, string>> RegistryExcluded
        {
            get { return registryExcluded; }
            set
            {
                registryExcluded = value;
                this.RaisePropertyChanged(() => this.RegistryExcluded);
            }
        }
        List<KeyValuePair<string, string>> internetExcluded;
        public List<KeyValuePair<string, string>> InternetExcluded
        {
            get { return internetExcluded; }
            set
            {
                internetExcluded = value;
                this.RaisePropertyChanged(() => this.InternetExcluded);
            }
        }
        /// <summary>
        /// The selected exclusion is a KeyValuePair struct; before anything is selected its Key is
        /// null, which the remove handlers treat as no selection.
        /// </summary>
        KeyValuePair<string, string> selectedRegistry;
        public KeyValuePair<string, string> SelectedRegistry
        {
            get { return this.selectedRegistry; }
            set
            {
                this.selectedRegistry = value;
                this.RaisePropertyChanged(() => this.SelectedRegistry);
            }
        }
        KeyValuePair<string, string> selectedInternet;
        public KeyValuePair<string, string> SelectedInternet
        {
            get { return selectedInternet; }
            set
            {
                selectedInternet = value;
                this.RaisePropertyChanged(() => this.SelectedInternet);
            }
        }
        /// <summary>
        /// Set from the entitlement on each load and forced true for SystemShieldToolID; when true,
        /// the load ends by publishing SSSettingsSelectedEvent.
        /// </summary>
        bool isSystemShield;
        public bool IsSystemShield
        {
            get { return isSystemShield; }
            set
            {
                isSystemShield = value;
                this.RaisePropertyChanged(() => this.IsSystemShield);
            }
        }

        Visibility ssSettingsVisibility = Visibility.Collapsed;
        public Visibility SSSettingsVisibility
        {
            get
            {
                return this.ssSettingsVisibility;
            }
            set
            {
                if (this.ssSettingsVisibility != value)
                {
                    this.ssSettingsVisibility = value;
                    this.RaisePropertyChanged(() => this.SSSettingsVisibility);
                }
            }
        }
    }


}
