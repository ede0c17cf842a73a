/*
 * Wraps a Windows cleaner tool's raw result in typed models. The tool model builds a
 * WindowsCleanerToolResult, which splits the raw data's tools array into sub-tool results. Each
 * sub-tool then turns its raw items into RecycleBinItem or WindowsCleanerItem objects, chosen by
 * its ToolID.
 */
using Newtonsoft.Json.Linq;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    /// <summary>
    /// The Windows cleaner reports its results grouped by sub-tool;
    /// each sub-tool result holds its own items.
    /// </summary>
    public class WindowsCleanerToolModel : ToolModelBase
    {
        public WindowsCleanerToolModel(object toolResult)
            : base(toolResult)
        {
        }

        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new WindowsCleanerToolResult(RawResult);
        }

        public new WindowsCleanerToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            // Hides the base PerformAction to return the typed result; the cast throws
            // InvalidCastException if the base call returns another ToolResultModelBase type.
            return (WindowsCleanerToolResult)PerformAction(action, Profile, SaveResult, "");
        }
    }

    public class WindowsCleanerToolResult : ToolResultModelBase
    {
        public WindowsCleanerToolResult(object RawResult)
            : base(RawResult)
        {
        }

        public override void DeserializeTools()
        {
            // When tools is missing or is not a JArray, no sub-tool results are added.
            if (RawData.tools is JArray)
            {
                foreach (dynamic sub in RawData.tools)
                {
                    Tools.Add(new WindowsCleanerSubToolResult(sub));
                }
            }
        }
    }

    public class WindowsCleanerSubToolResult : ToolResultModelBase
    {
        public WindowsCleanerSubToolResult(object RawResult)
            : base(RawResult)
        {
        }

        public override void DeserializeItems()
        {
            base.DeserializeItems();

            if (RawData.items == null)
            {
                return;
            }

            foreach (dynamic itemElement in RawData.items)
            {
                try
                {
                    BaseProblemItem addItem = null;
                    // Only the recycle bin sub-tool gets RecycleBinItem; every other ToolID gets
                    // WindowsCleanerItem.
                    if (this.ToolID == ToolEnum.WindowsClean_RecycleBin)
                    {
                        addItem = new RecycleBinItem(itemElement);
                    }
                    else
                    {
                        addItem = new WindowsCleanerItem(itemElement);
                    }

                    this.Items.Add(addItem);

                }
                catch
                {
                    // An element whose item constructor throws is dropped, and the remaining
                    // elements are still read.
                    continue;
                }
            }
        }
    }
}
