using System;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using vsecapi;
using SM.SystemShield.ViewModels;

namespace SM.SystemShield
{
    public delegate void OnAVDetectionEvent(SSModel model);

    /// <summary>
    /// What is done with a detected file. The values are the indexes of the infection-action
    /// combo boxes, stored as SSFirstActionComboBoxIdx and the others.
    /// </summary>
    public enum ActionType
    {
        Quarantine = 0,
        DisinfectQuarantine = 1,
        Delete = 2,
        Disinfect = 3
    }

    /// <summary>
    /// On-demand scan of a drive, folder or file with the engine's scanner, under the user's
    /// scan options and first infection action. ScanDirectory blocks until the scan ends or
    /// StopScan is called from another thread.
    /// </summary>
    public class AVScanner : AVScanBase, IDisposable
    {
        CVSEScanner scanner;
        Func<string, int, int, int, int> m_Status;
        int m_Action;

        public event OnAVDetectionEvent AVDetectionEvent;

        /// <summary>
        /// The status callback receives the file in hand and the counts of files scanned,
        /// infections detected and infections neutralized. False, with everything released, on
        /// a setup failure.
        /// </summary>
        public bool Init(Func<string, int, int, int, int> status)
        {
            try
            {
                m_Status = status;
                scanner = new CVSEScanner();
                scanner.Initialize();
                scanner.OnScanProgress += Scanner_OnScanProgress;
                scanner.OnDetect += Scanner_OnDetect;

                settings = scanner.Settings;
                UpdateSettings();

                m_Action = Convert.ToInt16(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSFirstActionComboBoxIdx));
                scanner.ScanningMode = ActiveProtection.GetScanningMode(m_Action);
            }
            catch (Exception ex)
            {
                Dispose();
                CommonUtil.Log(Utils.GetCurrentMethodName(), ex);
                return false;
            }
            return true;
        }

        public void ScanDirectory(string path)
        {
            scanner.Scan(path);
        }

        public void StopScan()
        {
            if (scanner != null)
                scanner.Stop();
        }

        public void Dispose()
        {
            if (scanner != null)
            {
                scanner.OnScanProgress -= Scanner_OnScanProgress;
                scanner.OnDetect -= Scanner_OnDetect;
                scanner.UnInitialize();
            }
            scanner = null;
        }

        private void Scanner_OnScanProgress(string name, int scanned, int detected, int neutralized)
        {
            m_Status?.Invoke(name, scanned, detected, neutralized);
        }

        private void Scanner_OnDetect(CVSEObject avObject, CVSEDetection detection)
        {
            AVDetectionEvent?.Invoke(OnDetect(avObject, detection, GetActionString(m_Action)));
        }
    }
}
