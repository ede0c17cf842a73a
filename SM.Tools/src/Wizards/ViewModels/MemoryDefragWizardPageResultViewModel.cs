/*
 * Declares a delegate type for change events and an assembly-internal enum naming two tool
 * actions.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows.Media.Animation;
using talnenia.SDKCommon;

namespace SM.Tools.Wizards.ViewModels
{
	public delegate void ChangedEventHandler (object sender, EventArgs e);
    enum DefragToolAction
    {
        DiskDefrag,
        ProgramAccelerator,
    }
}
