using System;
using System.Collections.Generic;
using talnenia.SDKCommon;
using talnenia.SDKController;

namespace talnenia.SDKModels
{
    /// <summary>
    /// Entry point to the tool engine: the registry of every tool it offers, built once from the
    /// engine's metadata, and the results of the last analyses.
    /// </summary>
    public static partial class SDKModel
    {
        private static readonly object s_Lock = new object();
        private static ToolList s_Tools;
        private static IDictionary<ToolEnum, Type> s_ToolsMap;

        public static ToolList Tools
        {
            get
            {
                lock (s_Lock)
                {
                    // Init fills the list before ParseProfiles, whose sub-tool lists look their
                    // tools up here again.
                    if (s_Tools == null)
                    {
                        s_Tools = new ToolList();
                        s_Tools.Init(ToolEngine.GetMetadata());
                        s_Tools.ParseProfiles();
                    }
                    return s_Tools;
                }
            }
        }

        /// <summary>
        /// The model type of each tool that has one of its own; other tools get a plain
        /// ToolModelBase. A part that adds a tool model registers it from its own part of this
        /// class with a static field, e.g.
        /// static readonly Type acceleWriteModel = ToolsMap[ToolEnum.AcceleWrite] = typeof(AcceleWriteToolModel);
        /// Static fields are set before Tools is first built.
        /// </summary>
        public static IDictionary<ToolEnum, Type> ToolsMap
        {
            get
            {
                return s_ToolsMap ?? (s_ToolsMap = new Dictionary<ToolEnum, Type>
                {
                    { ToolEnum.SuperToolToolID, typeof(HomePageToolModel) },
                    { ToolEnum.PCCleanerToolID, typeof(PCCleanerToolModel) },
                    { ToolEnum.WindowsCleanerToolID, typeof(WindowsCleanerToolModel) },
                    { ToolEnum.JunkCleanerToolID, typeof(JunkCleanerToolModel) },
                    { ToolEnum.RegCleanerToolID, typeof(RegistryCleanerToolModel) },
                    { ToolEnum.StartupOptimizerToolID, typeof(StartupOptimizerToolModel) },
                    { ToolEnum.SecurityOptimizerToolID, typeof(SecurityOptimizerToolModel) },
                    { ToolEnum.MemoryMechanicToolID, typeof(MemoryDefragToolModel) },
                    { ToolEnum.SystemRestoreToolID, typeof(SystemRestoreToolModel) },
                    { ToolEnum.RegistryCompactorToolID, typeof(RegistryCompactorToolModel) },
                    { ToolEnum.DiskDefragToolID, typeof(DiskDefragToolModel) },
                    { ToolEnum.ReliabilityReportToolID, typeof(ReliabilityToolModel) },
                    { ToolEnum.DriverUpdaterToolID, typeof(DriverUpdaterToolModel) },
                    { ToolEnum.OSInfoToolID, typeof(OSInfoToolModel) },
                    { ToolEnum.SecurityInfoToolID, typeof(SecurityInfoToolModel) },
                    { ToolEnum.StorageInfoToolID, typeof(StorageInfoToolModel) },
                    { ToolEnum.SoftwareInventoryToolID, typeof(SoftwareInventoryToolModel) },
                    { ToolEnum.PrivacyShieldToolID, typeof(PrivacyShieldToolModel) },
                    { ToolEnum.NetBoosterToolID, typeof(NetBoosterToolModel) },
                    { ToolEnum.RepairConnectionToolID, typeof(InternetConnectionToolModel) },
                    { ToolEnum.IncineratorToolID, typeof(IncineratorModel) },
                    { ToolEnum.DriveScrubberToolID, typeof(DriveScrubberToolModel) },
                });
            }
        }

        public static ScanResult CurrentScanResult { get; } = new ScanResult();

        /// <summary>
        /// The engine stand-in reads its file on each call and holds nothing to release.
        /// </summary>
        public static void ReleaseInstance()
        {
        }
    }
}
