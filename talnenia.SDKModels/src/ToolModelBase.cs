/*
 * Wraps one tool record parsed from JSON, holding its identity, selection state and named
 * profiles, where the active profile supplies child tools and options. Analyze, repair and
 * rollback are each sent as a JSON request string to a profile's PerformAction. Analyze sends the
 * tree of selected child tools, repair sends the items picked from an analysis result, and
 * rollback sends the raw data of a repair result. Saved results are read from the user database by
 * tool and profile key and rebuilt through the overridable GetResultModel. Profiles has a private
 * setter that only ParseProfiles assigns, so members that look up profiles need that call first.
 */
using talnenia.Controller;
using talnenia.Controller.SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using tool = talnenia.SDKCommon.ToolEnum;
using action = talnenia.SDKCommon.ActionEnum;
using talnenia.SDKCommon;
using System.Linq.Expressions;
using System.Dynamic;

namespace talnenia.SDKModels
{
    public class ToolModelBase : NotificationObject
    {
        #region Internal Members
        /// <summary>
        /// The dynamic record given to the constructor, or null when it was given null; GetToolList
        /// passes a registered model's copy to SDKModel.Tools.CreateInstance to build profile
        /// entries.
        /// </summary>
        protected internal dynamic RawData;

        /// <summary>
        /// Created in the constructor even for a null record, so the event accessors below always
        /// have a handler to forward to.
        /// </summary>
        internal ToolEventsHandler m_EventHandler;

        #endregion

        #region Public Members

        /// <summary>
        /// Invoked by the IsSelected setter with this ToolID and the new value, after
        /// PropertyChanged is raised.
        /// </summary>
        public ToolSelectionEvent ToolSelectionEvent { get; set; }

        public tool ToolID { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        /// <summary>
        /// Assigned only in the constructor, from the raw "verb" member.
        /// </summary>
        public string Verb { get; private set; }
        public string Description { get; set; }

        /// <summary>
        /// Key into Profiles; a null, empty or unknown name makes ActiveProfile null, and with it
        /// Tools and Options.
        /// </summary>
        public string ActiveProfileName { get; set; }
        public string ProblemDescription { get; set; }
        public bool SupportUndo { get; set; }

        [JsonIgnoreAttribute]
        public virtual string DisplayName { get; set; }

        /// <summary>
        /// When true, the IsSelected setter pushes the new value down to every child tool of the
        /// active profile.
        /// </summary>
        [JsonIgnoreAttribute]
        public bool IsFromUI { get; set; }

        [JsonIgnoreAttribute]
        public ToolList Tools
        {
            get
            {
                return ActiveProfile?.Tools;
            }
        }

        [JsonIgnoreAttribute]
        public ToolOptionsBase Options
        {
            get
            {
                return ActiveProfile?.Options;
            }
        }

        /// <summary>
        /// Backing field; SelectDeselectTools and GetToolProgressModel touch children's copy
        /// directly, which skips notification, the selection event and the cascade.
        /// </summary>
        bool isSelected;
        [JsonIgnoreAttribute]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // Returning on an unchanged value suppresses duplicate notifications and stops the
                // cascade from running again.
                if (isSelected == value)
                    return;

                isSelected = value;
                this.RaisePropertyChanged(() => IsSelected);

                if (ToolSelectionEvent != null)
                    ToolSelectionEvent(this.ToolID, value);

                // Each child gets the value through its own setter, so the cascade goes one level
                // deeper only for children whose IsFromUI is also true; other children change only
                // themselves.
                if (ActiveProfile != null && ActiveProfile.Tools != null && IsFromUI)
                {
                    foreach (ToolModelBase tool in ActiveProfile.Tools)
                    {
                        if (tool != null)
                        {
                            tool.IsSelected = IsSelected;
                        }
                    }
                }
            }
        }

        [JsonIgnoreAttribute]
        public ProfileList Profiles { get; private set; }

