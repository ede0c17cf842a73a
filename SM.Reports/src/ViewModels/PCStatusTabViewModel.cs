/*
 * Gathers memory, disk and startup-program figures from three SDK tools into change-notifying
 * properties for a status tab. A refresh is started by the refresh command, or by an
 * IntelliStatusSelectedEvent while no analysis runs. It clears every shown value and then runs the
 * memory, storage and startup analyses on three threads at once. The analyses set scalar
 * properties directly, while drive rows reach DiskItems only through queued dispatcher calls. A
 * three-entry flag array tracks which threads still work, and the startup thread re-enables
 * refresh and hides the progress grid when it ends. Two other commands open a cleanup wizard or a
 * memory optimizer.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;

using talnenia.SDKModels;
using System.ComponentModel.Composition;
using talnenia.Infrastructure;
using talnenia.Controller;
using talnenia.SDKCommon;
using talnenia.Resources.Resources;
using SM.Tools.Wizards.ViewModels;
using talnenia.Common;

namespace SM.Reports.ViewModels
{
    /// <summary>
    /// ViewModel for PCStatusTabView.
    /// </summary>
    [Export(typeof(PCStatusTabViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PCStatusTabViewModel : NotificationObject
    {
        /// <summary>
        /// Wizard view model that BtnPCCleanUpClicked prepares for the health checkup before the
        /// full view shows WizardParentControl.
        /// </summary>
        WizardParentViewModel WizardParentVM;
        /// <summary>
        /// Stored from the constructor so BtnMemOptimizeClicked can publish
        /// MemoryMechanicSelectedEvent later; the constructor itself subscribes through its
        /// parameter.
        /// </summary>
        IEventAggregator m_EventAggregator;

        /// <summary>
        /// MEF builds the class through this constructor, and the Shared creation policy makes it
        /// hand out one instance to every importer, so all importers see the same values and the
        /// same running analysis.
        /// </summary>
        [ImportingConstructor]
        public PCStatusTabViewModel(WizardParentViewModel wizardParentViewModel, IEventAggregator eventAggregator)
        {
            // This assignment sits before the try, so the wizard reference is kept even if a later
            // step throws and the exception is only logged.
            WizardParentVM = wizardParentViewModel;
            try
            {
                this.m_EventAggregator = eventAggregator;
                // Only this text starts as an empty string; the other text properties stay null
                // until ResetValues runs at the start of the first refresh.
                TxtPhysicalFreeMemValue = String.Empty;
                // These commands are built without a can-execute test, so they report that they
                // can always run; whether refresh is offered is carried separately by
                // BtnRefreshStatsEnabled.
                BtnRefreshStatsCommand = new DelegateCommand(BtnRefreshStatsClicked);
                BtnPCCleanUpCommand = new DelegateCommand(BtnPCCleanUpClicked);
                BtnMemOptimizeCommand = new DelegateCommand(BtnMemOptimizeClicked);
                // The collection is created once here; the code below only clears it and adds to
                // it, so anything bound to this instance keeps receiving its changes.
                DiskItems = new ObservableCollection<LDriveItem>();
                // Every publication of this event calls OnViewLoadedEvent, which starts a refresh
                // unless one is still running.
                eventAggregator.GetEvent<IntelliStatusSelectedEvent>().Subscribe(OnViewLoadedEvent);
            }
            catch (Exception e) { talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true); }
        }

        /// <summary>
        /// The int payload of the event is not used. For example, if the memory thread still has
        /// InProgress[0] set to true, the selection is ignored and the running analysis keeps
        /// filling the values.
        /// </summary>
        void OnViewLoadedEvent(int toolId)
        {
            // A refresh starts only when every entry of InProgress is false. The flags are set in
            // BtnRefreshStatsClicked and cleared as each analysis thread ends.
            if (InProgress.All(b => !b))
                BtnRefreshStatsClicked();
        }

        /// <summary>
        /// There is one flag for each of the three analysis threads that BtnRefreshStatsClicked
        /// starts.
        /// </summary>
        bool[] InProgress = new bool[3];
        /// <summary>
        /// Returns as soon as the three threads are started and does not wait for them; it runs on
        /// whichever thread executes the command or publishes the event.
        /// </summary>
        void BtnRefreshStatsClicked()
        {
            try
            {
                // All three flags are raised before any thread starts, so a selection event
                // handled in the meantime finds a refresh in progress and does not start another.
                InProgress[0] = true;
                InProgress[1] = true;
                InProgress[2] = true;
                // The progress grid flag and the refresh flag stay in this state until the startup
                // thread's lambda resets them.
                Grid_AnalysisInProgressVisibility = true;
                BtnRefreshStatsEnabled = false;
                // ResetValues runs on the calling thread before any worker starts, so the cleared
                // values are in place before the first new figure arrives.
                ResetValues();
                // The three analyses run at the same time on separate threads. Scalar properties
                // are set directly from those threads, but DiskItems is only changed through the
                // dispatcher, because a WPF ObservableCollection bound to a view has to be changed
                // on the UI thread. The startup thread hides the progress grid and re-enables
                // refresh however its analysis ends.
                Thread MemoryInfoThread = new Thread(() => { MemoryInfoAnalyze(); InProgress[0] = false; });
                // Each flag is cleared only after its method returns. The memory and storage
                // methods catch and log exceptions from their analysis work, so their flags are
                // cleared even when the tool call fails.
                Thread StorageInfoThread = new Thread(() => { StorageInfoAnalyze(); InProgress[1] = false; });
                // The lambda resets the grid flag, the refresh flag and InProgress[2] after
                // StartupInfoAnalyze returns. This includes the early returns inside that method,
                // which skip its own reset of the grid and refresh flags.
                Thread StartupInfoThread = new Thread(() => { StartupInfoAnalyze(); Grid_AnalysisInProgressVisibility = false; BtnRefreshStatsEnabled = true; InProgress[2] = false; });
                // New threads are foreground threads by default, so these keep the process alive
                // until their analysis ends. Starting them in this order does not decide which one
                // finishes first.
                MemoryInfoThread.Start();
                StorageInfoThread.Start();
                StartupInfoThread.Start();
            }
            catch (Exception e) { talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true); }
        }

        /// <summary>
        /// Prepares the wizard for the HealthCheckup tool first and only then asks AppContext to
        /// show WizardParentControl, so the view appears with the wizard already initialized.
        /// </summary>
        void BtnPCCleanUpClicked()
        {
            WizardParentVM.Init(ToolEnum.HealthCheckup);
            AppContext.DisplayFullView("WizardParentControl");
        }

        /// <summary>
        /// Changes only the shown view and publishes an event; it does not touch the status values
        /// or any analysis that is still running.
        /// </summary>
        void BtnMemOptimizeClicked()
        {
            AppContext.DisplayFullView("MemoryMechanicView");
            // The memory optimizer view is shown first, and then it is told it was selected. The
            // payload is 0.
            m_EventAggregator.GetEvent<MemoryMechanicSelectedEvent>().Publish(0);
        }

        /// <summary>
        /// Backing field for DiskItems, filled by the constructor with an empty collection.
        /// </summary>
        private ObservableCollection<LDriveItem> diskItems;
        /// <summary>
        /// The setter raises PropertyChanged only when a different collection instance is assigned.
        /// Clear and Add on the existing instance are reported by the collection's own
        /// CollectionChanged event instead.
        /// </summary>
        public ObservableCollection<LDriveItem> DiskItems
        {
            get { return this.diskItems; }
            set
            {
                if (this.diskItems != value)
                {
                    this.diskItems = value;
                    this.RaisePropertyChanged(() => this.DiskItems);
                }
            }
        }

        /// <summary>
        /// Runs BtnRefreshStatsClicked, the same refresh that a selection event starts when no
        /// analysis is running.
        /// </summary>
        public ICommand BtnRefreshStatsCommand { get; set; }

        /// <summary>
        /// Runs BtnPCCleanUpClicked, which opens the wizard for the health checkup.
        /// </summary>
        public ICommand BtnPCCleanUpCommand { get; set; }

        /// <summary>
        /// Runs BtnMemOptimizeClicked, which opens the memory optimizer view and tells it that it
        /// was selected.
        /// </summary>
        public ICommand BtnMemOptimizeCommand { get; set; }

        public ICommand BtnTotalStartupProgramsCommand { get; set; }

        public ICommand BtnTotalRunningProgramsCommand { get; set; }

        /// <summary>
        /// Looks for a row whose Drive equals the given text and stops at the first match; an empty
        /// DiskItems gives false. For example, with rows for "C:" and "D:", asking for "D:" returns
        /// true after one miss.
        /// </summary>
        private bool IsDriveAdded(string drive)
        {
            foreach (LDriveItem dk in this.DiskItems)
            {
                if (dk.Drive == drive)
                {
                    return true;
                }
            }
            return false;
        }

        #region EVENT HANDLERS

        /// <summary>
        /// Runs on its own thread. It asks the storage tool for an analysis, labels each drive as
        /// SSD or regular, queues the drives not yet shown for DiskItems, and finally sets the
        /// three free-space values. Its start and finish are logged at Info level.
        /// </summary>
        private void StorageInfoAnalyze()
        {
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);
            try
            {
                // The clear is queued at Background priority ahead of the Adds below, which use
                // the same priority. The dispatcher runs them in queue order, so old drives are
                // removed before new ones appear.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                                new Action(() =>
                                {
                                    DiskItems.Clear();
                                }));

                // Because tool is dynamic, PerformAction and the conversion of its result to
                // StorageInfoToolResult are resolved at run time. A missing member or a result of
                // another type throws, and the catch below logs it.
                dynamic tool = SDKModel.Tools[ToolEnum.StorageInfo];
                StorageInfoToolResult StorageInfo = tool.PerformAction(ActionEnum.analyze, "recommended", false);
                foreach (LDriveItem ld in StorageInfo.LDrives)
                {
                    // The label is written onto the item object the tool returned, so the row that
                    // later reaches DiskItems already carries its drive-type text. Drives that are
                    // skipped as already shown get the label too.
                    if (ld.IsSSD)
                    {
                        ld.DriveTypeFmt = Resources.DriveTypeSSD;
                    }
                    else
                    {
                        ld.DriveTypeFmt = Resources.DriveTypeRegular;
                    }

                    // This check reads DiskItems from the worker thread. It sees only drives
                    // already added on the UI thread, not Adds that are still queued.
                    if (!IsDriveAdded(ld.Drive))
                    {
                        // Each Add is queued at Background priority behind the earlier Clear, so
                        // the UI thread adds the drives in the order the tool listed them.
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                              new Action(() =>
                              {
                                  DiskItems.Add(ld);
                              }));
                    }
                }
                // The bar shows the used share. For example, PctFreeSpace 35 gives a bar of 65,
                // while the text shows "35".
                this.PbTotalFreeSpaceValue = (100 - StorageInfo.LDrives.PctFreeSpace);
                this.TxtTotalFreeSpaceValue = StorageInfo.LDrives.PctFreeSpace.ToString();
                this.TxtTotalFreeSpaceHeader = StorageInfo.LDrives.FreeSpaceFmt;
            }
            catch (Exception e) { talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true); }
            // This entry is logged after the catch, so it appears both on success and after a
            // logged failure. If the tool call or the loop throws, the free-space values keep the
            // zero and empty values from ResetValues, while drives queued before the failure still
            // reach DiskItems.
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
        }

        /// <summary>
        /// Runs on its own thread. It copies the memory tool's formatted figures into the text
        /// properties and derives the two memory-load values from MemoryLoad.
        /// </summary>
        private void MemoryInfoAnalyze()
        {
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);
            try
            {
                // As in the storage analysis, the call on the dynamic tool and the conversion of
                // its result are resolved at run time, and any failure goes to the catch below.
                dynamic tool = SDKModel.Tools[ToolEnum.MemInfo];
                MemInfoToolResult MemInfo = tool.PerformAction(ActionEnum.analyze, "recommended", false);
                // The values are assigned one by one. If reading a member throws partway, the ones
                // already set keep their new text and the rest stay empty from ResetValues.
                this.TxtPhysicalFreeMemValue = MemInfo.PhysicalFreeFmt;
                this.TxtPhysicalTotalMemValue = MemInfo.PhysicalTotalFmt;
                this.TxtVirtualFreeMemValue = MemInfo.VirtualFreeFmt;
                this.TxtVirtualTotalMemValue = MemInfo.VirtualTotalFmt;
                // MemoryLoad is stored unchanged as the progress value and read back through the
                // property on the next line.
                this.PbFreeMemValue = MemInfo.MemoryLoad;
                // MemoryLoad is the percentage in use. For example, a load of 72 gives "28".
                // Math.Abs keeps the result non-negative if the load goes above 100.
                this.PbMemPercentFreeSpaceValue = Math.Abs(100 - PbFreeMemValue).ToString();
                // TxtFreeTotalMemValue receives the same physical-free text as
                // TxtPhysicalFreeMemValue above.
                this.TxtFreeTotalMemValue = MemInfo.PhysicalFreeFmt;
                this.TxtPageFileFreeMemValue = MemInfo.PagefileFreeFmt;
                this.TxtPageFileTotalMemValue = MemInfo.PagefileTotalFmt;
            }
            catch (Exception e) { talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true); }
            // Logged after the catch, so it appears whether the memory analysis succeeded or
            // failed.
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);
        }

        /// <summary>
        /// Empty strings and zeros are the starting point for the += and ++ in StartupInfoAnalyze.
        /// Without them, a second refresh would add onto the figures from the first.
        /// </summary>
        private void ResetValues()
        {
            // Runs on the thread that called BtnRefreshStatsClicked. Every setter raises
            // PropertyChanged only on a real change, so resetting a value that is already zero or
            // empty raises nothing.
            Txt_TotalRunningPrograms = 0;
            Txt_StCatDangerousListR = String.Empty;
            Txt_StCatDangerousList = String.Empty;
            Txt_StCatNecessaryListR = String.Empty;
            Txt_StCatNecessaryList = String.Empty;
            Txt_StCatUnnecessaryListR = String.Empty;
            Txt_StCatUnnecessaryList = String.Empty;
            Txt_StCatSystemListR = String.Empty;
            Txt_StCatSystemList = String.Empty;
            Txt_StCatUnknownListR = String.Empty;
            Txt_StCatUnknownList = String.Empty;
            Txt_StCatOptionalListR = String.Empty;
            Txt_StCatOptionalList = String.Empty;
            // Counters return to zero so that the ++ in StartupInfoAnalyze counts this refresh
            // only. For example, four stopped System entries found by two refreshes in a row show
            // 4 both times, not 8.
            Txt_StCatDangerousR = 0;
            Txt_StCatDangerous = 0;
            Txt_StCatNecessaryR = 0;
            Txt_StCatNecessary = 0;
            Txt_StCatUnnecessaryR = 0;
            Txt_StCatUnnecessary = 0;
            Txt_StCatSystemR = 0;
            Txt_StCatSystem = 0;
            Txt_StCatUnknownR = 0;
            Txt_StCatUnknown = 0;
            Txt_StCatOptionalR = 0;
            Txt_StCatOptional = 0;
            // All twelve category flags are hidden here; StartupInfoAnalyze sets each one again
            // from the new counters once it has counted every entry.
            Btn_SystemR_Visible = false;
            Btn_NecessaryR_Visible = false;
            Btn_UnnecessaryR_Visible = false;
            Btn_OptionalR_Visible = false;
            Btn_UnknownR_Visible = false;
            Btn_DangerousR_Visible = false;
            Btn_System_Visible = false;
            Btn_Necessary_Visible = false;
            Btn_Unnecessary_Visible = false;
            Btn_Optional_Visible = false;
            Btn_Unknown_Visible = false;
            Btn_Dangerous_Visible = false;
            // Memory and disk values are cleared as well, so figures from the last refresh do not
            // stay next to new ones while the threads run.
            TxtPhysicalFreeMemValue = String.Empty;
            TxtPhysicalTotalMemValue = String.Empty;
            TxtVirtualFreeMemValue = String.Empty;
            TxtVirtualTotalMemValue = String.Empty;
            PbFreeMemValue = 0;
            PbMemPercentFreeSpaceValue = String.Empty;
            TxtFreeTotalMemValue = String.Empty;
            TxtPageFileFreeMemValue = String.Empty;
            TxtPageFileTotalMemValue = String.Empty;
            PbTotalFreeSpaceValue = 0;
            TxtTotalFreeSpaceValue = String.Empty;
            // Txt_TotalStartupItems is not among the values cleared here; it keeps the last total
            // until StartupInfoAnalyze computes a new one.
            TxtTotalFreeSpaceHeader = String.Empty;
            // DiskItems may only be changed on the UI thread, so the clear is queued like the
            // other collection changes.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                              new Action(() =>
                              {
                                  // This Clear and the one queued by StorageInfoAnalyze both run
                                  // before any Add. This one is queued before the threads start,
                                  // and the other is queued ahead of its own Adds.
                                  DiskItems.Clear();
                              }));
        }

        /// <summary>
        /// Runs on its own thread. It analyzes startup entries with the startup optimizer tool and
        /// sorts each entry from its registry, startup-folder and services subtools into one of six
        /// categories, split by running state. It then sets the button flags and the overall total.
        /// </summary>
        private void StartupInfoAnalyze()
        {
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread start", Category.Info, Priority.Low);
            // Stays null unless the tool call returns a value; the checks after the try use it to
            // stop when no result came back.
            StartupOptimizerToolResult Startup = null;
            try
            {
                dynamic tool = SDKModel.Tools[ToolEnum.StartupOptimizer];
                // Recommended is tried first, then other. If the tool has neither profile, the
                // empty string is passed.
                string profile = "";
                // Profiles is looked up with the enum names as strings. For example, a tool that
                // holds only an "other" profile is analyzed with "other", and one holding both
                // uses "Recommended".
                if (tool.Profiles.ContainsKey(ProfileEnum.Recommended.ToString()))
                    profile = ProfileEnum.Recommended.ToString();
                else if (tool.Profiles.ContainsKey(ProfileEnum.other.ToString()))
                    profile = ProfileEnum.other.ToString();
                // Because tool is dynamic, the result is converted to StartupOptimizerToolResult
                // at run time.
                Startup = tool.PerformAction(ActionEnum.analyze, profile, false);
            }
            catch (Exception e)
            {
                // After a logged failure the method returns with every counter still zero and
                // every category button hidden; the thread lambda then hides the grid and
                // re-enables refresh.
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true);
                return;
            }

            // A failed or empty analysis ends the method here, and none of the category counters
            // are summarized.
            if (Startup == null)
                return;
            if (Startup.Tools == null)
                return;

            // Subtools are processed in the order the tool returns them and all add to the same
            // counters, so an entry that two subtools both list is counted twice.
            foreach (StartupSubtoolResult SubTool in Startup.Tools)
            {
                // Only the registry, startup folder and services subtools are counted; any other
                // ToolID matches no case and is skipped.
                switch (SubTool.ToolID)
                {
                    // The two case labels share one body, so registry and startup folder entries
                    // are counted in the same way.
                    case ToolEnum.StartupOptimizer_Registry:
                    case ToolEnum.StartupOptimizer_Startupfolder:
                        // A null item list ends the whole method, not just this subtool, so any
                        // subtools after it are not counted.
                        if (SubTool.Items == null)
                            return;
                        // The foreach casts each element of Items to StartupFileItem; an element
                        // of another type throws InvalidCastException.
                        foreach (StartupFileItem regItem in SubTool.Items)
                        {
                            // The running total counts every running item, whatever its category,
                            // including categories the switch below does not handle.
                            if (regItem.IsRunning.HasValue)
                            {
                                if (regItem.IsRunning.Value == true)
                                {
                                    Txt_TotalRunningPrograms++;
                                }
                            }

                            // Each item lands in exactly one counter and one list. Items whose
                            // IsRunning is null are treated as not running. Categories not listed
                            // here are counted only in the running total.
                            switch (regItem.Category)
                            {
                                // Danger entries feed the Dangerous counters and lists.
                                case TUDCategory.Danger:
                                    if (regItem.IsRunning.HasValue)
                                    {
                                        if (regItem.IsRunning.Value == true)
                                        {
                                            Txt_StCatDangerousR++;
                                            // Each name ends with a newline. For example, two
                                            // items give "A\nB\n".
                                            Txt_StCatDangerousListR += regItem.DisplayName + "\n";
                                        }
                                        else
                                        {
                                            // The counter and its list grow together, so the count
                                            // matches the number of lines in the list. For
                                            // example, three stopped Danger entries give 3 and
                                            // three lines.
                                            Txt_StCatDangerous++;
                                            Txt_StCatDangerousList += regItem.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatDangerous++;
                                        Txt_StCatDangerousList += regItem.DisplayName + "\n";
                                    }
                                    break;
                                // Necessary entries split the same way into the running and
                                // not-running Necessary properties.
                                case TUDCategory.Necessary:
                                    if (regItem.IsRunning.HasValue)
                                    {
                                        if (regItem.IsRunning.Value == true)
                                        {
                                            Txt_StCatNecessaryR++;
                                            Txt_StCatNecessaryListR += regItem.DisplayName + "\n";

                                        }
                                        else
                                        {
                                            Txt_StCatNecessary++;
                                            Txt_StCatNecessaryList += regItem.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatNecessary++;
                                        Txt_StCatNecessaryList += regItem.DisplayName + "\n";
                                    }
                                    break;
                                // System entries feed the System properties under the same running
                                // rule.
                                case TUDCategory.System:
                                    if (regItem.IsRunning.HasValue)
                                    {
                                        if (regItem.IsRunning.Value == true)
                                        {
                                            Txt_StCatSystemR++;
                                            Txt_StCatSystemListR += regItem.DisplayName + "\n";
                                        }
                                        else
                                        {
                                            Txt_StCatSystem++;
                                            Txt_StCatSystemList += regItem.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatSystem++;
                                        Txt_StCatSystemList += regItem.DisplayName + "\n";
                                    }
                                    break;
                                // Unknown entries feed the Unknown properties under the same
                                // running rule.
                                case TUDCategory.Unknown:
                                    if (regItem.IsRunning.HasValue)
                                    {
                                        if (regItem.IsRunning.Value == true)
                                        {
                                            Txt_StCatUnknownR++;
                                            Txt_StCatUnknownListR += regItem.DisplayName + "\n";
                                        }
                                        else
                                        {
                                            Txt_StCatUnknown++;
                                            Txt_StCatUnknownList += regItem.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatUnknown++;
                                        Txt_StCatUnknownList += regItem.DisplayName + "\n";
                                    }
                                    break;
                                // Optional entries feed the Optional properties under the same
                                // running rule.
                                case TUDCategory.Optional:
                                    if (regItem.IsRunning.HasValue)
                                    {
                                        if (regItem.IsRunning.Value == true)
                                        {
                                            Txt_StCatOptionalR++;
                                            Txt_StCatOptionalListR += regItem.DisplayName + "\n";
                                        }
                                        else
                                        {
                                            Txt_StCatOptional++;
                                            Txt_StCatOptionalList += regItem.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatOptional++;
                                        Txt_StCatOptionalList += regItem.DisplayName + "\n";
                                    }
                                    break;
                                // The Useless category feeds the Unnecessary counters and lists;
                                // there is no property named after Useless.
                                case TUDCategory.Useless:
                                    if (regItem.IsRunning.HasValue)
                                    {
                                        if (regItem.IsRunning.Value == true)
                                        {
                                            Txt_StCatUnnecessaryR++;
                                            Txt_StCatUnnecessaryListR += regItem.DisplayName + "\n";
                                        }
                                        else
                                        {
                                            Txt_StCatUnnecessary++;
                                            Txt_StCatUnnecessaryList += regItem.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatUnnecessary++;
                                        Txt_StCatUnnecessaryList += regItem.DisplayName + "\n";
                                    }
                                    break;
                            }
                        }
                        // Ends this subtool's case; the outer loop moves on to the next subtool.
                        break;
                    // Services follow the same category and running rules as the registry and
                    // startup folder entries above.
                    case ToolEnum.StartupOptimizer_Services:
                        // As for file entries, a null item list ends the whole method, so later
                        // subtools are not counted.
                        if (SubTool.Items == null)
                            return;
                        // Service elements are cast to StartupServiceItem instead of
                        // StartupFileItem; an element of another type throws InvalidCastException.
                        foreach (StartupServiceItem item in SubTool.Items)
                        {
                            // Running services add to the same running total as running file
                            // entries.
                            if (item.IsRunning.HasValue)
                            {
                                if (item.IsRunning.Value == true)
                                {
                                    Txt_TotalRunningPrograms++;
                                }
                            }

                            switch (item.Category)
                            {
                                case TUDCategory.Danger:
                                    if (item.IsRunning.HasValue)
                                    {
                                        if (item.IsRunning.Value == true)
                                        {
                                            Txt_StCatDangerousR++;
                                            Txt_StCatDangerousListR += item.DisplayName + "\n";
                                        }
                                        else
                                        {
                                            Txt_StCatDangerous++;
                                            Txt_StCatDangerousList += item.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatDangerous++;
                                        Txt_StCatDangerousList += item.DisplayName + "\n";
                                    }
                                    break;
                                case TUDCategory.Necessary:
                                    if (item.IsRunning.HasValue)
                                    {
                                        if (item.IsRunning.Value == true)
                                        {
                                            Txt_StCatNecessaryR++;
                                            Txt_StCatNecessaryListR += item.DisplayName + "\n";
                                        }
                                        else
                                        {
                                            Txt_StCatNecessary++;
                                            Txt_StCatNecessaryList += item.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatNecessary++;
                                        Txt_StCatNecessaryList += item.DisplayName + "\n";
                                    }
                                    break;
                                // Useless services also go to the Unnecessary properties.
                                case TUDCategory.Useless:
                                    if (item.IsRunning.HasValue)
                                    {
                                        if (item.IsRunning.Value == true)
                                        {
                                            Txt_StCatUnnecessaryR++;
                                            Txt_StCatUnnecessaryListR += item.DisplayName + "\n";
                                        }
                                        else
                                        {
                                            Txt_StCatUnnecessary++;
                                            Txt_StCatUnnecessaryList += item.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatUnnecessary++;
                                        Txt_StCatUnnecessaryList += item.DisplayName + "\n";
                                    }
                                    break;
                                case TUDCategory.System:
                                    if (item.IsRunning.HasValue)
                                    {
                                        if (item.IsRunning.Value == true)
                                        {
                                            Txt_StCatSystemR++;
                                            Txt_StCatSystemListR += item.DisplayName + "\n";
                                        }
                                        else
                                        {
                                            Txt_StCatSystem++;
                                            Txt_StCatSystemList += item.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatSystem++;
                                        Txt_StCatSystemList += item.DisplayName + "\n";
                                    }
                                    break;
                                case TUDCategory.Unknown:
                                    if (item.IsRunning.HasValue)
                                    {
                                        if (item.IsRunning.Value == true)
                                        {
                                            Txt_StCatUnknownR++;
                                            Txt_StCatUnknownListR += item.DisplayName + "\n";
                                        }
                                        else
                                        {
                                            Txt_StCatUnknown++;
                                            Txt_StCatUnknownList += item.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatUnknown++;
                                        Txt_StCatUnknownList += item.DisplayName + "\n";
                                    }
                                    break;
                                case TUDCategory.Optional:
                                    if (item.IsRunning.HasValue)
                                    {
                                        if (item.IsRunning.Value == true)
                                        {
                                            Txt_StCatOptionalR++;
                                            Txt_StCatOptionalListR += item.DisplayName + "\n";
                                        }
                                        else
                                        {
                                            Txt_StCatOptional++;
                                            Txt_StCatOptionalList += item.DisplayName + "\n";
                                        }
                                    }
                                    else
                                    {
                                        Txt_StCatOptional++;
                                        Txt_StCatOptionalList += item.DisplayName + "\n";
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }


            // Only the startup thread hides the progress grid and re-enables refresh. It does not
            // wait for the memory or storage threads.
            Grid_AnalysisInProgressVisibility = false;

            // A category button is shown only when its counter is above zero. It is also set to
            // false explicitly, because a refresh starts from false anyway but the values can
            // still change while a refresh is running.
            if (Txt_StCatDangerous > 0)
                this.Btn_Dangerous_Visible = true;
            else
                this.Btn_Dangerous_Visible = false;
            // These six checks read the not-running counters; the six after them read the running
            // ones.
            if (this.Txt_StCatOptional > 0)
                this.Btn_Optional_Visible = true;
            else
                this.Btn_Optional_Visible = false;
            if (this.Txt_StCatUnknown > 0)
                this.Btn_Unknown_Visible = true;
            else
                this.Btn_Unknown_Visible = false;
            if (this.Txt_StCatSystem > 0)
                this.Btn_System_Visible = true;
            else
                this.Btn_System_Visible = false;
            if (this.Txt_StCatNecessary > 0)
                this.Btn_Necessary_Visible = true;
            else
                this.Btn_Necessary_Visible = false;
            if (this.Txt_StCatUnnecessary > 0)
                this.Btn_Unnecessary_Visible = true;
            else
                this.Btn_Unnecessary_Visible = false;

            // For example, a DangerousR count of 2 shows its button, while 0 hides it again.
            if (this.Txt_StCatDangerousR > 0)
                this.Btn_DangerousR_Visible = true;
            else
                this.Btn_DangerousR_Visible = false;
            if (this.Txt_StCatOptionalR > 0)
                this.Btn_OptionalR_Visible = true;
            else
                this.Btn_OptionalR_Visible = false;
            if (this.Txt_StCatUnknownR > 0)
                this.Btn_UnknownR_Visible = true;
            else
                this.Btn_UnknownR_Visible = false;
            if (this.Txt_StCatSystemR > 0)
                this.Btn_SystemR_Visible = true;
            else
                this.Btn_SystemR_Visible = false;
            if (this.Txt_StCatNecessaryR > 0)
                this.Btn_NecessaryR_Visible = true;
            else
                this.Btn_NecessaryR_Visible = false;
            if (this.Txt_StCatUnnecessaryR > 0)
                this.Btn_UnnecessaryR_Visible = true;
            else
                this.Btn_UnnecessaryR_Visible = false;
            // The total adds the running and not-running counters of every category. For example,
            // 2 Dangerous, 1 DangerousR and 4 System give 7.
            this.Txt_TotalStartupItems = this.Txt_StCatDangerous + this.Txt_StCatOptional + this.Txt_StCatUnknown + this.Txt_StCatSystem + this.Txt_StCatNecessary + this.Txt_StCatUnnecessary
                                    + this.Txt_StCatDangerousR + this.Txt_StCatOptionalR + this.Txt_StCatUnknownR + this.Txt_StCatSystemR + this.Txt_StCatNecessaryR + this.Txt_StCatUnnecessaryR;
            // The thread lambda sets this flag to true once more afterward, but the setter then
            // finds no change and raises nothing.
            BtnRefreshStatsEnabled = true;
            talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName() + " Thread finish", Category.Info, Priority.Low);

        }

        /// <summary>
        /// Shown when any running System entry was counted. It is set from Txt_StCatSystemR at the
        /// end of the startup analysis and is false after ResetValues.
        /// </summary>
        private bool btn_SystemR_Visible;
        public bool Btn_SystemR_Visible
        {
            get
            {
                return this.btn_SystemR_Visible;
            }
            set
            {
                // The comparison skips the notification when the value is unchanged.
                // RaisePropertyChanged takes the property name from the lambda expression, so a
                // rename of the property carries over to the notification.
                if (this.btn_SystemR_Visible != value)
                {
                    this.btn_SystemR_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_SystemR_Visible);
                }
            }
        }

        /// <summary>
        /// Shown when any running Necessary entry was counted; derived from Txt_StCatNecessaryR.
        /// </summary>
        private bool btn_NecessaryR_Visible;
        public bool Btn_NecessaryR_Visible
        {
            get
            {
                return this.btn_NecessaryR_Visible;
            }
            set
            {
                if (this.btn_NecessaryR_Visible != value)
                {
                    this.btn_NecessaryR_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_NecessaryR_Visible);
                }
            }
        }

        /// <summary>
        /// Shown when any running Useless entry was counted; derived from Txt_StCatUnnecessaryR.
        /// </summary>
        private bool btn_UnnecessaryR_Visible;
        public bool Btn_UnnecessaryR_Visible
        {
            get
            {
                return this.btn_UnnecessaryR_Visible;
            }
            set
            {
                if (this.btn_UnnecessaryR_Visible != value)
                {
                    this.btn_UnnecessaryR_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_UnnecessaryR_Visible);
                }
            }
        }

        /// <summary>
        /// Shown when any running Optional entry was counted; derived from Txt_StCatOptionalR.
        /// </summary>
        private bool btn_OptionalR_Visible;
        public bool Btn_OptionalR_Visible
        {
            get
            {
                return this.btn_OptionalR_Visible;
            }
            set
            {
                if (this.btn_OptionalR_Visible != value)
                {
                    this.btn_OptionalR_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_OptionalR_Visible);
                }
            }
        }

        /// <summary>
        /// Shown when any running Unknown entry was counted; derived from Txt_StCatUnknownR.
        /// </summary>
        private bool btn_UnknownR_Visible;
        public bool Btn_UnknownR_Visible
        {
            get
            {
                return this.btn_UnknownR_Visible;
            }
            set
            {
                if (this.btn_UnknownR_Visible != value)
                {
                    this.btn_UnknownR_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_UnknownR_Visible);
                }
            }
        }

        /// <summary>
        /// Shown when any running Danger entry was counted; derived from Txt_StCatDangerousR.
        /// </summary>
        private bool btn_DangerousR_Visible;
        public bool Btn_DangerousR_Visible
        {
            get
            {
                return this.btn_DangerousR_Visible;
            }
            set
            {
                if (this.btn_DangerousR_Visible != value)
                {
                    this.btn_DangerousR_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_DangerousR_Visible);
                }
            }
        }

        /// <summary>
        /// Shown when any System entry that is not running, or has no running state, was counted;
        /// derived from Txt_StCatSystem.
        /// </summary>
        private bool btn_System_Visible;
        public bool Btn_System_Visible
        {
            get
            {
                return this.btn_System_Visible;
            }
            set
            {
                if (this.btn_System_Visible != value)
                {
                    this.btn_System_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_System_Visible);
                }
            }
        }

        /// <summary>
        /// Same rule for Necessary entries, derived from Txt_StCatNecessary.
        /// </summary>
        private bool btn_Necessary_Visible;
        public bool Btn_Necessary_Visible
        {
            get
            {
                return this.btn_Necessary_Visible;
            }
            set
            {
                if (this.btn_Necessary_Visible != value)
                {
                    this.btn_Necessary_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_Necessary_Visible);
                }
            }
        }

        /// <summary>
        /// Same rule for Useless entries, derived from Txt_StCatUnnecessary.
        /// </summary>
        private bool btn_Unnecessary_Visible;
        public bool Btn_Unnecessary_Visible
        {
            get
            {
                return this.btn_Unnecessary_Visible;
            }
            set
            {
                if (this.btn_Unnecessary_Visible != value)
                {
                    this.btn_Unnecessary_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_Unnecessary_Visible);
                }
            }
        }

        /// <summary>
        /// Same rule for Optional entries, derived from Txt_StCatOptional.
        /// </summary>
        private bool btn_Optional_Visible;
        public bool Btn_Optional_Visible
        {
            get
            {
                return this.btn_Optional_Visible;
            }
            set
            {
                if (this.btn_Optional_Visible != value)
                {
                    this.btn_Optional_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_Optional_Visible);
                }
            }
        }

        /// <summary>
        /// Same rule for Unknown entries, derived from Txt_StCatUnknown.
        /// </summary>
        private bool btn_Unknown_Visible;
        public bool Btn_Unknown_Visible
        {
            get
            {
                return this.btn_Unknown_Visible;
            }
            set
            {
                if (this.btn_Unknown_Visible != value)
                {
                    this.btn_Unknown_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_Unknown_Visible);
                }
            }
        }

        /// <summary>
        /// Same rule for Danger entries, derived from Txt_StCatDangerous.
        /// </summary>
        private bool btn_Dangerous_Visible;
        public bool Btn_Dangerous_Visible
        {
            get
            {
                return this.btn_Dangerous_Visible;
            }
            set
            {
                if (this.btn_Dangerous_Visible != value)
                {
                    this.btn_Dangerous_Visible = value;
                    this.RaisePropertyChanged(() => this.Btn_Dangerous_Visible);
                }
            }
        }

        /// <summary>
        /// Number of startup entries whose IsRunning is true, across all counted subtools and in
        /// any category; it is not part of Txt_TotalStartupItems.
        /// </summary>
        private int txt_TotalRunningPrograms;
        public int Txt_TotalRunningPrograms
        {
            get
            {
                return this.txt_TotalRunningPrograms;
            }
            set
            {
                if (this.txt_TotalRunningPrograms != value)
                {
                    this.txt_TotalRunningPrograms = value;
                    this.RaisePropertyChanged(() => this.Txt_TotalRunningPrograms);
                }
            }
        }

        /// <summary>
        /// Danger entries that are not running or have no running state. Each ++ on this property
        /// reads it and writes it back through the setter, so PropertyChanged is raised once per
        /// counted entry.
        /// </summary>
        private int txt_StCatDangerous;
        public int Txt_StCatDangerous
        {
            get
            {
                return this.txt_StCatDangerous;
            }
            set
            {
                if (this.txt_StCatDangerous != value)
                {
                    this.txt_StCatDangerous = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatDangerous);
                }
            }
        }

        /// <summary>
        /// Names of those entries, each followed by a newline.
        /// </summary>
        private string txt_StCatDangerousList;
        public string Txt_StCatDangerousList
        {
            get
            {
                return this.txt_StCatDangerousList;
            }
            set
            {
                // Strings compare by content here, so assigning an equal string raises nothing.
                // Each += builds a new string, which always differs because it adds at least a
                // newline.
                if (this.txt_StCatDangerousList != value)
                {
                    this.txt_StCatDangerousList = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatDangerousList);
                }
            }
        }

        /// <summary>
        /// Unknown entries that are not running or have no running state.
        /// </summary>
        private int txt_StCatUnknown;
        public int Txt_StCatUnknown
        {
            get
            {
                return this.txt_StCatUnknown;
            }
            set
            {
                if (this.txt_StCatUnknown != value)
                {
                    this.txt_StCatUnknown = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatUnknown);
                }
            }
        }

        /// <summary>
        /// Names for Txt_StCatUnknown, one per line.
        /// </summary>
        private string txt_StCatUnknownList;
        public string Txt_StCatUnknownList
        {
            get
            {
                return this.txt_StCatUnknownList;
            }
            set
            {
                if (this.txt_StCatUnknownList != value)
                {
                    this.txt_StCatUnknownList = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatUnknownList);
                }
            }
        }

        /// <summary>
        /// Optional entries that are not running or have no running state.
        /// </summary>
        private int txt_StCatOptional;
        public int Txt_StCatOptional
        {
            get
            {
                return this.txt_StCatOptional;
            }
            set
            {
                if (this.txt_StCatOptional != value)
                {
                    this.txt_StCatOptional = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatOptional);
                }
            }
        }

        /// <summary>
        /// Names for Txt_StCatOptional, one per line.
        /// </summary>
        private string txt_StCatOptionalList;
        public string Txt_StCatOptionalList
        {
            get
            {
                return this.txt_StCatOptionalList;
            }
            set
            {
                if (this.txt_StCatOptionalList != value)
                {
                    this.txt_StCatOptionalList = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatOptionalList);
                }
            }
        }

        /// <summary>
        /// Necessary entries that are not running or have no running state.
        /// </summary>
        private int txt_StCatNecessary;
        public int Txt_StCatNecessary
        {
            get
            {
                return this.txt_StCatNecessary;
            }
            set
            {
                if (this.txt_StCatNecessary != value)
                {
                    this.txt_StCatNecessary = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatNecessary);
                }
            }
        }

        /// <summary>
        /// Names for Txt_StCatNecessary, one per line.
        /// </summary>
        private string txt_StCatNecessaryList;
        public string Txt_StCatNecessaryList
        {
            get
            {
                return this.txt_StCatNecessaryList;
            }
            set
            {
                if (this.txt_StCatNecessaryList != value)
                {
                    this.txt_StCatNecessaryList = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatNecessaryList);
                }
            }
        }

        /// <summary>
        /// Useless entries that are not running or have no running state.
        /// </summary>
        private int txt_StCatUnnecessary;
        public int Txt_StCatUnnecessary
        {
            get
            {
                return this.txt_StCatUnnecessary;
            }
            set
            {
                if (this.txt_StCatUnnecessary != value)
                {
                    this.txt_StCatUnnecessary = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatUnnecessary);
                }
            }
        }

        /// <summary>
        /// Names for Txt_StCatUnnecessary, one per line.
        /// </summary>
        private string txt_StCatUnnecessaryList;
        public string Txt_StCatUnnecessaryList
        {
            get
            {
                return this.txt_StCatUnnecessaryList;
            }
            set
            {
                if (this.txt_StCatUnnecessaryList != value)
                {
                    this.txt_StCatUnnecessaryList = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatUnnecessaryList);
                }
            }
        }

        /// <summary>
        /// System entries that are not running or have no running state.
        /// </summary>
        private int txt_StCatSystem;
        public int Txt_StCatSystem
        {
            get
            {
                return this.txt_StCatSystem;
            }
            set
            {
                if (this.txt_StCatSystem != value)
                {
                    this.txt_StCatSystem = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatSystem);
                }
            }
        }

        /// <summary>
        /// Names for Txt_StCatSystem, one per line.
        /// </summary>
        private string txt_StCatSystemList;
        public string Txt_StCatSystemList
        {
            get
            {
                return this.txt_StCatSystemList;
            }
            set
            {
                if (this.txt_StCatSystemList != value)
                {
                    this.txt_StCatSystemList = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatSystemList);
                }
            }
        }

        /// <summary>
        /// Danger entries whose IsRunning is true; the running counterpart of Txt_StCatDangerous.
        /// </summary>
        private int txt_StCatDangerousR;
        public int Txt_StCatDangerousR
        {
            get
            {
                return this.txt_StCatDangerousR;
            }
            set
            {
                if (this.txt_StCatDangerousR != value)
                {
                    this.txt_StCatDangerousR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatDangerousR);
                }
            }
        }

        /// <summary>
        /// Names for Txt_StCatDangerousR, one per line.
        /// </summary>
        private string txt_StCatDangerousListR;
        public string Txt_StCatDangerousListR
        {
            get
            {
                return this.txt_StCatDangerousListR;
            }
            set
            {
                if (this.txt_StCatDangerousListR != value)
                {
                    this.txt_StCatDangerousListR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatDangerousListR);
                }
            }
        }

        /// <summary>
        /// Unknown entries whose IsRunning is true.
        /// </summary>
        private int txt_StCatUnknownR;
        public int Txt_StCatUnknownR
        {
            get
            {
                return this.txt_StCatUnknownR;
            }
            set
            {
                if (this.txt_StCatUnknownR != value)
                {
                    this.txt_StCatUnknownR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatUnknownR);
                }
            }
        }

        /// <summary>
        /// Names for Txt_StCatUnknownR, one per line.
        /// </summary>
        private string txt_StCatUnknownListR;
        public string Txt_StCatUnknownListR
        {
            get
            {
                return this.txt_StCatUnknownListR;
            }
            set
            {
                if (this.txt_StCatUnknownListR != value)
                {
                    this.txt_StCatUnknownListR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatUnknownListR);
                }
            }
        }

        /// <summary>
        /// Optional entries whose IsRunning is true.
        /// </summary>
        private int txt_StCatOptionalR;
        public int Txt_StCatOptionalR
        {
            get
            {
                return this.txt_StCatOptionalR;
            }
            set
            {
                if (this.txt_StCatOptionalR != value)
                {
                    this.txt_StCatOptionalR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatOptionalR);
                }
            }
        }

        /// <summary>
        /// Names for Txt_StCatOptionalR, one per line.
        /// </summary>
        private string txt_StCatOptionalListR;
        public string Txt_StCatOptionalListR
        {
            get
            {
                return this.txt_StCatOptionalListR;
            }
            set
            {
                if (this.txt_StCatOptionalListR != value)
                {
                    this.txt_StCatOptionalListR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatOptionalListR);
                }
            }
        }

        /// <summary>
        /// Necessary entries whose IsRunning is true.
        /// </summary>
        private int txt_StCatNecessaryR;
        public int Txt_StCatNecessaryR
        {
            get
            {
                return this.txt_StCatNecessaryR;
            }
            set
            {
                if (this.txt_StCatNecessaryR != value)
                {
                    this.txt_StCatNecessaryR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatNecessaryR);
                }
            }
        }

        /// <summary>
        /// Names for Txt_StCatNecessaryR, one per line.
        /// </summary>
        private string txt_StCatNecessaryListR;
        public string Txt_StCatNecessaryListR
        {
            get
            {
                return this.txt_StCatNecessaryListR;
            }
            set
            {
                if (this.txt_StCatNecessaryListR != value)
                {
                    this.txt_StCatNecessaryListR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatNecessaryListR);
                }
            }
        }

        /// <summary>
        /// Useless entries whose IsRunning is true.
        /// </summary>
        private int txt_StCatUnnecessaryR;
        public int Txt_StCatUnnecessaryR
        {
            get
            {
                return this.txt_StCatUnnecessaryR;
            }
            set
            {
                if (this.txt_StCatUnnecessaryR != value)
                {
                    this.txt_StCatUnnecessaryR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatUnnecessaryR);
                }
            }
        }

        /// <summary>
        /// Names for Txt_StCatUnnecessaryR, one per line.
        /// </summary>
        private string txt_StCatUnnecessaryListR;
        public string Txt_StCatUnnecessaryListR
        {
            get
            {
                return this.txt_StCatUnnecessaryListR;
            }
            set
            {
                if (this.txt_StCatUnnecessaryListR != value)
                {
                    this.txt_StCatUnnecessaryListR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatUnnecessaryListR);
                }
            }
        }

        /// <summary>
        /// System entries whose IsRunning is true.
        /// </summary>
        private int txt_StCatSystemR;
        public int Txt_StCatSystemR
        {
            get
            {
                return this.txt_StCatSystemR;
            }
            set
            {
                if (this.txt_StCatSystemR != value)
                {
                    this.txt_StCatSystemR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatSystemR);
                }
            }
        }

        /// <summary>
        /// Names for Txt_StCatSystemR, one per line.
        /// </summary>
        private string txt_StCatSystemListR;
        public string Txt_StCatSystemListR
        {
            get
            {
                return this.txt_StCatSystemListR;
            }
            set
            {
                if (this.txt_StCatSystemListR != value)
                {
                    this.txt_StCatSystemListR = value;
                    this.RaisePropertyChanged(() => this.Txt_StCatSystemListR);
                }
            }
        }

        /// <summary>
        /// Sum of the twelve category counters, set once at the end of a completed startup
        /// analysis; entries of categories outside the six are not included.
        /// </summary>
        private int txt_TotalStartupItems;
        public int Txt_TotalStartupItems
        {
            get
            {
                return this.txt_TotalStartupItems;
            }
            set
            {
                if (this.txt_TotalStartupItems != value)
                {
                    this.txt_TotalStartupItems = value;
                    this.RaisePropertyChanged(() => this.Txt_TotalStartupItems);
                }
            }
        }



        /// <summary>
        /// Formatted free physical memory from the memory tool; empty after construction and after
        /// each reset.
        /// </summary>
        private string txtPhysicalFreeMemValue;
        public string TxtPhysicalFreeMemValue
        {
            get { return this.txtPhysicalFreeMemValue; }
            set
            {
                if (this.txtPhysicalFreeMemValue != value)
                {
                    this.txtPhysicalFreeMemValue = value;
                    this.RaisePropertyChanged(() => this.TxtPhysicalFreeMemValue);
                }
            }
        }


        private string txtPhysicalFreeMemUnit;
        public string TxtPhysicalFreeMemUnit
        {
            get { return this.txtPhysicalFreeMemUnit; }
            set
            {
                if (this.txtPhysicalFreeMemUnit != value)
                {
                    this.txtPhysicalFreeMemUnit = value;
                    this.RaisePropertyChanged(() => this.TxtPhysicalFreeMemUnit);
                }
            }
        }

        private string txtPhysicalFreeMemToTotalPerc;
        public string TxtPhysicalFreeMemToTotalPerc
        {
            get { return this.txtPhysicalFreeMemToTotalPerc; }
            set
            {
                if (this.txtPhysicalFreeMemToTotalPerc != value)
                {
                    this.txtPhysicalFreeMemToTotalPerc = value;
                    this.RaisePropertyChanged(() => this.TxtPhysicalFreeMemToTotalPerc);
                }
            }
        }

        /// <summary>
        /// Formatted total physical memory; empty until the memory thread sets it.
        /// </summary>
        private string txtPhysicalTotalMemValue;
        public string TxtPhysicalTotalMemValue
        {
            get { return this.txtPhysicalTotalMemValue; }
            set
            {
                if (this.txtPhysicalTotalMemValue != value)
                {
                    this.txtPhysicalTotalMemValue = value;
                    this.RaisePropertyChanged(() => this.TxtPhysicalTotalMemValue);
                }
            }
        }

        /// <summary>
        /// Formatted free page-file space from the memory tool.
        /// </summary>
        private string txtPageFileFreeMemValue;
        public string TxtPageFileFreeMemValue
        {
            get { return this.txtPageFileFreeMemValue; }
            set
            {
                if (this.txtPageFileFreeMemValue != value)
                {
                    this.txtPageFileFreeMemValue = value;
                    this.RaisePropertyChanged(() => this.TxtPageFileFreeMemValue);
                }
            }
        }

        private string txtPageFileFreeMemUnit;
        public string TxtPageFileFreeMemUnit
        {
            get { return this.txtPageFileFreeMemUnit; }
            set
            {
                if (this.txtPageFileFreeMemUnit != value)
                {
                    this.txtPageFileFreeMemUnit = value;
                    this.RaisePropertyChanged(() => this.TxtPageFileFreeMemUnit);
                }
            }
        }

        private string txtPageFileFreeMemToTotalPerc;
        public string TxtPageFileFreeMemToTotalPerc
        {
            get { return this.txtPageFileFreeMemToTotalPerc; }
            set
            {
                if (this.txtPageFileFreeMemToTotalPerc != value)
                {
                    this.txtPageFileFreeMemToTotalPerc = value;
                    this.RaisePropertyChanged(() => this.TxtPageFileFreeMemToTotalPerc);
                }
            }
        }

        /// <summary>
        /// Formatted total page-file size from the memory tool.
        /// </summary>
        private string txtPageFileTotalMemValue;
        public string TxtPageFileTotalMemValue
        {
            get { return this.txtPageFileTotalMemValue; }
            set
            {
                if (this.txtPageFileTotalMemValue != value)
                {
                    this.txtPageFileTotalMemValue = value;
                    this.RaisePropertyChanged(() => this.TxtPageFileTotalMemValue);
                }
            }
        }

        /// <summary>
        /// Formatted free virtual memory from the memory tool.
        /// </summary>
        private string txtVirtualFreeMemValue;
        public string TxtVirtualFreeMemValue
        {
            get { return this.txtVirtualFreeMemValue; }
            set
            {
                if (this.txtVirtualFreeMemValue != value)
                {
                    this.txtVirtualFreeMemValue = value;
                    this.RaisePropertyChanged(() => this.TxtVirtualFreeMemValue);
                }
            }
        }

        private string txtVirtualFreeMemUnit;
        public string TxtVirtualFreeMemUnit
        {
            get { return this.txtVirtualFreeMemUnit; }
            set
            {
                if (this.txtVirtualFreeMemUnit != value)
                {
                    this.txtVirtualFreeMemUnit = value;
                    this.RaisePropertyChanged(() => this.TxtVirtualFreeMemUnit);
                }
            }
        }

        private string txtVirtualFreeMemToTotalPerc;
        public string TxtVirtualFreeMemToTotalPerc
        {
            get { return this.txtVirtualFreeMemToTotalPerc; }
            set
            {
                if (this.txtVirtualFreeMemToTotalPerc != value)
                {
                    this.txtVirtualFreeMemToTotalPerc = value;
                    this.RaisePropertyChanged(() => this.TxtVirtualFreeMemToTotalPerc);
                }
            }
        }

        /// <summary>
        /// Formatted total virtual memory from the memory tool.
        /// </summary>
        private string txtVirtualTotalMemValue;
        public string TxtVirtualTotalMemValue
        {
            get { return this.txtVirtualTotalMemValue; }
            set
            {
                if (this.txtVirtualTotalMemValue != value)
                {
                    this.txtVirtualTotalMemValue = value;
                    this.RaisePropertyChanged(() => this.TxtVirtualTotalMemValue);
                }
            }
        }

        /// <summary>
        /// Memory load in percent as reported by the tool. It is 0 after a reset and is the input
        /// for PbMemPercentFreeSpaceValue.
        /// </summary>
        private int pbFreeMemValue;
        public int PbFreeMemValue
        {
            get { return this.pbFreeMemValue; }
            set
            {
                if (this.pbFreeMemValue != value)
                {
                    this.pbFreeMemValue = value;
                    this.RaisePropertyChanged(() => this.PbFreeMemValue);
                }
            }
        }

        /// <summary>
        /// Used disk share in percent, 100 minus PctFreeSpace. For example, 20 percent free gives
        /// 80, and a reset gives 0.
        /// </summary>
        private int pbTotalFreeSpaceValue;
        public int PbTotalFreeSpaceValue
        {
            get { return this.pbTotalFreeSpaceValue; }
            set
            {
                if (this.pbTotalFreeSpaceValue != value)
                {
                    this.pbTotalFreeSpaceValue = value;
                    this.RaisePropertyChanged(() => this.PbTotalFreeSpaceValue);
                }
            }
        }

        /// <summary>
        /// Free disk percentage as text; blank after a reset.
        /// </summary>
        private string txtTotalFreeSpaceValue;
        public string TxtTotalFreeSpaceValue
        {
            get { return this.txtTotalFreeSpaceValue; }
            set
            {
                if (this.txtTotalFreeSpaceValue != value)
                {
                    this.txtTotalFreeSpaceValue = value;
                    this.RaisePropertyChanged(() => this.TxtTotalFreeSpaceValue);
                }
            }
        }

        /// <summary>
        /// Formatted free-space text from the storage result.
        /// </summary>
        private string txtTotalFreeSpaceHeader;
        public string TxtTotalFreeSpaceHeader
        {
            get { return this.txtTotalFreeSpaceHeader; }
            set
            {
                if (this.txtTotalFreeSpaceHeader != value)
                {
                    this.txtTotalFreeSpaceHeader = value;
                    this.RaisePropertyChanged(() => this.TxtTotalFreeSpaceHeader);
                }
            }
        }

        /// <summary>
        /// Free-memory percentage as text, derived from PbFreeMemValue; for example, a load of 60
        /// gives "40".
        /// </summary>
        private string pbMemPercentFreeSpaceValue;
        public string PbMemPercentFreeSpaceValue
        {
            get { return this.pbMemPercentFreeSpaceValue; }
            set
            {
                if (this.pbMemPercentFreeSpaceValue != value)
                {
                    this.pbMemPercentFreeSpaceValue = value;
                    this.RaisePropertyChanged(() => this.PbMemPercentFreeSpaceValue);
                }
            }
        }

        /// <summary>
        /// Holds the same physical-free text as TxtPhysicalFreeMemValue.
        /// </summary>
        private string txtFreeTotalMemValue;
        public string TxtFreeTotalMemValue
        {
            get { return this.txtFreeTotalMemValue; }
            set
            {
                if (this.txtFreeTotalMemValue != value)
                {
                    this.txtFreeTotalMemValue = value;
                    this.RaisePropertyChanged(() => this.TxtFreeTotalMemValue);
                }
            }
        }

        /// <summary>
        /// False from construction until the first refresh's startup thread ends, and false again
        /// during every later refresh.
        /// </summary>
        private bool btnRefreshStatsEnabled;
        public bool BtnRefreshStatsEnabled
        {
            get { return this.btnRefreshStatsEnabled; }
            set
            {
                if (this.btnRefreshStatsEnabled != value)
                {
                    this.btnRefreshStatsEnabled = value;
                    this.RaisePropertyChanged(() => this.BtnRefreshStatsEnabled);
                }
            }
        }

        /// <summary>
        /// False before the first refresh, then true from the start of each refresh until the
        /// startup analysis ends.
        /// </summary>
        private bool grid_AnalysisInProgressVisibility;
        public bool Grid_AnalysisInProgressVisibility
        {
            get { return this.grid_AnalysisInProgressVisibility; }
            set
            {
                if (this.grid_AnalysisInProgressVisibility != value)
                {
                    this.grid_AnalysisInProgressVisibility = value;
                    this.RaisePropertyChanged(() => this.Grid_AnalysisInProgressVisibility);
                }
            }
        }

        #endregion // EVENT HANDLERS
    }
}
