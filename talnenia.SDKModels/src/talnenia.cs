/*
 * Declares the callbacks tools use to report their work. Most take the reporting ToolModelBase
 * with an argument object for an action, progress, current path, found item, cancellation or reset
 * of cancellation; the last two take only a ToolEnum, one adding an action and whether it is
 * pending.
 */
using talnenia.Common;
using Microsoft.Practices.Prism;
using talnenia.SDKCommon;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Commands;

namespace talnenia.SDKModels
{
    public delegate void ToolActionEventHandler(ToolModelBase tool, ActionEventArgs e);

    public delegate void ToolProgressEventHandler(ToolModelBase tool, ProgressEventArgs e);

    public delegate void ToolCurrentPathEventHandler(ToolModelBase tool, PathEventArgs e);

    public delegate void ToolItemFoundEventHandler(ToolModelBase tool, ItemEventArgs e);

    public delegate void ToolCancelEventHandler(ToolModelBase tool, ToolCancelEventArg e);

    public delegate void ToolResetCancelEventHandler(ToolModelBase tool, ToolCancelEventArg e);

    public delegate void WindowsUpdatedHandler(ToolEnum toolId);

    public delegate void PendingActionHandler(ToolEnum toolId, ActionEnum action, bool pending);
}