        [JsonIgnoreAttribute]
        public ToolProfile ActiveProfile
        {
            get
            {
                if (string.IsNullOrEmpty(ActiveProfileName))
                {
                    return null;
                }

                // Once a name is set, Profiles must already exist, since it is read here without a
                // null check.
                if (Profiles.ContainsKey(ActiveProfileName))
                {
                    return Profiles[ActiveProfileName];
                }

                return null;
            }
        }

        [JsonIgnoreAttribute]
        public virtual string DBTable
        {
            get
            {
                // Default table for stored results; subclasses override it to read from another
                // table in ReadToolResult.
                return ControllerTables.HomePageTable;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Direct lookup in Profiles without the ContainsKey check that ActiveProfile makes.
        /// </summary>
        public ToolProfile this[string profileName]
        {
            get
            {
                return Profiles[profileName];
            }
        }

        public ToolModelBase(dynamic tool)
        {
            // With a null record only the event handler is created; every property keeps its
            // default and RawData stays null.
            if (tool != null)
            {
                RawData = tool;
                // Selection defaults to true and undo to false; at this point no
                // ToolSelectionEvent is attached and ActiveProfile is null, so the setter only
                // raises PropertyChanged.
                this.IsSelected = true;
                this.SupportUndo = false;

                // The JValue test keeps the default when the member is absent or not a plain
                // value, so the cast only runs on a scalar token.
                if (RawData.selected is JValue)
                    this.IsSelected = (bool)RawData.selected;

                this.ToolID = ToolEnum.None;

                // A numeric tool_id is cast to the enum; otherwise the tool stays ToolEnum.None.
                if (RawData.tool_id is JValue)
                    this.ToolID = (ToolEnum)RawData.tool_id;

                this.Name = RawData.tool_name;

                this.DisplayName = RawData.display_name;

                this.ProblemDescription = RawData.problem_description;

                this.ShortName = RawData.short_name;

                this.Verb = RawData.verb;

                Description = RawData.description;
            }
            // Built last, after the record fields, so the handler is created for any input.
            m_EventHandler = new ToolEventsHandler(this);
        }

        #endregion

        #region Protected Methods
        internal virtual void ParseProfiles()
        {
            // Virtual so subclasses can run extra parsing around building the profile list from
            // this model.
            this.Profiles = new ProfileList(this);
        }

        internal virtual ToolOptionsBase ParseOptions(dynamic options)
        {
            // No options record gives null rather than an empty options object.
            if (options == null)
                return null;

            return new ToolOptionsBase(options);
        }
        #endregion

        #region Tool Result Retrieval

        /// <summary>
        /// Returns the tool result model for a given result object of
        /// the specific tool.
        /// </summary>
        /// <param name="RawResult"></param>
        /// <returns></returns>
        internal virtual ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            // Base version wraps any result generically; ConvertToToolResult calls this, so an
            // override decides the concrete result type.
            return new ToolResultModelBase(RawResult);
        }

        /// <summary>
        /// Reads a tool result for specific profile. Does not update the tool options.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="profile"></param>
        /// <returns></returns>
        public virtual ToolResultModelBase ReadToolResult(action action, string profile)
        {
            // The key joins the enum's name and the profile, e.g. a ToolID named Cleanup with
            // profile "Default" gives "Cleanup_Default"; the action argument does not enter the
            // key.
            string profileKey = string.Format("{0}_{1}", this.ToolID, profile);
            string rawData = UserDBController.Instance.SelectValue(this.DBTable, profileKey);
            return this.ConvertToToolResult(rawData);
        }


        /// <summary>
        /// converts raw string data to tool result model. returns null for erroneous or empty input
        /// </summary>
        /// <param name="rawData"></param>
        /// <returns></returns>
        public ToolResultModelBase ConvertToToolResult(string rawData)
        {
            try
            {
                // Any failure here, in deserialization, GetResultModel or the conversion below, is
                // logged at low priority and the method returns null.
                dynamic raw = JsonConvert.DeserializeObject(rawData);
                dynamic resultModel = this.GetResultModel(raw);
                // Assigning the dynamic value converts it at run time, so an override that returns
                // something other than a ToolResultModelBase fails and is caught.
                ToolResultModelBase result = resultModel;
                return result;
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Controller.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Low, true);
            }

            return null;
        }


