using Microsoft.Practices.Prism.Logging;
using talnenia.Common;
using talnenia.Controller;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    /// <summary>
    /// Internet connection tool whose results are built as ConnectionRepairToolResult.
    /// </summary>
    public class InternetConnectionToolModel : ToolModelBase
    {
        #region Constructors
        public InternetConnectionToolModel(object toolResult) : base(toolResult) { }
        #endregion
        #region Methods
        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new ConnectionRepairToolResult(RawResult);
        }
        public ConnectionRepairToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            // Uses an empty final argument and casts the base result to the result type.
            return (ConnectionRepairToolResult)base.PerformAction(action, Profile, SaveResult, @"");
        }
        #endregion
    }
}
