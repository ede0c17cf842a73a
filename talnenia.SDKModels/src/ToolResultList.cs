/*
 * Extends the observable tool result collection with lookup by ToolEnum: the indexer scans Items
 * in order and returns the first non-null entry whose ToolID matches, or null when none does.
 */
using System.Collections.ObjectModel;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public sealed class ToolResultList : ObservableCollection<ToolResultModelBase>
    {
        /// <summary>
        /// Get ToolResult for specific Tool.
        /// </summary>
        /// <param name="toolID">ToolID.</param>
        /// <returns>ToolResult object.</returns>
        public ToolResultModelBase this[ToolEnum toolID]
        {
            get
            {
                foreach (var item in this.Items)
                {
                    if (item != null && item.ToolID == toolID)
                    {
                        return item;
                    }
                }

                return null;
            }
        }
    }
}
