/*
 * Builds the home page result by combining the results of the tools listed in one profile into a
 * single result. ReadToolResult reads each child tool's result under that tool's own active
 * profile and adjusts repair results to their skipped figures. It then replaces the base result's
 * tool list and recomputes the item and space totals from the children. HomePageToolResult passes
 * storing and history recording down to those child results. UpdateHomePageResult prunes the list
 * after a run and hides the tools that are dropped.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Logging;
using talnenia.Common;
using talnenia.SDKCommon;
using talnenia.Controller;

namespace talnenia.SDKModels
{
    public class HomePageToolModel : ToolModelBase
    {
        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new HomePageToolResult(RawResult);
        }

        public HomePageToolModel(object tool)
            : base(tool)
        {
        }

        public override ToolResultModelBase ReadToolResult(ActionEnum action, string profile)
        {
            // If the base yields no result or no tool list, there is nothing to aggregate, so the
            // base result is returned unchanged.
            ToolResultModelBase toolResult = base.ReadToolResult(action, profile);
            if (toolResult == null || toolResult.Tools == null)
                return toolResult;
            ToolResultList toolResults = new ToolResultList();
            ToolResultModelBase repairResult;
            foreach (ToolModelBase iTool in Profiles[profile].Tools)
            {
                // Each child is read with its own ActiveProfileName, not with the home page
                // profile name passed in.
                repairResult = iTool.ReadToolResult(action, iTool.ActiveProfileName);
                UpdateRepairResult(repairResult);
                toolResults.Add(repairResult);
            }
            toolResult.Tools.Clear();
            toolResult.Tools = toolResults;
            // Totals are reset and then summed from the children, skipping null results; for
            // example, children with 3 and 5 items give ItemsFound 8.
            toolResult.ItemsFound = 0;
            toolResult.SpaceOccupied = 0;
            foreach (ToolResultModelBase aTool in toolResult.Tools)
            {
                if (aTool != null)
                {
                    toolResult.ItemsFound += aTool.ItemsFound;
                    toolResult.SpaceOccupied += aTool.SpaceOccupied;
                }
            }
            return toolResult;
        }
        private void UpdateRepairResult(ToolResultModelBase toolResult)
        {
            // Only Repair results are changed; other actions and null pass through untouched.
            if (toolResult == null || toolResult.Action != ActionEnum.Repair)
                return;
            // After a repair, the found and occupied figures take the skipped values, so the
            // aggregated totals count what the repair skipped.
            toolResult.ItemsFound = toolResult.ItemsSkipped;
            toolResult.SpaceOccupied = toolResult.SpaceSkipped;
            toolResult.SpaceOccupiedString = toolResult.SpaceSkippedFmt;
        }
    }
    public class HomePageToolResult : ToolResultModelBase
    {
        public HomePageToolResult(object RawResult)
            : base(RawResult)
        { }
        public override void StoreToolResult(string DBTable, string keyPrefix = "")
        {
            // Each child result is stored in the same table before the home page result itself;
            // the keyPrefix argument is not passed on.
            foreach (ToolResultModelBase toolResult in this.Tools)
            {
                toolResult.StoreToolResult(DBTable);
            }
            base.StoreToolResult(DBTable);
        }
        public override void RecordHistory(string historyType)
        {
            // History is recorded only for the child results, not for the home page result.
            foreach (ToolResultModelBase toolResult in this.Tools)
            {
                toolResult.RecordHistory(historyType);
            }
        }
        /// <summary>
        /// Reads the repair credit of tool toolId in the realtime profile; any failure along the
        /// way is swallowed and yields 0.
        /// </summary>
        public int GetHomePageRepairCredit(int toolId)
        {
            int repairCredit = 0;
            try
            {
                HomePageToolModel homePageTool = (HomePageToolModel)SDKModel.Tools[ToolEnum.HOMEPAGE];
                repairCredit = homePageTool.Profiles[ProfileEnum.REALTIME.ToString()].Tools[(ToolEnum)toolId].ActiveProfile.Options.RepairCredit;
            }
            catch { }
            Controller.Controller.Log("Repair credit for " + toolId + ": " + repairCredit, Category.Info, Priority.None);
            return repairCredit;
        }
        public void UpdateHomePageResult(IList<ToolEnum> cancelledIds)
        {
            // A cancelled home page tool leaves the result untouched.
            if (cancelledIds.Contains(ToolID))
                return;
            ToolResultList toolResults = new ToolResultList();
            try
            {
                foreach (ToolResultModelBase toolResult in this.Tools)
                {
                    // Only the first result for each ToolID is kept, so later duplicates are
                    // ignored.
                    if (!toolResults.Any(re => re.ToolID == toolResult.ToolID))
                    {
                        // Any non-success error code becomes ToolDisabled; Success is kept.
                        if (toolResult.ErrorCode != ErrorEnum.Success)
                            toolResult.ErrorCode = ErrorEnum.ToolDisabled;
                        var sdkResult = this.Tools[toolResult.ToolID];
                        // Results whose lookup is null, or whose tool was cancelled, stay in the
                        // list marked selected; the others are hidden using that tool's repair
                        // credit.
                        if (sdkResult == null || cancelledIds.Contains(sdkResult.ToolID))
                        {
                            toolResult.IsSelected = true;
                            toolResults.Add(toolResult);
                        }
                        else if (sdkResult != null)//tool hidden
                        {
                            int repairCredit = this.GetHomePageRepairCredit((int)toolResult.ToolID);
                            Utils.HideTool((int)toolResult.ToolID, repairCredit, true);
                        }
                    }
                }
                // If nothing was kept, the existing Tools list stays as it is; any exception also
                // leaves it unchanged.
                if (toolResults.Count > 0)
                    this.Tools = toolResults;
            }
            catch
            { }
        }
    }
}