        #endregion

        #region Internal Methods

        internal virtual dynamic GetSelectedTools(ToolList tools)
        {
            // Builds a nested tool_id/tools tree by recursion; e.g. selected child B with an
            // active profile holding selected C (no profile), plus selected D with no profile,
            // gives {tool_id:A, tools:[{tool_id:B, tools:[{tool_id:C}]}, {tool_id:D}]}.
            dynamic parentTool = new ExpandoObject();
            parentTool.tool_id = this.ToolID;
            parentTool.tools = new List<ExpandoObject>();

            if (tools != null)
            {
                foreach (ToolModelBase tool in tools)
                {
                    if (tool != null && tool.IsSelected)
                    {
                        // A child with an active profile becomes a subtree with its own tools
                        // list, empty if that profile has no tools; a child with no active profile
                        // becomes a bare tool_id leaf.
                        if (tool.ActiveProfile != null)
                        {
                            dynamic childTool = tool.GetSelectedTools(tool.ActiveProfile.Tools);
                            parentTool.tools.Add(childTool);
                        }
                        else
                        {
                            dynamic childTool = new ExpandoObject();
                            childTool.tool_id = tool.ToolID;
                            parentTool.tools.Add(childTool);
                        }
                    }
                }
            }

            return parentTool;
        }

