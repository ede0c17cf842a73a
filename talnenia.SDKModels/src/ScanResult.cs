using talnenia.SDKCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public delegate void ResultUpdateEventHandler(ToolModelBase tool, ResultUpdateEventArgs e);

    /// <summary>
    /// Gets the selected item untyped, together with its new selection state.
    /// </summary>
    public delegate void ToolResultSelectionHandler(object selectedItem, bool isSelected);
    /// <summary>
    /// The state reported for an installed security product.
    /// </summary>
    public enum SecurityProductState
    {
        On,
        Off,
        Snoozed,
        Expired
    }
}

namespace talnenia.SDKModels
{
    using System.Collections.Generic;

    /// <summary>
    /// The last analysis result of each tool, kept as the engine returned it.
    /// </summary>
    public class ScanResult
    {
        private readonly ToolResultList m_Results = new ToolResultList();

        internal void Update(ToolResultModelBase result)
        {
            lock (m_Results)
            {
                m_Results.Remove(m_Results[result.ToolID]);
                m_Results.Add(result);
            }
        }

        /// <summary>
        /// The tool's result from the last analysis of the tool itself or of a tool that ran it as
        /// a sub-tool; null when none ran it.
        /// </summary>
        public ToolResultModelBase GetToolResult(ToolEnum toolId)
        {
            lock (m_Results)
                return Find(m_Results, toolId);
        }

        /// <summary>
        /// The tool's last result, selected or not as asked, with its prerequisites.
        /// </summary>
        public ToolResultModelBase SelectToolResultModel(ToolEnum toolId, out SafetyCheckResultModel prerequisites, bool isSelected)
        {
            ToolResultModelBase result = GetToolResult(toolId);
            prerequisites = result?.Prerequistes;
            if (result != null)
                result.IsSelected = isSelected;
            return result;
        }

        private static ToolResultModelBase Find(ToolResultList results, ToolEnum toolId)
        {
            if (results == null)
                return null;
            ToolResultModelBase result = results[toolId];
            foreach (ToolResultModelBase child in results)
            {
                if (result != null)
                    break;
                if (child != null)
                    result = Find(child.Tools, toolId);
            }
            return result;
        }
    }

    public enum ItemStateEnum
    {
        None = 0
    }

    /// <summary>
    /// The checks of a result's "prerequisites" array, each a state code (0 = nothing to do).
    /// </summary>
    public class SafetyCheckResultModel
    {
        private readonly List<ItemStateEnum> m_States = new List<ItemStateEnum>();

        public SafetyCheckResultModel(dynamic prerequisites)
        {
            if (prerequisites is JArray)
            {
                foreach (var state in prerequisites)
                    m_States.Add((ItemStateEnum)(int)state);
            }
        }

        public IEnumerable<ItemStateEnum> GetRemediationStateData()
        {
            return m_States;
        }
    }
}
