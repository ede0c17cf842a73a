/*
 * Owns a Windows Installer handle as a SafeHandle: 0 and -1 count as invalid, and release succeeds
 * when MsiCloseHandle returns 0.
 */
using Microsoft.Win32.SafeHandles;

namespace talnenia.SmartUpdater
{
    /// <summary>
    /// Represents a Windows Installer database.
    /// </summary>
    class MsiHandle : SafeHandleMinusOneIsInvalid
    {
        public MsiHandle() : base(true)
        {
        }

        override protected bool ReleaseHandle()
        {
            return NativeMethods.MsiCloseHandle(base.handle) == 0;
        }
    }
}
