/*
 * Models the result of one tool run, read from a dynamic JSON payload, as a tree of child tool
 * results and problem items. Deserialize fills the header fields from RawData and creates empty
 * Tools and Items lists. It then lets DeserializeTools and DeserializeItems fill those lists, so
 * both stay null until a JObject payload has been deserialized. Selection set on a node cascades
 * down through IsSelected, and GetSelectedItems and GetToolProgressModel walk the same tree to
 * build the execution request and the progress tree. The raw JSON can be stored per tool and
 * profile, a history row is written after non-scan actions, and RawData is cleared recursively.
 */
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.SDKCommon;
using Microsoft.Practices.Prism.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;

namespace talnenia.SDKModels
{
    public class ToolResultModelBase : BaseProblemItem
    {
        #region Data Properties

        public ActionEnum Action { get; set; }

        /// <summary>
        /// True only when ItemsFound is exactly zero.
        /// </summary>
        public bool NoItemsFound
        {
            get { return (ItemsFound == 0); }
        }

        public ErrorEnum ErrorCode { get; set; }

        public string ProfileName { get; set; }

        public int? ElapsedTime {  get; set; }

        public string ActionDescr {  get; set; }

        /// <summary>
        /// Only Deserialize assigns it, from the payload's time_stamp, and RecordHistory writes its
        /// Ticks.
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        public ToolResultList Tools { get; set; }

        public ProblemItemList Items { get; set; }

        public ListViewColumnList ColumnList { get; set; }

        private string mResultsOutputText;

        public virtual string ResultsOutputText
        {
            get { return mResultsOutputText; }
            set { mResultsOutputText = value; }
        }

        private BaseProblemItem selectedListItem;
        /// <summary>
        /// Setting the same item again does nothing. Otherwise the view is notified first, and then
        /// the new item's selection handler, if any, is called with this result's ToolID. Setting
        /// null is allowed and skips the handler.
        /// </summary>
        public BaseProblemItem SelectedListItem
        {
            get { return selectedListItem; }
            set
            {
                if (selectedListItem != value)
                {
                    selectedListItem = value;
                    RaisePropertyChanged(() => SelectedListItem);
                    selectedListItem?.ListItemSelectionHandle?.Invoke(ToolID);
                }
            }
        }

        /// <summary>
        /// In Fix mode the count shown is the number of items removed, and for other actions it is
        /// the base count. RecordHistory parses this string, so a non-numeric value here means no
        /// history row.
        /// </summary>
        public override string ItemsCount
        {
            get
            {
                if (Action == ActionEnum.Fix)
                    return ItemsRemoved.ToString();
                else
                    return base.ItemsCount.ToString();
            }
        }

        /// <summary>
        /// Fix mode shows SpaceOccupiedString, and every other action shows SpaceFreedFmt.
        /// </summary>
        public override string TotalSize
        {
            get
            {
                if (Action == ActionEnum.Fix)
                    return SpaceOccupiedString;
                else
                    return SpaceFreedFmt;
            }
        }

        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                // The cascade reaches only the lists present at the moment of the assignment, and
                // null entries are skipped.
                base.IsSelected = value;

                // if selecting or deselecting root node, handle the children too!
                if (Tools != null)
                {
                    foreach (var tool in Tools)
                    {
                        if (tool != null)
                            tool.IsSelected = value;
                    }
                }

