using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.Logging;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Infrastructure;
using talnenia.SDKCommon;
using talnenia.SDKModels;

namespace SM.Tools.Wizards.ViewModels
{
    public partial class WizardParentViewModel
    {
        /// <summary>
        /// Entry point of the cleaner wizard for one tool (Toolbox, reports page, Start over). The
        /// active profile is the first of availableProfiles that the tool defines; the sub-tool
        /// selection saved by UpdateUserDB is put back on the tools (a sub-tool with no saved value
        /// keeps its own), then the pre-analyze page is shown. Start over keeps the progress bar
        /// model and its callbacks on the same tool model; ExitButtonClick removes them.
        /// </summary>
        public void Init(ToolEnum toolId)
        {
            try
            {
                ToolId = toolId;
                ToolModel = SDKModel.Tools[toolId];
                TxtHeaderToolName = ToolModel.DisplayName;
                TxtHeaderToolDescription = ToolModel.Description;

                ActiveProfileName = ProfileEnum.RecommendedSelected.ToString();
                foreach (var profile in availableProfiles)
                {
                    if (ToolModel.Profiles.ContainsKey(profile))
                    {
                        ActiveProfileName = profile;
                        break;
                    }
                }

                if (!m_IsStartOverClicked)
                {
                    MultiProgressBarModel = new MultiProgressBarModel(toolId);
                    ToolModel.ActionProgress += MultiProgressBarModel.ProgressCallback;
                    ToolModel.ActionBegin += MultiProgressBarModel.ActionBeginCallback;
                    ToolModel.ActionEnd += MultiProgressBarModel.ActionEndCallback;
                    ToolModel.PathUpdate += MultiProgressBarModel.PathUpdateCallback;
                    ToolModel.ResetCancel += MultiProgressBarModel.ResetCancelCallback;
                    ToolModel.QueryCancel += MultiProgressBarModel.QueryCancelCallback;
                }
                m_IsStartOverClicked = false;

                // The current selection, overridden by the value UpdateUserDB saved for a tool
                // (its ToolID as a number, "True" or "False").
                ToolSelectionStatus = new Dictionary<ToolEnum, bool>();
                RecordToolSelection(ToolModel);
                foreach (var tool in ToolSelectionStatus.Keys.ToList())
                {
                    bool selected;
                    if (bool.TryParse(UserDBController.Instance.SelectValue(ControllerTables.WizardToolSelection, ((int)tool).ToString()), out selected))
                        ToolSelectionStatus[tool] = selected;
                }

                m_itemSelectionCount = 0;
                SelectOriginallySelectedTools(ToolModel);
                RegisterToolModelSelection(ToolModel);
                IsAnalyzeEnabled = m_itemSelectionCount > 0;

                ShowPreAnalyze(toolId);
            }
            catch (Exception exception)
            {
                Controller.Log(Utils.GetCurrentMethodName(), exception, Category.Exception, Priority.Low, true);
            }
        }
    }
}