        /// <summary>
        /// Turns a raw profile's tools array into model instances, skipping null and disabled
        /// entries; a failure inside the try drops only that entry and keeps the rest.
        /// </summary>
        internal virtual ToolList GetToolList(dynamic RawProfile)
        {
            if (RawProfile == null)
                return null;

            ToolList Tools = new ToolList();
            foreach (var rawTool in RawProfile.tools)
            {
                if (rawTool == null)
                    continue;

                // This cast sits outside the try, so an entry without a usable enabled flag stops
                // the whole method.
                if ((bool)rawTool.enabled)
                {
                    try
                    {
                        tool toolID = (tool)rawTool.tool_id;
                        // An entry is built only if its tool_id names a model registered in
                        // SDKModel.Tools; that model's RawData is the template.
                        ToolModelBase settings = SDKModel.Tools[toolID];
                        if (settings != null)
                        {
                            dynamic tool = SDKModel.Tools.CreateInstance(settings.RawData);

                            // Entry-level selected, display_name and profile override what the
                            // template gave, each only when present as a plain value.
                            if (rawTool.selected is JValue)
                                tool.IsSelected = (bool)rawTool.selected;

                            if (rawTool.display_name is JValue)
                                tool.DisplayName = (string)rawTool.display_name;

                            // Setting the child's ActiveProfileName links it to one of its own
                            // profiles, which GetSelectedTools and GetToolProgressModel later
                            // follow.
                            if (rawTool.profile is JValue)
                                tool.ActiveProfileName = (string)rawTool.profile;

                            Tools.Add(tool);
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return Tools;
        }


        /// <summary>
        /// Sets each child's field directly, so no notification, selection event or cascade
        /// happens; needs a non-null ActiveProfile with Tools.
        /// </summary>
        internal virtual void SelectDeselectTools(bool selection)
        {

            foreach (ToolModelBase tool in this.ActiveProfile.Tools)
            {
                if (tool != null)
                {
                    try
                    {
                        tool.isSelected = selection;
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion

        #region Public Methods

        public ToolResultModelBase PerformAction(action action, string Profile, bool SaveResult = false, string historyType = "")
        {
            // Action is sent with no request payload.
            return  this.Profiles[Profile].PerformAction(action, null, SaveResult, historyType);
            
        }

        /// <summary>
        /// Sends Analyze with {"selected_items": tree}, built from the named profile's tools rather
        /// than the active profile's.
        /// </summary>
        public ToolResultModelBase PerformAnalysis(string Profile, bool SaveResult,string historyType = "")
        {
            ToolProfile tool = this.Profiles[Profile];

            JObject request = new JObject();
            dynamic data = this.GetSelectedTools(tool.Tools);
            // Serializing then parsing turns the ExpandoObject tree into a JObject that can be put
            // inside the request.
            request["selected_items"] = JObject.Parse(JsonConvert.SerializeObject(data));

            return tool.PerformAction((action.Analyze), request.ToString(), SaveResult,historyType);
        }

        public ToolResultModelBase PerformRepair(string ProfileName, bool SaveResult, string historyType = "")
        {
            // Repairs from the saved Analyze result for the profile, and only when that result
            // exists and reports NoError; otherwise null.
            ToolResultModelBase toolResult = this.ReadToolResult(action.Analyze, ProfileName);
            if (toolResult != null && toolResult.ErrorCode == ErrorEnum.NoError)
            {
                return this.PerformRepair(toolResult, SaveResult, historyType);
            }

            return null;
        }

        public ToolResultModelBase PerformRepair(ToolResultModelBase toolResult, bool SaveResult = false, string historyType = "")
        {
            JObject request = new JObject();

            if (toolResult != null)
            {
                // A result from a different tool is rejected before any request is built.
                if (this.ToolID != toolResult.ToolID)
                {
                    throw new ArgumentException(string.Format("Tool model {0} not matching result model {1}.", this.GetType().Name, toolResult.GetType().Name));
                }

                // The profile comes from the result, not from ActiveProfileName, so repair runs
                // under the profile that produced the analysis.
                ToolProfile tool = Profiles[toolResult.ProfileName];
                dynamic data = toolResult.GetSelectedItems();
                request["selected_items"] = JObject.Parse(JsonConvert.SerializeObject(data));

                return tool.PerformAction(action.Repair, request.ToString(), SaveResult, historyType);
            }

            return null;
        }

        public ToolResultModelBase Rollback(ToolResultModelBase toolResult)
        {
            JObject request = new JObject();
            if (toolResult != null)
            {
                if (this.ToolID != toolResult.ToolID)
                {
                    throw new ArgumentException(string.Format("Tool model {0} not matching result model {1}.", this.GetType().Name, toolResult.GetType().Name));
                }

                // Only a Repair result holds the snapshot to roll back; any other action is
                // rejected.
                if (action.Repair != toolResult.Action)
                {
                    throw new ArgumentException("Incorrect snapshot");
                }

                ToolProfile tool = Profiles[toolResult.ProfileName];
                // The whole raw data of the repair result is sent back as "snapshot", and the
                // rollback result is never saved.
                request["snapshot"] = JObject.Parse(JsonConvert.SerializeObject(toolResult.RawData));

                return tool.PerformAction(action.Rollback, request.ToString(), false, "");
            }

            return null;
        }

        #endregion

        #region Events Construct

        public event ToolActionEventHandler ActionBegin
        {
            add
            {
                // Subscriptions are stored on the shared handler, not on this object; the other
                // events below work the same way.
                m_EventHandler.ActionBegin += value;
            }
            remove
            {
                m_EventHandler.ActionBegin -= value;
            }
        }

        public event ToolActionEventHandler ActionEnd
        {
            add
            {
                m_EventHandler.ActionEnd += value;
            }
            remove
            {
                m_EventHandler.ActionEnd -= value;
            }
        }

        public event ToolProgressEventHandler ActionProgress
        {
            add
            {
                m_EventHandler.ActionProgress += value;
            }
            remove
            {
                m_EventHandler.ActionProgress -= value;
            }
        }

        public event ToolCancelEventHandler QueryCancel
        {
            add
            {
                m_EventHandler.QueryCancel += value;
            }
            remove
            {
                m_EventHandler.QueryCancel -= value;
            }
        }

        public event ToolResetCancelEventHandler ResetCancel
        {
            add
            {
                m_EventHandler.ResetCancel += value;
            }
            remove
            {
                m_EventHandler.ResetCancel -= value;
            }
        }

        public event ToolItemFoundEventHandler ItemFound
        {
            add
            {
                m_EventHandler.ItemFound += value;
            }
            remove
            {
                m_EventHandler.ItemFound -= value;
            }
        }

        public event ToolCurrentPathEventHandler PathUpdate
        {
            add
            {
                m_EventHandler.PathUpdate += value;
            }
            remove
            {
                m_EventHandler.PathUpdate -= value;
            }
        }
        #endregion

        #region On Events Notifications

        /// <summary>
        /// On custom data notification for tools that support custom data
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="ToolID"></param>
        /// <param name="Level"></param>
        /// <param name="Action"></param>
        /// <param name="DataType"></param>
        /// <param name="Data"></param>
        internal virtual void OnCustomData(int Index, int ToolID, int Level, int Action, CustomDataType DataType, string Data)
        {

        }

        #endregion
        /// <summary>
        /// use this method to get progress model of tool.
        /// </summary>
        /// <param name="profileName"></param>
        /// <param name="isWrapper"></param>
        /// <param name="selectedOnly"></param>
        /// <returns></returns>
        public virtual ToolProgressModel GetToolProgressModel(string profileName, bool isWrapper = false, bool selectedOnly = true)
        {
            // Builds a progress tree that mirrors the profile tree; a null profileName yields a
            // leaf holding only this tool and its selection.
            ToolProgressModel tcModel = new ToolProgressModel();
            tcModel.ToolModel = this;
            tcModel.IsSelected = this.IsSelected;
            if (profileName == null)
                return tcModel;

            try
            {
                // An unknown or null profile leaves SubToolProgressList unset; an exception is
                // logged and the model built so far is still returned.
                if (Profiles != null && Profiles.ContainsKey(profileName) && Profiles[profileName] != null)
                {
                    var myProfile = Profiles[profileName];
                    List<ToolProgressModel> modelList = new List<ToolProgressModel>();
                    foreach (ToolModelBase toolModel in myProfile.Tools)
                    {
                        if (toolModel != null)
                        {

                            // Equivalent to including every child when selectedOnly is false, and
                            // only children whose field is set when it is true.
                            if (selectedOnly == false || (selectedOnly && toolModel.isSelected))
                            {
                                // Recursion follows each child's own active profile, so a child
                                // with no profile name becomes a leaf.
                                ToolProgressModel tempModel = toolModel.GetToolProgressModel(toolModel.ActiveProfileName, isWrapper, selectedOnly);
                                if (tempModel != null)
                                {
                                    modelList.Add(tempModel);
                                }
                            }
                        }
                    }
                    tcModel.SubToolProgressList = new ObservableCollection<ToolProgressModel>(modelList);
                }
            }
            catch (Exception ex)
            {
                Controller.Controller.Log(Controller.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Low, true);
            }
            return tcModel;
        }

        /// <summary>
        /// use this method to retrieve the tool ids of all sub tools of the given profile. Returns null on failure.
        /// </summary>
        /// <returns></returns>
        public tool[] GetSubToolIds(string profile)
        {
            try
            {
                // Ids keep the profile's tool order; an unknown profile, missing tool list or null
                // entry makes the method return null instead of throwing.
                return this.Profiles[profile].Tools.Select(t => t.ToolID).ToList().ToArray();
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// This method selects the listed sub tools of the profile and deselects all others.
        /// </summary>
        /// <param name="selectedTools"></param>
        public void SelectTools(string profileName, tool[] selectedTools)
        {
            // A null or empty array changes nothing, so it cannot be used to clear every
            // selection.
            if (selectedTools == null || selectedTools.Length == 0 || string.IsNullOrEmpty(profileName))
                return;

            foreach (ToolModelBase tool in this.Profiles[profileName].Tools)
            {
                if (tool != null)
                {
                    // Goes through the setter, so each child raises notifications and cascades
                    // further if its IsFromUI is set.
                    if (selectedTools.Contains(tool.ToolID))
                    {
                        tool.IsSelected = true;
                    }
                    else
                    {
                        tool.IsSelected = false;
                    }
                }
            }
        }
    }
}
