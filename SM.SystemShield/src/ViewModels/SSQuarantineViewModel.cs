/*
 * Backs the quarantine screen. The screen subscribes to SSQuarantineSelectedEvent, and each time
 * it fires, a background thread reads every item from the engine's quarantine storages into
 * SSQuarantineModel rows. Row checkboxes feed SelectionHandler, which keeps a count that drives
 * IsItemSelected. Choosing an action in ActionSelectedIndex either shows a confirm dialog or goes
 * straight to TakeAction, depending on a stored "don't prompt again" flag. TakeAction deletes or
 * restores each checked row by finding it again in the engine, writes one history record when at
 * least one item was handled, and reloads the list. Column sorting swaps in a newly ordered
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;
using vsecqrt;

namespace SM.SystemShield.ViewModels
{
	/// <summary>
	/// The shared creation policy makes the container hand out one instance. Its fields, such as
	/// the selection count, persist between visits to the screen until OnViewLoadedEvent resets
	/// them.
	/// </summary>
	[Export(typeof(SSQuarantineViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SSQuarantineViewModel : NotificationObject
    {
        #region Enums
        /// <summary>
        /// The numeric values matter because ActionSelectedIndex casts the combobox index straight
        /// to this enum: 0 means Delete and 1 means Restore.
        /// </summary>
        enum QuarantineActions
        {
            Delete = 0,
            Restore = 1
        }
        #endregion

        #region Fields
        private IEventAggregator m_EventAggregator;
        private bool selectAllItems;
        private ObservableCollection<SSQuarantineModel> ssModels;
        /// <summary>
        /// The value -1 is the "nothing chosen" state that the setter restores after every pick.
        /// </summary>
        private int actionSelectedIndex = -1;
        private SortDirection m_SortDirection;
        private bool isItemSelected;
        private bool confirmRestoreDialog;
        private bool restoreDontPromptAgainChecked;
        private bool confirmDeleteDialog;
        private bool deleteDontPromptAgainChecked;
        /// <summary>
        /// Counts rows whose IsSelected was last set to true. It is raised and lowered only through
        /// SelectionHandler, and never drops below zero.
        /// </summary>
        private int m_SelectedItemCount;

        #endregion

        #region Construction
        /// <summary>
        /// Commands are built before subscribing. Any exception here is logged and swallowed, so a
        /// failure can leave the view model without commands or without its load subscription.
        /// </summary>
        [ImportingConstructor]
        public SSQuarantineViewModel(IEventAggregator eventAggregator)
        {
            try
            {
                ExitButtonCommand = new DelegateCommand(ExitButtonCommandClicked);
                DeleteConfirmCommand = new DelegateCommand(DeleteConfirmClicked);
                RestoreConfirmCommand = new DelegateCommand(RestoreConfirmClicked);
                CancelConfirmCommand = new DelegateCommand(CancelConfirmClicked);

                m_EventAggregator = eventAggregator;
                m_EventAggregator.GetEvent<SSQuarantineSelectedEvent>().Subscribe(OnViewLoadedEvent);
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// Closes both dialogs. No action is taken and the selection is left as it is.
        /// </summary>
        private void CancelConfirmClicked()
        {
            ConfirmDeleteDialog = false;
            ConfirmRestoreDialog = false;
        }

        /// <summary>
        /// Hides the dialog before acting. ConfirmAction also calls this directly when prompting is
        /// turned off, in which case the dialog was never shown.
        /// </summary>
        private void RestoreConfirmClicked()
        {
            ConfirmRestoreDialog = false;
            TakeAction(QuarantineActions.Restore);
        }

        private void DeleteConfirmClicked()
        {
            ConfirmDeleteDialog = false;
            TakeAction(QuarantineActions.Delete);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Close button event handler
        /// </summary>
        public ICommand ExitButtonCommand { get; set; }
        /// <summary>
        /// These are bound to the confirm dialogs. Each is created once in the constructor.
        /// </summary>
        public ICommand DeleteConfirmCommand { get; set; }
        public ICommand RestoreConfirmCommand { get; set; }
        public ICommand CancelConfirmCommand { get; set; }
        #endregion

        #region Private methods
        /// <summary>
        /// View Loaded event handler
        /// </summary>
        /// <param name="id"></param>
        private void OnViewLoadedEvent(int id)
        {
            // Without the SystemShield entitlement, the screen keeps whatever list and count it
            // already had.
            if (!EntitlementController.IsSystemShield)
            {
                return;
            }

            // Resets the count and clears the list on every load. The field is set directly, so no
            // change notification is raised until StartAVQuarantine assigns SSModels.
            m_SelectedItemCount = 0;
            ssModels = new ObservableCollection<SSQuarantineModel>();

            try
            {
                // Enumeration runs on a new thread so the engine calls do not block the UI. Only
                // starting the thread is inside this try; failures during the read are handled in
                // StartAVQuarantine.
                ThreadStart starter = delegate()
                {
                    StartAVQuarantine();
                };
                var t = new Thread(starter);
                t.Start();
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// Entity method to start AV quarantine
        /// </summary>
        private void StartAVQuarantine()
        {
            Controller.Log(string.Concat(Utils.GetCurrentMethodName(), " Thread start"), Category.Info, Priority.Low);
            // Empties the bound list before reading. If the engine then yields no items, this
            // empty collection stays in place, because the later assignment only happens when
            // something was found.
            SSModels = new ObservableCollection<SSQuarantineModel>();

            // The engine's quarantine manager must be initialized before enumerating and
            // uninitialized afterwards.
            var manager = new CVSEQuarantineManager();
            // Rows are collected in a local list and published only at the end, so the view never
            // sees a half-filled list.
            var models = new ObservableCollection<SSQuarantineModel>();
            try
            {
                manager.Initialize(0);
                var qManagerItems = manager.GetEnumerator();
                while (qManagerItems.MoveNext())
                {
                    // The manager enumerates storages and each storage enumerates items. The casts
                    // assume those concrete engine types.
                    var storage = (CVSEQuarantineStorage)qManagerItems.Current;
                    var qsItems = storage.GetEnumerator();
                    while (qsItems.MoveNext())
                    {
                        var quarantinedItem = (CVSEQuarantineItem)qsItems.Current;
                        // IsSelected is set in the initializer, before SelectionEvent is attached
                        // below. As a result, building a row never changes the selection count.
                        var ssModel = new SSQuarantineModel
                        {
                            Name = quarantinedItem.Name,
                            Reason = quarantinedItem.Reason,
                            Owner = quarantinedItem.Owner,
                            Date = quarantinedItem.Date,
                            SizeH = quarantinedItem.SizeH,
                            SizeL = quarantinedItem.SizeL,
                            IsSelected = false,
                        };
                        ssModel.SelectionEvent += SelectionHandler;
                        models.Add(ssModel);
                    }
                }
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
            finally
            {
                try
                {
                    // Uninitialize is attempted even when enumeration threw. Any error it raises
                    // is discarded so the method can still publish the rows it collected.
                    if (manager != null)
                    {
                        manager.UnInitialize();
                    }
                }
                catch { }
            }
            if (models.Count > 0)
            {
                // When called from the loader thread, the assignment is marshalled to the UI
                // dispatcher, since bound collections must change on the UI thread. BeginInvoke
                // queues the update, so SSModels may change after this method returns.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    SSModels = models;
                }));
            }
            Controller.Log(string.Concat(Utils.GetCurrentMethodName(), " Thread finish"), Category.Info, Priority.Low);
        }

        /// <summary>
        /// Checked/unchecked counting event handler
        /// </summary>
        /// <param name="isSelected"></param>
        private void SelectionHandler(bool isSelected)
        {
            // Example: three rows are checked, giving a count of 3. Unchecking one gives 2, so
            // IsItemSelected stays true. Unchecking the last two gives 0, and IsItemSelected
            // becomes false.
            if (isSelected)
            {
                m_SelectedItemCount++;
            }
            else
            {
                // The clamp keeps the count at zero when an unchecked row or QuarantineItem
                // reports false while nothing is counted.
                if (--m_SelectedItemCount < 0)
                {
                    m_SelectedItemCount = 0;
                }
            }
            if (m_SelectedItemCount > 0)
            {
                IsItemSelected = true;
            }
            else
            {
                IsItemSelected = false;
            }
        }
        #endregion

        #region Event handler
        /// <summary>
        /// Back button event handler
        /// </summary>
        private void ExitButtonCommandClicked()
        {
            // Bring back main control
            AppContext.ShowMainControl();
        }

        /// <summary>
        /// Combobox selection changed event
        /// </summary>
        public int ActionSelectedIndex
        {
            get
            {
                return actionSelectedIndex;
            }
            set
            {
                // Any value other than 0 falls into the Restore branch of ConfirmAction.
                var actionId = (QuarantineActions)value;
                ConfirmAction(actionId);
                // The stored index is set back to -1 and announced, so the bound combobox returns
                // to showing no choice after every pick.
                actionSelectedIndex = -1;
                RaisePropertyChanged(() => ActionSelectedIndex);
            }
        }

        /// <summary>
        /// Confirm action
        /// </summary>
        /// <param name="actionId"></param>
        private void ConfirmAction(QuarantineActions actionId)
        {
            if (actionId == QuarantineActions.Delete)
            {
                // The flag is read from user settings and assigned through the property setter.
                // That setter writes the same value back to the settings table on every check.
                DeleteDontPromptAgainChecked = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.DeleteDontPromptAgainChecked);
                if (!DeleteDontPromptAgainChecked)
                {
                    // This only sets a flag. The view shows the dialog, and the actual delete
                    // waits for DeleteConfirmCommand.
                    ConfirmDeleteDialog = true;
                }
                else
                {
                    // When prompting is turned off, the action runs at once with no dialog.
                    DeleteConfirmClicked();
                }
            }
            else
            {
                RestoreDontPromptAgainChecked = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.RestoreDontPromptAgainChecked);
                if (!RestoreDontPromptAgainChecked)
                {
                    ConfirmRestoreDialog = true;
                }
                else
                {
                    RestoreConfirmClicked();
                }
            }
        }

        public ObservableCollection<SSQuarantineModel> SSModels
        {
            get
            {
                return ssModels;
            }
            set
            {
                ssModels = value;
                RaisePropertyChanged(() => SSModels);
            }
        }

        /// <summary>
        /// Take selected action
        /// </summary>
        /// <param name="actionId"></param>
        private void TakeAction(QuarantineActions actionId)
        {
            // Each checked row is handled separately by QuarantineItem, which opens and closes its
            // own manager. "count" therefore counts rows for which at least one matching engine
            // item was found, not engine items.
            var count = 0;
            foreach (var qModel in SSModels)
            {
                if (qModel.IsSelected)
                {
                    if (QuarantineItem(qModel, actionId))
                    {
                        count++;
                    }
                }
            }
            if (count > 0)
            {
                string action = (actionId == QuarantineActions.Delete) ? Resources.SS_Action_Deleted : Resources.SS_Action_Restored;
                var currentTime = Utils.DateTimeNow.Ticks.ToString();
                // Exactly one history record is written per action, holding the count as text and
                // the current time in ticks as text. It is skipped when nothing matched.
                UserDBController.Instance.InsertHistory(ControllerConstants.SystemShieldToolId, action, count.ToString(), Resources.SS_Action_ProcessQuarantine, currentTime, action);

            }
            // The list is reloaded on the calling thread. This covers the engine's new contents
            // and also removes deleted or restored rows from the view.
            StartAVQuarantine();//refresh quarantine list
        }

        /// <summary>
        /// Quarantine action processing
        /// </summary>
        /// <param name="qModel"></param>
        /// <param name="actionId"></param>
        /// <returns></returns>
        private bool QuarantineItem(SSQuarantineModel qModel, QuarantineActions actionId)
        {
            // Rows do not keep a reference to their engine item, so the item is found again by
            // comparing every stored field. A null Name, Reason or Owner on the row throws there;
            // the exception is logged and the method returns whatever it had reached.
            bool returnValue = false;
            var manager = new CVSEQuarantineManager();
            try
            {
                manager.Initialize(0);
                var qManagerItems = manager.GetEnumerator();
                while (qManagerItems.MoveNext())
                {
                    var storage = (CVSEQuarantineStorage)qManagerItems.Current;
                    var qsItems = storage.GetEnumerator();
                    while (qsItems.MoveNext())
                    {
                        var quarantinedItem = (CVSEQuarantineItem)qsItems.Current;
                        if (!qModel.Name.Equals(quarantinedItem.Name) || !qModel.Reason.Equals(quarantinedItem.Reason) || !qModel.Owner.Equals(quarantinedItem.Owner))
                        {
                            continue;
                        }
                        // Dates are compared by their default string form. Two dates that format
                        // the same way, for example ones that differ only in milliseconds, count
                        // as a match.
                        if (qModel.Date.ToString().Equals(quarantinedItem.Date.ToString()) && qModel.SizeH == quarantinedItem.SizeH && qModel.SizeL == quarantinedItem.SizeL)
                        {
                            // Process on quarantine item
                            if (actionId == QuarantineActions.Delete)
                            {
                                // The loop does not stop at the first match. Every engine item
                                // with identical fields is deleted or restored, and each one also
                                // lowers the selection count once.
                                quarantinedItem.Delete();
                            }
                            else if (actionId == QuarantineActions.Restore)
                            {
                                quarantinedItem.ForceRestore();
                            }
                            // Lowers the selection count directly. The row's IsSelected stays
                            // true, but the reload in TakeAction replaces the row anyway.
                            SelectionHandler(false);
                            returnValue = true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
            finally
            {
                if (manager != null)
                {
                    manager.UnInitialize();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Select all check box checked event handler
        /// </summary>
        public bool SelectAllItems
        {
            get
            {
                return selectAllItems;
            }
            set
            {
                // Setting IsSelected on each row fires its SelectionEvent, so the count changes by
                // one per row. Reassigning SSModels then raises a list change notification without
                // creating a new collection.
                selectAllItems = value;
                RaisePropertyChanged(() => SelectAllItems);
                foreach (var qModel in ssModels)
                {
                    qModel.IsSelected = value;
                }
                SSModels = ssModels;
            }
        }

        /// <summary>
        /// Quarantined items table sorting event handler
        /// </summary>
        /// <param name="sortBy"></param>
        public void SortHandler(string sortBy)
        {
            // The direction flips on every call no matter which column is passed. For example,
            // clicking Name and then Path gives an ascending sort followed by a descending one.
            if (m_SortDirection == SortDirection.Descending)
            {
                SortAscending(sortBy);
                m_SortDirection = SortDirection.Ascending;
            }
            else
            {
                SortDescending(sortBy);
                m_SortDirection = SortDirection.Descending;
            }
        }

        /// <summary>
        /// Sort in ascending order for sortBy header
        /// </summary>
        /// <param name="sortBy"></param>
        private void SortAscending(string sortBy)
        {
            try
            {
                var sortedModels = new List<SSQuarantineModel>();
                var models = ssModels.ToList();
                // The header-to-field pairing used here is: Name orders by Reason, Path by Name,
                // Type by SizeH, Quarantined by Date, and Discovered_by by Owner. SortDescending
                // uses the same pairing.
                if (sortBy.Equals(Resources.Name))
                {
                    sortedModels = models.OrderBy(o => o.Reason).ToList();
                }
                else if (sortBy.Equals(Resources.Path))
                {
                    sortedModels = models.OrderBy(o => o.Name).ToList();
                }
                else if (sortBy.Equals(Resources.Type))
                {					
                    sortedModels = models.OrderBy(o => o.SizeH).ToList();
                }
                else if (sortBy.Equals(Resources.Quarantined))
                {	
                    sortedModels = models.OrderBy(o => o.Date).ToList();
                }
                else if (sortBy.Equals(Resources.Discovered_by))
                {
                    sortedModels = models.OrderBy(o => o.Owner).ToList();
                }
                // An unknown header or an empty list leaves sortedModels empty, and the current
                // collection is kept. When a sort does apply, a new collection replaces the bound
                // one rather than reordering it in place.
                if (sortedModels.Count > 0 )
                {
                	SSModels = new ObservableCollection<SSQuarantineModel>(sortedModels);
                }
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.None, true);
            }
        }

        /// <summary>
        /// Sort in descending order for sortBy header
        /// </summary>
        /// <param name="sortBy"></param>
        private void SortDescending(string sortBy)
        {
            try
            {
                var sortedModels = new List<SSQuarantineModel>();
                var models = ssModels.ToList();
                // Mirrors SortAscending, using OrderByDescending on the same key for each header.
                if (sortBy.Equals(Resources.Name))
                {
                    sortedModels = models.OrderByDescending(o => o.Reason).ToList();
                }
                else if (sortBy.Equals(Resources.Path))
                {
                    sortedModels = models.OrderByDescending(o => o.Name).ToList();
                }
                else if (sortBy.Equals(Resources.Type))
                {					
                    sortedModels = models.OrderByDescending(o => o.SizeH).ToList();
                }
                else if (sortBy.Equals(Resources.Quarantined))
                {	
                    sortedModels = models.OrderByDescending(o => o.Date).ToList();
                }
                else if (sortBy.Equals(Resources.Discovered_by))
                {
                    sortedModels = models.OrderByDescending(o => o.Owner).ToList();
                }
                if (sortedModels.Count > 0 )
                {
                	SSModels = new ObservableCollection<SSQuarantineModel>(sortedModels);
                }
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.None, true);
            }
        }

        /// <summary>
        /// Whether any item is selected
        /// </summary>
        public bool IsItemSelected
        {
            get
            {
                return isItemSelected;
            }
            set
            {
                isItemSelected = value;
                RaisePropertyChanged(() => IsItemSelected);
            }
        }

        /// <summary>
        /// A view-facing flag that the view uses to show or hide the restore confirmation. It is
        /// cleared by both the confirm command and the cancel command.
        /// </summary>
        public bool ConfirmRestoreDialog
        {
            get
            {
                return confirmRestoreDialog;
            }
            set
            {
                confirmRestoreDialog = value;
                RaisePropertyChanged(() => ConfirmRestoreDialog);
            }
        }

        /// <summary>
        /// Same role as ConfirmRestoreDialog, but for the delete confirmation.
        /// </summary>
        public bool ConfirmDeleteDialog
        {
            get
            {
                return confirmDeleteDialog;
            }
            set
            {
                confirmDeleteDialog = value;
                RaisePropertyChanged(() => ConfirmDeleteDialog);
            }
        }
        /// <summary>
        /// Remember restore dontprompt option
        /// </summary>
        public bool RestoreDontPromptAgainChecked
        {
            get
            {
                return restoreDontPromptAgainChecked;
            }
            set
            {
                restoreDontPromptAgainChecked = value;
                // The setter writes to the user settings table before raising the notification.
                // That write happens on every assignment, including the read-back in
                // ConfirmAction.
                UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.RestoreDontPromptAgainChecked, value.ToString(), true);
                RaisePropertyChanged(() => RestoreDontPromptAgainChecked);
            }
        }
        ///<summary>
        /// Remember delete dontprompt option
        /// </summary>
        public bool DeleteDontPromptAgainChecked
        {
            get
            {
                return deleteDontPromptAgainChecked;
            }
            set
            {
                deleteDontPromptAgainChecked = value;
                UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, UserDataTableColumns.DeleteDontPromptAgainChecked, value.ToString(), true);
                RaisePropertyChanged(() => DeleteDontPromptAgainChecked);
            }
        }

        #endregion
    }
}
