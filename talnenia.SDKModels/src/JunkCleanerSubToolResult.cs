/*
 * Builds a sub-tool result's item list from its raw items, turning each into a junk cleaner item
 * and dropping any whose path matches a stored junk file pattern. Matching ignores case and needs
 * an exact whole-path match.
 */
using talnenia.Controller.SQLite;
using System;
using System.Collections.Generic;
using System.Linq;


namespace talnenia.SDKModels
{
    public class JunkCleanerSubToolResult : ToolResultModelBase
    {
        public JunkCleanerSubToolResult(object RawResult)
            :base(RawResult)
        {

        }

        public override string DisplayName
        {
            get
            {
                // The base name and the description are joined by three spaces.
                return string.Format("{0}   {1}", base.DisplayName, this.Description);
            }
        }

        public override void DeserializeItems()
        {
            base.DeserializeItems();
            if (this.RawData.items == null) return;
            
            List<string> cleanerTable = null;

            // With no stored patterns the table stays null, so every item is kept.
            if (UserDBController.Instance.UserData.JunkFilePatternsTable !=null && UserDBController.Instance.UserData.JunkFilePatternsTable.Length > 0)
            {
                cleanerTable = UserDBController.Instance.UserData.JunkFilePatternsTable.Select(s => s.Value.ToLower()).ToList();
            }
            foreach (dynamic item in RawData.items)
            {
                // An item that fails to build is skipped, and the rest still load.
                try
                {
                    JunkCleanerItem cleanerItem = new JunkCleanerItem(item);
                    if (cleanerItem != null)
                    {
                        if (cleanerTable == null || ! cleanerTable.Contains(cleanerItem.DisplayName.ToLower()))
                        this.Items.Add(cleanerItem);
                    }
                }
                catch { }
            }
        }
    }
}
