/*
 * Event argument types that carry a tool's Index, ToolID, Level and Action, plus data for one kind
 * of event: a message, progress counts, a found item, a current path or result totals.
 * BaseEventArgs holds the shared fields, and each subclass adds its own data, filled once in its
 * constructor.
 */
using System;

namespace talnenia.SDKModels
{
	public class BaseEventArgs : EventArgs
	{
		public int ToolID { get; private set; }
		public int Level { get; private set; }
		public int Action { get; private set; }
		public int Index { get; private set; }
		public BaseEventArgs(
			int Index,
			int toolID,
			int level,
			int action)
		{
			ToolID = toolID;
			Level = level;
			Action = action;
			this.Index = Index;
		}
	}

	public class ActionEventArgs : BaseEventArgs
	{
		public String Msg { get; private set; }
		public ActionEventArgs(
			int Index,
			int toolID,
			int level,
			int action,
			String msg)
			: base(Index, toolID, level, action)
		{
			Msg = msg;
		}
	}

	public class ProgressEventArgs : BaseEventArgs
	{
		public String Msg { get; private set; }
		public int Completed { get; private set; }
		public int Total { get; private set; }
		public ProgressEventArgs(
			int Index,
			int toolID,
			int level,
			int action,
			int completed,
			int total,
			String msg)
			: base(Index, toolID, level, action)
		{
			Msg = msg;
			Completed = completed;
			Total = total;
		}
	}

	public class ItemEventArgs : BaseEventArgs
	{
		public int ItemID { get; private set; }
		public String Path { get; private set; }
		public int ErrorCode { get; private set; }
		/// <summary>
		/// Skip alone has a public setter, so a handler can change it after the argument is built.
		/// </summary>
		public Boolean Skip { get; set; }
		public ItemEventArgs(
			int Index,
			int toolID,
			int level,
			int action,
			int itemID,
			String path,
			int error,
			Boolean skip)
			: base(Index, toolID, level, action)
		{
			ItemID = itemID;
			Path = path;
			ErrorCode = error;
			Skip = skip;
		}
	}

	public class PathEventArgs : BaseEventArgs
	{
		public String Path { get; private set; }
		public PathEventArgs(
			int Index,
			int toolID,
			int level,
			String path)
			: base(Index, toolID, level, 0)
		{
			Path = path;
		}
	}

	public class ResultUpdateEventArgs : BaseEventArgs
	{
		public long FilesFound { get; private set; }
		public long SpaceOccupied { get; private set; }
		public ResultUpdateEventArgs(
			int Index,
			int toolID,
			int level,
			int action,
			dynamic Data)
			: base(Index, toolID, level, action)
		{
			// Data is late-bound and must expose items_found and space_occupied, each convertible
			// to long, or the runtime binder throws; when Data is null, both totals stay 0.
			if (Data != null)
			{
				FilesFound = (long)Data.items_found;
				SpaceOccupied = (long)Data.space_occupied;
			}
		}
	}
}
