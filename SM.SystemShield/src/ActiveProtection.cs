/*
 * Runs real-time protection on top of AVScanBase. Init works only for System Shield entitlement:
 * it creates and initializes the engine, hooks its events, applies the user settings and the
 * scanning mode, then reloads the definition files. On a detection, the handler labels the
 * configured action, passes an SSModel to the VirusDetected callback, and writes a history row.
 * Dispose releases the engine and can be called more than once.
 */
using System;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Resources.Resources;
using vsecapi;
using IVSEObject = vsecapi.CVSEObject;
using talnenia.Common;
using SM.SystemShield.ViewModels;

namespace SM.SystemShield
{
    public partial class ActiveProtection : AVScanBase, IDisposable
    {
        CVSEActiveProtection protection;
        public static OnAVDetectionEvent AVDetectionEvent;
        /// <summary>
        /// Receives each detection row. Its int result is not used in this class.
        /// </summary>
        public Func<SSModel, int> VirusDetected;

        public bool Init(Func<SSModel, int> virusDetect)
        {
            if (!EntitlementController.IsSystemShield)
                return false;

            try
            {
                VirusDetected = virusDetect;
                protection = new CVSEActiveProtection();
                protection.Initialize();

                HookEvents(protection);

                // This assignment must come before UpdateSettings, which returns early while
                // settings is null.
                settings = protection.Settings;
                UpdateSettings();

                // The same stored combo box index drives both the scanning mode here and the
                // action label in Protection_OnDetect. A value that cannot be converted throws
                // into the outer catch, which makes Init fail.
                var action = Convert.ToInt16(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSFirstActionComboBoxIdx));

                protection.ScanningMode = GetScanningMode(action);

                // A failed definition reload is only logged and does not make Init return false.
                try
                {
                    protection.ReloadDatFiles();
                }
                catch (Exception ex)
                {
                    CommonUtil.Log(Utils.GetCurrentMethodName(), ex);
                }

                var version = protection.Version;
                CommonUtil.Log(Utils.GetCurrentMethodName() + "Active protection version: " + version.DatVersion);
            }
            catch (Exception ex)
            {
                // Releases the partly built engine before reporting failure, so a failed Init
                // leaves protection null.
                Dispose();
                CommonUtil.Log(Utils.GetCurrentMethodName(), ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// An index that matches no known action turns scanning off.
        /// </summary>
        internal static tagActiveProtectionScanningMode GetScanningMode(int action)
        {
            var v_actionScanningMode = tagActiveProtectionScanningMode.eActiveProtectionScanningModeOff;

            switch (action)
            {
                case (int)ActionType.Quarantine:
                    v_actionScanningMode = tagActiveProtectionScanningMode.eActiveProtectionScanningModeQuarantine;
                    break;
                case (int)ActionType.DisinfectQuarantine:
                    v_actionScanningMode = tagActiveProtectionScanningMode.eActiveProtectionScanningModeDisinfectQuarantine;
                    break;
                case (int)ActionType.Delete:
                    v_actionScanningMode = tagActiveProtectionScanningMode.eActiveProtectionScanningModeScanDelete;
                    break;
                case (int)ActionType.Disinfect:
                    v_actionScanningMode = tagActiveProtectionScanningMode.eActiveProtectionScanningModeDisinfect;
                    break;
                default:
                    break;
            }
            return v_actionScanningMode;
        }

        public void Dispose()
        {
            try
            {
                if (protection != null)
                {
                    UnhookEvents(protection);
                    protection.UnInitialize();
                }
            }
            catch (Exception ex)
            {
                CommonUtil.Log(Utils.GetCurrentMethodName(), ex);
            }

            // Cleared even if unhooking or UnInitialize throws, so a repeated Dispose skips the
            // engine.
            protection = null;
        }

        private void Protection_OnSettingsChange()
        {
        }

        private void Protection_OnDetect(IVSEObject avObject, CVSEDetection iDetect)
        {
            try
            {
                // The action is read again at every detection, not cached from Init.
                var action = Convert.ToInt16(UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSFirstActionComboBoxIdx));

                var actionStr = GetActionString(action, true);

                SSModel ssModel = OnDetect(avObject, iDetect, actionStr);
                // The callback runs before the history insert, so if it throws, the catch below
                // logs the error and no history row is written.
                VirusDetected?.Invoke(ssModel);

                // The history timestamp is the tick count of Utils.DateTimeNow, written as a
                // string.
                var timeStamp = Utils.DateTimeNow.Ticks.ToString();
                UserDBController.Instance.InsertHistory(
                    ControllerConstants.SystemShieldToolId,
                    actionStr,
                    "1",
                    Resources.SS_RealTimeProtection,
                    timeStamp, ssModel.ScanResult);
            }
            catch (Exception ex)
            {
                CommonUtil.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
    }
}
