/*
 * Wraps the Windows Installer calls that set the installer UI level and read a package's product
 * properties. The managed MsiGetProductProperty first tries a 64-character buffer. On
 * ERROR_MORE_DATA it retries once, with a buffer sized from the length the first call reports.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace talnenia.SmartUpdater
{
    /// <summary>
    /// INSTALLUILEVEL of the Windows Installer.
    /// </summary>
    enum MsiInstallUILevel
    {
        NoChange = 0,
        Default = 1,
        None = 2,
        Basic = 3,
        Reduced = 4,
        Full = 5
    }

    /// <summary>
    /// Windows Installer (msi.dll) calls used to read the engine package's product code.
    /// </summary>
    static class NativeMethods
    {
        private const int ERROR_MORE_DATA = 234;

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern int MsiSetInternalUI(int dwUILevel, IntPtr phWnd);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern uint MsiOpenPackageW(string szPackagePath, out MsiHandle hProduct);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern uint MsiCloseHandle(IntPtr hAny);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiGetProductPropertyW")]
        private static extern uint MsiGetProductProperty(MsiHandle hProduct, string szProperty, StringBuilder lpValueBuf, ref uint pcchValueBuf);

        /// <returns>0 (ERROR_SUCCESS) when the property was read</returns>
        internal static uint MsiGetProductProperty(MsiHandle hProduct, string szProperty, out string value)
        {
            uint size = 64;
            StringBuilder buffer = new StringBuilder((int)size);
            uint result = MsiGetProductProperty(hProduct, szProperty, buffer, ref size);
            if (result == ERROR_MORE_DATA)
            {
                // On ERROR_MORE_DATA, size holds the value's length without its terminating null,
                // so ++size makes room for it. For example, a 100-character value gives size 100
                // and a 101-character buffer.
                buffer = new StringBuilder((int)++size);
                result = MsiGetProductProperty(hProduct, szProperty, buffer, ref size);
            }
            // On any failure the value is empty, so callers must check the returned code.
            value = result == 0 ? buffer.ToString() : string.Empty;
            return result;
        }
    }
}
