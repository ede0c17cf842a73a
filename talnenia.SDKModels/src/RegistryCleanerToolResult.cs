/*
 * Wraps registry cleaner and registry compactor results that arrive as dynamic JSON. A cleaner
 * result splits its "tools" array into sub-tool results. Each sub-tool result turns its "items"
 * array into registry items and drops any whose display name is in the user's exclusion table.
 * When a scan result is stored and undo saving is enabled for the registry cleaner, the raw JSON
 * is also written as a new, numbered safety-net entry. The compactor model supplies its own result
 * type to the base class and casts what the base PerformAction returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism;
using talnenia.Controller.SQLite;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using talnenia.Controller;

#region Registry Cleaner
namespace talnenia.SDKModels
{
    public class RegistryCleanerToolResult : ToolResultModelBase
    {

        #region ctor
        public RegistryCleanerToolResult(object RawResult)
            : base(RawResult)
        {
        }
        #endregion

        #region methods
        public override void DeserializeTools()
        {
            // If "tools" is missing or not an array, Tools is left unchanged.
            if (RawData.tools is JArray)
            {
                foreach (dynamic tr in RawData.tools)
                {
                    Tools.Add(new RegistryCleanerSubToolResult(tr));
                }
            }
        }
       
        public override void StoreToolResult(string DBTable, string keyPrefix = "")
        {
            //store all:
            base.StoreToolResult(DBTable, "");

            //record for safety net:
           if (UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, talnenia.Controller.UserDataTableColumns.SaveUndo + ToolEnum.REGISTRYCLEANER) && Action == ActionEnum.SCAN)
            {

                // Builds the next safety-net key from the last profile's Name plus one. For
                // example, a last Name of "7" gives "8". If there are no profiles, or the name is
                // not an integer, TryParse leaves RegCount at 0 and the key becomes "1".
                int RegCount = 0;

                var RegSafeNetProfiles = UserDBController.Instance.UserData.RegistrySafetyNet;
                if (RegSafeNetProfiles != null && RegSafeNetProfiles.Length > 0)
                {
                    int.TryParse(RegSafeNetProfiles[RegSafeNetProfiles.Length - 1].Name, out RegCount);
                    
                }
                RegCount++;

                // The value stored is the full raw result JSON text, so an undo can later read the
                // whole scan.
                UserDBController.Instance.InsertValue(ControllerTables.RegistrySafetyNet, RegCount.ToString(),RawData.ToString());
            }
        }
        #endregion
    }

    public class RegistryCleanerSubToolResult : ToolResultModelBase
    {
        #region ctor
        public RegistryCleanerSubToolResult(object RawResult)
            : base(RawResult)
        {

        }
        #endregion

        #region methods

        public override void DeserializeItems()
        {
            // The base call runs first, so its work on Items is done before registry entries are
            // appended.
            base.DeserializeItems();

            if (RawData.items is JArray)
            {
                // Both the exclusion values and each item's DisplayName are lower-cased, so
                // matching ignores case. For example, an exclusion "MyApp" hides an item named
                // "myapp".
                List<string> ignoreList = null;

                //build ignoreList:
                if (UserDBController.Instance.UserData.ExclusionTable != null && UserDBController.Instance.UserData.ExclusionTable.Length > 0)
                {
                    ignoreList = UserDBController.Instance.UserData.ExclusionTable.Select(s => s.Value.ToLower()).ToList();
                }

                

                foreach (dynamic i in RawData.items)
                {

                    // An exception while building or checking an entry skips only that entry. This
                    // includes a null DisplayName failing in ToLower.
                    try
                    {
                        RegistryCleanerItem regItem = new RegistryCleanerItem(i);
                        
                        // add regItem to Items only when it is not on ignore List
                        if (regItem != null 
                            && (ignoreList == null || ignoreList.Count == 0 || !ignoreList.Contains(regItem.DisplayName.ToLower()))) 
                        {
                            Items.Add(regItem);
                        }
                    }
                    catch { //something wrong with registry entry. We don't need to worry about it  
                        }
                }
            }
        }
        #endregion
    }

     
    public class RegistryCleanerItem : BaseProblemItem
    {
         #region properties
            public uint Root { get; private set; }
            public string KeyName { get; private set; }
            public string ValueName { get; private set; }
            public string ValueData { get; private set; }

        #endregion

        #region ctor
            public RegistryCleanerItem(object item)
            : base(item)
        {
        }
        #endregion

        #region methods
        public override void Deserialize()
        {
            base.Deserialize();

            // Non-object raw data leaves Root, KeyName and Description at their previous values.
            if (RawData is JObject)
            {
                Root = RawData.root;
                KeyName = RawData.key;
                Description = RawData.problem;
                RegProblemType problemType = (RegProblemType)RawData.problem_type;

                ItemsFound = 1;// by defenition all found RegistryItem is a problem item
            }

            
        }

        #endregion
    }
#endregion


    #region RegistryCompactor
    public class RegistryCompactorToolModel : ToolModelBase
    {


        public RegistryCompactorToolModel(object toolResult)
            : base(toolResult)
        {
            
        }


        #region methods

        /// <summary>
        /// The base model calls this to wrap raw results as compactor results.
        /// </summary>
        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new RegistryCompactorToolResult(RawResult);
        }

        /// <summary>
        /// Perform Action
        ///  save or append result to LastToolResult
        /// </summary>
        public RegistryCompactorToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            // The cast holds because GetResultModel always builds a RegistryCompactorToolResult.
            // The empty string is passed as the base overload's last argument.
            return (RegistryCompactorToolResult)PerformAction(action, Profile, SaveResult, "");

        }


        #endregion
    }
           

    #endregion
}
