using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json.Linq;
using talnenia.Controller;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    /// <summary>
    /// Base of the tool results and of their problem items: the raw JSON from the engine, the
    /// counts and texts read from it, and the selection.
    /// </summary>
    public class BaseProblemItem : NotificationObject
    {
        protected internal dynamic RawData;

        /// <summary>
        /// Called with the result's tool when this item becomes the selected list item.
        /// </summary>
        public ListItemSelectionHandler ListItemSelectionHandle;

        /// <summary>
        /// Called with this item whenever IsSelected changes.
        /// </summary>
        public ToolResultSelectionHandler ToolResultSelectionHandle;

        public ToolEnum ToolID { get; set; }
        public string ToolName { get; set; }
        public string ShortName { get; set; }
        public virtual string DisplayName { get; set; }
        public string Description { get; set; }

        public long ItemsFound { get; set; }
        public long ItemsRemoved { get; set; }
        public long ItemsSkipped { get; set; }
        public long SpaceOccupied { get; set; }
        public long SpaceSkipped { get; set; }
        public string SpaceOccupiedString { get; set; }
        public string SpaceFreedFmt { get; set; }
        public string SpaceSkippedFmt { get; set; }

        /// <summary>
        /// Weight of this tool's problems in the health rating.
        /// </summary>
        public int HealthScore { get; set; }

        public bool ConfirmUninstall { get; set; }

        /// <summary>
        /// States of the checks to pass before the result is repaired.
        /// </summary>
        public SafetyCheckResultModel Prerequistes { get; private set; }

        public virtual string ItemsCount
        {
            get { return ItemsFound.ToString(); }
        }

        public virtual string TotalSize
        {
            get { return SpaceOccupiedString; }
        }

        /// <summary>
        /// Results and items start selected; a plain JSON "selected" value overrides that.
        /// </summary>
        private bool isSelected = true;
        public virtual bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;
                isSelected = value;
                RaisePropertyChanged(() => IsSelected);
                ToolResultSelectionHandle?.Invoke(this, value);
            }
        }

        public BaseProblemItem(object item)
        {
            if (item != null)
            {
                RawData = item;
                Deserialize();
            }
        }

        /// <summary>
        /// Reads the fields every result and item share; absent ones keep their defaults, but for
        /// an item (no tool_id) a missing count is one.
        /// </summary>
        public virtual void Deserialize()
        {
            if (RawData is JObject)
            {
                DisplayName = RawData.display_name;
                Description = RawData.description;
                ShortName = RawData.short_name;
                if (RawData.selected is JValue)
                    IsSelected = (bool)RawData.selected;
                if (RawData.items_found is JValue)
                    ItemsFound = (long)RawData.items_found;
                else if (RawData.tool_id == null)
                    ItemsFound = 1; // a problem item with no count of its own is one item found
                if (RawData.items_removed is JValue)
                    ItemsRemoved = (long)RawData.items_removed;
                if (RawData.items_skipped is JValue)
                    ItemsSkipped = (long)RawData.items_skipped;
                if (RawData.space_occupied is JValue)
                    SpaceOccupied = (long)RawData.space_occupied;
                if (RawData.space_skipped is JValue)
                    SpaceSkipped = (long)RawData.space_skipped;
                if (RawData.health_score is JValue)
                    HealthScore = (int)RawData.health_score;
                SpaceOccupiedString = Utils.FormatBytes(SpaceOccupied);
                SpaceFreedFmt = Utils.FormatBytes((long?)RawData.space_freed ?? 0);
                SpaceSkippedFmt = Utils.FormatBytes(SpaceSkipped);
                Prerequistes = new SafetyCheckResultModel(RawData.prerequisites);
            }
        }

        internal virtual void CleanupRawData()
        {
            RawData = null;
        }
    }
}
