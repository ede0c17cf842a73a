using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows;

namespace SM.LiveBoost
{
    /// <summary>
    /// Reads Windows performance counters for the memory display; each counter is opened read-only.
    /// </summary>
    public class LBUtil
    {
        PerformanceCounter cpuCounter;
        PerformanceCounter ramCounter;
        public void InitialiseCPUCounter()
        {
            // "_Total" is the aggregate instance across all processors; the first NextValue on a
            // rate counter returns 0 until a second sample is taken.
            cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total", true);
        }
        /// <summary>
        /// A new counter is created for each read, so every value is a first sample; cachedMem is
        /// set from Cache Bytes Peak and then holds the Cache Bytes read.
        /// </summary>
        public void ReadRAMCounter(ref float availbleMem, ref float cachedMem, ref float usedMem)
        {
            ramCounter = new PerformanceCounter("Memory", "Available MBytes", true);
            availbleMem = ramCounter.NextValue();

            ramCounter = new PerformanceCounter("Memory", "Cache Bytes Peak", true);
            cachedMem = ramCounter.NextValue();

            ramCounter = new PerformanceCounter("Memory", "Cache Bytes", true);
            cachedMem = ramCounter.NextValue();

            ramCounter = new PerformanceCounter("Memory", "Committed Bytes", true);
            ramCounter.NextValue();

            ramCounter = new PerformanceCounter("Memory", "System Code Total Bytes", true);
            ramCounter.NextValue();

            ramCounter = new PerformanceCounter("Memory", "% Committed Bytes In Use", true);
            // A percentage in the range 0 to 100, not a byte count.
            usedMem = ramCounter.NextValue();
        }
    }
}
