using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    /// <summary>
    /// Implementation of <see cref="ToolModelBase" /> For Security Optimizer tool
    /// </summary>
    public class SecurityOptimizerToolModel : ToolModelBase
    {
        /// <summary>
        /// Constructor signature taking one raw object is required by the Activator.CreateInstance
        /// call in ToolList.
        /// </summary>
        public SecurityOptimizerToolModel(object toolResult)
            :base(toolResult)
        {

        }

        /// <summary>
        /// Makes results of this tool come back as SecurityOptimizerToolResult, which is what makes
        /// the cast in PerformAction hold.
        /// </summary>
        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new SecurityOptimizerToolResult(RawResult);
        }

        /// <summary>
        /// Invokes the <see cref="ToolModelBase.PerformAction"/> but returns an instance of <see cref="SecurityOptimizerToolResult"/>.
        /// </summary>
        /// <param name="action">Required tool execution action.</param>
        /// <param name="Profile">Profile through which the tool should be identified or custom data shield's file path.</param>
        /// <param name="SaveResult">Should the result be serialized and saved to file in ($Install_Directory)/Data folder.</param>
        /// <returns>Instance of <see cref="SecurityOptimizerToolResult"/>.</returns>
        public SecurityOptimizerToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            // The cast relies on the base call building its result through GetResultModel above;
            // the extra argument is always an empty string.
            return (SecurityOptimizerToolResult)PerformAction(action, Profile, SaveResult, "");
        }

    }
}