                if (Items != null)
                {
                    foreach (var problemItem in Items)
                    {
                        if (problemItem != null)
                            problemItem.IsSelected = value;
                    }
                }
            }
        }

        private List<string> RegistryExcluded = new List<string>();
        #endregion

        #region Constructors

        /// <summary>
        /// GetToolResultWrapper builds its wrapper through this constructor with null.
        /// </summary>
        public ToolResultModelBase(object RawResult) : base(RawResult) { }

        #endregion Constructors

        #region Deserialize

        /// <summary>
        /// Deserialize problem items
        /// </summary>
        public virtual void DeserializeItems()
        {
            // The base implementation only builds the list columns. It runs after
            // DeserializeTools, so overrides already see the child results in Tools.
            PopulateViewColumns();
        }

        /// <summary>
        /// Deserialize any child tools
        /// </summary>
        public virtual void DeserializeTools()
        {
            // A payload without a tools array leaves Tools empty.
            if (RawData.tools == null) return;
            foreach (dynamic item in RawData.tools)
            {
                // The numeric tool_id is cast to ToolEnum to look up the tool's model. An entry
                // whose model comes back null adds no child result, yet its items below are still
                // read.
                ToolModelBase toolModel = SDKModel.Tools[(ToolEnum)item.tool_id];
                if (toolModel != null)
                {
                    Tools.Add(toolModel.GetResultModel(item));
                }

                // Items nested under a child entry are added to this result's own Items as plain
                // problem items, not to the child result.
                if (item.items != null)
                {
                    foreach (var raw in item.items)
                    {
                        Items.Add(new BaseProblemItem(raw));
                    }
                }
            }
        }

        /// <summary>
        /// Deserialize tool result and check for any child results
        /// </summary>
        public override void Deserialize()
        {
            // Reset first, so a payload that is not a JObject leaves NoError rather than an
            // earlier code.
            ErrorCode = ErrorEnum.NoError;

            base.Deserialize();

            if (RawData is JObject)
            {
                ToolID = (ToolEnum)RawData.tool_id;
                // This is set before Tools and Items are replaced below, so the setter's cascade
                // does not reach the children created in this call.
                IsSelected = true;
                ErrorCode = RawData.error_code;
                ToolName = RawData.tool_name;
                ActionDescr = RawData.action_descr;
                ProfileName = RawData.profile;
                Action = RawData.action;
                ElapsedTime = RawData.elapsed_time;
                TimeStamp = RawData.time_stamp;

                // New lists are made on every call, so deserializing again drops earlier children.
                // They must exist before DeserializeTools adds to them.
                Tools = new ToolResultList();
                Items = new ProblemItemList();

                DeserializeTools();
                DeserializeItems();
            }
        }
        #endregion

        #region Individual Tool Result & History

        /// <summary>
        /// Saves the raw JSON of this result under a key built from prefix, tool and profile. A
        /// result without RawData stores nothing, and any failure is swallowed, so callers never
        /// see it.
        /// </summary>
        public virtual void StoreToolResult(string DBTable, string keyPrefix = "")
        {
            try
            {
                if (RawData == null)
                    return;

                // With prefix "last_" and profile "Quick" the key is "last_", then ToolID as text,
                // then "_Quick". A null profile leaves the tail after the underscore empty.
                string key = string.Format("{0}{1}_{2}", keyPrefix, ToolID, ProfileName);

                UserDBController.Instance.InsertValue(DBTable, key, RawData.ToString());
            }
            catch { }
        }

        public virtual void PopulateViewColumns()
        {
            // The default columns bind the list view to each item's DisplayName and Description.
            ColumnList = new ListViewColumnList
            {
                new ListViewColumn
                {
                    Header = "Display Name",
                    DataField = "DisplayName"
                },

                new ListViewColumn
                {
                    Header = "Description",
                    DataField = "Description"
                }
            };
        }

        #endregion Individual Tool Result & History


        #region Selected Items

        /// <summary>
        /// Get all selected items for tool execution
        /// </summary>
        /// <returns></returns>
        internal virtual object GetSelectedItems()
        {
            // Builds a dynamic object with tool_id, a tools list holding an object of the same
            // shape for each included child, and an items list, recursing through the children. It
            // needs Tools and Items to be non-null, as Deserialize of a JObject payload leaves
            // them.
            ExpandoObjectConverter converter = new ExpandoObjectConverter();
            dynamic filteredToolsObject = new ExpandoObject();
            filteredToolsObject.tool_id = ToolID;
            filteredToolsObject.tools = new List<ExpandoObject>();
            filteredToolsObject.items = new List<ExpandoObject>();

            // collect problem items and sub tools
            ToolEnum currentToolId = 0;
            foreach (ToolResultModelBase tool in Tools)
            {
                if (tool == null || tool.ToolID == 0)
                    continue;

                try
                {
                    // Remembered so the log entry names the child that failed.
                    currentToolId = tool.ToolID;
                    dynamic selectedItems = tool.GetSelectedItems();
                    // A child is kept if it is selected itself or if anything below it is. For
                    // example, a deselected child with one selected item still returns a non-empty
                    // items list and is kept.
                    dynamic isSelected = tool.IsSelected || selectedItems.items.Count > 0 || selectedItems.tools.Count > 0;
                    if (!isSelected)
                        continue;

                    filteredToolsObject.tools.Add(selectedItems);
                }
                catch (Exception ex)
                {
                    // prevent an exception in one tool from ruining the whole thing
                    tool.IsSelected = false;
                    // Deselecting the failed child above also deselects its own children through
                    // the IsSelected setter, and the child is left out of the result.
                    Controller.Controller.Log(Utils.GetCurrentMethodName() + ": " + currentToolId.ToString(), ex);
                }
            }

            // collect problem items
            foreach (BaseProblemItem problemItem in Items)
            {
                // Only selected, non-null items are sent, and their selection is independent of
                // this node's own IsSelected.
                if (problemItem == null || !problemItem.IsSelected)
                    continue;

                if (problemItem.RawData is JObject)
                {
                    // A JSON object item is turned back into text and read into an ExpandoObject,
                    // nested objects included, so the request carries the item's fields.
                    var problemItemObj = JsonConvert.DeserializeObject<ExpandoObject>(problemItem.RawData.ToString(), converter);
                    filteredToolsObject.items.Add(problemItemObj);
                }

                // a plain registry string value is wrapped as an item
                else if (problemItem.RawData is JValue)
                {
                    dynamic registryReplaceItem = new ExpandoObject();
                    // The bare value goes under an "item" property, so every entry in items is an
                    // object.
                    registryReplaceItem.item = problemItem.RawData;

                    filteredToolsObject.items.Add(registryReplaceItem);
                    continue;
                }

                // ignore any thing else ... we should not get here!
            }

            return filteredToolsObject;
        }

        /// <summary>
        /// Get modeled ToolProgress structure
        /// </summary>
        /// <returns></returns>
        public virtual ToolProgressModel GetToolProgressModel(bool isWrapper = false)
        {
            // A deselected node yields null, which the parent's loop below drops, so the whole
            // branch is left out.
            if (!IsSelected)
                return null;

            // new model
            var toolProgressModel = new ToolProgressModel();
            // A null model for ToolID also yields null.
            toolProgressModel.ToolModel = SDKModel.Tools[ToolID];
            if (toolProgressModel.ToolModel == null)
                return null;
            toolProgressModel.ToolModel.IsSelected = IsSelected;  //in the case of providing selection list of actions and requesting them to be auto-done 

            // bail if this is all there is
            if (Tools == null)
                return toolProgressModel;

            try
            {
                // SubToolProgressList is assigned only when at least one child returned a model.
                // Otherwise it keeps whatever value ToolProgressModel gives it.
                List<ToolProgressModel> subToolProgressModels = new List<ToolProgressModel>();
                // otherwise, go get sub-tools
                foreach (ToolResultModelBase childTool in Tools)
                {
                    if (childTool != null)
                    {
                        var childToolModel = childTool.GetToolProgressModel();
                        if (childToolModel != null)
                            subToolProgressModels.Add(childToolModel);
                    }
                }

                // add sub-tools
                if (subToolProgressModels.Count > 0)
                    toolProgressModel.SubToolProgressList = new ObservableCollection<ToolProgressModel>(subToolProgressModels);
            }
            catch (Exception ex)
            {
                // A failure in any child ends the loop before SubToolProgressList is assigned, and
                // the model is still returned without sub-tools.
                Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }

            return toolProgressModel;
        }


        #endregion


        #region End of scan results

        /// <summary>
        /// After a scan, this is the results to view
        /// </summary>
        /// <param name="toolId"></param>
        /// <returns></returns>
        public virtual ToolResultModelBase GetToolResultWrapper(ToolEnum toolId)
        {
            // The new node takes toolId as its ToolID, this result as its single child, copies of
            // the summary fields and this result's Items. If an assignment throws, the error is
            // logged and the partly filled wrapper is still returned.
            var newToolResult = new ToolResultModelBase(null);

            try
            {
                newToolResult.Tools = new ToolResultList();
                newToolResult.DisplayName = this.DisplayName;
                newToolResult.ProfileName = this.ProfileName;
                // Tools and Items hold nothing yet, so this marks only the wrapper; this result
                // and its items keep their own selection.
                newToolResult.IsSelected = true;
                newToolResult.Items = this.Items;
                newToolResult.ErrorCode = this.ErrorCode;
                newToolResult.ColumnList = ColumnList;
                newToolResult.ItemsFound = this.ItemsFound;
                newToolResult.SpaceOccupied = this.SpaceOccupied;
                newToolResult.SpaceOccupiedString = this.SpaceOccupiedString;

                newToolResult.ResultsOutputText = this.ResultsOutputText;
                newToolResult.ToolID = toolId;
                newToolResult.Tools.Add(this);
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }

            return newToolResult;
        }
        #endregion End of scan results

        #region History

        public virtual void RecordHistory(string historyType = "")
        {
            // Scans write no history, so only other actions are recorded.
            if (Action == ActionEnum.Scan)
                return;

            try
            {
                int itemsFound = 0;
                // ItemsCount is text, and a value that fails to parse leaves 0, so nothing is
                // recorded. For example, a Fix with ItemsRemoved 3 gives "3", which parses to 3
                // and writes one row with count "3".
                int.TryParse(ItemsCount, out itemsFound);
                if (itemsFound > 0)
                {
                    UserDBController.Instance.InsertHistory(
                        ((int)ToolID).ToString(),
                        ShortName,
                        ItemsCount,
                        historyType,
                        TimeStamp.Ticks.ToString(),
                        ActionDescr); 
                }
            }
            catch { }
        }
        #endregion

        #region RawData clnup
        /// <summary>
        /// In order to release RawData data to save memory..
        /// we should cleanup all RawData recursively
        /// </summary>
        internal override void CleanupRawData()
        {
            // Base data is cleared first, then every item and child result, and each child result
            // clears its own subtree. Items and Tools must both be non-null here.
            base.CleanupRawData();

            foreach (BaseProblemItem problemItem in Items)
            {
                if (problemItem != null)
                {
                    problemItem.CleanupRawData();
                }
            }

            foreach (BaseProblemItem childTool in Tools)
            {
                if (childTool != null)
                {
                    childTool.CleanupRawData();
                }
            }
        }

        #endregion

    }
}
