/*
 * Keeps the last inventory result and the list shown from it. Refresh and uninstall both run
 * PerformToolAction on a new thread, which shows progress, uninstalls the marked program when
 * asked, then analyses again and replaces the result, the list and the selection. Sorting reorders
 * the current list through the result's SortBy, and the options button jumps to the inventory
 * tool's settings.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.SDKCommon;
using talnenia.SDKModels;

namespace SM.Tools.Wizards.ViewModels
{
    /// <summary>
    /// Advanced Uninstaller: lists the installed programs through the software inventory tool,
    /// sorts them by column and uninstalls the selected one. Shared, so the Toolbox can ask it to
    /// read the list again each time it opens the view.
    /// </summary>
    [Export(typeof(AdvancedUninstallerViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AdvancedUninstallerViewModel : NotificationObject
    {
        private readonly IEventAggregator m_EventAggregator;
        /// <summary>
        /// The latest analysis; null until the first read finishes or when the analysis returns
        /// nothing, and while null, sort and uninstall do nothing.
        /// </summary>
        private SoftwareInventoryToolResult m_ToolResult;
        private ObservableCollection<SoftwareInventoryItem> inventoryItems;
        private SoftwareInventoryItem selectedItem;
        private bool isProgressState;
        private string txtHeaderToolName;
        private string txtHeaderToolDescription;

        [ImportingConstructor]
        public AdvancedUninstallerViewModel(IEventAggregator eventAggregator)
        {
            m_EventAggregator = eventAggregator;
            ExitButtonCommand = new DelegateCommand(() => AppContext.ShowMainControl());
            OptionsButtonCommand = new DelegateCommand(OptionsButtonClicked);
            RefreshListCommand = new DelegateCommand(RefreshList);
            UninstallCommand = new DelegateCommand(UninstallClick);
            // The parameter is a SoftwareInventoryToolResult.SortOrder name: Name, Publisher,
            // InstallDate, Size or Version.
            SortAscendingCommand = new DelegateCommand<string>(column => Sort(column, SortDirection.ASC));
            SortDescendingCommand = new DelegateCommand<string>(column => Sort(column, SortDirection.DESC));
        }

        public ICommand ExitButtonCommand { get; set; }
        public ICommand OptionsButtonCommand { get; set; }
        public ICommand RefreshListCommand { get; set; }
        public ICommand UninstallCommand { get; set; }
        public ICommand SortAscendingCommand { get; set; }
        public ICommand SortDescendingCommand { get; set; }

        public void RefreshList()
        {
            // Public so the Toolbox can reload the list after showing the view; it returns at once
            // while the read runs on another thread.
            StartToolActionThread(false);
        }

        private void OptionsButtonClicked()
        {
            // The software inventory id tells Options whose settings to show; the event goes out
            // before the view is displayed.
            m_EventAggregator.GetEvent<OptionsSelectedEvent>().Publish((int)ToolEnum.SoftwareInventoryToolID);
            AppContext.DisplayFullView("SMOptionsControl");
        }

        /// <summary>
        /// Only the program selected in the list is marked, so the uninstall request carries that
        /// one program.
        /// </summary>
        private void UninstallClick()
        {
            // Nothing to uninstall until a list has been read and a row chosen.
            if (m_ToolResult == null || SelectedItem == null)
                return;
            // Every item's flag is written, so exactly the item equal to SelectedItem is true when
            // the uninstall is built.
            foreach (SoftwareInventoryItem item in m_ToolResult.InventoryItems)
                item.IsSelected = item == SelectedItem;
            StartToolActionThread(true);
        }

        private void Sort(string column, SortDirection direction)
        {
            if (m_ToolResult == null || InventoryItems == null)
                return;
            // The command parameter must be the exact member name, e.g. "Publisher", for
            // Enum.Parse to turn it into a SortOrder.
            var order = (SoftwareInventoryToolResult.SortOrder)Enum.Parse(typeof(SoftwareInventoryToolResult.SortOrder), column);
            // Sorts the list now shown and assigns the result, which raises the change for the
            // view.
            InventoryItems = m_ToolResult.SortBy(InventoryItems, order, direction);
        }

        private void StartToolActionThread(bool uninstall)
        {
            try
            {
                // Each call starts its own thread and returns at once; only a failure to start the
                // thread is logged here.
                new Thread(() => PerformToolAction(uninstall)).Start();
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// Runs on a worker thread. After an uninstall the list is read again, so a removed program
        /// leaves it.
        /// </summary>
        public void PerformToolAction(bool uninstall)
        {
            // Set before the try and cleared after the catch, so the progress state ends even when
            // the tool throws.
            IsProgressState = true;
            try
            {
                // A tool entry of another type throws InvalidCastException here, which the catch
                // below logs.
                var toolModel = (SoftwareInventoryToolModel)SDKModel.Tools[ToolEnum.SoftwareInventoryToolID];
                TxtHeaderToolName = toolModel.DisplayName;
                TxtHeaderToolDescription = toolModel.Description;
                if (uninstall)
                {
                    // Acts on m_ToolResult as UninstallClick marked it; the analysis below then
                    // replaces that result.
                    toolModel.PerformUninstallAction(m_ToolResult, true);
                }
                // A null result is allowed and clears the shown list below.
                m_ToolResult = (SoftwareInventoryToolResult)toolModel.PerformAction(ActionEnum.Analyze, ProfileEnum.Recommended.ToString(), false);
                // The old selection belongs to the replaced result, so it is dropped.
                SelectedItem = null;
                InventoryItems = m_ToolResult != null ? m_ToolResult.InventoryItems : null;
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
            IsProgressState = false;
        }

        public ObservableCollection<SoftwareInventoryItem> InventoryItems
        {
            get { return inventoryItems; }
            set
            {
                // No equality check here: each assignment, even of a list just re-sorted, raises
                // the change.
                inventoryItems = value;
                RaisePropertyChanged(() => InventoryItems);
            }
        }

        public SoftwareInventoryItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // Notification only when the value differs, so setting the same item again raises
                // nothing.
                if (selectedItem != value)
                {
                    selectedItem = value;
                    RaisePropertyChanged(() => SelectedItem);
                }
            }
        }

        /// <summary>
        /// True while the list is being read or a program uninstalled ("Loading list").
        /// </summary>
        public bool IsProgressState
        {
            get { return isProgressState; }
            set
            {
                // The worker thread sets this at the start and end of each action.
                if (isProgressState != value)
                {
                    isProgressState = value;
                    RaisePropertyChanged(() => IsProgressState);
                }
            }
        }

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
    }
}
