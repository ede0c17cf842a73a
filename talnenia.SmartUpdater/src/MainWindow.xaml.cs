/*
 * Checks for a newer version, shows the result in a small window at the bottom right of the work
 * area, installs on request, and then ends the process. The constructor runs the check at once on
 * the UI thread; with no update and no manual request it exits without ever showing the window.
 * Pressing install runs Relocator on a BackgroundWorker. The UI thread shows each stage through
 * SetViewState, which collapses every state panel and reveals one, and the completion handler
 * exits after a five-second pause.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Runtime;
using talnenia.Common;
using System.Windows.Media.Animation;
using talnenia.SmartUpdater;
using System.Windows.Threading;

namespace talnenia.SmartUpdater
{
    public partial class MainWindow : Window
    {
        #region declaration


        /// <summary>
        /// Each value maps to one state panel in SetViewState.
        /// </summary>
        private enum DisplayState
        {
            CheckingForUpdate,
            UpdatesAvailable,
            UptoDate,
            AlreadyUptoDate,
            DownloadingUpdates,
            InstallingUpdates,
            UpdateError,
            TudsDownloading,
            TudsUpdate
        }

        System.ComponentModel.BackgroundWorker backgroundInstaller;
        /// <summary>
        /// RunUpdater runs inside the constructor. The window is therefore either shown from here,
        /// which raises Loaded, or the process exits before the constructor returns.
        /// </summary>
        public MainWindow(bool isManualCheckForUpdate)
        {
            InitializeComponent();
            this.m_IsManualCheckForUpdate = isManualCheckForUpdate;
            this.Loaded += MainWindow_Loaded;
            backgroundInstaller = new System.ComponentModel.BackgroundWorker();
            backgroundInstaller.DoWork += backgroundInstaller_DoWork;
            backgroundInstaller.RunWorkerCompleted += backgroundInstaller_RunWorkerCompleted;
            backgroundInstaller.WorkerReportsProgress = true;

            RunUpdater();
        }
        #endregion
        /// <summary>
        /// Aligns the window to the bottom right of the work area, which excludes the taskbar.
        /// Example: with a work area right of 1920 and bottom of 1040 and a 400 by 200 window, Left
        /// is 1520 and Top is 840.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Rect workingArea = System.Windows.SystemParameters.WorkArea;
            this.Left = workingArea.Right - this.Width;
            this.Top = workingArea.Bottom - this.Height;
        }
        private bool m_IsManualCheckForUpdate = false;

        private void RunUpdater()
        {
            SetViewState(DisplayState.CheckingForUpdate);
            // This check runs synchronously on the UI thread, so the window cannot respond until
            // it returns.
            if (UpdaterUtil.IsNewVersionAvailable())
            {
                Show();
                UpdateAvailable();
            }
            else if (m_IsManualCheckForUpdate)
            {
                Show();
                UpdateNotAvailable();
            }
            else
            {
                // btnClose_Click ends with Environment.Exit, so an automatic check with nothing to
                // install ends the process with code 0.
                btnClose_Click(null, null);
            }
        }
        private void UpdateStatusInfo(string info)
        {
            UpdaterUtil.Log("SmartUpdater update status: " + info);
        }

        private void UpdateNotAvailable()
        {
            Action action = delegate()
            {
                SetViewState(DisplayState.AlreadyUptoDate);
            };

            // This is called on the UI thread, so Invoke runs the delegate directly.
            this.Dispatcher.Invoke(action);
        }

        private void UpdateAvailable()
        {
            Action action = delegate()
            {
                btnInstall.Visibility = System.Windows.Visibility.Visible;
                SetViewState(DisplayState.UpdatesAvailable);
                Show();
            };

            this.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// The button is disabled first because RunWorkerAsync throws InvalidOperationException
        /// while the worker is busy.
        /// </summary>
        private void btnInstall_Click(object sender, RoutedEventArgs e)
        {
            btnInstall.IsEnabled = false;

            Action action = delegate()
            {
                SetViewState(DisplayState.DownloadingUpdates);
            };
            this.Dispatcher.Invoke(action);
            
            backgroundInstaller.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so every UI change goes through Dispatcher.Invoke.
        /// </summary>
        private void backgroundInstaller_DoWork(object sender, DoWorkEventArgs e)
        {
            string updateMsg = "Update Failed"; 
            try
            {
                updateMsg = "Installing Updates...";
                Action action = delegate()
                {
                    UpdateStatusInfo(updateMsg);
                    SetViewState(DisplayState.InstallingUpdates);
                };
                this.Dispatcher.Invoke(action);
                // InstallUpdates logs its own exceptions and rethrows them, and throws when the
                // install fails. A failure inside it therefore reaches the catch below, and the
                // error state is shown for it.
                InstallUpdates();
            }
            catch (Exception ex)
            {
                Action action = delegate()
                {
                    UpdateStatusInfo(updateMsg);
                    SetViewState(DisplayState.UpdateError);
                    // Shows the exception message; a false result from Relocator.InstallUpdates
                    // appears as "Update Failed".
                    ErrorMessage.Text = ex.Message;
                };
                this.Dispatcher.Invoke(action);
                UpdaterUtil.Log("SmartUpdater Failed: ", ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends, whether or not it failed. The Sleep blocks that
        /// thread for five seconds and keeps the last panel on screen before the process exits with
        /// code 0.
        /// </summary>
        private void backgroundInstaller_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Action action = delegate()
            {
                System.Threading.Thread.Sleep(5000);
                btnClose_Click(null, null);
            };
            this.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Returns true or throws. A false result from Relocator becomes an exception, so DoWork
        /// shows the error state.
        /// </summary>
        bool InstallUpdates()
        {
            try
            {
                Relocator relocater = new Relocator(false);
                if (!relocater.InstallUpdates())
                    throw new Exception("Update Failed");
            }
            catch (Exception ex)
            {
                UpdaterUtil.Log("SmartUpdater InstallUpdates Exception: ", ex);
                throw;
            }
            return true;
        }

        /// <summary>
        /// Any error from closing the window is ignored. The process exits with code 0 in every
        /// case, including after a failed install.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                btnClose.IsEnabled = false;
                Close();
            }
            catch
            {
            }
            System.Environment.Exit(0);
        }
        private void SetViewState(DisplayState state)
        {
            CheckingForUpdates.Visibility = System.Windows.Visibility.Collapsed;
            UpdateErrorState.Visibility = System.Windows.Visibility.Collapsed;
            UpdatesAvailableState.Visibility = System.Windows.Visibility.Collapsed;
            UpToDateState.Visibility = System.Windows.Visibility.Collapsed;
            AlreadyUpToDateState.Visibility = System.Windows.Visibility.Collapsed;
            DownloadingUpdatesState.Visibility = System.Windows.Visibility.Collapsed;
            InstallingUpdatesState.Visibility = System.Windows.Visibility.Collapsed;
            DownloadingTUDs.Visibility = System.Windows.Visibility.Collapsed;
            TuneUpDefinitionsUpdatedState.Visibility = System.Windows.Visibility.Collapsed;
            // Every DisplayState value has a case, so uiElement is set before the Invoke at the
            // end.
            UIElement uiElement = null;
            switch (state)
            {
                case DisplayState.CheckingForUpdate:
                    CheckingForUpdates.Visibility = System.Windows.Visibility.Visible;
                    uiElement = CheckingForUpdates;
                    break;
                case DisplayState.UpdateError:
                    UpdateErrorState.Visibility = System.Windows.Visibility.Visible;
                    uiElement = UpdateErrorState;
                    break;
                case DisplayState.UpdatesAvailable:
                    UpdatesAvailableState.Visibility = System.Windows.Visibility.Visible;
                    uiElement = UpdatesAvailableState;
                    break;
                case DisplayState.UptoDate:
                    UpToDateState.Visibility = System.Windows.Visibility.Visible;
                    uiElement = UpToDateState;
                    break;
                case DisplayState.AlreadyUptoDate:
                    AlreadyUpToDateState.Visibility = System.Windows.Visibility.Visible;
                    uiElement = AlreadyUpToDateState;
                    break;
                case DisplayState.DownloadingUpdates:
                    DownloadingUpdatesState.Visibility = System.Windows.Visibility.Visible;
                    uiElement = DownloadingUpdatesState;
                    break;
                case DisplayState.InstallingUpdates:
                    InstallingUpdatesState.Visibility = System.Windows.Visibility.Visible;
                    uiElement = InstallingUpdatesState;
                    break;
                case DisplayState.TudsDownloading:
                    DownloadingTUDs.Visibility = System.Windows.Visibility.Visible;
                    uiElement = DownloadingTUDs;
                    break;
                case DisplayState.TudsUpdate:
                    TuneUpDefinitionsUpdatedState.Visibility = System.Windows.Visibility.Visible;
                    uiElement = TuneUpDefinitionsUpdatedState;
                    break;
            }
            // Invoking a no-op at Render priority waits until pending dispatcher work at that
            // priority or higher has run. This lets the newly visible panel be laid out and drawn
            // before a long step, such as the update check, starts.
            Action action = delegate()
            {
                return;
            };
            // This would block the visual invalidation request
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, action);
        }
    }
}
