/*
 * Declares three callbacks keyed by tool identifier: one for selecting a list item, one that also
 * carries the new selection state, and one for cancelling a tool.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using talnenia.Common;
using talnenia.SDKCommon;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using System.Diagnostics.CodeAnalysis;
using System.Management;
using Microsoft.Practices.Prism.Regions;

namespace talnenia.SDKModels
{
    public delegate void ListItemSelectionHandler(ToolEnum toolId);
    public delegate void ToolSelectionEvent(ToolEnum toolId, bool isSelected);
    public delegate void ToolCancelEvent(ToolEnum toolId);
}
