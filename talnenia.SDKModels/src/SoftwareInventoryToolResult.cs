/*
 * Holds one software inventory scan result: it turns the raw items array into item objects, offers
 * sorting by one of five keys, and describes the five list columns a client shows.
 * DeserializeItems fills both the base Items list and InventoryItems, and PerformUninstallAction
 * later reads InventoryItems for selected entries. PopulateViewColumns sets ColumnList, and
 * GetToolResultWrapper copies whatever ColumnList holds at that moment onto the first wrapped
 * tool, so columns should be populated before wrapping.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using talnenia.SDKCommon;
using talnenia.Common;

namespace talnenia.SDKModels
{
    public class SoftwareInventoryToolResult : ToolResultModelBase 
    {
        /// <summary>
        /// Stays null until DeserializeItems runs or a caller assigns it; setting the property
        /// raises a change notification for bound views.
        /// </summary>
        private ObservableCollection<SoftwareInventoryItem> inventoryItems = null;

        public ObservableCollection<SoftwareInventoryItem> InventoryItems
        {
            get { return inventoryItems; }
            set { inventoryItems = value; RaisePropertyChanged(() => InventoryItems); }
        }

        public SoftwareInventoryToolResult(object RawResult)
           : base(RawResult)
        { }

        /// <summary>
        /// Size sorts on SpaceOccupied, while the Size column displays EstimatedSizeString.
        /// </summary>
        public enum SortOrder
        {
            Name = 0,
            Publisher,
            InstallDate,
            Size,
            Version,
        }

        /// <summary>
        /// Each branch sets the sort direction on Items before sorting the given list by one key,
        /// so that direction stays set on Items after the call; the list passed in is what gets
        /// sorted, not InventoryItems.
        /// </summary>
        public ObservableCollection<SoftwareInventoryItem> SortBy(ObservableCollection<SoftwareInventoryItem> ItemsList, SortOrder sortOrder, SortDirection sortDirection)
        {
            if (sortOrder == SortOrder.Name)
            {
                Items.SortingDirection = sortDirection;
                return Items.SortData(ItemsList, a => a.DisplayName);
            }
            else if (sortOrder == SortOrder.Publisher)
            { 
                Items.SortingDirection = sortDirection;
                return Items.SortData(ItemsList, a => a.Publisher);
            }
            else if (sortOrder == SortOrder.InstallDate)
            {
                Items.SortingDirection = sortDirection;
                return Items.SortData(ItemsList, a => a.InstallDate);
            }
            else if (sortOrder == SortOrder.Size)
            {
                Items.SortingDirection = sortDirection;
                return Items.SortData(ItemsList, a => a.SpaceOccupied);
            }
            else if (sortOrder == SortOrder.Version)
            {
                Items.SortingDirection = sortDirection;
                return Items.SortData(ItemsList, a => a.Version);
            }
            // Reached only for values outside the five named members, for example (SortOrder)7,
            // which sort by DisplayName just like Name.
            Items.SortingDirection = sortDirection;
            return Items.SortData(ItemsList, a => a.DisplayName);
        }

        public override void DeserializeItems()
        {
            base.DeserializeItems();

            // An existing collection is kept, so calling this again appends to it rather than
            // replacing it.
            if (InventoryItems == null)
                InventoryItems = new ObservableCollection<SoftwareInventoryItem>();

            // Nothing is added when items is missing or is not an array.
            if (RawData.items is JArray)
            {
                foreach (var item in RawData.items)
                {
                    // Each raw entry becomes two separate item objects, so IsSelected set on an
                    // InventoryItems entry is not seen on the matching Items entry.
                    Items.Add(new SoftwareInventoryItem(item));
                    InventoryItems.Add(new SoftwareInventoryItem(item));
                }
            }
        }

        public override void PopulateViewColumns()
        {
            ColumnList = new ListViewColumnList
            {
                new ListViewColumn
                {
                    Header = "Program Name",
                    DataField = "DisplayName"
                },
                new ListViewColumn
                {
                    Header = "Publisher",
                    DataField = "Publisher"
                },
               new ListViewColumn
                {
                    Header = "Install Date",
                    DataField = "InstallDate"
                },
                new ListViewColumn
                {
                    Header = "Size",
                    DataField = "EstimatedSizeString"
                },
                new ListViewColumn
                {
                    Header = "Version",
                    DataField = "Version"
                }
            };
        }

        /// <summary>
        /// This function extracts the view headers and data bindings from the result
        /// and returns a result that can be passed up to the client to prepare the
        /// display of the data.
        /// </summary>
        public override ToolResultModelBase GetToolResultWrapper(ToolEnum toolId)
        {
            ToolResultModelBase toolResultWrapper = base.GetToolResultWrapper(toolId);

            // Any exception while copying columns, such as from a null Tools list, is swallowed
            // and the base wrapper is returned unchanged; only the first inner tool receives the
            // columns.
            try
            {
                if (toolResultWrapper.Tools.Count > 0)
                {
                    ToolResultModelBase tWrapper = toolResultWrapper.Tools.First();
                    if (tWrapper != null)
                        tWrapper.ColumnList = this.ColumnList;
                }
            }
            catch { }
            return toolResultWrapper;
        }
    }
}
