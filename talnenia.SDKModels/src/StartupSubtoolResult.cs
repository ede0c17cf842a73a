/*
 * Builds the list of startup entries from a tool's raw JSON result. The constructor hands the raw
 * result to the base class. DeserializeItems walks the items array and turns each element into one
 * item type, chosen by ToolID. It keeps only entries marked valid, sets their on, off or delayed
 * radio flags, and hides descriptions for non-English languages. It also drops certain service
 * names outside Windows 10. The language comes from user settings on first use and is cached after
 * that.
 */
using System;
using System.Dynamic;

using Microsoft.CSharp.RuntimeBinder;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using talnenia.Controller.SQLite;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public class StartupSubtoolResult : ToolResultModelBase
    {
        /// <summary>
        /// An empty string means "not loaded yet", so an empty value from the settings table is
        /// looked up again on the next read.
        /// </summary>
        private string language = string.Empty;
        public string Language
        {
            get
            {
                if (language == string.Empty)
                {
                    language = UserDBController.Instance.SelectValue(Controller.ControllerTables.UserSettingsTable, Controller.ControllerConstants.Language);
                }

                return language;
            }
        }

        public StartupSubtoolResult(object RawResult)
            : base(RawResult)
        {
        }

        /// <summary>
        /// Returns null for any ToolID other than the four startup kinds, and DeserializeItems then
        /// skips that element.
        /// </summary>
        internal dynamic GetStartupItem(dynamic item)
        {
            switch (ToolID)
            {
                case ToolEnum.Startup_REGISTRY:
                    return new StartupRegistryItem(item);

                case ToolEnum.Startup_SHORTCUT:
                    return new StartupFolderItem(item);

                case ToolEnum.Startup_TASK:
                    return new StartupTaskItem(item);

                case ToolEnum.Startup_SERVICE:
                    return new StartupServiceItem(item);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Both names are dropped only when the system is not Windows 10; on Windows 10 they are
        /// kept.
        /// </summary>
        private bool ExcludeCustomItemByName(string name)
        {
            if (name.Equals("AVGIDSAgent") && !Common.CommonUtil.IsWindows10())
                return true;

            if (name.Equals("avgsvc") && !Common.CommonUtil.IsWindows10())
                return true;

            return false;
        }

        public override void DeserializeItems()
        {
            base.DeserializeItems();

            dynamic items = RawData.items;
            // If items is absent or not a JArray, this method adds nothing to Items.
            if (items != null && items is JArray)
            {
                foreach (var i in items)
                {
                    StartupItemBase item = (StartupItemBase)GetStartupItem(i);
                    if (item != null)
                    {
                        item.Type = ShortName;

                        // IsValid can be null; a null or false value drops the item.
                        if (item.IsValid != null && item.IsValid == true)
                        {
                            // Enabled is three-state, so true sets ON, false sets OFF, and null
                            // sets DELAY.
                            if (item.Enabled == true) item.ONRadioButton = true;
                            else if (item.Enabled == false) item.OFFRadioButton = true;
                            else item.DELAYRadioButton = true;

                            // For example, "de-DE" hides the description, while "en-US" keeps it.
                            if (!Language.StartsWith("en"))
                            {
                                item.DescriptionVisibility = false;
                            }

                            // Only elements that have a service_name go through the name
                            // exclusion; all other valid items are added directly.
                            if (i.service_name != null)
                            {
                                string serviceName = i.service_name;
                                if (!ExcludeCustomItemByName(serviceName))
                                {
                                    this.Items.Add(item);
                                }
                            }
                            else
                            {
                                this.Items.Add(item);
                            }
                        }
                    }
                }
            }
        }
    }
}
