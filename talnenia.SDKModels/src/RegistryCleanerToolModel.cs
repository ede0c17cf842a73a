/*
 * Supplies the model type that SDKModel.ToolsMap assigns to RegCleanerToolID; its only override
 * builds each raw engine result as a RegistryCleanerToolResult.
 */
namespace talnenia.SDKModels
{
    /// <summary>
    /// Registry cleaner; its results are RegistryCleanerToolResult.
    /// </summary>
    public class RegistryCleanerToolModel : ToolModelBase
    {
        public RegistryCleanerToolModel(object toolResult) : base(toolResult) { }

        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new RegistryCleanerToolResult(RawResult);
        }
    }
}
