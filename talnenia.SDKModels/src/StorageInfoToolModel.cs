/*
 * Specializes the tool model for storage-info results: GetResultModel wraps raw output in a
 * StorageInfoToolResult, and a typed PerformAction returns it.
 */
using talnenia.Controller;
using talnenia.SDKCommon;
using Microsoft.Practices.Prism.Logging;

namespace talnenia.SDKModels
{
    public class StorageInfoToolModel : ToolModelBase
    {
        #region Constructors

        public StorageInfoToolModel(object toolResult)
            : base(toolResult)
        {

        }
        #endregion

        #region Methods

        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new StorageInfoToolResult(RawResult);
        }

        /// <summary>
        /// Hides the base PerformAction, passing an empty final argument; the cast needs the base
        /// call to return a StorageInfoToolResult.
        /// </summary>
        new public StorageInfoToolResult PerformAction(ActionEnum action,string Profile,bool SaveResult)
        {
            return (StorageInfoToolResult)PerformAction(action, Profile, SaveResult, "");
        }

      
        #endregion

    }
}
