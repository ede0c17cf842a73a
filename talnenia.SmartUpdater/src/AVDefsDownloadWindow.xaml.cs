/*
 * Runs one antivirus job, chosen by the constructor flags, on a BackgroundWorker and reports it in
 * a window docked at the bottom-right of the work area. The visibility of UpdateErrorState is the
 * shared result: DoWork makes it visible on failure, and the completion and Hide handlers read it
 * to decide between showing the window and ending the process.
 */
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Resources.Resources;
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Threading;

namespace talnenia.SmartUpdater
{
    public partial class AVDefsDownloadWindow : Window
    {
        private AVDownloader downloader = new AVDownloader();
        private BackgroundWorker backgroundInstaller;
        private bool m_downloadDefs;
        private bool m_installAVEngine;
        private bool m_unInstallAVEngine;

        public AVDefsDownloadWindow(bool isDownloadDefs, bool isInstallAVEngine, bool isUninstallAVEngine)
        {
            InitializeComponent();
            m_downloadDefs = isDownloadDefs;
            m_installAVEngine = isInstallAVEngine;
            m_unInstallAVEngine = isUninstallAVEngine;
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            backgroundInstaller = new BackgroundWorker();
            backgroundInstaller.DoWork += new DoWorkEventHandler(backgroundInstaller_DoWork);
            backgroundInstaller.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundInstaller_RunWorkerCompleted);
            backgroundInstaller.WorkerReportsProgress = true;
            InstallingUpdatesState.Visibility = Visibility.Visible;
            UpdateErrorState.Visibility = Visibility.Collapsed;
            // The window is shown up front only if the user asked to see progress; otherwise it
            // appears only when the job fails.
            if (UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSShowProgrsssDuringAVUpdatesIsChecked))
            {
                this.Show();
            }

            backgroundInstaller.RunWorkerAsync();
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var desktopWorkingArea = SystemParameters.WorkArea;
            // Example: a work area whose right edge is 1920, with a window width of 400, gives
            // Left 1520.
            this.Left = desktopWorkingArea.Right - this.Width;
            this.Top = desktopWorkingArea.Bottom - this.Height;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                this.Close();
            }));
            // Ends the whole process with code 0, which also stops any job still running on the
            // worker.
            Environment.Exit(0);
        }

        
        private void btnHide_Click(object sender, RoutedEventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                this.Hide();
            }));
            // A running job continues while the window is hidden; after a failure there is nothing
            // left to wait for, so the process exits.
            if (UpdateErrorState.Visibility == Visibility.Visible)
            {
                Environment.Exit(0);
            }
        }

        void backgroundInstaller_DoWork(object sender, DoWorkEventArgs e)
        {
            bool succeeded = false;
            try
            {
                // If UpdateDefs returns false, control falls to the install or uninstall branch
                // when that flag is set.
                if (m_downloadDefs && downloader.UpdateDefs())
                {
                    succeeded = true;
                }
                else if (m_installAVEngine)
                {
                    downloader.InstallAVEngine();
                    // Success is set whatever InstallAVEngine and UpdateDefs return; only an
                    // exception leads to the error panel.
                    downloader.UpdateDefs();
                    succeeded = true;
                    UpdaterUtil.Log("AV Engine installed successfully");
                }
                else if (m_unInstallAVEngine)
                {
                    downloader.UnInstallAVEngine();
                    succeeded = true;
                    UpdaterUtil.Log("AV Engine uninstalled successfully");
                }

            }
            catch (Exception ex)
            {
                // Because the exception is swallowed here, RunWorkerCompleted never sees an error;
                // the panel is the only failure signal.
                UpdaterUtil.Log("AV Defs Updated failed " + ex);
            }

            if (!succeeded)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    InstallingUpdatesState.Visibility = Visibility.Collapsed;
                    UpdateErrorState.Visibility = Visibility.Visible;
                }));
            }
        }

        void backgroundInstaller_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                // On failure the window is shown even if it was hidden, and the process stays up
                // until the user closes or hides it; on success the process exits.
                if (UpdateErrorState.Visibility == Visibility.Visible)
                {
                    this.Show();
                    return;
                }
                btnClose_Click(null,null);
            }));
        }
    }
}
