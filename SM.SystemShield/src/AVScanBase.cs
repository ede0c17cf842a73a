/*
 * Base class for the System Shield scanners. It copies the user's scan preferences from the user
 * settings table into a CVSESettings object, turns one detection into an SSModel row, and maps an
 * action index to a localized label. A derived class must assign settings before calling
 * UpdateSettings, and ActiveProtection does this in Init. OnDetect builds the row from the scanned
 * object and the detection, using the label that GetActionString produces.
 */
using System;
using System.Linq;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Resources.Resources;
using Microsoft.Practices.Prism.Logging;
using vsecapi;
using IVSEObject = vsecapi.CVSEObject;
using SM.SystemShield.ViewModels;

namespace SM.SystemShield
{
    public class AVScanBase
    {
        /// <summary>
        /// The engine's settings object, assigned by the derived class; while it is null,
        /// UpdateSettings does nothing.
        /// </summary>
        protected CVSESettings settings;

        /// <summary>
        /// Any exception stops at the first failing step and is logged, so options already written
        /// before the failure stay applied.
        /// </summary>
        protected void UpdateSettings()
        {
            if (settings == null)
                return;

            try
            {
                // The check box has the opposite sense to the engine flag: checking "only
                // dangerous files" sets ScanAll to false.
                if (UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSScanOnlyDangerousFilesIsChecked))
                {
                    settings.ScanAll = false;
                }
                else
                {
                    settings.ScanAll = true;
                }

                // When checked, only macro variants are removed; otherwise every macro is removed.
                if (UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSDetectMacroVariantsIsChecked))
                {
                    settings.MacroDisinfectLevel = tagMacroDisinfectLevel.eMacroDisinfectLevelRemoveMacroVariants;
                }
                else
                {
                    settings.MacroDisinfectLevel = tagMacroDisinfectLevel.eMacroDisinfectLevelRemoveAllMacros;
                }

                if (UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSIgnoreRemoteTemplatesIsChecked))
                {
                    settings.IgnoreDetectionTypes = tagIgnoreDetectionType.eIgnoreDetectionTypeRemote;
                }
                else
                {
                    settings.IgnoreDetectionTypes = tagIgnoreDetectionType.eIgnoreDetectionTypeNone;
                }

                if (UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.SSScanPackedExecutablesIsChecked))
                {
                    settings.ScanPacked = true;
                }
                else
                {
                    settings.ScanPacked = false;
                }

                // These two options are fixed, whatever the user has chosen.
                settings.ScanRecursive = true;
                settings.FollowLinks = false;

                // Each exclusion list is joined with "|", so the folders "C:\A" and "D:\B" become
                // "C:\A|D:\B". An empty or null list leaves the engine's current value untouched
                // rather than clearing it.
                if (UserDBController.Instance.UserData.SSExclusionFolderPath != null && UserDBController.Instance.UserData.SSExclusionFolderPath.Length > 0)
                {
                    settings.ExcludedDirs = String.Join("|", UserDBController.Instance.UserData.SSExclusionFolderPath);
                }

                if (UserDBController.Instance.UserData.SSExclusionFilePath != null && UserDBController.Instance.UserData.SSExclusionFilePath.Length > 0)
                {
                    settings.ExcludedFiles = String.Join("|", UserDBController.Instance.UserData.SSExclusionFilePath);
                }

                if (UserDBController.Instance.UserData.SSExclusionExtensionTable != null && UserDBController.Instance.UserData.SSExclusionExtensionTable.Length > 0)
                {
                    // Only each extension entry's Name goes into the joined list.
                    var extensions = UserDBController.Instance.UserData.SSExclusionExtensionTable.Select(x => x.Name).ToArray();
                    settings.ExcludedExtensions = String.Join("|", extensions);
                }
            }
            catch (Exception ex)
            {
                Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }

        protected void RevertSettings()
        {
        }

        /// <summary>
        /// Each group of reads has its own try block, so a property that throws leaves only its own
        /// field as an empty string while the others are still filled.
        /// </summary>
        protected SSModel OnDetect(IVSEObject avObject, CVSEDetection iDetect, string action)
        {
            string result = "";
            string ObjName = "";
            try
            {
                result = avObject.ScanResult.ToString();
                ObjName = avObject.Name;
            }
            catch (Exception ex)
            {
                Controller.Log(Utils.GetCurrentMethodName() + " objectName: ", ex, Category.Exception, Priority.Low, true);
            }

            string ObjArcname = "";
            try
            {
                ObjArcname = avObject.ArchiveName;
            }
            catch (Exception ex)
            {
                Controller.Log(Utils.GetCurrentMethodName() + " objectArcName: ", ex, Category.Exception, Priority.Low, true);
            }

            string detectName = "";
            string detectType = "";
            try
            {
                detectName = iDetect.Name;
                detectType = iDetect.Type.ToString();
                // Strips the enum prefix, so a value of the form eDetectionTypeX becomes X. If the
                // name is shorter than the prefix, Substring throws, and detectType keeps the full
                // enum name that was set just before.
                detectType = detectType.Substring("eDetectionType".Length);

                var componentType = iDetect.ComponentType;
            }
            catch (Exception ex)
            {
                Controller.Log(Utils.GetCurrentMethodName() + " detectName: ", ex, Category.Exception, Priority.Low, true);
            }

            return new SSModel()
            {
                FileName = ObjName,
                ArchiveName = ObjArcname,
                DetectName = detectName,
                DetectionType = detectType,
                ActionTaken = action,
                ScanResult = result
            };
        }

        /// <summary>
        /// The action is the stored first-action index. Any value outside the four known actions
        /// gives the Failed label.
        /// </summary>
        protected string GetActionString(int action, bool isActiveProtection = false)
        {
            string actionStr = "";
            switch (action)
            {
                case (int)ActionType.Quarantine:
                    actionStr = Resources.SS_Action_Quarantined;
                    // For real-time protection, a quarantine is reported to the user as Blocked.
                    if (isActiveProtection)
                        actionStr = Resources.SS_Action_Blocked;
                    break;
                case (int)ActionType.DisinfectQuarantine:
                    actionStr = Resources.SS_Action_Disinfect_Quarantine;
                    break;
                case (int)ActionType.Delete:
                    actionStr = Resources.SS_Action_Deleted;
                    break;
                case (int)ActionType.Disinfect:
                    actionStr = Resources.SS_Action_Disinfected;
                    break;
                default:
                    actionStr = Resources.SS_Action_Failed;
                    break;
            }
            return actionStr;
        }
    }
}
