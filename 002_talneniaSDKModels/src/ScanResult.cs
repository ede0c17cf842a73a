using talnenia.SDKCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public delegate void ResultUpdateEventHandler(ToolModelBase tool, ResultUpdateEventArgs e);

    /// <summary>
    /// Gets the selected item untyped, together with its new selection state.
    /// </summary>
    public delegate void ToolResultSelectionHandler(object selectedItem, bool isSelected);
    /// <summary>
    /// The state reported for an installed security product.
    /// </summary>
    public enum SecurityProductState
    {
        On,
        Off,
        Snoozed,
        Expired
    }
}
