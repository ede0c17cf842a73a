/*
 * Holds the tool models described by a JSON metadata string, choosing for each tool id the class
 * mapped in SDKModel.ToolsMap or falling back to ToolModelBase. Init fills the list without
 * parsing profiles; ParseProfiles then parses them entry by entry, so it has work only after Init.
 * Entries that fail to build or parse are skipped instead of aborting the run. The finalizer
 * releases the SDK instance if Init was called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;
using System.Resources;
using talnenia.SDKCommon.Utility;

namespace talnenia.SDKModels
{
    public class ToolList : List<ToolModelBase>
    {
        #region Variables
        bool NeedToRelease = false;
        #endregion

        internal bool Initialized = false;

        /// <summary>
        /// Creates instance of a Tool and returns it
        /// </summary>
        /// <param name="RawData">Raw JSON data from C++</param>
        /// <returns></returns>
        public ToolModelBase CreateInstance(dynamic RawData)
        {
            ToolModelBase retVal = null;
            // If ParseProfiles throws, the already built tool is still returned with its profiles
            // unparsed; earlier failures return null.
            try
            {
                Type newClassType = null;
                if (SDKModel.ToolsMap.TryGetValue((ToolEnum)RawData.tool_id, out newClassType))
                {
                    // The mapped type needs a public constructor taking the raw data object.
                    retVal = (ToolModelBase)Activator.CreateInstance(newClassType, RawData);
                }
                else
                {
                    retVal = new ToolModelBase(RawData);
                }
                retVal.ParseProfiles();
            }
            catch
            {
            }
            return retVal;
        }

        /// <summary>
        /// Gets an instance of tool based on tool id.
        /// </summary>
        /// <param name="toolID">Required tool ID</param>
        /// <returns>Specific ToolBase instance</returns>
        public ToolModelBase this[ToolEnum toolID]
        {
            get
            {
                // Linear scan: with duplicate ids the first entry wins; an unknown id yields null.
                foreach (ToolModelBase b in this)
                {
                    if (b.ToolID == toolID)
                        return b;
                }
                return null;
            }
        }
            
        internal ToolList()
            : base()
        {
        }

        internal void Init(string MetaData)
        {
            Initialized = false;
            // Set before parsing, so the finalizer releases the SDK instance even when
            // JObject.Parse throws on malformed JSON and Initialized stays false.
            NeedToRelease = true;
            dynamic tempList = JObject.Parse(MetaData);
            // Existing entries are not cleared, so a second Init appends duplicates.
            foreach (var t in tempList.tools)
            {
                try
                {
                    ToolEnum toolId = (ToolEnum)t.tool_id;

                    Type newClassType = null;
                    ToolModelBase newTool = null;
                    if (SDKModel.ToolsMap.TryGetValue(toolId, out newClassType))
                    {
                        newTool = (ToolModelBase)Activator.CreateInstance(newClassType, t);
                    }
                    else
                    {
                        newTool = new ToolModelBase(t);
                    }

                    this.Add(newTool);
                }
                catch 
                {
                    //Continue
                }
            }
            Initialized = true;
        }

        internal void ParseProfiles()
        {
            foreach (var t in this)
            {
                try
                {
                    t.ParseProfiles();
                }
                catch
                {
                    //Continue
                }
            }
        }

        ~ToolList()
        {
            if (NeedToRelease)
            {
                // Cleared first so the release runs at most once.
                NeedToRelease = false;
                SDKModel.ReleaseInstance();
            }
        }
    }
}
