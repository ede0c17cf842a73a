using System.Collections.Generic;
using System.Linq;
using talnenia.SDKCommon;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.ViewModel;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// Progress of a run over several tools: the tool's progress events move the bar of the
    /// sub-tool they name (in the ParentToolProgress tree), and the engine's cancel queries are
    /// answered from the tools the user cancelled, one by one or all with CancelClick.
    /// </summary>
    public class MultiProgressBarModel : NotificationObject
    {
        private readonly ToolEnum m_RootToolId;
        private readonly object m_Lock = new object();
        private readonly List<ToolEnum> canceledToolId = new List<ToolEnum>();
        private Dictionary<ToolEnum, ToolProgressModel> m_ToolProgress = new Dictionary<ToolEnum, ToolProgressModel>();
        private ToolProgressModel parentToolProgress;
        private bool isCancelEnabled = true;

        public MultiProgressBarModel(ToolEnum rootToolId)
        {
            m_RootToolId = rootToolId;
        }

        public ToolProgressModel ParentToolProgress
        {
            get { return parentToolProgress; }
            set
            {
                if (parentToolProgress != value)
                {
                    parentToolProgress = value;
                    RaisePropertyChanged(() => ParentToolProgress);
                    RaisePropertyChanged(() => ToolProgressList);
                }
            }
        }

        /// <summary>
        /// The bars shown: the sub-tools of ParentToolProgress.
        /// </summary>
        public IEnumerable<ToolProgressModel> ToolProgressList
        {
            get { return parentToolProgress == null ? Enumerable.Empty<ToolProgressModel>() : parentToolProgress.SubToolProgressList; }
        }

        /// <summary>
        /// The tools cancelled in this run; the root tool is among them once the whole run is.
        /// </summary>
        public IList<ToolEnum> CanceledToolId
        {
            get
            {
                lock (m_Lock)
                {
                    return canceledToolId.ToList();
                }
            }
        }

        public bool IsCancelEnabled
        {
            get { return isCancelEnabled; }
            set
            {
                if (isCancelEnabled != value)
                {
                    isCancelEnabled = value;
                    RaisePropertyChanged(() => IsCancelEnabled);
                }
            }
        }

        /// <summary>
        /// Starts a run over the current ParentToolProgress: nothing cancelled, each bar's cancel
        /// button cancels its tool.
        /// </summary>
        public void Initalize()
        {
            var toolProgress = new Dictionary<ToolEnum, ToolProgressModel>();
            if (parentToolProgress != null)
            {
                parentToolProgress.EnumItems(toolProgress);
            }
            foreach (ToolProgressModel model in toolProgress.Values)
            {
                model.ToolCancelEvent = OnToolCancel;
            }
            lock (m_Lock)
            {
                canceledToolId.Clear();
                m_ToolProgress = toolProgress;
            }
            IsCancelEnabled = true;
        }

        /// <summary>
        /// Cancels the whole run.
        /// </summary>
        public void CancelClick()
        {
            IsCancelEnabled = false;
            List<ToolProgressModel> running;
            lock (m_Lock)
            {
                AddCanceled(m_RootToolId);
                foreach (ToolEnum toolId in m_ToolProgress.Keys)
                {
                    AddCanceled(toolId);
                }
                running = m_ToolProgress.Values.Where(m => m.IsToolRunning).ToList();
            }
            foreach (ToolProgressModel model in running)
            {
                model.ProgressText = talnenia.Resources.Resources.Resources.Cancelling;
                model.IsToolRunning = false;
            }
        }

        public void ActionBeginCallback(ToolModelBase tool, ActionEventArgs e)
        {
            ToolProgressModel model = Find(e.ToolID);
            if (model != null && !IsCanceled(e.ToolID))
            {
                model.ActionText = e.Msg;
                model.CurrentProgress = 0;
            }
        }

        public void ProgressCallback(ToolModelBase tool, ProgressEventArgs e)
        {
            ToolProgressModel model = Find(e.ToolID);
            if (model != null && !IsCanceled(e.ToolID) && e.Total > 0)
            {
                // 100 would mark the tool finished; only ActionEnd does that.
                model.CurrentProgress = System.Math.Min(99, (int)(e.Completed * 100L / e.Total));
            }
        }

        public void PathUpdateCallback(ToolModelBase tool, PathEventArgs e)
        {
            ToolProgressModel model = Find(e.ToolID);
            if (model != null && !IsCanceled(e.ToolID))
            {
                model.ProgressText = e.Path;
            }
        }

        public void ActionEndCallback(ToolModelBase tool, ActionEventArgs e)
        {
            ToolProgressModel model = Find(e.ToolID);
            if (model != null)
            {
                model.CurrentProgress = 100;
            }
        }

        /// <summary>
        /// Tells the engine to stop a tool that was cancelled, or any tool once the run is.
        /// </summary>
        public void QueryCancelCallback(ToolModelBase tool, ToolCancelEventArg e)
        {
            if (IsCanceled(e.ToolID))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The engine has stopped a cancelled tool: its bar stops.
        /// </summary>
        public void ResetCancelCallback(ToolModelBase tool, ToolCancelEventArg e)
        {
            ToolProgressModel model = Find(e.ToolID);
            if (model != null && IsCanceled(e.ToolID))
            {
                model.IsToolRunning = false;
            }
        }

        private void OnToolCancel(ToolEnum toolId)
        {
            lock (m_Lock)
            {
                AddCanceled(toolId);
            }
        }

        private void AddCanceled(ToolEnum toolId)
        {
            if (!canceledToolId.Contains(toolId))
            {
                canceledToolId.Add(toolId);
            }
        }

        private bool IsCanceled(int toolId)
        {
            lock (m_Lock)
            {
                return canceledToolId.Contains((ToolEnum)toolId) || canceledToolId.Contains(m_RootToolId);
            }
        }

        private ToolProgressModel Find(int toolId)
        {
            ToolProgressModel model;
            lock (m_Lock)
            {
                m_ToolProgress.TryGetValue((ToolEnum)toolId, out model);
            }
            return model;
        }
    }
}
