/*
 * Holds one node of a tree of definitions: string arrays of field names, the name of a child list,
 * and nested definitions in Children.
 */
using System.Collections.Generic;

using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    ///
    /// Definição de ferramentas
    ///
    public class ToolDefinition
    {
        public ToolDefinition()
        {
            // Arrays and list start empty rather than null, so a new node can be iterated or given
            // children without null checks.
            DataItems = new string[0];
            NumberItems = new string[0];
            ConvertItems = new string[0];
            Children = new List<ToolDefinition>();
        }

        public ToolEnum ToolId { get; set; }

        public string[] DataItems { get; set; }
        public string[] NumberItems { get; set; }
        public string[] ConvertItems { get; set; }

        public string ChildListName { get; set; }

        public List<ToolDefinition> Children { get; set; }
    }
}
