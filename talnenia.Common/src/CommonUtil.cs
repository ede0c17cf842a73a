/*
 * Helpers shared by the main program and the updater: they delete files even when read-only, send
 * one-shot text messages to the main program over a named pipe, and query the Windows version, the
 * connection state, full-screen use and pending restarts. Each method that touches files, the
 * pipe, the registry, a process or a native call catches its own exceptions. It logs them through
 * Log and then returns false or nothing, so callers never see a failure. Every Log overload ends
 * in Log(string), which appends one timestamped line to a file in the temp log folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace talnenia.Common
{
    /// <summary>
    /// Helpers shared by the main program and the updater: files, log, messages to the main
    /// program, Windows version and state.
    /// </summary>
    public static class CommonUtil
    {
        private const string LogFileName = "talneniaCommonLog.txt";
        /// <summary>
        /// Milliseconds. If the main program is not listening within two seconds, Connect throws
        /// TimeoutException, which SendPipeMessage logs and swallows.
        /// </summary>
        private const int PipeConnectTimeout = 2000;
        /// <summary>
        /// Serialises appends only among threads of this process; another process writing the same
        /// file is not covered by it.
        /// </summary>
        private static readonly object m_LogLock = new object();

        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int description, int reserved);

        [DllImport("shell32.dll")]
        private static extern int SHQueryUserNotificationState(out int state);

        // QUERY_USER_NOTIFICATION_STATE values of a full-screen program
        private const int QUNS_BUSY = 2;
        private const int QUNS_RUNNING_D3D_FULL_SCREEN = 3;
        private const int QUNS_PRESENTATION_MODE = 4;

        public static void DeleteFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    FileAttributes attributes = File.GetAttributes(fileName);
                    // File.Delete throws UnauthorizedAccessException on a read-only file, so that
                    // attribute is cleared first and the other attributes are kept.
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(fileName, attributes & ~FileAttributes.ReadOnly);
                    }
                    File.Delete(fileName);
                }
            }
            catch (Exception ex)
            {
                Log("CommonUtil DeleteFile " + fileName, ex);
            }
        }

        /// <summary>
        /// Sends one message to the main program's messaging server; nothing happens when the main
        /// program is not running.
        /// </summary>
        public static void SendPipeMessage(string message)
        {
            try
            {
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", CommonConstants.PipeName, PipeDirection.Out))
                {
                    pipe.Connect(PipeConnectTimeout);
                    // No length or terminator is sent: the using block's dispose closes the
                    // connection, and that close marks the end of the message.
                    byte[] data = Encoding.UTF8.GetBytes(message);
                    pipe.Write(data, 0, data.Length);
                    pipe.Flush();
                }
            }
            catch (Exception ex)
            {
                Log("CommonUtil SendPipeMessage " + message, ex);
            }
        }

        public static bool IsWindows7()
        {
            // Windows 7 is NT 6.1. Windows 8.1 run without a manifest reports 6.2, so it still
            // gives false here.
            Version version = Environment.OSVersion.Version;
            return Environment.OSVersion.Platform == PlatformID.Win32NT && version.Major == 6 && version.Minor == 1;
        }

        /// <summary>
        /// Environment.OSVersion reports 6.2 to programs without a Windows 10 manifest, so the
        /// major version is read from the registry, where only Windows 10 and later write it.
        /// </summary>
        public static bool IsWindows10()
        {
            try
            {
                object major = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMajorVersionNumber", null);
                // On systems before Windows 10 the value is absent, so GetValue returns the null
                // default and the result is false. A REG_DWORD comes back as a boxed int.
                return major is int && (int)major >= 10;
            }
            catch (Exception ex)
            {
                Log("CommonUtil IsWindows10", ex);
            }
            return false;
        }

        public static bool IsInternetConnectionAvailable()
        {
            try
            {
                int description;
                // The description flags are discarded. True reports that Windows sees a configured
                // connection, not that the update server answers.
                return InternetGetConnectedState(out description, 0);
            }
            catch (Exception ex)
            {
                Log("CommonUtil IsInternetConnectionAvailable", ex);
            }
            return false;
        }

        /// <summary>
        /// True while a full-screen program, a game or a presentation has the screen.
        /// </summary>
        public static bool IsFullScreen()
        {
            try
            {
                int state;
                // A nonzero HRESULT means the state could not be read and falls through to false.
                if (SHQueryUserNotificationState(out state) == 0)
                {
                    return state == QUNS_BUSY || state == QUNS_RUNNING_D3D_FULL_SCREEN || state == QUNS_PRESENTATION_MODE;
                }
            }
            catch (Exception ex)
            {
                Log("CommonUtil IsFullScreen", ex);
            }
            return false;
        }

        /// <summary>
        /// True when Windows Update has installed updates that wait for a restart.
        /// </summary>
        public static bool IsWindowsUpdating()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired"))
                {
                    // Only the key's presence counts; its values are not read.
                    return key != null;
                }
            }
            catch (Exception ex)
            {
                Log("CommonUtil IsWindowsUpdating", ex);
            }
            return false;
        }

        public static void StartShutDown(string shutdownArgs)
        {
            try
            {
                // Process.Start does not wait, so this returns before the shutdown happens. The
                // arguments are passed on unchanged.
                ProcessStartInfo startInfo = new ProcessStartInfo("shutdown.exe", shutdownArgs);
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                Log("CommonUtil StartShutDown", ex);
            }
        }

        public static void Log(string message)
        {
            try
            {
                lock (m_LogLock)
                {
                    // Created on every call, so logging still works after the folder has been
                    // removed.
                    Directory.CreateDirectory(TalneniaFolderPaths.TempLogFolderPath);
                    File.AppendAllText(Path.Combine(TalneniaFolderPaths.TempLogFolderPath, LogFileName),
                        DateTime.Now.ToString() + ": " + message + Environment.NewLine);
                }
            }
            catch
            {
            }
        }

        public static void Log(string message, Exception ex)
        {
            // ex.ToString() adds the exception type, message, inner exceptions and stack trace.
            Log(message + " : " + ex.ToString());
        }

        public static void Log(string message, string className, string methodName)
        {
            // ("failed", "Updater", "Run") gives "Updater.Run: failed". With only a class name,
            // ("failed", "Updater", null) gives "Updater.: failed".
            if (!string.IsNullOrEmpty(className) || !string.IsNullOrEmpty(methodName))
            {
                message = className + "." + methodName + ": " + message;
            }
            Log(message);
        }
    }
}
