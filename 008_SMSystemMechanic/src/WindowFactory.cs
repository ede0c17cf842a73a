using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Events;
using talnenia.Infrastructure;
using Microsoft.Practices.ServiceLocation;
using System.Windows;

namespace SM.SystemMechanic
{
    /// <summary>
    /// Sets up the toaster window and keeps it in step with the show and hide events.
    /// </summary>
    public interface IWindowFactory
    {
        void ShowActiveCareWindow(IEventAggregator eventAggregator);
    }

    /// <summary>
    /// Shared creation policy gives one instance per container. A second call to
    /// ShowActiveCareWindow on it subscribes the handlers again and creates a second window.
    /// </summary>
    [Export(typeof(WindowFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WindowFactory : IWindowFactory
    {
        private ActiveCareToaster activeCare;
        private IEventAggregator m_EventAggregator;

        /// <summary>
        /// Subscribes before the window exists. An event published on another thread between the
        /// subscriptions and the assignment below would find activeCare null.
        /// </summary>
        public void ShowActiveCareWindow(IEventAggregator eventAggregator)
        {
            m_EventAggregator = eventAggregator;
            m_EventAggregator.GetEvent<ActiveCareShowEvent>().Subscribe(OnShowEvent);
            m_EventAggregator.GetEvent<ActiveCareHideEvent>().Subscribe(OnHideEvent);

            // The window is created on the calling thread, which then owns its Dispatcher. That
            // thread needs a running dispatcher loop for the Invoke calls in the handlers to
            // complete.
            activeCare = new ActiveCareToaster()
            {
                DataContext = ServiceLocator.Current.GetInstance<ActiveCareToasterViewModel>()
            };
            //hide the toaster by puting it off the visible area of the screen
            activeCare.Left = -4000;
            // Show is called at -4000,-4000 so the window is created and loaded without being
            // visible. Later show events only need to move it.
            activeCare.Top = -4000;
            activeCare.Show();
        }

        /// <summary>
        /// The id argument is ignored. Every show event moves the same window.
        /// </summary>
        private void OnShowEvent(int id)
        {
            // Dispatcher.Invoke marshals onto the window's thread and blocks the publisher until
            // the move finishes. Event publishers may run on other threads.
            activeCare.Dispatcher.Invoke(new Action(() =>
                {
                    //show the toaster on the bottom right of the screen
                    Rect workSize = SystemParameters.WorkArea;
                    // Uses the work area, which excludes the taskbar, so the toaster sits just
                    // above it. Example: a work area right edge of 1920 and a Width of 300 give
                    // Left = 1620.
                    activeCare.Left = workSize.Right - activeCare.Width;//Gets the X coordinate of the right edge of this System.Windows.Rect structure.
                    double activeCareToasterHeight = activeCare.Height;
                    // A Height under 100, including NaN, which always compares false and so is not
                    // replaced, is treated as not yet laid out. A fixed 375 is used in its place.
                    if (activeCareToasterHeight < 100)
                    {
                        activeCareToasterHeight = 375;
                    }
                    // Example: a work area bottom of 1040 and a fallback height of 375 give Top =
                    // 665.
                    activeCare.Top = workSize.Bottom - activeCareToasterHeight;//Gets the Y coordinate of the lower edge of this System.Windows.Rect structure.
                }));
        }

        /// <summary>
        /// The id argument is ignored, as in OnShowEvent.
        /// </summary>
        private void OnHideEvent(int id)
        {
            activeCare.Dispatcher.Invoke(new Action(() =>
                {
                    //hide the toaster by puting it off the visible area of the screen
                    activeCare.Left = -4000;
                    activeCare.Top = -4000;
                    // Hide only changes visibility, so the window object stays alive. Nothing
                    // shown here makes it visible again, because OnShowEvent sets only Left and
                    // Top.
                    activeCare.Hide();
                }));
        }
    }
}

namespace talnenia.SDKCommon
{
    /// <summary>
    /// The Guid and TypeIdentifier make this a type-equivalent interop type. Changing names or
    /// values breaks matching against the identical declaration elsewhere.
    /// </summary>
    [System.Runtime.InteropServices.Guid("C0ADD0B3-A054-4B49-840B-C88A3D87C89F")]
    [System.Runtime.InteropServices.TypeIdentifier("9C1C72CF-64D2-4BFB-BD53-F94616C03809", "talnenia.SDKCommon.TUDCategory")]
    public enum TUDCategory
    {
        Dangerous = 0,
        System = 1,
        Necessary = 2,
        Unnecessary = 3,
        UserChoice = 4,
        Unknown = 5,
    }

    [System.Runtime.InteropServices.Guid("2ADE05A1-8992-46B0-BE68-B695E873393E")]
    [System.Runtime.InteropServices.TypeIdentifier("9C1C72CF-64D2-4BFB-BD53-F94616C03809", "talnenia.SDKCommon.ToolEnum")]
    public enum ToolEnum
    {
        /// <summary>
        /// Values are persisted or exchanged identifiers, not ordinals. Append new members and
        /// never renumber existing ones.
        /// </summary>
        NotATool = 0,
        ActiveCareToolID = 1,
        SuperToolToolID = 10,
        PCCleanerToolID = 20,
        InternetCleanerToolID = 30,
        /// <summary>
        /// Each browser item is its group value plus 10 per browser. For example, cookies are 31100
        /// and the Chrome cookie item is 31130.
        /// </summary>
        InetCacheFilesToolID = 31000,
        InetIECacheFilesToolID = 31010,
        InetFFCacheFilesToolID = 31020,
        InetChromeCacheFilesToolID = 31030,
        InetSafariCacheFilesToolID = 31040,
        InetOperaCacheFilesToolID = 31050,
        InetEdgeCacheFilesToolID = 31060,
        InetCookieFilesToolID = 31100,
        InetIECookieFilesToolID = 31110,
        InetFFCookieFilesToolID = 31120,
        InetChromeCookieFilesToolID = 31130,
        InetSafariCookieFilesToolID = 31140,
        InetOperaCookieFilesToolID = 31150,
        InetEdgeCookieFilesToolID = 31160,
        InetSearchHistoryToolID = 31200,
        InetIESearchHistoryToolID = 31210,
        InetFFSearchHistoryToolID = 31220,
        InetChromeSearchHistoryToolID = 31230,
        InetSafariSearchHistoryToolID = 31240,
        InetOperaSearchHistoryToolID = 31250,
        InetEdgeSearchHistoryToolID = 31260,
        InetSavedFormDataToolID = 31300,
        InetIESavedFormDataToolID = 31310,
        InetFFSavedFormDataToolID = 31320,
        InetChromeSavedFormDataToolID = 31330,
        InetSafariSavedFormDataToolID = 31340,
        InetOperaSavedFormDataToolID = 31350,
        InetEdgeSavedFormDataToolID = 31360,
        InetSavedPasswordsToolID = 31400,
        InetIESavedPasswordsToolID = 31410,
        InetFFSavedPasswordsToolID = 31420,
        InetChromeSavedPasswordsToolID = 31430,
        InetSafariSavedPasswordsToolID = 31440,
        InetOperaSavedPasswordsToolID = 31450,
        InetEdgeSavedPasswordsToolID = 31460,
        InetRecentURLsToolID = 31500,
        InetIERecentURLsToolID = 31510,
        InetFFRecentURLsToolID = 31520,
        InetChromeRecentURLsToolID = 31530,
        InetSafariRecentURLsToolID = 31540,
        InetOperaRecentURLsToolID = 31550,
        InetEdgeRecentURLsToolID = 31560,
        InetOfflineDataToolID = 31600,
        InetIEOfflineDataToolID = 31610,
        InetFFOfflineDataToolID = 31620,
        InetChromeOfflineDataToolID = 31630,
        InetSafariOfflineDataToolID = 31640,
        InetOperaOfflineDataToolID = 31650,
        InetEdgeOfflineDataToolID = 31660,
        InetDownloadHistoryToolID = 31700,
        InetIEDownloadHistoryToolID = 31710,
        InetFFDownloadHistoryToolID = 31720,
        InetChromeDownloadHistoryToolID = 31730,
        InetSafariDownloadHistoryToolID = 31740,
        InetOperaDownloadHistoryToolID = 31750,
        InetEdgeDownloadHistoryToolID = 31760,
        InetBrowsingHistoryToolID = 31800,
        InetIEBrowsingHistoryToolID = 31810,
        InetFFBrowsingHistoryToolID = 31820,
        InetChromeBrowsingHistoryToolID = 31830,
        InetSafariBrowsingHistoryToolID = 31840,
        InetOperaBrowsingHistoryToolID = 31850,
        InetEdgeBrowsingHistoryToolID = 31860,
        InetChatHistoryToolID = 31900,
        InetSkypeChatHistoryToolID = 31910,
        InetSilverlightTempToolID = 32000,
        InetFlashTempToolID = 32100,
        WindowsCleanerToolID = 40,
        /// <summary>
        /// The Windows cleaner items take 4000 plus a multiple of 10, one per item.
        /// </summary>
        WinCleanerClipboardToolID = 4010,
        WinCleanerTempFilesToolID = 4020,
        WinCleanerRecycleBinToolID = 4030,
        WinCleanerMediaPlaeyrHistoryToolID = 4040,
        WinCleanerBrokenShortcutsToolID = 4050,
        WinCleanerMemDumpFilesToolID = 4060,
        WinCleanerTempBackupFilesToolID = 4070,
        WinCleanerErrorReportFilesToolID = 4080,
        WinCleanerTempDatabaseFilesToolID = 4090,
        WinCleanerLogFilesToolID = 4100,
        WinCleanerEventLogsToolID = 4110,
        WinCleanerSearchAutocompleteToolID = 4120,
        WinCleanerRecentDocumentsToolID = 4130,
        WinCleanerRunHistoryToolID = 4140,
        WinCleanerAssistHistoryToolID = 4150,
        WinCleanerOfflineFilesToolID = 4160,
        WinCleanerOutlookTempFilesToolID = 4170,
        WinCleanerJavaTempFilesToolID = 4180,
        WinCleanerSkypeTempFilesToolID = 4190,
        JunkCleanerToolID = 50,
        JunkFilesToolID = 5010,
        RegCleanerToolID = 60,
        RegCleanerFileRef = 6010,
        RegCleanerAppFolders = 6020,
        RegCleanerCOMRef = 6030,
        RegCleanerFileAssoc = 6040,
        RegCleanerUninstaller = 6050,
        RegCleanerHelpFiles = 6060,
        RegCleanerSharedDll = 6070,
        RegCleanerFonts = 6080,
        RegCleanerSounds = 6090,
        RegCleanerAutoRun = 6100,
        RegCleanerServices = 6110,
        RegCleanerSoftware = 6120,
        SecurityOptimizerToolID = 130,
        SecurityOptimizerServices = 1310,
        SecurityOptimizerNetwork = 1320,
        SecurityOptimizerHosts = 1330,
        SecurityOptimizerIE = 1340,
        SecurityOptimizerFileAssoc = 1350,
        MemoryMechanicToolID = 140,
        SystemRestoreToolID = 150,
        RegistryCompactorToolID = 160,
        DriveMedicToolID = 170,
        DriverUpdaterToolID = 220,
        AcceleWriteToolID = 180,
        DiskDefragToolID = 190,
        ReliabilityReportToolID = 200,
        MSDiskDefragToolID = 210,
        SystemInfoToolID = 70,
        MemoryInfoToolID = 7010,
        OSInfoToolID = 7020,
        MachineInfoToolID = 7030,
        CPUInfoToolID = 7040,
        NetworkInfoToolID = 7050,
        SecurityInfoToolID = 7060,
        StorageInfoToolID = 7070,
        SoftwareInventoryToolID = 250,
        StartupRegistryToolID = 8010,
        StartupFoldersToolID = 8020,
        StartupIEExtensionsToolID = 8030,
        StartupLibrariesToolID = 8040,
        StartupServicesToolID = 8050,
        StartupTaskToolID = 8060,
        StartupOptimizerToolID = 90,
        SystemTroubleshooterToolID = 270,
        PrivacyShieldToolID = 290,
        NetBoosterToolID = 400,
        RepairConnectionToolID = 410,
        IncineratorToolID = 460,
        OptiCoreToolID = 470,
        RAMJetToolID = 480,
        PowerSenceToolID = 490,
        DriveScrubberToolID = 500,
        SearchRecoverToolID = 520,
        SystemShieldToolID = 540,
    }
}
