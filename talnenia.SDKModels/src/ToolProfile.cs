using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using talnenia.SDKCommon;
using talnenia.SDKController;

namespace talnenia.SDKModels
{
    /// <summary>
    /// The profiles of a tool, by name, read from the "profiles" object of its metadata.
    /// </summary>
    public class ProfileList : Dictionary<string, ToolProfile>
    {
        internal ProfileList(ToolModelBase owner)
        {
            if (owner.RawData != null && owner.RawData.profiles is JObject)
            {
                foreach (JProperty profile in owner.RawData.profiles)
                {
                    this.Add(profile.Name, new ToolProfile(owner, profile.Name, profile.Value));
                }
            }
        }
    }

    /// <summary>
    /// One profile of a tool: the sub-tools it runs and its options. Its actions go to the engine
    /// with the owner's event handler as the progress sink.
    /// </summary>
    public class ToolProfile
    {
        private readonly ToolModelBase m_Owner;
        private readonly string m_Name;

        public ToolList Tools { get; private set; }

        public ToolOptionsBase Options { get; private set; }

        internal ToolProfile(ToolModelBase owner, string name, JToken rawProfile)
        {
            m_Owner = owner;
            m_Name = name;
            Tools = owner.GetToolList(rawProfile);
            Options = owner.ParseOptions(rawProfile["options"]);
        }

        /// <summary>
        /// Runs the action with the request JSON and returns the owner's result model, or null
        /// when the engine's answer does not convert. An analysis becomes the current scan result
        /// of its tool; with SaveResult the result is stored and recorded in the history.
        /// </summary>
        public ToolResultModelBase PerformAction(ActionEnum action, string data = null, bool SaveResult = false, string historyType = "")
        {
            string rawResult = ToolEngine.PerformAction((int)m_Owner.ToolID, (int)action, m_Name, data, m_Owner.m_EventHandler);
            ToolResultModelBase result = m_Owner.ConvertToToolResult(rawResult);
            if (result == null)
                return null;

            if (action == ActionEnum.Analyze)
                SDKModel.CurrentScanResult.Update(result);

            if (SaveResult)
            {
                result.StoreToolResult(m_Owner.DBTable);
                result.RecordHistory(historyType);
            }
            return result;
        }
    }
}
