/*
 * Builds the item list of one Security Optimizer sub-tool: after the base deserialization, each
 * element of the raw items array becomes a SecurityOptimizerItem, and an element whose
 * construction throws is skipped.
 */
using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    /// <summary>
    /// Dat structure for Security Optimizer sub-items.
    /// </summary>
    public class SecurityOptimizerSubToolResult : ToolResultModelBase
    {
        public SecurityOptimizerSubToolResult(object RawResult)
            : base(RawResult)
        {
        }

        public override void DeserializeItems()
        {
            base.DeserializeItems();
            // Any other kind of items value adds nothing here.
            if (RawData.items is JArray)
            {
                foreach (var item in RawData.items)
                {
                    try
                    {
                        SecurityOptimizerItem sItem = new SecurityOptimizerItem(item);
                        Items.Add(sItem);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
