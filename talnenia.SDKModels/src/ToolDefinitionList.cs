/*
 * Builds a fixed table that maps each tool identifier to a tree of ToolDefinition nodes. Each
 * static builder creates a root node carrying the tool's id, its field names and a child list
 * name, then nests child definitions for the lists below it. The dictionary is filled once, when
 * the class is first used, by calling each builder. GetPCCleaner runs twice, once for its own
 * entry and once inside GetSuperTool, so those two trees are separate objects. Nested nodes never
 * set ToolId, so they keep the enum's default value.
 */
using System.Collections.Generic;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    ///
    /// Lista de definição das ferramentas
    ///
    public static class ToolDefinitionList
    {
        ///
        ///  Monta a definição da ferramenta Super Ferramenta
        ///
        /// Super Ferramenta
        static ToolDefinition GetSuperTool()
        {
            ToolDefinition toolDef = new ToolDefinition();

            toolDef.ToolId = ToolEnum.TOOL_SUPER_TOOL;
            toolDef.DataItems = new string[] { "display_name", "description", "time_stamp", "verb" };
            toolDef.NumberItems = new string[] { "items_found" };
            toolDef.ChildListName = "tools";
            // The PC Cleaner tree becomes the only child of the super tool, under the list named
            // tools.
            toolDef.Children.Add( GetPCCleaner() );

            return toolDef;
        }

        ///
        ///  Monta a definição da ferramenta PC Cleaner 
        ///
        /// PC Cleaner
        static ToolDefinition GetPCCleaner()
        {
            ToolDefinition toolDef = new ToolDefinition();
            toolDef.ToolId = ToolEnum.TOOL_PC_CLEANER;
            toolDef.DataItems = new string[] { "display_name", "description" };
            toolDef.NumberItems = new string[] { "items_found" };
            toolDef.ChildListName = "tools";

            // Second level, one entry of the tools list, which in turn names a locations list.
            ToolDefinition toolDef2 = new ToolDefinition();
            toolDef2.DataItems = new string[] { "display_name", "description" };
            toolDef2.NumberItems = new string[] { "items_found" };
            toolDef2.ChildListName = "locations";
            toolDef.Children.Add(toolDef2);

            // Third level, one entry of locations; it sets no ChildListName, so the tree stops
            // here with a null list name and an empty Children list.
            ToolDefinition toolDef3 = new ToolDefinition();
            toolDef3.DataItems = new string[] { "location" };
            toolDef3.NumberItems = new string[] { "items_found", "space_occupied" };
            // Added to toolDef2, not the root, which is what makes it the third level.
            toolDef2.Children.Add(toolDef3);

            return toolDef;
        }

        ///
        ///  Monta a definição da ferramenta Security Optimizer
        ///
        /// Security Optimizer
        static ToolDefinition GetSecurityOptimizer()
        {
            ToolDefinition toolDef = new ToolDefinition();

            toolDef.ToolId = ToolEnum.TOOL_SECURITY_OPTIMIZER;
            toolDef.DataItems = new string[] { "display_name", "description" };
            toolDef.NumberItems = new string[] { "items_found" };
            toolDef.ChildListName = "file_associations";

            // The single child describes each file_associations entry with text fields only; its
            // NumberItems stays the empty array from the constructor.
            ToolDefinition toolDef2 = new ToolDefinition();
            toolDef2.DataItems = new string[] { "command", "friendly_name" };
            toolDef.Children.Add( toolDef2 );

            return toolDef;
        }

        ///
        ///  Monta a definição da ferramenta Net Booster
        ///
        /// Net Booster
        static ToolDefinition GetNetBooster()
        {
            ToolDefinition toolDef = new ToolDefinition();

            toolDef.ToolId = ToolEnum.TOOL_NET_BOOSTER;
            toolDef.DataItems = new string[] { "display_name", "description" };
            toolDef.NumberItems = new string[] { "items_found" };
            toolDef.ChildListName = "tcp_parameters";

            ToolDefinition toolDef2 = new ToolDefinition();
            // The child has no ChildListName or children, so the Net Booster tree is two levels
            // deep.
            toolDef2.DataItems = new string[] { "optimal_tcp_configuration" };
            toolDef.Children.Add(toolDef2);

            return toolDef;
        }

        ///
        ///  Monta a definição da ferramenta Startup Optimizer
        ///
        /// Startup Optimizer
        static ToolDefinition GetStartupOptimizer()
        {
            ToolDefinition toolDef = new ToolDefinition();

            toolDef.ToolId = ToolEnum.TOOL_STARTUP_OPTIMIZER;
            toolDef.DataItems = new string[] { "display_name", "description" };
            toolDef.NumberItems = new string[] { "items_found" };
            toolDef.ChildListName = "scheduled_task_items";

            ToolDefinition toolDef2 = new ToolDefinition();
            // Leaf node for scheduled_task_items, with text fields only and no deeper list.
            toolDef2.DataItems = new string[] { "display_name", "descr" };
            toolDef.Children.Add(toolDef2);

            return toolDef;
        }

        ///
        ///  Monta a definição da ferramenta Registry Cleaner
        ///
        /// Registry Cleaner
        static ToolDefinition GetRegistryCleaner()
        {
            ToolDefinition toolDef = new ToolDefinition();
            toolDef.ToolId = ToolEnum.TOOL_REG_CLEANER;
            toolDef.DataItems = new string[] { "display_name", "description" };
            toolDef.NumberItems = new string[] { "items_found" };
            toolDef.ChildListName = "tools";

            // Registry Cleaner follows the same three-level shape as PC Cleaner: tools, then
            // items, then leaf entries.
            ToolDefinition toolDef2 = new ToolDefinition();
            toolDef2.DataItems = new string[] { "display_name", "description" };
            toolDef2.NumberItems = new string[] { "items_found" };
            toolDef2.ChildListName = "items";
            toolDef.Children.Add(toolDef2);

            ToolDefinition toolDef3 = new ToolDefinition();
            toolDef3.DataItems = new string[] { "key_name", "description" };
            // The leaf carries key_name and description only, with no numbers and no child list.
            toolDef2.Children.Add(toolDef3);

            return toolDef;
        }

        /// <summary>
        /// The readonly modifier only stops the field from being reassigned; callers can still add,
        /// replace or change entries and the shared definition objects. Reading an id missing from
        /// this table through the indexer throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<ToolEnum, ToolDefinition> ToolDefinitions = new Dictionary<ToolEnum, ToolDefinition>()
        {
            { ToolEnum.TOOL_SUPER_TOOL, GetSuperTool() },
            { ToolEnum.TOOL_PC_CLEANER, GetPCCleaner() },
            { ToolEnum.TOOL_SECURITY_OPTIMIZER, GetSecurityOptimizer() },
            { ToolEnum.TOOL_STARTUP_OPTIMIZER, GetStartupOptimizer() },
            { ToolEnum.TOOL_NET_BOOSTER, GetNetBooster() },
            { ToolEnum.TOOL_REG_CLEANER, GetRegistryCleaner() },
        };
    }
}
