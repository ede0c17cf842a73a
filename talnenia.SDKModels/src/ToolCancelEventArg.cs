/*
 * Cancellation argument for tool cancel handlers: it starts uncancelled, and a handler asks to
 * cancel by setting Cancel to true.
 */
using System;
using System.ComponentModel;

namespace talnenia.SDKModels
{
	public class ToolCancelEventArg : CancelEventArgs
	{
		public int ToolID { get; private set; }
		public int Index { get; private set; }
		public int Level { get; private set; }
		/// <summary>
		/// Takes Level before toolID, the reverse of the BaseEventArgs constructors.
		/// </summary>
		public ToolCancelEventArg(
			int Index,
			int Level,
			int toolID)
			: base(false)
		{
			ToolID = toolID;
			this.Index = Index;
			this.Level = Level;
		}
	}
}
