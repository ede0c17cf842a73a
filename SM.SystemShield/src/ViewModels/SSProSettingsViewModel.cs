/*
 * Backs the real-time protection options screen as a single shared Prism view model, keeping its
 * settings in the user database through UserDBController. When an OptionsSelectedEvent arrives, it
 * reads every toggle, combo box index and exclusion list with m_IsLoading set, so the property
 * setters only store fields and raise change notifications. At any other time, each setter writes
 * its value straight back, and a few also act on the controller: installing or stopping the tray,
 * enabling definition updates, or rescheduling a task. Exclusions live in three stores: file and
 * folder paths as arrays on UserData saved with SaveUserData, extensions as rows of
 * SSExclusionExtensionTable mirrored in FileExtensions, and selected drives as one
 * semicolon-joined settings string. The drive scan and the extension reload queue their collection
 * changes to the WPF dispatcher at background priority.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Infrastructure;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
#endregion

namespace SM.SystemShield.ViewModels
{
    /// <summary>
    /// With CreationPolicy.Shared the container builds one instance, so the event subscriptions in
    /// the constructor are made once and every importer works on the same settings state.
    /// </summary>
    [Export(typeof(SSProSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]

    public class SSProSettingsViewModel : NotificationObject
    {
        #region Constructor
        /// <summary>
        /// The collections are created before PopulateDrivesData runs, because the work that call
        /// queues to the dispatcher clears and fills DiskItems.
        /// </summary>
        [ImportingConstructor]
        public SSProSettingsViewModel(IEventAggregator eventAggregator, WindowsDialogs windowsDialogs)
        {
            m_EventAggregator = eventAggregator;
            m_WindowsDialogs = windowsDialogs;
            // OptionsSelectedEvent drives the full settings load, while SystemShieldInstalledEvent
            // only refreshes the installed flag, and only for payload 0.
            m_EventAggregator.GetEvent<OptionsSelectedEvent>().Subscribe(OnViewLoadedEvent);
            m_EventAggregator.GetEvent<SystemShieldInstalledEvent>().Subscribe(SSInstalledEvent);

            SSDriveExclusions = new ObservableCollection<SSDriveExclusion>();
            DiskItems = new ObservableCollection<SSDriveItem>();
            FileExtensions = new ObservableCollection<SSFileExtension>();
        
            // These DelegateCommands have no CanExecute delegate, so the buttons stay enabled;
            // each handler checks its own selection or dialog result instead.
            Add_Files_ExclusionButtonCommand = new DelegateCommand(Add_Files_ExclusionButtonCommandClicked);
            Delete_Files_ExclusionButtonCommand = new DelegateCommand(Delete_Files_ExclusionButtonCommandClicked);
            Add_Folders_ExclusionButtonCommand = new DelegateCommand(Add_Folders_ExclusionButtonCommandClicked);
            Delete_Folders_ExclusionButtonCommand = new DelegateCommand(Delete_Folders_ExclusionButtonCommandClicked);
            Add_FileEx_ExclusionButtonCommand = new DelegateCommand(Add_FileEx_ExclusionButtonClicked);
            Edit_FileEx_ExclusionButtonCommand = new DelegateCommand(Edit_FileEx_ExclusionButtonClicked);
            Delete_FileEx_ExclusionButtonCommand = new DelegateCommand(Delete_FileEx_ExclusionButtonClicked);
            Default_FileEx_ExclusionButtonCommand = new DelegateCommand(Default_FileEx_ExclusionButtonClicked);
            AddExtensionCommand = new DelegateCommand(AddExtensionClicked);
            CancelExtensionCommand = new DelegateCommand(CancelExtensionClicked);
            // The drive list is built once here at construction, not again on each
            // OptionsSelectedEvent.
            PopulateDrivesData();
           
        }
        #endregion

        #region FileExtension Exclusion Methods
        /// <summary>
        /// Puts the editor in insert mode and clears m_BeforeUpdate, so AddExtensionClicked has no
        /// old row to delete; it then empties both text boxes and shows the editor through
        /// IsAddFileExtension.
        /// </summary>
        private void Add_FileEx_ExclusionButtonClicked()
        {
            m_ExtensionOperation = FileExtensionOperations.Insert;
            IsAddFileExtension = true;
            m_BeforeUpdate = string.Empty;
            FilePatternTxt = string.Empty;
            DescriptionTxt = string.Empty;
        }
        /// <summary>
        /// Sets update mode before checking the selection, so with index -1 the mode changes but
        /// the editor stays closed. The pattern shown when editing starts is kept in
        /// m_BeforeUpdate, so a later save can remove the row under its old name. An index past the
        /// end throws, and the exception is caught and logged.
        /// </summary>
        private void Edit_FileEx_ExclusionButtonClicked()
        {
            m_ExtensionOperation = FileExtensionOperations.Update;
            try 
            {
                if (ExtensionExclusion_SelectedIndex >= 0)
                {
                    FilePatternTxt = FileExtensions[ExtensionExclusion_SelectedIndex].Extension;
                    DescriptionTxt = FileExtensions[ExtensionExclusion_SelectedIndex].Description;
                    IsAddFileExtension = true;
                    m_BeforeUpdate = FilePatternTxt;
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        /// <summary>
        /// Removes the selected extension only when there is a selection and the cached UserData
        /// extension table exists. The database row is deleted first and the list entry second, so
        /// if DeleteValue throws, the row stays visible in the list.
        /// </summary>
        private void Delete_FileEx_ExclusionButtonClicked()
        {
            try
            {
                if (
                    ExtensionExclusion_SelectedIndex >= 0 &&
                    UserDBController.Instance.UserData != null &&
                    UserDBController.Instance.UserData.SSExclusionExtensionTable != null
                    )
                {
                    // The pattern is read before RemoveAt, because removing the item shifts every
                    // later index down by one.
                    string extension = FileExtensions[ExtensionExclusion_SelectedIndex].Extension;
                    UserDBController.Instance.DeleteValue(ControllerTables.SSExclusionExtensionTable, extension);
                    FileExtensions.RemoveAt(ExtensionExclusion_SelectedIndex);
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        private void Default_FileEx_ExclusionButtonClicked()
        {
        }
        /// <summary>
        /// Saves the editor. The current pattern and description are always written to
        /// SSExclusionExtensionTable first; the mode then decides how the list follows. Insert
        /// appends a new row object directly. Update deletes the old row only when the pattern
        /// changed, ignoring case, and then reloads the whole list from UserData. Example: editing
        /// "*.tmp" to "*.bak" deletes "*.tmp", but editing "*.tmp" to "*.TMP" deletes nothing. If
        /// any step throws, the editor stays open because IsAddFileExtension is not reset.
        /// </summary>
        private void AddExtensionClicked()
        {
            try
            {
                UserDBController.Instance.InsertValue(
                        ControllerTables.SSExclusionExtensionTable,
                        FilePatternTxt,
                        DescriptionTxt,
                        true);

                    switch (m_ExtensionOperation)
                    {
                        case FileExtensionOperations.Insert:
                            SSFileExtension fileExt = new SSFileExtension
                            {
                                Extension = FilePatternTxt,
                                Description = DescriptionTxt,
                                IsSelected = false
                            };
                            FileExtensions.Add(fileExt);
                            break;

                        // In update mode the list is rebuilt from the table rather than patched in
                        // place, so a rename and the insert above both show up in one refresh.
                        case FileExtensionOperations.Update:
                            if (!string.IsNullOrEmpty(m_BeforeUpdate) && !m_BeforeUpdate.ToLower().Equals(FilePatternTxt.ToLower()))
                            {
                                UserDBController.Instance.DeleteValue(ControllerTables.SSExclusionExtensionTable, m_BeforeUpdate);
                            }
                            // m_BeforeUpdate is cleared so a later save in update mode does not
                            // delete the same old pattern a second time.
                            m_BeforeUpdate = string.Empty;
                            ReadExclusionExtension();
                            break;
                    }
                IsAddFileExtension = false;
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        /// <summary>
        /// Only hides the editor; the text boxes, the mode and m_BeforeUpdate keep their values
        /// until the next add or edit.
        /// </summary>
        private void CancelExtensionClicked()
        {
            IsAddFileExtension = false;
        }
        
        /// <summary>
        /// Rebuilds FileExtensions from the cached UserData table, not from a new query. An empty
        /// or null table returns early, so the list keeps what it already shows. Clear and every
        /// Add are queued with the same dispatcher priority, so they run in queue order, Clear
        /// first, after this loop has finished on the calling thread. A null UserData throws; that
        /// exception is caught and logged.
        /// </summary>
        private void ReadExclusionExtension()
        {
            try
            {
                NameValueColumns[] exts = UserDBController.Instance.UserData.SSExclusionExtensionTable;
                if (exts == null || exts.Length == 0) return;
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    FileExtensions.Clear();    
                }));
                
                foreach (NameValueColumns st in exts)
                {
                    // Each pass declares its own fileExt, so each queued lambda adds its own row
                    // and not the last one built.
                    SSFileExtension fileExt = new SSFileExtension
                    {
                        Extension = st.Name,
                        Description= st.Value,
                        IsSelected = false
                    };
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                    FileExtensions.Add(fileExt);
                    }));
                }
                
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        #endregion
        #region Files&Folders Exclusions Methods
        /// <summary>
        /// Adds a file chosen in the dialog; a null or empty result is treated as a cancel. The
        /// stored array is copied into a list, checked for an exact, case-sensitive duplicate,
        /// extended, written back and saved. The new list is then assigned to SSFilesExcluded, so
        /// the binding receives a fresh reference and a change notification.
        /// </summary>
        private void Add_Files_ExclusionButtonCommandClicked()
        {
            string file = m_WindowsDialogs.OpenFile(m_EventAggregator);
            if (!string.IsNullOrEmpty(file))
            {
                List<string> files = new List<string>(UserDBController.Instance.UserData.SSExclusionFilePath);
                if (!files.Contains(file))
                {
                    files.Add(file);
                    UserDBController.Instance.UserData.SSExclusionFilePath = files.ToArray();
                    UserDBController.Instance.SaveUserData();
                    SSFilesExcluded = files;
                }
            }
        }
        /// <summary>
        /// Does nothing without a selection. List.Remove drops only the first matching entry, and
        /// the array is written and saved even when nothing matched.
        /// </summary>
        private void Delete_Files_ExclusionButtonCommandClicked()
        {
            if (string.IsNullOrEmpty(SelectedFile))
                {
                    return;
                }    
                List<string> files = new List<string>(UserDBController.Instance.UserData.SSExclusionFilePath);
                files.Remove(SelectedFile);
                UserDBController.Instance.UserData.SSExclusionFilePath = files.ToArray();
                UserDBController.Instance.SaveUserData();
                SSFilesExcluded = files;
        }
        /// <summary>
        /// Works like the file handler but uses the folder dialog and SSExclusionFolderPath;
        /// identical paths are not added twice.
        /// </summary>
        private void Add_Folders_ExclusionButtonCommandClicked()
        {
            string folder = m_WindowsDialogs.OpenFolderDialog(m_EventAggregator);
            if (!string.IsNullOrEmpty(folder))
            {
                List<string> folders = new List<string>(UserDBController.Instance.UserData.SSExclusionFolderPath);
                if (!folders.Contains(folder))
                {
                    folders.Add(folder);
                    UserDBController.Instance.UserData.SSExclusionFolderPath = folders.ToArray();
                    UserDBController.Instance.SaveUserData();
                    SSFoldersExcluded = folders;
                }
            }
        }
        /// <summary>
        /// Fills DiskItems with one row per drive that reports IsReady; drives that are not ready
        /// are skipped. Drive is set before IsUsed, because the IsUsed setter reads Drive.
        /// </summary>
        private void PopulateDrivesData()
        {
            try
            {
                // Clear is queued before any Add, so adds queued later in this loop land in the
                // emptied list.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                DiskItems.Clear();   
                }));
                DriveInfo[] dis = DriveInfo.GetDrives();
                // The stored selection is read once, before the loop, and not refreshed while
                // IsUsed writes below change it.
                string selectedDrives = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable,
                                                                              UserDataTableColumns.
                                                                                  SSSelectedDrivesList);

                foreach (DriveInfo drive in dis)
                {
                    SSDriveItem disk = new SSDriveItem();
                    disk.Drive = drive.Name;
                    if (drive.IsReady)
                    {
                        disk.Capacity = Utils.FormatBytes(drive.TotalSize);
                        disk.VolumeName = drive.VolumeLabel;

                        // With no stored selection, every ready drive is marked as used, and each
                        // IsUsed write appends to the database. Example: ready drives C:\ and D:\
                        // with an empty stored string give "C:\;" after the first drive and
                        // "C:\;D:\;" after the second. This works because the local selectedDrives
                        // stays empty for the whole loop.
                        if (string.IsNullOrEmpty(selectedDrives))
                        {
                            disk.IsUsed = true;
                        }
					
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                        {
                        DiskItems.Add(disk);
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }

        /// <summary>
        /// Mirrors the file delete handler for folders: it does nothing without a selection,
        /// removes the first match, saves, and republishes the list.
        /// </summary>
        private void Delete_Folders_ExclusionButtonCommandClicked()
        {
            if (string.IsNullOrEmpty(SelectedFolder))
            {
                return;
            }    
            List<string> folders = new List<string>(UserDBController.Instance.UserData.SSExclusionFolderPath);
            folders.Remove(SelectedFolder);
            UserDBController.Instance.UserData.SSExclusionFolderPath = folders.ToArray();
            UserDBController.Instance.SaveUserData();
            SSFoldersExcluded = folders;
        }
        #endregion
        #region Settings Methods
        /// <summary>
        /// Runs when the options view is selected; the status payload is not used. It does nothing
        /// unless the entitlement reports this product. m_IsLoading is set around the load so that
        /// setters do not persist values or trigger controller actions. The flag is cleared after
        /// the try block, so a logged exception cannot leave setters muted. The final
        /// SSInstalledEvent(0) refreshes the installed flag after the load.
        /// </summary>
        private void OnViewLoadedEvent(int status)
        {
            if(!EntitlementController.IsSystemShield)
                return;
            m_IsLoading = true;
            try
            {
                LoadCurrentSettings();
                ReadExclusionExtension();
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
            m_IsLoading = false;
            SSInstalledEvent(0);
        }
        /// <summary>
        /// Only id 0 triggers the check; any other payload of the installed event leaves
        /// IsSystemShieldInstalled unchanged.
        /// </summary>
        private void SSInstalledEvent(int id)
        {
            if (id == 0)
            {
                IsSystemShieldInstalled = talnenia.Controller.Controller.Instance.IsAVInstalled();
            }
        }
        /// <summary>
        /// Copies every stored setting into the bound properties while m_IsLoading is true, so
        /// nothing is written back. All reads share one try block, so the first failure skips every
        /// later assignment, and those properties keep their previous values. The failure is then
        /// logged.
        /// </summary>
        private void LoadCurrentSettings()
        {
            try
            {
                // Stored as an expired flag but shown as its negation, so bindings can enable
                // controls on a true value.
                IsProductNotExpired = !EntitlementController.IsServiceExpired;

                SSEnableRealTimeProtectionIsChecked =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSEnableRealTimeProtectionIsChecked);

                SSScanOnlyDangerousFilesIsChecked =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSScanOnlyDangerousFilesIsChecked);

                SSScanAllFilesIsChecked =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSScanAllFilesIsChecked);

                SSUseArtificialIntelligenceIsChecked =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSUseArtificialIntelligenceIsChecked);

                SSDetectMacroVariantsIsChecked =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSDetectMacroVariantsIsChecked);

                SSIgnoreRemoteTemplatesIsChecked =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSIgnoreRemoteTemplatesIsChecked);

                SSScanPackedExecutablesIsChecked =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSScanPackedExecutablesIsChecked);

                SSDisplayMessageInfectionFoundIsChecked =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSDisplayMessageInfectionFoundIsChecked);

                SSStartSSAtStartupIsChecked =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSStartSSAtStartupIsChecked);

                SSShowStatusIconInTrayIsChecked =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSShowStatusIconInTrayIsChecked);

                SSShowProgrsssDuringAVUpdatesIsChecked =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSShowProgrsssDuringAVUpdatesIsChecked);

                SSAutoDownloadDefs =
                    UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSAutoDownloadDefs);

                // Combo box indexes are stored as strings and converted with Convert.ToInt16. A
                // null string gives 0, and an empty or non-numeric string throws, which ends the
                // load at this point.
                SSFirstActionComboBoxIdx =
                    Convert.ToInt16(UserDBController.Instance.SelectValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSFirstActionComboBoxIdx));

                SSSecondActionComboBoxIdx =
                    Convert.ToInt16(UserDBController.Instance.SelectValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSSecondActionComboBoxIdx));

                SSThirdActionComboBoxIdx =
                    Convert.ToInt16(UserDBController.Instance.SelectValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSThirdActionComboBoxIdx));

                SSFourthActionComboBoxIdx =
                    Convert.ToInt16(UserDBController.Instance.SelectValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSFourthActionComboBoxIdx));

                SSCheckForUpdatesIdx =
                    Convert.ToInt16(UserDBController.Instance.SelectValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSCheckForUpdatesIdx));

                // The table keeps a "don't prompt" flag, so the bound checkbox shows its inverse;
                // the setters below invert it again when saving.
                RestorePromptAgainChecked =
                    !UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.RestoreDontPromptAgainChecked);

                DeletePromptAgainChecked =
                    !UserDBController.Instance.SelectBoolValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.DeleteDontPromptAgainChecked);

                // Both lists are new copies of the UserData arrays; the exclusion handlers always
                // build another list before saving rather than editing these.
                SSFoldersExcluded = new List<string>(UserDBController.Instance.UserData.SSExclusionFolderPath);

                SSFilesExcluded = new List<string>(UserDBController.Instance.UserData.SSExclusionFilePath);

            }
            catch(Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
        #endregion
        #region View Properties
        /// <summary>
        /// A notification is raised only when a different collection instance is assigned; item
        /// changes reach the view through the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<SSDriveItem> DiskItems
        {
            get { return diskItems; }
            set
            {
                if (diskItems != value)
                {
                    diskItems = value;
                    RaisePropertyChanged(() => DiskItems);
                }
            }
        }
        public List<KeyValuePair<string, string>> Extensions
        {
            get { return extensions; }
            set
            {
                extensions = value;
                RaisePropertyChanged(() => Extensions);
            }
        }
        public List<KeyValuePair<string, string>> ExtExclusions
        {
            get { return extExclusions; }
            set
            {
                extExclusions = value;
                RaisePropertyChanged(() => ExtExclusions);
            }
        }
        public ObservableCollection<SSDriveExclusion> SSDriveExclusions
        {
            get { return sSDriveExclusions; }
            set
            {
                if (sSDriveExclusions != value)
                {
                    sSDriveExclusions = value;
                    RaisePropertyChanged(() => SSDriveExclusions);
                }
            }
        }
        /// <summary>
        /// Turning real-time protection on or off outside loading first publishes
        /// SystemShieldEnableEvent and then checks MultipleAVsFound. During loading, the setter
        /// only stores the value and notifies.
        /// </summary>
        public bool SSEnableRealTimeProtectionIsChecked
        {
            get { return sSEnableRealTimeProtectionIsChecked; }
            set
            {
                if (!m_IsLoading)
                {
                    m_EventAggregator.GetEvent<SystemShieldEnableEvent>().Publish(0);
                    // Blocks the calling thread for three seconds before MultipleAVsFound is read.
                    System.Threading.Thread.Sleep(3000);
                    // The conflict check applies to both directions, so while several antivirus
                    // products are reported, even switching protection off is refused.
                    if (InfrastructureUtils.MultipleAVsFound)
                    {
                        m_EventAggregator.GetEvent<SystemShieldAVConflictEvent>().Publish(0);
                        // Returning here leaves the field and the stored value unchanged and
                        // raises no notification, and a conflict event is published instead.
                        return;
                    }
                }
                sSEnableRealTimeProtectionIsChecked = value;
                RaisePropertyChanged(() => SSEnableRealTimeProtectionIsChecked);
                if (!m_IsLoading)
                {
                    // Persisted before the controller acts, so the stored flag already holds the
                    // new value if installing or stopping fails.
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSEnableRealTimeProtectionIsChecked,
                        value.ToString(),
                        true);
                    if (value == true)
                    {
                        // MultipleAVsFound is passed again here; it was false at the check above,
                        // or the setter would have returned.
                        talnenia.Controller.Controller.Instance.InstallSystemShield(InfrastructureUtils.MultipleAVsFound);
                        talnenia.Controller.Controller.Instance.StartSystemShieldTray(InfrastructureUtils.MultipleAVsFound);
                    }
                    else
                    {
                        // Turning protection off signals the tray's real-time protection event
                        // first, and only then stops the tray.
                        ProductExpiredBehavior.SetSSTrayRTPEvent();
                        talnenia.Controller.Controller.Instance.StopSystemShieldTray();
                    }
                }
            }
        }
        /// <summary>
        /// Like every toggle below, the field and notification are updated on every set, but the
        /// database write happens only outside loading. value.ToString() stores "True" or "False",
        /// which SelectBoolValue reads back.
        /// </summary>
        public bool SSScanOnlyDangerousFilesIsChecked
        {
            get { return sSScanOnlyDangerousFilesIsChecked; }
            set
            {
                sSScanOnlyDangerousFilesIsChecked = value;
                RaisePropertyChanged(() => SSScanOnlyDangerousFilesIsChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSScanOnlyDangerousFilesIsChecked,
                        value.ToString(),
                        true);
                }
            }
        }
        /// <summary>
        /// Stored independently of the "only dangerous files" option; nothing in this class clears
        /// one when the other is set.
        /// </summary>
        public bool SSScanAllFilesIsChecked
        {
            get { return sSScanAllFilesIsChecked; }
            set
            {
                sSScanAllFilesIsChecked = value;
                RaisePropertyChanged(() => SSScanAllFilesIsChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSScanAllFilesIsChecked,
                        value.ToString(),
                        true);
                }
            }
        }
        /// <summary>
        /// Persisted only; no controller call follows, so any effect depends on code that reads
        /// this column.
        /// </summary>
        public bool SSUseArtificialIntelligenceIsChecked
        {
            get { return sSUseArtificialIntelligenceIsChecked; }
            set
            {
                sSUseArtificialIntelligenceIsChecked = value;
                RaisePropertyChanged(() => SSUseArtificialIntelligenceIsChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSUseArtificialIntelligenceIsChecked,
                        value.ToString(),
                        true);
                }
            }
        }
        /// <summary>
        /// Same persist-outside-loading pattern, with no side effects beyond the table write.
        /// </summary>
        public bool SSDetectMacroVariantsIsChecked
        {
            get { return sSDetectMacroVariantsIsChecked; }
            set
            {
                sSDetectMacroVariantsIsChecked = value;
                RaisePropertyChanged(() => SSDetectMacroVariantsIsChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSDetectMacroVariantsIsChecked,
                        value.ToString(),
                        true);
                }
            }
        }
        /// <summary>
        /// Same persist-outside-loading pattern, with no side effects beyond the table write.
        /// </summary>
        public bool SSIgnoreRemoteTemplatesIsChecked
        {
            get { return sSIgnoreRemoteTemplatesIsChecked; }
            set
            {
                sSIgnoreRemoteTemplatesIsChecked = value;
                RaisePropertyChanged(() => SSIgnoreRemoteTemplatesIsChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSIgnoreRemoteTemplatesIsChecked,
                        value.ToString(),
                        true);
                }
            }
        }
        /// <summary>
        /// Same persist-outside-loading pattern, with no side effects beyond the table write.
        /// </summary>
        public bool SSScanPackedExecutablesIsChecked
        {
            get { return sSScanPackedExecutablesIsChecked; }
            set
            {
                sSScanPackedExecutablesIsChecked = value;
                RaisePropertyChanged(() => SSScanPackedExecutablesIsChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSScanPackedExecutablesIsChecked,
                        value.ToString(),
                        true);
                }
            }
        }
        /// <summary>
        /// Same persist-outside-loading pattern, with no side effects beyond the table write.
        /// </summary>
        public bool SSDisplayMessageInfectionFoundIsChecked
        {
            get { return sSDisplayMessageInfectionFoundIsChecked; }
            set
            {
                sSDisplayMessageInfectionFoundIsChecked = value;
                RaisePropertyChanged(() => SSDisplayMessageInfectionFoundIsChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSDisplayMessageInfectionFoundIsChecked,
                        value.ToString(),
                        true);
                }
            }
        }
        /// <summary>
        /// Only the stored flag changes here; no startup registration is touched in this setter.
        /// </summary>
        public bool SSStartSSAtStartupIsChecked
        {
            get { return sSStartSSAtStartupIsChecked; }
            set
            {
                sSStartSSAtStartupIsChecked = value;
                RaisePropertyChanged(() => SSStartSSAtStartupIsChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSStartSSAtStartupIsChecked,
                        value.ToString(),
                        true);
                }
                
             }
        }
        /// <summary>
        /// Only the stored flag changes; the tray is not shown or hidden from this setter.
        /// </summary>
        public bool SSShowStatusIconInTrayIsChecked
        {
            get { return sSShowStatusIconInTrayIsChecked; }
            set
            {
                sSShowStatusIconInTrayIsChecked = value;
                RaisePropertyChanged(() => SSShowStatusIconInTrayIsChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSShowStatusIconInTrayIsChecked,
                        value.ToString(),
                        true);
                }
            }
        }
        /// <summary>
        /// Same persist-outside-loading pattern, with no side effects beyond the table write.
        /// </summary>
        public bool SSShowProgrsssDuringAVUpdatesIsChecked
        {
            get { return ssShowProgrsssDuringAVUpdatesIsChecked; }
            set
            {
                ssShowProgrsssDuringAVUpdatesIsChecked = value;
                RaisePropertyChanged(() => SSShowProgrsssDuringAVUpdatesIsChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSShowProgrsssDuringAVUpdatesIsChecked,
                        value.ToString(),
                        true);
                }
            }
        }
        /// <summary>
        /// Outside loading, the stored flag is written first and then passed to the controller to
        /// switch definition downloads on or off.
        /// </summary>
        public bool SSAutoDownloadDefs
        {
            get { return ssAutoDownloadDefs; }
            set
            {
                ssAutoDownloadDefs = value;
                RaisePropertyChanged(() => SSAutoDownloadDefs);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSAutoDownloadDefs,
                        value.ToString(),
                        true);
                    talnenia.Controller.Controller.Instance.EnableDisableDefsUpdate(value);
                }
            }
        }
        /// <summary>
        /// The four action indexes default to 0, 1, 2 and 3 in their fields until
        /// LoadCurrentSettings replaces them.
        /// </summary>
        public int SSFirstActionComboBoxIdx
        {
            get { return sSFirstActionComboBoxIdx; }
            set
            {
                sSFirstActionComboBoxIdx = value;
                RaisePropertyChanged(() => SSFirstActionComboBoxIdx);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSFirstActionComboBoxIdx,
                        value.ToString(),
                        true);
                }
            }
        }
        /// <summary>
        /// Same pattern as the first action index: always notify, persist only outside loading.
        /// </summary>
        public int SSSecondActionComboBoxIdx
        {
            get { return sSSecondActionComboBoxIdx; }
            set
            {
                sSSecondActionComboBoxIdx = value;
                RaisePropertyChanged(() => SSSecondActionComboBoxIdx);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSSecondActionComboBoxIdx,
                        value.ToString(),
                        true);
                }
            }
        }
        /// <summary>
        /// Same pattern as the first action index: always notify, persist only outside loading.
        /// </summary>
        public int SSThirdActionComboBoxIdx
        {
            get { return sSThirdActionComboBoxIdx; }
            set
            {
                sSThirdActionComboBoxIdx = value;
                RaisePropertyChanged(() => SSThirdActionComboBoxIdx);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSThirdActionComboBoxIdx,
                        value.ToString(),
                        true);
                }
            }
        }
         /// <summary>
         /// Same pattern as the first action index: always notify, persist only outside loading.
         /// </summary>
         public int SSFourthActionComboBoxIdx
        {
            get { return ssFourthActionComboBoxIdx; }
            set
            {
                ssFourthActionComboBoxIdx = value;
                RaisePropertyChanged(() => SSFourthActionComboBoxIdx);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSFourthActionComboBoxIdx,
                        value.ToString(),
                        true);
                }
            }
        }
         /// <summary>
         /// After saving, the definitions download task is rescheduled with the index plus one.
         /// Example: index 0 passes 1 and index 2 passes 3, with 0 as the last argument in every
         /// case.
         /// </summary>
         public int SSCheckForUpdatesIdx
        {
            get { return sSCheckForUpdatesIdx; }
            set
            {
                sSCheckForUpdatesIdx = value;
                RaisePropertyChanged(() => SSCheckForUpdatesIdx);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSCheckForUpdatesIdx,
                        value.ToString(),
                        true);
                    TaskScheduleUtils.UpdateScheduledTask(
                        TaskSchedulerConstants.AVDefsDownloadScheduledTaskName,
                        sSCheckForUpdatesIdx+1,
                        0);
                }
            }
        }
        /// <summary>
        /// Always raises a notification; the add and delete handlers replace the whole list rather
        /// than changing it in place.
        /// </summary>
        public List<string> SSFilesExcluded
        {
            get { return ssFilesExcluded; }
            set
            {
                ssFilesExcluded = value;
                RaisePropertyChanged(() => SSFilesExcluded);
            }
        }
        public List<string> SSFoldersExcluded
        {
            get { return ssFoldersExcluded; }
            set
            {
                ssFoldersExcluded = value;
                RaisePropertyChanged(() => SSFoldersExcluded);
            }
        }
        /// <summary>
        /// The file list's current selection; only the delete handler reads it, and null or empty
        /// makes that handler return.
        /// </summary>
        public string SelectedFile 
        {
            get { return selectedFile; }
            set
            {
                selectedFile = value;
                RaisePropertyChanged(()=>SelectedFile);
            }
        }
        /// <summary>
        /// The folder list's current selection, read only by the folder delete handler.
        /// </summary>
        public string SelectedFolder
        {
            get { return selectedFolder; }
            set
            {
                selectedFolder = value;
                RaisePropertyChanged(() => SelectedFolder);
            }
        }
        /// <summary>
        /// Edit and delete act only when this is 0 or greater, so -1 means no row is selected.
        /// </summary>
        public int ExtensionExclusion_SelectedIndex
        {
            get { return extensionExclusion_SelectedIndex; }
            set
            {
                extensionExclusion_SelectedIndex = value;
                RaisePropertyChanged(() => ExtensionExclusion_SelectedIndex);
            }
        }
        /// <summary>
        /// Notifies only on a real change; AddExtensionClicked reads this as the pattern to insert
        /// and compare.
        /// </summary>
        public string FilePatternTxt
        {
            get { return filePatternTxt; }
            set
            {
                if (filePatternTxt != value)
                {
                    filePatternTxt = value;
                    RaisePropertyChanged(() => FilePatternTxt);
                }
            }
        }
        public string DescriptionTxt
        {
            get { return descriptionTxt; }
            set
            {
                if (descriptionTxt != value)
                {
                    descriptionTxt = value;
                    RaisePropertyChanged(() => DescriptionTxt);
                }
            }
        }
        public ObservableCollection<SSFileExtension> FileExtensions
        {
            get { return fileExtensions; }
            set
            {
                fileExtensions = value;
                RaisePropertyChanged(() => FileExtensions);
            }
        }
        /// <summary>
        /// Set true by add and edit, and false by save and cancel; it is the single flag behind the
        /// editor's visibility.
        /// </summary>
        public bool IsAddFileExtension
        {
            get { return isAddFileExtension; }
            set
            {
                isAddFileExtension = value;
                RaisePropertyChanged(() => IsAddFileExtension);
            }
        }
        /// <summary>
        /// Stored inverted: checking the box writes "False" to the don't-prompt column, and
        /// unchecking writes "True".
        /// </summary>
        public bool RestorePromptAgainChecked
        {
            get { return restorePromptAgainChecked; }
            set
            {
                restorePromptAgainChecked = value;
                RaisePropertyChanged(() => RestorePromptAgainChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable,
                                                               UserDataTableColumns.
                                                                   RestoreDontPromptAgainChecked, (!value).ToString(), true);
                }
            }
        }
        /// <summary>
        /// Stored inverted in the same way as the restore prompt, using its own don't-prompt
        /// column.
        /// </summary>
        public bool DeletePromptAgainChecked
        {
            get { return deletePromptAgainChecked; }
            set
            {
                deletePromptAgainChecked = value;
                RaisePropertyChanged(() => DeletePromptAgainChecked);
                if (!m_IsLoading)
                {
                    UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable,
                                                               UserDataTableColumns.
                                                                   DeleteDontPromptAgainChecked, (!value).ToString(), true);
                }
            }
        }
        /// <summary>
        /// Filled from the controller's IsAVInstalled through SSInstalledEvent; the value is never
        /// saved.
        /// </summary>
        public bool IsSystemShieldInstalled
        {
            get { return isSystemShieldInstalled; }
            set
            {
                isSystemShieldInstalled = value;
                RaisePropertyChanged(() => IsSystemShieldInstalled);
            }
        }
        /// <summary>
        /// Set once per load from the entitlement; it is not written to the database.
        /// </summary>
        public bool IsProductNotExpired
        {
            get { return isProductNotExpired; }
            set
            {
                isProductNotExpired = value;
                RaisePropertyChanged(() => IsProductNotExpired);
            }
        }

        #endregion
        /// <summary>
        /// Tells AddExtensionClicked whether to append a new row or to replace the row that was
        /// being edited.
        /// </summary>
        private enum FileExtensionOperations
        {
            Insert = 0,
            Update = 1
        }

        /// <summary>
        /// Holds the pattern the edited row had when editing started; empty means there is no old
        /// row to delete on save.
        /// </summary>
        string m_BeforeUpdate = string.Empty;


        #region Properties from the moved Class MainWindow_Viewmodel
        /// <summary>
        /// A plain row type for SSDriveExclusions with no notifications of its own.
        /// </summary>
        public class SSDriveExclusion
        {
            public string Name { get; set; }
            public string Capacity { get; set; }
            public bool Device { get; set; }
        }
        /// <summary>
        /// A plain extension row; rows built in this class always start with IsSelected false.
        /// </summary>
        public class SSFileExtension
        {
            public string Extension { get; set; }
            public string Description { get; set; }
            public bool IsSelected { get; set; }
        }
        /// <summary>
        /// A drive row whose IsUsed state is not held in a field: every read and write goes to the
        /// stored drive list.
        /// </summary>
        public class SSDriveItem : NotificationObject
        {
            public string VolumeName { get; set; }
            /// <summary>
            /// The getter checks whether Drive occurs anywhere in the stored string. Example: "C:\"
            /// is found in "C:\;D:\;".
            /// </summary>
            public bool IsUsed
            {
                get
                {
                    if (UserDBController.Instance.SelectValue(
                        ControllerTables.UserSettingsTable, 
                        UserDataTableColumns.SSSelectedDrivesList).IndexOf(Drive)>=0)
                    {
                        return true;
                    }
                    return false;
                }
                // Checking appends the drive name and a semicolon. Unchecking removes every
                // occurrence of the name but leaves its separator: "C:\;D:\;" without D:\ becomes
                // "C:\;;". The whole string is written back before the notification is raised.
                set
                {
                    string selectedDrives =
                        UserDBController.Instance.SelectValue(
                            ControllerTables.UserSettingsTable,
                            UserDataTableColumns.SSSelectedDrivesList);
                    string drive = Drive;
                    if (value)
                    {
                        selectedDrives += drive + ";";
                    }
                    else
                    {
                        selectedDrives = selectedDrives.Replace(drive, "");
                    }
                    UserDBController.Instance.InsertValue(
                        ControllerTables.UserSettingsTable,
                        UserDataTableColumns.SSSelectedDrivesList,
                        selectedDrives, true);
                    RaisePropertyChanged(() => IsUsed);
                }
            }
            public string Capacity { get; set; }
            public string Drive { get; set; }
        }
         /// <summary>
         /// Assigned once in the constructor; the setters exist only for property syntax.
         /// </summary>
         public ICommand Add_FileEx_ExclusionButtonCommand { get; set; }
        public ICommand Edit_FileEx_ExclusionButtonCommand { get; set; }
        public ICommand Delete_FileEx_ExclusionButtonCommand { get; set; }
        public ICommand Default_FileEx_ExclusionButtonCommand { get; set; }
        public ICommand Add_Files_ExclusionButtonCommand { get; set; }
        public ICommand Delete_Files_ExclusionButtonCommand { get; set; }
        public ICommand Add_Folders_ExclusionButtonCommand { get; set; }
        public ICommand Delete_Folders_ExclusionButtonCommand { get; set; }
        public ICommand AddExtensionCommand { get; set; }
        public ICommand CancelExtensionCommand { get; set; }

        /// <summary>
        /// The same aggregator is used to subscribe in the constructor and to publish from the
        /// enable setter, and it is passed to the dialogs.
        /// </summary>
        private IEventAggregator m_EventAggregator;
        private talnenia.Infrastructure.IWindowsDialogs m_WindowsDialogs;
        /// <summary>
        /// True only while OnViewLoadedEvent loads settings; the setters check it to skip
        /// persistence and controller calls.
        /// </summary>
        private bool m_IsLoading = false;

        private ObservableCollection<SSDriveItem> diskItems;
        private List<KeyValuePair<string, string>> extensions;
        private List<KeyValuePair<string, string>> extExclusions;
        private ObservableCollection<SSDriveExclusion> sSDriveExclusions;
        /// <summary>
        /// The toggle fields start false and show that value until the first load replaces them.
        /// </summary>
        private bool sSEnableRealTimeProtectionIsChecked = false;
        private bool sSScanOnlyDangerousFilesIsChecked = false;
        private bool sSScanAllFilesIsChecked = false;
        private bool sSUseArtificialIntelligenceIsChecked = false;
        private bool sSDetectMacroVariantsIsChecked = false;
        private bool sSIgnoreRemoteTemplatesIsChecked = false;
        private bool sSScanPackedExecutablesIsChecked = false;
        private bool sSDisplayMessageInfectionFoundIsChecked = false;
        private bool sSStartSSAtStartupIsChecked = false;
        private bool sSShowStatusIconInTrayIsChecked = false;
        private bool ssShowProgrsssDuringAVUpdatesIsChecked = false;
        private bool ssAutoDownloadDefs = false;
        private int sSFirstActionComboBoxIdx = 0;
        private int sSSecondActionComboBoxIdx = 1;
        private int sSThirdActionComboBoxIdx = 2;
        private int ssFourthActionComboBoxIdx = 3;
        /// <summary>
        /// Index 0 here means the first scheduling choice; the setter maps it to 1 when
        /// rescheduling the task.
        /// </summary>
        private int sSCheckForUpdatesIdx = 0;
        private List<string> ssFilesExcluded;
        private List<string> ssFoldersExcluded;

        private string selectedFile;
        private string selectedFolder;
        /// <summary>
        /// Starts at 0 as an int default, so the first row counts as selected until the view binds
        /// its own index.
        /// </summary>
        private int extensionExclusion_SelectedIndex;
        private string filePatternTxt;
        private string descriptionTxt;
        private ObservableCollection<SSFileExtension> fileExtensions;
        private bool isAddFileExtension = false;
        /// <summary>
        /// Defaults to Insert, the first enum value, until the add or edit handler sets it.
        /// </summary>
        private FileExtensionOperations m_ExtensionOperation;
        private bool restorePromptAgainChecked = false;
        private bool deletePromptAgainChecked = false;
        private bool isSystemShieldInstalled;
        private bool isProductNotExpired;
        #endregion
    }
}
