namespace talnenia.Resources.Resources {
    using System;
    using System.Drawing;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string Toolbox_CRUDDRemoverDetails {
            get {
                return ResourceManager.GetString("Toolbox_CRUDDRemoverDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_CRUDDRemoverTitle {
            get {
                return ResourceManager.GetString("Toolbox_CRUDDRemoverTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_DriveAcceleratorDetails {
            get {
                return ResourceManager.GetString("Toolbox_DriveAcceleratorDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_DriveAcceleratorTitle {
            get {
                return ResourceManager.GetString("Toolbox_DriveAcceleratorTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_DriveMedicDetails {
            get {
                return ResourceManager.GetString("Toolbox_DriveMedicDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_DriveMedicTitle {
            get {
                return ResourceManager.GetString("Toolbox_DriveMedicTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_DriveScrubberDetails {
            get {
                return ResourceManager.GetString("Toolbox_DriveScrubberDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_DriveScrubberDetails2 {
            get {
                return ResourceManager.GetString("Toolbox_DriveScrubberDetails2", resourceCulture);
            }
        }
        
        public static string Toolbox_DriveScrubberTitle {
            get {
                return ResourceManager.GetString("Toolbox_DriveScrubberTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_DriveScrubberTitle2 {
            get {
                return ResourceManager.GetString("Toolbox_DriveScrubberTitle2", resourceCulture);
            }
        }
        
        public static string Toolbox_IncineratorDetails {
            get {
                return ResourceManager.GetString("Toolbox_IncineratorDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_IncineratorDetails2 {
            get {
                return ResourceManager.GetString("Toolbox_IncineratorDetails2", resourceCulture);
            }
        }
        
        public static string Toolbox_IncineratorTitle {
            get {
                return ResourceManager.GetString("Toolbox_IncineratorTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_IncineratorTitle2 {
            get {
                return ResourceManager.GetString("Toolbox_IncineratorTitle2", resourceCulture);
            }
        }
        
        public static string Toolbox_JunkFileFinderDetails {
            get {
                return ResourceManager.GetString("Toolbox_JunkFileFinderDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_JunkFileFinderTitle {
            get {
                return ResourceManager.GetString("Toolbox_JunkFileFinderTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_MalwareDetails {
            get {
                return ResourceManager.GetString("Toolbox_MalwareDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_MalwareRemediationTitle {
            get {
                return ResourceManager.GetString("Toolbox_MalwareRemediationTitle", resourceCulture);
            }
        }
        
        public static string toolbox_Manage_desc {
            get {
                return ResourceManager.GetString("toolbox_Manage_desc", resourceCulture);
            }
        }
        
        public static string Toolbox_MemoryMechanicDetail {
            get {
                return ResourceManager.GetString("Toolbox_MemoryMechanicDetail", resourceCulture);
            }
        }
        
        public static string Toolbox_MemoryMechanicTitle {
            get {
                return ResourceManager.GetString("Toolbox_MemoryMechanicTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_NetBoosterDetails {
            get {
                return ResourceManager.GetString("Toolbox_NetBoosterDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_NetBoosterDetails2 {
            get {
                return ResourceManager.GetString("Toolbox_NetBoosterDetails2", resourceCulture);
            }
        }
        
        public static string Toolbox_NetBoosterTitle {
            get {
                return ResourceManager.GetString("Toolbox_NetBoosterTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_NetBoosterTitle2 {
            get {
                return ResourceManager.GetString("Toolbox_NetBoosterTitle2", resourceCulture);
            }
        }
        
        public static string Toolbox_PCCleanupDetails {
            get {
                return ResourceManager.GetString("Toolbox_PCCleanupDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_PCCleanupTitle {
            get {
                return ResourceManager.GetString("Toolbox_PCCleanupTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_PrivacyCleanerDetails {
            get {
                return ResourceManager.GetString("Toolbox_PrivacyCleanerDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_PrivacyCleanerTitle {
            get {
                return ResourceManager.GetString("Toolbox_PrivacyCleanerTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_PrivacyDetails {
            get {
                return ResourceManager.GetString("Toolbox_PrivacyDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_PrivacyTitle {
            get {
                return ResourceManager.GetString("Toolbox_PrivacyTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_ProgramAcceleratorDetails {
            get {
                return ResourceManager.GetString("Toolbox_ProgramAcceleratorDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_ProgramAcceleratorTitle {
            get {
                return ResourceManager.GetString("Toolbox_ProgramAcceleratorTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_Protect_Description {
            get {
                return ResourceManager.GetString("Toolbox_Protect_Description", resourceCulture);
            }
        }
        
        public static string Toolbox_ProtectTitle {
            get {
                return ResourceManager.GetString("Toolbox_ProtectTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_Recover_Description {
            get {
                return ResourceManager.GetString("Toolbox_Recover_Description", resourceCulture);
            }
        }
        
        public static string Toolbox_RegistryBackupDetails {
            get {
                return ResourceManager.GetString("Toolbox_RegistryBackupDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_RegistryBackupTitle {
            get {
                return ResourceManager.GetString("Toolbox_RegistryBackupTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_RegistryCompactorDetails {
            get {
                return ResourceManager.GetString("Toolbox_RegistryCompactorDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_RegistryCompactorTitle {
            get {
                return ResourceManager.GetString("Toolbox_RegistryCompactorTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_RegistryTunerDetails {
            get {
                return ResourceManager.GetString("Toolbox_RegistryTunerDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_RegistryTunerTitle {
            get {
                return ResourceManager.GetString("Toolbox_RegistryTunerTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_SearchAndRecoverDetails {
            get {
                return ResourceManager.GetString("Toolbox_SearchAndRecoverDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_SearchAndRecoverTitle {
            get {
                return ResourceManager.GetString("Toolbox_SearchAndRecoverTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_Section_Heading_AllInOneCleaningTool {
            get {
                return ResourceManager.GetString("Toolbox_Section_Heading_AllInOneCleaningTool", resourceCulture);
            }
        }
        
        public static string Toolbox_Section_Heading_PCCleaningTools {
            get {
                return ResourceManager.GetString("Toolbox_Section_Heading_PCCleaningTools", resourceCulture);
            }
        }
        
        public static string Toolbox_Section_Heading_PCProtectionTools {
            get {
                return ResourceManager.GetString("Toolbox_Section_Heading_PCProtectionTools", resourceCulture);
            }
        }
        
        public static string Toolbox_Section_Heading_PCSpeedUPTools {
            get {
                return ResourceManager.GetString("Toolbox_Section_Heading_PCSpeedUPTools", resourceCulture);
            }
        }
        
        public static string Toolbox_Section_Heading_RecoverTools {
            get {
                return ResourceManager.GetString("Toolbox_Section_Heading_RecoverTools", resourceCulture);
            }
        }
        
        public static string Toolbox_SecurityOptimizerDetails {
            get {
                return ResourceManager.GetString("Toolbox_SecurityOptimizerDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_SecurityOptimizerTitle {
            get {
                return ResourceManager.GetString("Toolbox_SecurityOptimizerTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_ShortcutDetails {
            get {
                return ResourceManager.GetString("Toolbox_ShortcutDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_ShortcutRepairTitle {
            get {
                return ResourceManager.GetString("Toolbox_ShortcutRepairTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_SpeedUp {
            get {
                return ResourceManager.GetString("Toolbox_SpeedUp", resourceCulture);
            }
        }
        
        public static string Toolbox_SpeedUp_Description {
            get {
                return ResourceManager.GetString("Toolbox_SpeedUp_Description", resourceCulture);
            }
        }
        
        public static string Toolbox_SSDAcceleratorDetails {
            get {
                return ResourceManager.GetString("Toolbox_SSDAcceleratorDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_SSDAcceleratorTitle {
            get {
                return ResourceManager.GetString("Toolbox_SSDAcceleratorTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_StartupOptimizerDetails {
            get {
                return ResourceManager.GetString("Toolbox_StartupOptimizerDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_StartupOptimizerTitle {
            get {
                return ResourceManager.GetString("Toolbox_StartupOptimizerTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_SystemChangeTrackerDetails {
            get {
                return ResourceManager.GetString("Toolbox_SystemChangeTrackerDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_SystemChangeTrackerTitle {
            get {
                return ResourceManager.GetString("Toolbox_SystemChangeTrackerTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_SystemTroubleshooterDetails {
            get {
                return ResourceManager.GetString("Toolbox_SystemTroubleshooterDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_SystemTroubleshooterTitle {
            get {
                return ResourceManager.GetString("Toolbox_SystemTroubleshooterTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_WindowsRecoveryDetails {
            get {
                return ResourceManager.GetString("Toolbox_WindowsRecoveryDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_WindowsRecoveryTitle {
            get {
                return ResourceManager.GetString("Toolbox_WindowsRecoveryTitle", resourceCulture);
            }
        }
        
        public static string Tools_AllInOneTools {
            get {
                return ResourceManager.GetString("Tools_AllInOneTools", resourceCulture);
            }
        }
        
        public static string Tools_IndividualTools {
            get {
                return ResourceManager.GetString("Tools_IndividualTools", resourceCulture);
            }
        }
        
        public static string Total_files_found {
            get {
                return ResourceManager.GetString("Total_files_found", resourceCulture);
            }
        }
        
        public static string Total_files_recovered {
            get {
                return ResourceManager.GetString("Total_files_recovered", resourceCulture);
            }
        }
        
        public static string Total_free_space {
            get {
                return ResourceManager.GetString("Total_free_space", resourceCulture);
            }
        }
        
        public static string Total_Progress_with_colon {
            get {
                return ResourceManager.GetString("Total_Progress_with_colon", resourceCulture);
            }
        }
        
        public static string Total_running_programs {
            get {
                return ResourceManager.GetString("Total_running_programs", resourceCulture);
            }
        }
        
        public static string Total_Size {
            get {
                return ResourceManager.GetString("Total_Size", resourceCulture);
            }
        }
        
        public static string Total_startup_programs {
            get {
                return ResourceManager.GetString("Total_startup_programs", resourceCulture);
            }
        }
        
        public static string Total_System_Memory {
            get {
                return ResourceManager.GetString("Total_System_Memory", resourceCulture);
            }
        }
        
        public static string Total_with_colon {
            get {
                return ResourceManager.GetString("Total_with_colon", resourceCulture);
            }
        }
        
        public static string Try_again {
            get {
                return ResourceManager.GetString("Try_again", resourceCulture);
            }
        }
        
        public static string Tune_Up_Definitions {
            get {
                return ResourceManager.GetString("Tune_Up_Definitions", resourceCulture);
            }
        }
        
        public static string Tune_up_Definitions_are_now_up_to_date {
            get {
                return ResourceManager.GetString("Tune_up_Definitions_are_now_up_to_date", resourceCulture);
            }
        }
        
        public static string Tune_Up_Definitions_Details {
            get {
                return ResourceManager.GetString("Tune_Up_Definitions_Details", resourceCulture);
            }
        }
        
        public static string Tune_up_Definitions_have_been_updated {
            get {
                return ResourceManager.GetString("Tune_up_Definitions_have_been_updated", resourceCulture);
            }
        }
        
        public static string Tune_Up_Definitions_title {
            get {
                return ResourceManager.GetString("Tune_Up_Definitions_title", resourceCulture);
            }
        }
        
        public static string Turn_it_off {
            get {
                return ResourceManager.GetString("Turn_it_off", resourceCulture);
            }
        }
        
        public static string Turn_it_on {
            get {
                return ResourceManager.GetString("Turn_it_on", resourceCulture);
            }
        }
        
        public static string Turn_off {
            get {
                return ResourceManager.GetString("Turn_off", resourceCulture);
            }
        }
        
        public static string Turn_off_anti_malware_monitoring {
            get {
                return ResourceManager.GetString("Turn_off_anti_malware_monitoring", resourceCulture);
            }
        }
        
        public static string twelve_AM {
            get {
                return ResourceManager.GetString("twelve_AM", resourceCulture);
            }
        }
        
        public static string twelve_hours {
            get {
                return ResourceManager.GetString("twelve_hours", resourceCulture);
            }
        }
        
        public static string twelve_PM {
            get {
                return ResourceManager.GetString("twelve_PM", resourceCulture);
            }
        }
        
        public static string two_AM {
            get {
                return ResourceManager.GetString("two_AM", resourceCulture);
            }
        }
        
        public static string two_days {
            get {
                return ResourceManager.GetString("two_days", resourceCulture);
            }
        }
        
        public static string two_PM {
            get {
                return ResourceManager.GetString("two_PM", resourceCulture);
            }
        }
        
        public static string two_weeks {
            get {
                return ResourceManager.GetString("two_weeks", resourceCulture);
            }
        }
        
        public static string Txt_AVMonitoring_Disable {
            get {
                return ResourceManager.GetString("Txt_AVMonitoring_Disable", resourceCulture);
            }
        }
        
        public static string Txt_AVMonitoring_Enable {
            get {
                return ResourceManager.GetString("Txt_AVMonitoring_Enable", resourceCulture);
            }
        }
        
        public static string Txt_DetectedFw_Text_Disabled {
            get {
                return ResourceManager.GetString("Txt_DetectedFw_Text_Disabled", resourceCulture);
            }
        }
        
        public static string Txt_DetectedFw_Text_Domain {
            get {
                return ResourceManager.GetString("Txt_DetectedFw_Text_Domain", resourceCulture);
            }
        }
        
        public static string Txt_DetectedFw_Text_Enabled {
            get {
                return ResourceManager.GetString("Txt_DetectedFw_Text_Enabled", resourceCulture);
            }
        }
        
        public static string Txt_DetectedFwDescription_Text_Disabled {
            get {
                return ResourceManager.GetString("Txt_DetectedFwDescription_Text_Disabled", resourceCulture);
            }
        }
        
        public static string Txt_DetectedFwDescription_Text_Domain {
            get {
                return ResourceManager.GetString("Txt_DetectedFwDescription_Text_Domain", resourceCulture);
            }
        }
        
        public static string Txt_DetectedFwDescription_Text_Enabled {
            get {
                return ResourceManager.GetString("Txt_DetectedFwDescription_Text_Enabled", resourceCulture);
            }
        }
        
        public static string Txt_DetectedFwDescription_Text_NotMonitored {
            get {
                return ResourceManager.GetString("Txt_DetectedFwDescription_Text_NotMonitored", resourceCulture);
            }
        }
        
        public static string Txt_WindowsFirewallMonitoring_Disable {
            get {
                return ResourceManager.GetString("Txt_WindowsFirewallMonitoring_Disable", resourceCulture);
            }
        }
        
        public static string Txt_WindowsFirewallMonitoring_Enable {
            get {
                return ResourceManager.GetString("Txt_WindowsFirewallMonitoring_Enable", resourceCulture);
            }
        }
        
        public static string TxtWindowsFirewall_Disable {
            get {
                return ResourceManager.GetString("TxtWindowsFirewall_Disable", resourceCulture);
            }
        }
        
        public static string TxtWindowsFirewall_Enable {
            get {
                return ResourceManager.GetString("TxtWindowsFirewall_Enable", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        public static string Undo_History_action_desc {
            get {
                return ResourceManager.GetString("Undo_History_action_desc", resourceCulture);
            }
        }
        
        public static string Undo_History_action_question {
            get {
                return ResourceManager.GetString("Undo_History_action_question", resourceCulture);
            }
        }
        
        public static string Uninstall {
            get {
                return ResourceManager.GetString("Uninstall", resourceCulture);
            }
        }
        
        public static string Uninstall_conflicting_anti_malware_software {
            get {
                return ResourceManager.GetString("Uninstall_conflicting_anti_malware_software", resourceCulture);
            }
        }
        
        public static string Uninstall_Conflicting_AV_Desc {
            get {
                return ResourceManager.GetString("Uninstall_Conflicting_AV_Desc", resourceCulture);
            }
        }
        
        public static string Uninstall_conflicting_AV_Recommendation {
            get {
                return ResourceManager.GetString("Uninstall_conflicting_AV_Recommendation", resourceCulture);
            }
        }
        
        public static string Uninstall_desktop_file_Incinerator {
            get {
                return ResourceManager.GetString("Uninstall_desktop_file_Incinerator", resourceCulture);
            }
        }
        
        public static string UnInstall_Incinerator {
            get {
                return ResourceManager.GetString("UnInstall_Incinerator", resourceCulture);
            }
        }
        
        public static string Unknown_dash {
            get {
                return ResourceManager.GetString("Unknown_dash", resourceCulture);
            }
        }
        
        public static string Unknown_with_colon {
            get {
                return ResourceManager.GetString("Unknown_with_colon", resourceCulture);
            }
        }
        
        public static string UnknownDescText {
            get {
                return ResourceManager.GetString("UnknownDescText", resourceCulture);
            }
        }
        
        public static string unnecessary_or_dangerous_startup_programs {
            get {
                return ResourceManager.GetString("unnecessary_or_dangerous_startup_programs", resourceCulture);
            }
        }
        
        public static string Unnecessary_registry_bloat {
            get {
                return ResourceManager.GetString("Unnecessary_registry_bloat", resourceCulture);
            }
        }
        
        public static string Unnecessary_startup_items {
            get {
                return ResourceManager.GetString("Unnecessary_startup_items", resourceCulture);
            }
        }
        
        public static string Unnecessary_startup_programs_Description {
            get {
                return ResourceManager.GetString("Unnecessary_startup_programs_Description", resourceCulture);
            }
        }
        
        public static string Unnecessary_with_colon {
            get {
                return ResourceManager.GetString("Unnecessary_with_colon", resourceCulture);
            }
        }
        
        public static string UnnecessaryDescText {
            get {
                return ResourceManager.GetString("UnnecessaryDescText", resourceCulture);
            }
        }
        
        public static string Up_to_date {
            get {
                return ResourceManager.GetString("Up_to_date", resourceCulture);
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string Update_configuration {
            get {
                return ResourceManager.GetString("Update_configuration", resourceCulture);
            }
        }
        
        public static string Update_connection_settings {
            get {
                return ResourceManager.GetString("Update_connection_settings", resourceCulture);
            }
        }
        
        public static string Update_now {
            get {
                return ResourceManager.GetString("Update_now", resourceCulture);
            }
        }
        
        public static string Update_selected_driver {
            get {
                return ResourceManager.GetString("Update_selected_driver", resourceCulture);
            }
        }
        
        public static string Updates_could_not_be_installed_will_try_later {
            get {
                return ResourceManager.GetString("Updates_could_not_be_installed_will_try_later", resourceCulture);
            }
        }
        
        public static string Upgrade {
            get {
                return ResourceManager.GetString("Upgrade", resourceCulture);
            }
        }
        
        public static string Upgrade_now {
            get {
                return ResourceManager.GetString("Upgrade_now", resourceCulture);
            }
        }
        
        public static string Upgrade_now_to_repair {
            get {
                return ResourceManager.GetString("Upgrade_now_to_repair", resourceCulture);
            }
        }
        
        public static string USB_drive_must_have_capacity {
            get {
                return ResourceManager.GetString("USB_drive_must_have_capacity", resourceCulture);
            }
        }
        
        public static string USB_drive_selected_contains_files {
            get {
                return ResourceManager.GetString("USB_drive_selected_contains_files", resourceCulture);
            }
        }
        
        public static string USB_drive_too_small {
            get {
                return ResourceManager.GetString("USB_drive_too_small", resourceCulture);
            }
        }
        
        public static string USB_drive_too_small_desc {
            get {
                return ResourceManager.GetString("USB_drive_too_small_desc", resourceCulture);
            }
        }
        
        public static string Use_artificial_intelligence {
            get {
                return ResourceManager.GetString("Use_artificial_intelligence", resourceCulture);
            }
        }
        
        public static string Use_custom_pattern_with_colon {
            get {
                return ResourceManager.GetString("Use_custom_pattern_with_colon", resourceCulture);
            }
        }
        
        public static string Use_Default {
            get {
                return ResourceManager.GetString("Use_Default", resourceCulture);
            }
        }
        
        public static string Use_Optimal {
            get {
                return ResourceManager.GetString("Use_Optimal", resourceCulture);
            }
        }
        
        public static string Use_proxy_server_settings {
            get {
                return ResourceManager.GetString("Use_proxy_server_settings", resourceCulture);
            }
        }
        
        public static string Use_SmartScan {
            get {
                return ResourceManager.GetString("Use_SmartScan", resourceCulture);
            }
        }
        
        public static string Use_StrongScan {
            get {
                return ResourceManager.GetString("Use_StrongScan", resourceCulture);
            }
        }
        
        public static string use_this_USB_create_question {
            get {
                return ResourceManager.GetString("use_this_USB_create_question", resourceCulture);
            }
        }
        
        public static string UseDODradioButton {
            get {
                return ResourceManager.GetString("UseDODradioButton", resourceCulture);
            }
        }
        
        public static string User_Choice_with_colon {
            get {
                return ResourceManager.GetString("User_Choice_with_colon", resourceCulture);
            }
        }
        
        public static string User_Name {
            get {
                return ResourceManager.GetString("User_Name", resourceCulture);
            }
        }
        
        public static string UseRandomlyGenradioButton2 {
            get {
                return ResourceManager.GetString("UseRandomlyGenradioButton2", resourceCulture);
            }
        }
        
        public static string UserChoiceDescText {
            get {
                return ResourceManager.GetString("UserChoiceDescText", resourceCulture);
            }
        }
        
        public static string Value_Name {
            get {
                return ResourceManager.GetString("Value_Name", resourceCulture);
            }
        }
        
        public static string Version_with_colon {
            get {
                return ResourceManager.GetString("Version_with_colon", resourceCulture);
            }
        }
        
        public static string Version_without_colon {
            get {
                return ResourceManager.GetString("Version_without_colon", resourceCulture);
            }
        }
        
        public static string View_details {
            get {
                return ResourceManager.GetString("View_details", resourceCulture);
            }
        }
        
        public static string View_details_in_wizard {
            get {
                return ResourceManager.GetString("View_details_in_wizard", resourceCulture);
            }
        }
        
        public static string View_History {
            get {
                return ResourceManager.GetString("View_History", resourceCulture);
            }
        }
        
        public static string View_Issues {
            get {
                return ResourceManager.GetString("View_Issues", resourceCulture);
            }
        }
        
        public static string View_Quarantine {
            get {
                return ResourceManager.GetString("View_Quarantine", resourceCulture);
            }
        }
        
        public static string View_recovered_files {
            get {
                return ResourceManager.GetString("View_recovered_files", resourceCulture);
            }
        }
        
        public static string View_System_Information_Report {
            get {
                return ResourceManager.GetString("View_System_Information_Report", resourceCulture);
            }
        }
        
        public static string ViewFilesIncineratorbutton {
            get {
                return ResourceManager.GetString("ViewFilesIncineratorbutton", resourceCulture);
            }
        }
        
        public static string VirtualDataTitle {
            get {
                return ResourceManager.GetString("VirtualDataTitle", resourceCulture);
            }
        }
        
        public static string Virus_and_spyware_definitions {
            get {
                return ResourceManager.GetString("Virus_and_spyware_definitions", resourceCulture);
            }
        }
        
        public static string Virus_and_spyware_definitions_issue {
            get {
                return ResourceManager.GetString("Virus_and_spyware_definitions_issue", resourceCulture);
            }
        }
        
        public static string Virus_and_spyware_definitions_issue_desc {
            get {
                return ResourceManager.GetString("Virus_and_spyware_definitions_issue_desc", resourceCulture);
            }
        }
        
        public static string Virus_and_spyware_definitions_out_of_date {
            get {
                return ResourceManager.GetString("Virus_and_spyware_definitions_out_of_date", resourceCulture);
            }
        }
        
        public static string Wake_to_run_ActiveCare_sleep_mode {
            get {
                return ResourceManager.GetString("Wake_to_run_ActiveCare_sleep_mode", resourceCulture);
            }
        }
        
        public static string WARNING_All_data_erased_from_drive {
            get {
                return ResourceManager.GetString("WARNING_All_data_erased_from_drive", resourceCulture);
            }
        }
        
        public static string Warning_Conflict_Windows_Defender {
            get {
                return ResourceManager.GetString("Warning_Conflict_Windows_Defender", resourceCulture);
            }
        }
        
        public static string Warning_Conflicting_software {
            get {
                return ResourceManager.GetString("Warning_Conflicting_software", resourceCulture);
            }
        }
        
        public static string Warning_Final_wipe_confirmation {
            get {
                return ResourceManager.GetString("Warning_Final_wipe_confirmation", resourceCulture);
            }
        }
        
        public static string WARNING_If_you_do_not_want_to_wipe {
            get {
                return ResourceManager.GetString("WARNING_If_you_do_not_want_to_wipe", resourceCulture);
            }
        }
        
        public static string Warning_Quarantined_files_not_disinfected {
            get {
                return ResourceManager.GetString("Warning_Quarantined_files_not_disinfected", resourceCulture);
            }
        }
        
        public static string WARNING_Use_at_your_own_risk {
            get {
                return ResourceManager.GetString("WARNING_Use_at_your_own_risk", resourceCulture);
            }
        }
        
        public static string WARNING_will_reformat_drive {
            get {
                return ResourceManager.GetString("WARNING_will_reformat_drive", resourceCulture);
            }
        }
        
        public static string Where_to_save_recovered_files {
            get {
                return ResourceManager.GetString("Where_to_save_recovered_files", resourceCulture);
            }
        }
        
        public static string Where_to_save_recovered_files_desc {
            get {
                return ResourceManager.GetString("Where_to_save_recovered_files_desc", resourceCulture);
            }
        }
        
        public static string Whole_Home_License_allows_you_to_install {
            get {
                return ResourceManager.GetString("Whole_Home_License_allows_you_to_install", resourceCulture);
            }
        }
        
        public static string Whole_home_license_violated {
            get {
                return ResourceManager.GetString("Whole_home_license_violated", resourceCulture);
            }
        }
        
        public static string Wi_Fi_Sense_Service {
            get {
                return ResourceManager.GetString("Wi_Fi_Sense_Service", resourceCulture);
            }
        }
        
        public static string Wi_Fi_Sense_Service_desc {
            get {
                return ResourceManager.GetString("Wi_Fi_Sense_Service_desc", resourceCulture);
            }
        }
        
        public static string will_not_have_AV_until_restart {
            get {
                return ResourceManager.GetString("will_not_have_AV_until_restart", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Icon Window_Icon {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Window_Icon", resourceCulture)));
            }
        }
        
        public static string Window_Title {
            get {
                return ResourceManager.GetString("Window_Title", resourceCulture);
            }
        }
        
        public static string Windows {
            get {
                return ResourceManager.GetString("Windows", resourceCulture);
            }
        }
        
        public static string Windows_Default {
            get {
                return ResourceManager.GetString("Windows_Default", resourceCulture);
            }
        }
        
        public static string Windows_Default_Settings_Successfully_Restored {
            get {
                return ResourceManager.GetString("Windows_Default_Settings_Successfully_Restored", resourceCulture);
            }
        }
        
        public static string Windows_Default_Settings_Successfully_Restored_desc {
            get {
                return ResourceManager.GetString("Windows_Default_Settings_Successfully_Restored_desc", resourceCulture);
            }
        }
        
        public static string Windows_menu_options {
            get {
                return ResourceManager.GetString("Windows_menu_options", resourceCulture);
            }
        }
        
        public static string Windows_security_vulnerabilities {
            get {
                return ResourceManager.GetString("Windows_security_vulnerabilities", resourceCulture);
            }
        }
        
        public static string Windows_stores_information_used_to_apply {
            get {
                return ResourceManager.GetString("Windows_stores_information_used_to_apply", resourceCulture);
            }
        }
        
        public static string Windows_Update_Delivery_Optimization {
            get {
                return ResourceManager.GetString("Windows_Update_Delivery_Optimization", resourceCulture);
            }
        }
        
        public static string Windows_Update_Delivery_Optimization_bullet_one {
            get {
                return ResourceManager.GetString("Windows_Update_Delivery_Optimization_bullet_one", resourceCulture);
            }
        }
        
        public static string Windows_Update_Delivery_Optimization_bullet_three {
            get {
                return ResourceManager.GetString("Windows_Update_Delivery_Optimization_bullet_three", resourceCulture);
            }
        }
        
        public static string Windows_Update_Delivery_Optimization_bullet_two {
            get {
                return ResourceManager.GetString("Windows_Update_Delivery_Optimization_bullet_two", resourceCulture);
            }
        }
        
        public static string Windows_Update_Delivery_Optimization_desc {
            get {
                return ResourceManager.GetString("Windows_Update_Delivery_Optimization_desc", resourceCulture);
            }
        }
        
        public static string WindowsDefender {
            get {
                return ResourceManager.GetString("WindowsDefender", resourceCulture);
            }
        }
        
        public static string WindowsUpdatedReboot_required_message {
            get {
                return ResourceManager.GetString("WindowsUpdatedReboot_required_message", resourceCulture);
            }
        }
        
        public static string Wipe_all_contents_of {
            get {
                return ResourceManager.GetString("Wipe_all_contents_of", resourceCulture);
            }
        }
        
        public static string Wipe_drive {
            get {
                return ResourceManager.GetString("Wipe_drive", resourceCulture);
            }
        }
        
        public static string Wipe_method_label {
            get {
                return ResourceManager.GetString("Wipe_method_label", resourceCulture);
            }
        }
        
        public static string Wiping_canceled {
            get {
                return ResourceManager.GetString("Wiping_canceled", resourceCulture);
            }
        }
    }
}
