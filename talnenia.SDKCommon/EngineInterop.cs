using System.Runtime.InteropServices;

namespace talnenia.SDKCommon {
    /// <summary>
    /// The callbacks the tool engine makes while an action runs (the SDK models' ToolEventsHandler
    /// implements it). Index is the order of the tool in the run, Level its depth under the tool
    /// that was asked for.
    /// </summary>
    [ComVisible(true)]
    public interface IToolProgressSink {
        void ActionBegin(int Index, int Level, int ToolID, int Action, string Text);
        void ActionEnd(int Index, int Level, int ToolID, int Action, string Text, int ErrorCode);
        void ActionProgress(int Index, int Level, int ToolID, int Action, int Completed, int Total, string Text, int Reserved);
        void CustomData(int Index, int Level, int ToolID, int Action, CustomDataType DataType, string Text);
        void ItemFound(int Index, int Level, int ToolID, int Action, int ItemID, string ItemPath, int ErrorCode);
        /// <summary>
        /// True asks the engine to stop the running tool.
        /// </summary>
        bool QueryCancel(int Index, int Level, int ToolID);
        void ResetCancel(int Index, int Level, int ToolID);
        void UpdatePath(int Index, int Level, int ToolID, string Text);
    }

    /// <summary>
    /// Kind of the JSON text passed with IToolProgressSink.CustomData.
    /// </summary>
    public enum CustomDataType {
        ToolResult = 0,
        cdtPassThrough = 1,
    }

    /// <summary>
    /// The error_code of a tool result. NoError, None, Success and SUCESS are the names that
    /// different SDK generations give to the same code 0.
    /// </summary>
    public enum ErrorEnum {
        NoError = 0,
        None = NoError,
        Success = NoError,
        SUCESS = NoError,
        ToolDisabled = 1,
    }
}
