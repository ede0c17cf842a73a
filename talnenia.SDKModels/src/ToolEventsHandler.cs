/*
 * Adapts the COM-visible IToolProgressSink callbacks into .NET events on the owning tool model.
 * Each callback wraps its arguments in an event-args object and raises the matching event with the
 * stored ToolModelBase as sender, or does nothing when no handler is attached. CustomData is the
 * exception and goes straight to the tool's OnCustomData. The sink passes Level before ToolID, so
 * the callbacks reorder them for the args constructors, which take toolID first.
 */
using System;
using System.Runtime.InteropServices;
using talnenia.SDKCommon;

namespace talnenia.SDKModels
{
	[ComVisible(true)]
	class ToolEventsHandler : IToolProgressSink
	{
		/// <summary>
		/// Sender for every raised event and target of CustomData; the constructor sets it once.
		/// </summary>
		private ToolModelBase m_tool;
		internal ToolEventsHandler(ToolModelBase tool)
		{
			m_tool = tool;
		}

		internal event ToolActionEventHandler ActionBegin;
		internal event ToolActionEventHandler ActionEnd;
		internal event ToolProgressEventHandler ActionProgress;
		internal event ToolCancelEventHandler QueryCancel;
		internal event ToolResetCancelEventHandler ResetCancel;
		internal event ToolItemFoundEventHandler ItemFound;
		internal event ToolCurrentPathEventHandler PathUpdate;

		void IToolProgressSink.ActionBegin(int Index, int Level, int ToolID, int Action, string Text)
		{
			if (ActionBegin != null)
				ActionBegin(m_tool, new ActionEventArgs(Index, ToolID, Level, Action, Text));
		}

		void IToolProgressSink.ActionEnd(int Index, int Level, int ToolID, int Action, string Text, int ErrorCode)
		{
			if (ActionEnd != null)
				ActionEnd(m_tool, new ActionEventArgs(Index, ToolID, Level, Action, Text));

		}

		void IToolProgressSink.ActionProgress(int Index, int Level, int ToolID, int Action, int Completed, int Total, string Text, int Reserved)
		{
			if (ActionProgress != null)
				ActionProgress(
					m_tool,
					new ProgressEventArgs(
						Index,
						ToolID,
						Level,
						Action,
						Completed,
						Total,
						Text));
		}

		void IToolProgressSink.CustomData(int Index, int Level, int ToolID, int Action, CustomDataType DataType, string Text)
		{
			m_tool.OnCustomData(Index, ToolID, Level, Action, DataType, Text);
		}

		void IToolProgressSink.ItemFound(int Index, int Level, int ToolID, int Action, int ItemID, string ItemPath, int ErrorCode)
		{
			if (ItemFound != null)
				ItemFound(
					m_tool,
					new ItemEventArgs(
						Index,
						ToolID,
						Level,
						Action,
						ItemID,
						ItemPath,
						ErrorCode,
						false));
		}

		bool IToolProgressSink.QueryCancel(int Index, int Level, int ToolID)
		{
			// With no handler attached, the answer is false and the tool is not cancelled.
			bool Cancel = false;

			if (QueryCancel != null)
			{
				// All handlers share this one argument and run in subscription order, so the last
				// one to set Cancel decides the result.
				ToolCancelEventArg Arg = new ToolCancelEventArg(Index, Level, ToolID);
				QueryCancel(m_tool, Arg);
				Cancel = Arg.Cancel;
			}

			return Cancel;
		}

		void IToolProgressSink.ResetCancel(int Index, int Level, int ToolID)
		{
			if (ResetCancel != null)
				ResetCancel(m_tool, new ToolCancelEventArg(Index, Level, ToolID));
		}

		void IToolProgressSink.UpdatePath(int Index, int Level, int ToolID, string Text)
		{
			if (PathUpdate != null)
				PathUpdate(m_tool, new PathEventArgs(Index, ToolID, Level, Text));
		}
	}
}
