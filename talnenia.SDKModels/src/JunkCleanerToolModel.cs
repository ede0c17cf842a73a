using System;
using System.Collections.Generic;
using System.Linq;

using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
    /// <summary>
    /// JunkCleaner의 개별 도구를 대표하는 객체
    /// </summary>
    public class JunkCleanerToolModel : ToolModelBase
    {
        /// <summary>
        /// result update event from engine
        /// </summary>
        internal event ResultUpdateEventHandler m_ResultUpdate;
        /// <summary>
        /// result update event to UI
        /// </summary>
        public event ResultUpdateEventHandler ResultUpdate
        {
            // Handlers land on the internal event, which OnCustomData raises.
            add { m_ResultUpdate += value; }
            remove { m_ResultUpdate -= value; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="toolResult"></param>
        public JunkCleanerToolModel(object toolResult)
            : base(toolResult)
        {
        }

        /// <summary>
        /// RawCallback에서 전달된 데이터를 처리한다.
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="ToolID"></param>
        /// <param name="Level"></param>
        /// <param name="Action"></param>
        /// <param name="DataType"></param>
        /// <param name="Data"></param>
        internal override void OnCustomData(int Index, int ToolID, int Level, int Action, CustomDataType DataType, string Data)
        {
            if (DataType == CustomDataType.ToolResult)
            {
                // 현재 도구 결과를 notify한다
                if (m_ResultUpdate != null)
                {
                    // The payload is parsed only when someone is subscribed; Data must be a JSON
                    // object carrying an index field, which becomes the event's index.
                    dynamic Result = Newtonsoft.Json.Linq.JObject.Parse(Data);
                    this.m_ResultUpdate(this, new ResultUpdateEventArgs(Result.index, ToolID, Level, Action, Result));
                }
            }
        }

        /// <summary>
        /// 진단에 사용됐었던 Raw 결과 객체를 JunkCleanerToolResult로 변환
        /// </summary>
        /// <param name="RawResult"></param>
        /// <returns></returns>
        internal override ToolResultModelBase GetResultModel(object RawResult)
        {
            return new JunkCleanerToolResult(RawResult);
        }

        /// <summary>
        /// 강제진단에 사용할 하위 항목을 설정한 컨피그 오브젝트 생성
        /// </summary>
        /// <param name="tools"></param>
        /// <returns></returns>
        internal override object GetSelectedTools(ToolList tools)
        {
            // 전달받은 툴 모델 리스트를 돌아다니면서, 체크된애들만 골라서 
            // 리스트로 만든 후 AnalysBox에 설정할 Profile을 만드는 부분
            dynamic Profile = new System.Dynamic.ExpandoObject();
            // Each selected tool's Name goes in as its mask, which matches GetToolList setting
            // tool_name from the mask, so a list built there maps back to the same masks.
            Profile.tool_id = ToolID;
            Profile.tools = new List<System.Dynamic.ExpandoObject>();
            // With a null list the profile still holds an empty tools array rather than no array
            // at all.
            if (tools != null)
            {
                foreach (ToolModelBase Item in tools)
                {
                    if (Item.IsSelected)
                    {
                        dynamic Tool = new System.Dynamic.ExpandoObject();
                        Tool.mask = Item.Name;
                        Profile.tools.Add(Tool);
                    }
                }
            }
            return Profile;
        }

        /// <summary>
        /// 클리닝에 사용될 Junk파일 유형을 반환
        /// </summary>
        /// <param name="RawProfile"></param>
        /// <returns></returns>
        internal override ToolList GetToolList(object RawProfile)
        {
            if (RawProfile == null)
                return null;
            ToolList JunkCleaners                   = new ToolList();
            // Options is deep-cloned before tool_id and the name fields are written into each mask
            // entry, so the profile passed in is never changed by this method.
            dynamic Options                         = ((Newtonsoft.Json.Linq.JToken)((dynamic)RawProfile).options).DeepClone();
            foreach (dynamic Plugin in Options.file_masks)
            {
                // Disabled masks are left out of the list; if none are enabled, an empty list is
                // returned, and null comes back only when RawProfile is null.
                if ((bool)Plugin.enabled)
                {
                    // Every enabled file mask becomes its own sub-tool under one fixed tool id, so
                    // all sub-tools share 5010; the mask string is what tells them apart.
                    Plugin.tool_id      = (int)ToolEnum.JunkFilesToolID;                                                         // 강제로 지정...파일마스크별로 서브도구가 돌기 때문에...아마..
                    Plugin.tool_name    = Plugin.mask;
                    Plugin.display_name = Plugin.mask;
                    JunkCleaners.Add(new JunkCleanerSubToolModel(Plugin));
                }
            }
            return JunkCleaners;
        }

        #region ACTION IMPLEMENT METHODS
        /// <summary>
        /// Perform engine action
        /// </summary>
        /// <param name="action">action id</param>
        /// <param name="Profile">action profile</param>
        /// <param name="SaveResult">save result to database</param>
        /// <returns></returns>
        public JunkCleanerToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            // An empty string is passed as the fourth argument; the cast assumes the base returns
            // a JunkCleanerToolResult for this tool.
            return (JunkCleanerToolResult)PerformAction(action, Profile, SaveResult, "");
        }
        #endregion
    }

    /// <summary>
    /// JunkCleaner에서 파일 마스크별 도구에 대한 모델
    /// </summary>
    public class JunkCleanerSubToolModel : ToolModelBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="toolResult"></param>
        public JunkCleanerSubToolModel(object toolResult)
            :base(toolResult)
        {
        }

        /// <summary>
        /// 디스플레이 네임 자체가 다름.
        /// </summary>
        public override string DisplayName
        {
            // Two spaces separate name and description, e.g. name "*.tmp" with description "Temp
            // files" displays as "*.tmp  Temp files".
            get { return (string.Format("{0}  {1}", base.DisplayName, this.Description)); }
        }
    }
}
