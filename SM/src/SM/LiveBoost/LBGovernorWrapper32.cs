/*
 * Declares P/Invoke entry points into the native governor library, plus one kernel32 call for
 * memory status. Every governor import passes strings as UTF-16 and uses StdCall, except
 * GetCurrentEnergyBoosterProfile, which is declared Cdecl. Results come back as bool or int return
 * values. Other data is written through ref parameters or through caller-allocated StringBuilder
 * buffers whose length is given in characters. The DLL is loaded by name on the first call to any
 * of its imports, so if it cannot be found the failure is a DllNotFoundException at that call, not
 * at startup.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
namespace SM.LiveBoost
{
    /// <summary>
    /// Has no instance state; every member is a static extern declaration called through the type
    /// name.
    /// </summary>
    public class LBGovernorWrapper32
    {
        /// <summary>
        /// A bare file name, so the Windows loader resolves it through the normal DLL search order,
        /// which starts with the application directory.
        /// </summary>
        private const string GovernorDLL = "gvrmgr.dll";

        /// <summary>
        /// The StringBuilder is marshalled as a wide-char buffer; nMaxCharCount must be the capacity
        /// in characters, including the terminator.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetGovernorInstalledPath([MarshalAs(UnmanagedType.LPWStr), In, Out] StringBuilder pwszGovernorPath, uint nMaxCharCount);

        /// <summary>
        /// The four ref outputs are passed as pointers to the caller's variables, so C# requires
        /// them to be initialized first; the ref bool is marshalled as a 4-byte Win32 BOOL, as is
        /// the return value.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool RetrieveCPUCountersEx(uint nCPUPackageIndex, uint nCoreIndex, ref uint pnMaxFreq, ref uint pnCurrentFreq, ref uint pnCurrentUtil, ref bool pbParked);

        /// <summary>
        /// The folder string is marshalled in as a UTF-16 pointer for the duration of the call, so
        /// the native side cannot change the managed string.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool InstallGovernor(String pwszContainingFolder, bool bCurrentUserOnly);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool UninstallGovernor(bool bClearConfig);

        /// <summary>
        /// StartGovernor, StopGovernor and IsGovernorRunning take no arguments, so their whole
        /// result is the BOOL return converted to bool.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartGovernor();

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StopGovernor();

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsGovernorRunning();

        /// <summary>
        /// The managed array lengths set the marshalled sizes, so no separate count is passed;
        /// both arrays must be allocated by the caller before the call.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void _GetLocalizedProfiles([In, Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] String[] powerProfiles, [In, Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] String[] ebProfiles);

        /// <summary>
        /// Reports the ProBalance flag directly as the return value, unlike the counter getters
        /// below, which report through ref parameters.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsProBalanceEnabled();

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetProBalanceEnabled(bool bProBalanceEnabled);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetMemMechanicEnabled(bool bEnabled);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsMemMechanicEnabled();

        /// <summary>
        /// Reports through its return value alone; each counter getter that follows writes one
        /// 64-bit unsigned value through a ref ulong and also returns a bool.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool gvrCounters_HaveCountersUpdated();

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool get_GvrCounters_ProBalance_TotalRestraints(ref ulong pnTotalRestraints);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool get_GvrCounters_ProBalance_TotalDuration(ref ulong pnTotalDurationMs);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool get_GvrCounters_ProBalance_TotalThreads(ref ulong pnTotalThreads);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool get_GvrCounters_ProBalance_TotalCycles(ref ulong pnTotalCycles);

        /// <summary>
        /// Fills three int metrics and a FILETIME, which holds a 64-bit count of 100-nanosecond
        /// intervals split into two 32-bit halves, so callers must combine dwHighDateTime and
        /// dwLowDateTime before converting it.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetLastSystemMetrics(ref int pnResp, ref int pnMemoryLoad, ref int pnCPULoad, ref System.Runtime.InteropServices.ComTypes.FILETIME pft);

        /// <summary>
        /// Takes the FILETIME first, by reference, ahead of the three metric refs, and returns an
        /// int rather than the bool used by GetLastSystemMetrics.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetSystemMetricsAtFileTime(ref System.Runtime.InteropServices.ComTypes.FILETIME pft, ref int pnResp, ref int pnMemoryLoad, ref int pnCPULoad);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsEnergySaverEnabled();

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetEnergySaverEnabled(bool bEnabled);

        /// <summary>
        /// The timeout getter and setter both use 32-bit signed ints, and the setter returns an int
        /// rather than a bool.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetEnergySaverIdleTimeoutMS();

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetEnergySaverIdleTimeoutMS(int lTimeoutMS);

        /// <summary>
        /// The native side writes the name into the caller's StringBuilder, since a String is
        /// immutable; nCCH is the buffer length in characters.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetEnergySaverIdlePowerProfile([MarshalAs(UnmanagedType.LPWStr), In, Out] StringBuilder pwszIdlePowerProfile, int nCCH);

        /// <summary>
        /// Counterpart to the getter above: the profile name goes in as an immutable UTF-16 string,
        /// so no buffer size is passed.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetEnergySaverIdlePowerProfile(String pwszIdlePowerProfile);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsEnergyBoosterEnabled();

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetEnergyBoosterEnabled(bool bEnabled);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EngageEnergyBoosterProfile(String pwszProfileName);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DisengageEnergyBoosterProfile();

        /// <summary>
        /// Declared Cdecl, unlike every other governor import, so the caller pops the arguments.
        /// The buffer is marked Out only, so its existing text is not copied to native code and
        /// only the native result is copied back.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetCurrentEnergyBoosterProfile([MarshalAs(UnmanagedType.LPWStr), Out] StringBuilder pwszProfileName, int nCCH);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetCurrentEnergyBoosterProfileDisplayName([MarshalAs(UnmanagedType.LPWStr), In, Out] StringBuilder pwszProfileDisplayName, int nCCH);

        /// <summary>
        /// Writes a description into the buffer and a FILETIME through the ref; nCCH has to match
        /// the StringBuilder capacity so the native side cannot write past it.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetCurrentlyEngagedTriggerEx([MarshalAs(UnmanagedType.LPWStr), In, Out] StringBuilder pwszTriggerDesc, int nCCH, ref System.Runtime.InteropServices.ComTypes.FILETIME pftTriggerTime);

        /// <summary>
        /// The bool selects stock or user profiles, and the JSON text is written into the caller's
        /// buffer of nCCH characters; status comes back as an int.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetEnergyBoosterProfileInfo(bool bGetStockProfilesInsteadOfUserProfiles, [MarshalAs(UnmanagedType.LPWStr), In, Out] StringBuilder pwszJSON, int nCCH);

        /// <summary>
        /// Sends the JSON back as a single input string, with the same bool choosing stock or user
        /// profiles.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetEnergyBoosterProfileInfo(bool bSetStockProfilesInsteadOfUserProfiles, String pwszJSON);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetCurrentPowerProfileName([MarshalAs(UnmanagedType.LPWStr), In, Out] StringBuilder pwszPowerProfileName, int nCCH);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsEnergyBoosterProfileEnabled(String pwszProfileName);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetEnergyBoosterProfileEnabled(String pwszProfileName, bool bEnabled);

        /// <summary>
        /// The MemMech counters follow the ProBalance pattern: one ulong is written through the ref
        /// and a bool is returned.
        /// </summary>
        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool get_GvrCounters_MemMech_TotalRuns(ref ulong pnTotalRuns);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool get_GvrCounters_MemMech_TotalMegabytes(ref ulong pnTotalMegabytes);

        [DllImport(GovernorDLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool get_GvrCounters_MemMech_TotalMegabytesToday(ref ulong pnTotalMegabytesToday);

        /// <summary>
        /// The explicit Bool return attribute matches the default 4-byte BOOL. SetLastError lets
        /// callers read the Win32 error with Marshal.GetLastWin32Error after a false result. The
        /// Win32 function expects the structure's length field to be set to its size before the
        /// call.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Bool)]
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool GlobalMemoryStatusEx(
           [In, Out] MEMORYSTATUSEX buffer);

    }
}
