using Microsoft.Practices.Prism.Logging;
using talnenia.Common;
using talnenia.Controller;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    /// <summary>
    /// Internet connection tool whose results are built as InternetConnectionToolResult.
    /// </summary>
    public class InternetConnectionToolModel : ToolModelBase
    {
        #region Constructors
        public InternetConnectionToolModel(dynamic toolResult) : base(toolResult) { }
        #endregion
        #region Methods
        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new InternetConnectionToolResult(RawResult);
        }
        public InternetConnectionToolModel PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            // Uses an empty final argument and casts the base result back to this type.
            return (InternetConnectionToolModel)base.PerformAction(action, Profile, SaveResult, @"");
        }
        #endregion
    }
}
