/*
 * Declares managed entry points into one native library named by a single constant, plus one
 * kernel32 memory query, so other code can call those native functions as ordinary static methods.
 * Nothing here keeps state: each call marshals its arguments, runs the native export and copies
 * results back through return values, ref parameters or caller-supplied buffers. Strings travel as
 * UTF-16, text results come back only through StringBuilder buffers whose size the caller states,
 * and time values use the ComTypes FILETIME struct, aliased so the name always means that struct.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Runtime.InteropServices.ComTypes; // for FILETIME
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace SM.LiveBoost
{
    /// <summary>
    /// Holds only static extern methods, so no instance is needed. The native library is loaded on
    /// the first call to any of its imports, so a missing library or export surfaces then, as
    /// DllNotFoundException or EntryPointNotFoundException, not at startup.
    /// </summary>
    public class LBGovernorWrapper
    {
        /// <summary>
        /// A bare file name with no path, so the loader's normal search order decides which copy is
        /// loaded; every import except GlobalMemoryStatusEx binds to this library.
        /// </summary>
        private const string GovernorDLL = "gvrmgr64.dll";

        /// <summary>
        /// The path is written into the caller's buffer, sized by nMaxCharCount, so the caller must
        /// hand in a StringBuilder with room for that many characters.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool GetGovernorInstalledPath([In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszGovernorPath, uint nMaxCharCount);

        /// <summary>
        /// The four ref outputs are written by the native side, but C# requires them to be assigned
        /// before the call, so callers pass initialized locals. pbParked, like each bool here
        /// without a MarshalAs, is marshalled as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool RetrieveCPUCountersEx(UInt32 nCPUPackageIndex, UInt32 nCoreIndex, ref UInt32 pnMaxFreq, ref UInt32 pnCurrentFreq, ref UInt32 pnCurrentUtil, ref bool pbParked);

        /// <summary>
        /// The folder string is copied to a null-terminated UTF-16 buffer that is valid only for
        /// the duration of the call.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool InstallGovernor(string pwszContainingFolder, bool bCurrentUserOnly);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool UninstallGovernor(bool bClearConfig);

        /// <summary>
        /// Takes no arguments and reports only through its BOOL return; SetLastError is not
        /// requested on these imports, so Marshal.GetLastWin32Error says nothing reliable after a
        /// false result.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool StartGovernor();

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool StopGovernor();

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool IsGovernorRunning();

        /// <summary>
        /// Both arrays are marshalled with the length of the managed array passed in, so the two
        /// arrays are expected to share one length decided by the caller.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void _GetLocalizedProfiles([In, Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] powerProfiles, [In, Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] ebProfiles);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool IsProBalanceEnabled();

        /// <summary>
        /// The flag goes down as a 4-byte BOOL, 1 for true and 0 for false.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool SetProBalanceEnabled(bool bProBalanceEnabled);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool SetMemMechanicEnabled(bool bEnabled);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool IsMemMechanicEnabled();

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool gvrCounters_HaveCountersUpdated();

        /// <summary>
        /// The counter comes back through a 64-bit ref parameter while the return value carries
        /// only the BOOL result; the next three imports and the MemMech counters below follow the
        /// same shape.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool get_GvrCounters_ProBalance_TotalRestraints(ref UInt64 pnTotalRestraints);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool get_GvrCounters_ProBalance_TotalDuration(ref UInt64 pnTotalDurationMs);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool get_GvrCounters_ProBalance_TotalThreads(ref UInt64 pnTotalThreads);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool get_GvrCounters_ProBalance_TotalCycles(ref UInt64 pnTotalCycles);

        /// <summary>
        /// FILETIME splits a count of 100-nanosecond intervals into two 32-bit halves. To turn it
        /// into a DateTime, combine ((long)dwHighDateTime &lt;&lt; 32) | (uint)dwLowDateTime and
        /// pass it to DateTime.FromFileTimeUtc. For example, high 1 and low 0 give 4,294,967,296
        /// intervals, about 429.5 seconds.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool GetLastSystemMetrics(ref Int32 pnResp, ref Int32 pnMemoryLoad, ref Int32 pnCPULoad, ref FILETIME pft);

        /// <summary>
        /// Here the FILETIME comes first as a ref argument. The result is an int, not a BOOL, so it
        /// must be read as a number rather than tested like GetLastSystemMetrics.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int GetSystemMetricsAtFileTime(ref FILETIME pft, ref Int32 pnResp, ref Int32 pnMemoryLoad, ref Int32 pnCPULoad);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool IsEnergySaverEnabled();

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool SetEnergySaverEnabled(bool bEnabled);

        /// <summary>
        /// Timeouts are plain 32-bit milliseconds. For example, 300000 is five minutes, and
        /// int.MaxValue, 2,147,483,647 ms, caps any value at about 24.8 days.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int GetEnergySaverIdleTimeoutMS();

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int SetEnergySaverIdleTimeoutMS(int lTimeoutMS);

        /// <summary>
        /// The caller owns this buffer: pass a StringBuilder with a capacity of at least nCCH
        /// characters, since the native side writes into it and nCCH tells it how many characters
        /// fit.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool GetEnergySaverIdlePowerProfile([In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszIdlePowerProfile, Int32 nCCH);

        /// <summary>
        /// The profile name is sent as a null-terminated UTF-16 string that lives only for the
        /// call.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool SetEnergySaverIdlePowerProfile(string pwszIdlePowerProfile);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool IsEnergyBoosterEnabled();

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool SetEnergyBoosterEnabled(bool bEnabled);

        /// <summary>
        /// The profile is identified only by its name string, copied to UTF-16 for the call.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool EngageEnergyBoosterProfile(string pwszProfileName);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool DisengageEnergyBoosterProfile();

        /// <summary>
        /// This buffer is [Out] only, so the builder's current text is not copied in. The caller
        /// must still give it a capacity of at least nCCH characters for the result to fit.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern bool GetCurrentEnergyBoosterProfile([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszProfileName, Int32 nCCH);

        /// <summary>
        /// Same buffer rule as above: allocate nCCH characters before the call and read the result
        /// back out of the same StringBuilder.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool GetCurrentEnergyBoosterProfileDisplayName([In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszProfileDisplayName, Int32 nCCH);

        /// <summary>
        /// Returns two results at once: the text written into the nCCH-character buffer and the
        /// time written into the FILETIME ref. Read both only after the call returns.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool GetCurrentlyEngagedTriggerEx([In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszTriggerDesc, Int32 nCCH, ref FILETIME pftTriggerTime);

        /// <summary>
        /// The JSON text is written into the caller's buffer, so its capacity and nCCH must be
        /// large enough for the whole document. The Int32 return is a separate value from the BOOL
        /// used elsewhere.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern Int32 GetEnergyBoosterProfileInfo(bool bGetStockProfilesInsteadOfUserProfiles, [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszJSON, Int32 nCCH);

        /// <summary>
        /// The whole JSON document is sent as one UTF-16 string argument.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool SetEnergyBoosterProfileInfo(bool bSetStockProfilesInsteadOfUserProfiles, string pwszJSON);

        /// <summary>
        /// For example, pass new StringBuilder(256) together with nCCH 256, then call ToString on
        /// the builder after the call.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool GetCurrentPowerProfileName([In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszPowerProfileName, Int32 nCCH);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool IsEnergyBoosterProfileEnabled(string pwszProfileName);

        /// <summary>
        /// The profile is named by string and the flag goes down as a 4-byte BOOL.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool SetEnergyBoosterProfileEnabled(string pwszProfileName, bool bEnabled);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool get_GvrCounters_MemMech_TotalRuns(ref UInt64 pnTotalRuns);

        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool get_GvrCounters_MemMech_TotalMegabytes(ref UInt64 pnTotalMegabytes);

        /// <summary>
        /// Like the other counters, the value arrives as an unsigned 64-bit ref and needs an
        /// initialized variable before the call.
        /// </summary>
        [DllImport(GovernorDLL, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool get_GvrCounters_MemMech_TotalMegabytesToday(ref UInt64 pnTotalMegabytesToday);

        /// <summary>
        /// Per the Win32 contract, the structure's length member must hold its size before the
        /// call. SetLastError = true lets callers read Marshal.GetLastWin32Error when it returns
        /// false, and [In, Out] copies the filled fields back into the managed buffer.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool GlobalMemoryStatusEx([In, Out] MEMORYSTATUSEX buffer);

    }
}
