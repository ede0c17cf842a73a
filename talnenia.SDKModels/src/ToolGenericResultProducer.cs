/*
 * Turns a tool's raw result, either a JSON string or an already parsed object, into a tree of
 * ToolResultData by reading the field names that the tool's ToolDefinition lists. The constructor
 * stores the raw data and looks up the definition for the tool id, parsing string input only when
 * a definition exists. The public GetToolResultData then hands both to the private overload, which
 * collects text and number fields and recurses into a named child list for each child definition.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using talnenia.SDKCommon;
using System.Linq;

namespace talnenia.SDKModels
{
    public class ToolGenericResultProducer
    {
        internal dynamic m_RawData;

        private ToolDefinition m_ToolDefinition;
        public ErrorEnum ErrorCode { get; set; }

        public ToolGenericResultProducer(object toolResult, ToolEnum toolId)
        {
            m_RawData = toolResult;

            // TryGetValue leaves m_ToolDefinition null for an unknown toolId, so the string stays
            // unparsed and GetToolResultData later returns null.
            if (ToolDefinitionList.ToolDefinitions.TryGetValue(toolId, out m_ToolDefinition)
                && toolResult != null
                && toolResult is string)
            {
                m_RawData = JsonConvert.DeserializeObject<object>(((string)toolResult));
            }
        }

        public ToolResultData GetToolResultData() => GetToolResultData(m_ToolDefinition, m_RawData);

        /// <summary>
        /// Recursive; each call reads one JSON node against one definition. A node that is neither
        /// JArray nor JObject yields an entry with empty Data and Number lists.
        /// </summary>
        private ToolResultData GetToolResultData(ToolDefinition toolDef, dynamic toolData){
            if(toolDef == null || toolData == null)
            {
                return null;
            }

            ToolResultData toolResultData = new ToolResultData();

            if (toolData is JArray)
            {
                for (int i = 0; i < toolDef.DataItems.Length; i++)
                {
                    // For an array result only its first element is read; missing fields are
                    // skipped, not added as empty.
                    if (toolData[0][toolDef.DataItems[i]] != null)
                    {
                        toolResultData.Data.Add(toolData[0][toolDef.DataItems[i]].ToString());
                    }
                }

                for (int i = 0; i < toolDef.NumberItems.Length; i++)
                {
                    if (toolData[0][toolDef.NumberItems[i]] != null)
                    {
                        // The field's text is parsed, so a value of 12 or "12" gives 12, while a
                        // fractional or non-numeric value makes long.Parse throw.
                        toolResultData.Number.Add(long.Parse(toolData[0][toolDef.NumberItems[i]].ToString()));
                    }
                }
            }
            else if (toolData is JObject)
            {
                for (int i = 0; i < toolDef.DataItems.Length; i++)
                {
                    if (toolData[toolDef.DataItems[i]] != null)
                    {
                        toolResultData.Data.Add(toolData[toolDef.DataItems[i]].ToString());
                    }
                }

                for (int i = 0; i < toolDef.NumberItems.Length; i++)
                {
                    if (toolData[toolDef.NumberItems[i]] != null)
                    {
                        long number = long.Parse(toolData[toolDef.NumberItems[i]].ToString());
                        toolResultData.Number.Add(number);
                    }
                }
            }

            if (!string.IsNullOrEmpty(toolDef.ChildListName))
            {
                // A definition with a child list keeps its node only if some number is positive:
                // Number [0, 3] continues, while [0] or an empty list returns null, which the
                // parent's check drops.
                if (toolResultData.Number.Any(num => num > 0))
                {
                    dynamic toolChildDataList = null;

                    if (toolData is JArray)
                    {
                        toolChildDataList = toolData[0][toolDef.ChildListName];
                    }
                    else if (toolData is JObject)
                    {
                        toolChildDataList = toolData[toolDef.ChildListName];
                    }

                    if(toolChildDataList == null)
                    {
                        // Without a child list the node keeps its own values and has no children.
                        return toolResultData;
                    }

                    // Child definitions form the outer loop, so 2 definitions and 3 list entries
                    // add up to 6 results, grouped by definition.
                    foreach (ToolDefinition childToolDef in toolDef.Children)
                    {
                        foreach (var toolChildData in toolChildDataList)
                        {
                            ToolResultData childResultData = GetToolResultData(childToolDef, toolChildData);
                            if (childResultData != null)
                            {
                                toolResultData.ChildToolResultList.Add(childResultData);
                            }
                        }
                    }
                }
                else
                {
                    return null;
                }
            }

            return toolResultData;
        }
    }
}
