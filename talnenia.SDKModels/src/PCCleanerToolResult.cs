/*
 * Treats a PC cleaner result as a container. History and storage calls are passed down to each
 * non-null child result in Tools, and no data of its own is written.
 */
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    public class PCCleanerToolResult : ToolResultModelBase
    {
        public PCCleanerToolResult(object RawResult) : base(RawResult) { }

        public override void Deserialize()
        {
            base.Deserialize();
        }

        public override void RecordHistory(string historyType)
        {
            foreach (ToolResultModelBase result in this.Tools)
            {
                if (result != null)
                {
                    result.RecordHistory(historyType);
                }
            }
        }

        public override void StoreToolResult(string DBTable, string keyPrefix = "")
        {
            foreach (ToolResultModelBase result in this.Tools)
            {
                if (result != null)
                {
                    // Three conditions must all hold: the user's save-undo setting for that tool
                    // ID is on, the action is Fix, and the child is the registry tool. A registry
                    // fix with the setting on is stored twice, first under the safety-net prefix
                    // and then with no prefix.
                    if (UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SaveUndo + result.ToolID.ToString()) && this.Action == ActionEnum.Fix && result.ToolID == ToolEnum.Registry)
                    {
                        result.StoreToolResult(DBTable, ControllerConstants.SafetyNetPrefix);
                    }

                    result.StoreToolResult(DBTable, "");
                }
            }
        }
    }
}
