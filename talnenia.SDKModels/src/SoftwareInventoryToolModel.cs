/*
 * Sends an uninstall request for the software entries a user has ticked in an inventory result.
 * The selected items are copied into a JSON object of the form selected_items with tool_id and
 * items. That request text goes to the profile named by the result, and the profile's returned
 * result is cast back to an inventory result.
 */
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public class SoftwareInventoryToolModel : ToolModelBase
    {
        public SoftwareInventoryToolModel(object toolResult)
            : base(toolResult)
        { }

        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new SoftwareInventoryToolResult(RawResult);
        }

        /// <summary>
        /// Returns null without sending anything when toolResult is null; otherwise only entries in
        /// InventoryItems with IsSelected set are sent.
        /// </summary>
        public SoftwareInventoryToolResult PerformUninstallAction(SoftwareInventoryToolResult toolResult, bool SaveResult)
        {
            JObject request = new JObject();
            ExpandoObjectConverter converter = new ExpandoObjectConverter();
            dynamic selection = new ExpandoObject();

            selection.tool_id = ToolID;
            selection.items = new List<ExpandoObject>();

            if (toolResult == null)
            {
                return null;
            }

            foreach (SoftwareInventoryItem item in toolResult.InventoryItems)
            {
                if (item != null && item.IsSelected)
                {
                    // Object entries keep their original fields, plain values are wrapped as an
                    // object with a single item field, and other token kinds such as arrays are
                    // left out.
                    if (item.RawData is JObject)
                    {
                        dynamic itemData = JsonConvert.DeserializeObject<ExpandoObject>(item.RawData.ToString(), converter);
                        selection.items.Add(itemData);
                    }
                    else if (item.RawData is JValue)
                    {
                        dynamic valueItem = new ExpandoObject();
                        valueItem.item = item.RawData;
                        selection.items.Add(valueItem);
                    }
                }
            }
            // The selection is serialized and parsed back so that it nests as a JObject, giving
            // request text like {"selected_items":{"tool_id":…,"items":[…]}}.
            request["selected_items"] = JObject.Parse(JsonConvert.SerializeObject(selection));
            // The profile is found by the result's ProfileName, so the result must carry a name
            // known to Profiles.
            return (SoftwareInventoryToolResult)Profiles[toolResult.ProfileName].PerformAction(ActionEnum.Uninstall, request.ToString(), SaveResult, "");
        }

    }
}
