/*
 * Shows a small window in the lower right corner of the work area while TUDsDownloader.UpdateTUDs
 * runs on a BackgroundWorker started from the constructor. When the worker finishes, the
 * installing panel is swapped for the up-to-date panel, and then the window closes and the whole
 * process exits with code 0. Hiding the window leaves the worker running, so the process still
 * ends when the work completes.
 */
using talnenia.Common;
using talnenia.Controller;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace talnenia.SmartUpdater
{
    /// <summary>
    /// Interaction logic for TUDsDownloadWindow.xaml
    /// </summary>
    public partial class TUDsDownloadWindow : Window
    {
        private BackgroundWorker backgroundInstaller;
        TUDsDownloader downloader = new TUDsDownloader();

        public TUDsDownloadWindow()
        {
            InitializeComponent();
            backgroundInstaller = new BackgroundWorker();
            backgroundInstaller.DoWork += new DoWorkEventHandler(backgroundInstaller_DoWork);
            backgroundInstaller.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundInstaller_RunWorkerCompleted);
            backgroundInstaller.WorkerReportsProgress = true;
            // The installing panel shows from the start, because the work begins before the window
            // is displayed.
            InstallingUpdatesState.Visibility = Visibility.Visible;
            UpToDateState.Visibility = Visibility.Hidden;
            backgroundInstaller.RunWorkerAsync();
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Rect workingArea = System.Windows.SystemParameters.WorkArea;
            // Docks to the work area, which excludes the taskbar; with a right edge of 1920 and a
            // width of 300, Left becomes 1620.
            this.Left = workingArea.Right - this.Width;
            this.Top = workingArea.Bottom - this.Height;
        }
        
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Called on the UI thread, Dispatcher.Invoke runs the action at once.
            this.Dispatcher.Invoke(new Action(() =>
            {
                Close();
            }));
            // Ends the process after closing, even if other threads or windows are still alive.
            Environment.Exit(0);
        }

        private void btnHide_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.Hide();
            }));
        }

        private void backgroundInstaller_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Exceptions are logged here, so the worker always completes without an error.
                downloader.UpdateTUDs();
            }
            catch (Exception ex)
            {
                UpdaterUtil.Log("TUDs Update failed " + ex);
            }
        }

        private void backgroundInstaller_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                InstallingUpdatesState.Visibility = Visibility.Hidden;
                UpToDateState.Visibility = Visibility.Visible;
            }));
            // Passes nulls because the handler ignores both arguments, so completion always shuts
            // the process down.
            btnClose_Click(null, null);
        }
    }
}
