namespace talnenia.Resources.Resources {
    public partial class Resources {
        
        public static string SMOptionsWindow_General_Internet_connection_Dial_up {
            get {
                return ResourceManager.GetString("SMOptionsWindow_General_Internet_connection_Dial_up", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_General_Monitor_Internet_connection_ON {
            get {
                return ResourceManager.GetString("SMOptionsWindow_General_Monitor_Internet_connection_ON", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_General_prompt_before {
            get {
                return ResourceManager.GetString("SMOptionsWindow_General_prompt_before", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_General_Repair_Options {
            get {
                return ResourceManager.GetString("SMOptionsWindow_General_Repair_Options", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_General_Show_Info {
            get {
                return ResourceManager.GetString("SMOptionsWindow_General_Show_Info", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_General_SM_Tips {
            get {
                return ResourceManager.GetString("SMOptionsWindow_General_SM_Tips", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_General_SM_Tips_configured_to_show {
            get {
                return ResourceManager.GetString("SMOptionsWindow_General_SM_Tips_configured_to_show", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_Increase_Performance_Tools {
            get {
                return ResourceManager.GetString("SMOptionsWindow_Increase_Performance_Tools", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Change_sound_sel_PowerSenceMode {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Change_sound_sel_PowerSenceMode", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Endurance {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Endurance", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Endurance_Maximize_Battery {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Endurance_Maximize_Battery", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Play_sound_ON {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Play_sound_ON", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_reflect_current_PowerSence_mode {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_reflect_current_PowerSence_mode", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_shortcuts_set_manually_PowerSenceMode {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_shortcuts_set_manually_PowerSenceMode", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Standard_Office_Productivity {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Standard_Office_Productivity", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Standard_Web_Browsing {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Standard_Web_Browsing", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Ultra_Performance {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Ultra_Performance", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Ultra_Performance_Gaming {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Ultra_Performance_Gaming", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Ultra_Performance_Graphics_3D_CAD_Design {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Ultra_Performance_Graphics_3D_CAD_Design", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Ultra_Performance_Music_Video_Production {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Ultra_Performance_Music_Video_Production", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Ultra_Performance_Programming {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Ultra_Performance_Programming", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_LiveBoost_Windows_Default {
            get {
                return ResourceManager.GetString("SMOptionsWindow_LiveBoost_Windows_Default", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_Optimize_Internet_Settings_Descr {
            get {
                return ResourceManager.GetString("SMOptionsWindow_Optimize_Internet_Settings_Descr", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_Optimize_Internet_Settings_Description {
            get {
                return ResourceManager.GetString("SMOptionsWindow_Optimize_Internet_Settings_Description", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_PowerSense_Mode_Change_Feedback {
            get {
                return ResourceManager.GetString("SMOptionsWindow_PowerSense_Mode_Change_Feedback", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_Repair_Problems_and_Repair_Broken_Shortcuts_Settings_Descr {
            get {
                return ResourceManager.GetString("SMOptionsWindow_Repair_Problems_and_Repair_Broken_Shortcuts_Settings_Descr", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_Repair_Problems_Tools {
            get {
                return ResourceManager.GetString("SMOptionsWindow_Repair_Problems_Tools", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_Visibility {
            get {
                return ResourceManager.GetString("SMOptionsWindow_Visibility", resourceCulture);
            }
        }
        
        public static string SMOptionsWindow_While_away {
            get {
                return ResourceManager.GetString("SMOptionsWindow_While_away", resourceCulture);
            }
        }
        
        public static string SMUltraPerformanceTitle {
            get {
                return ResourceManager.GetString("SMUltraPerformanceTitle", resourceCulture);
            }
        }
        
        public static string Some_junk_files_cannot_be_removed {
            get {
                return ResourceManager.GetString("Some_junk_files_cannot_be_removed", resourceCulture);
            }
        }
        
        public static string Sounds_with_colon {
            get {
                return ResourceManager.GetString("Sounds_with_colon", resourceCulture);
            }
        }
        
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        public static string space_GB {
            get {
                return ResourceManager.GetString("space_GB", resourceCulture);
            }
        }
        
        public static string space_GB_available {
            get {
                return ResourceManager.GetString("space_GB_available", resourceCulture);
            }
        }
        
        public static string Space_required_StringTemplate {
            get {
                return ResourceManager.GetString("Space_required_StringTemplate", resourceCulture);
            }
        }
        
        public static string SpaceFreed {
            get {
                return ResourceManager.GetString("SpaceFreed", resourceCulture);
            }
        }
        
        public static string Specific_files_to_exclude {
            get {
                return ResourceManager.GetString("Specific_files_to_exclude", resourceCulture);
            }
        }
        
        public static string Specific_folders_to_exclude {
            get {
                return ResourceManager.GetString("Specific_folders_to_exclude", resourceCulture);
            }
        }
        
        public static string SS_Action_Blocked {
            get {
                return ResourceManager.GetString("SS_Action_Blocked", resourceCulture);
            }
        }
        
        public static string SS_Action_Deleted {
            get {
                return ResourceManager.GetString("SS_Action_Deleted", resourceCulture);
            }
        }
        
        public static string SS_Action_Disinfect_Quarantine {
            get {
                return ResourceManager.GetString("SS_Action_Disinfect_Quarantine", resourceCulture);
            }
        }
        
        public static string SS_Action_Disinfected {
            get {
                return ResourceManager.GetString("SS_Action_Disinfected", resourceCulture);
            }
        }
        
        public static string SS_Action_Failed {
            get {
                return ResourceManager.GetString("SS_Action_Failed", resourceCulture);
            }
        }
        
        public static string SS_Action_ProcessQuarantine {
            get {
                return ResourceManager.GetString("SS_Action_ProcessQuarantine", resourceCulture);
            }
        }
        
        public static string SS_Action_Quarantined {
            get {
                return ResourceManager.GetString("SS_Action_Quarantined", resourceCulture);
            }
        }
        
        public static string SS_Action_Restored {
            get {
                return ResourceManager.GetString("SS_Action_Restored", resourceCulture);
            }
        }
        
        public static string SS_Action_ScanCancelled {
            get {
                return ResourceManager.GetString("SS_Action_ScanCancelled", resourceCulture);
            }
        }
        
        public static string SS_Action_ScanFinished {
            get {
                return ResourceManager.GetString("SS_Action_ScanFinished", resourceCulture);
            }
        }
        
        public static string SS_AVDefs_Last_Updated {
            get {
                return ResourceManager.GetString("SS_AVDefs_Last_Updated", resourceCulture);
            }
        }
        
        public static string SS_AVDefs_UpdateFailed {
            get {
                return ResourceManager.GetString("SS_AVDefs_UpdateFailed", resourceCulture);
            }
        }
        
        public static string SS_ConfigureSystemShield {
            get {
                return ResourceManager.GetString("SS_ConfigureSystemShield", resourceCulture);
            }
        }
        
        public static string SS_dialog_more_than_one_rtp_can_cause {
            get {
                return ResourceManager.GetString("SS_dialog_more_than_one_rtp_can_cause", resourceCulture);
            }
        }
        
        public static string SS_EnableRealTimeProtection {
            get {
                return ResourceManager.GetString("SS_EnableRealTimeProtection", resourceCulture);
            }
        }
        
        public static string SS_HideConfirm {
            get {
                return ResourceManager.GetString("SS_HideConfirm", resourceCulture);
            }
        }
        
        public static string SS_HideTrayIcon {
            get {
                return ResourceManager.GetString("SS_HideTrayIcon", resourceCulture);
            }
        }
        
        public static string SS_OnDemandScan {
            get {
                return ResourceManager.GetString("SS_OnDemandScan", resourceCulture);
            }
        }
        
        public static string SS_OpenSystemShield {
            get {
                return ResourceManager.GetString("SS_OpenSystemShield", resourceCulture);
            }
        }
        
        public static string SS_prevented_harm {
            get {
                return ResourceManager.GetString("SS_prevented_harm", resourceCulture);
            }
        }
        
        public static string SS_RealTimeProtection {
            get {
                return ResourceManager.GetString("SS_RealTimeProtection", resourceCulture);
            }
        }
        
        public static string SS_ScanSystemShield {
            get {
                return ResourceManager.GetString("SS_ScanSystemShield", resourceCulture);
            }
        }
        
        public static string SS_SystemShieldAlerter {
            get {
                return ResourceManager.GetString("SS_SystemShieldAlerter", resourceCulture);
            }
        }
        
        public static string SS_Virus_Detected {
            get {
                return ResourceManager.GetString("SS_Virus_Detected", resourceCulture);
            }
        }
        
        public static string SSD_optimization_is_not_supported {
            get {
                return ResourceManager.GetString("SSD_optimization_is_not_supported", resourceCulture);
            }
        }
        
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }
        
        public static string Start_Back_Up_Registry_wizard {
            get {
                return ResourceManager.GetString("Start_Back_Up_Registry_wizard", resourceCulture);
            }
        }
        
        public static string Start_Back_Up_Registry_wizard_so_I_can_perform_tune_up {
            get {
                return ResourceManager.GetString("Start_Back_Up_Registry_wizard_so_I_can_perform_tune_up", resourceCulture);
            }
        }
        
        public static string Start_Button {
            get {
                return ResourceManager.GetString("Start_Button", resourceCulture);
            }
        }
        
        public static string Start_Defragment_and_Compact_Registry_wizard {
            get {
                return ResourceManager.GetString("Start_Defragment_and_Compact_Registry_wizard", resourceCulture);
            }
        }
        
        public static string Start_Defragment_and_Compact_Registry_wizard_myself {
            get {
                return ResourceManager.GetString("Start_Defragment_and_Compact_Registry_wizard_myself", resourceCulture);
            }
        }
        
        public static string Start_Disk_Defragmenter_wizard {
            get {
                return ResourceManager.GetString("Start_Disk_Defragmenter_wizard", resourceCulture);
            }
        }
        
        public static string Start_Junk_Internet_Files_wizard {
            get {
                return ResourceManager.GetString("Start_Junk_Internet_Files_wizard", resourceCulture);
            }
        }
        
        public static string Start_junk_Internet_files_wizard_so_i_can_myself {
            get {
                return ResourceManager.GetString("Start_junk_Internet_files_wizard_so_i_can_myself", resourceCulture);
            }
        }
        
        public static string Start_Junk_Windows_Files_wizard {
            get {
                return ResourceManager.GetString("Start_Junk_Windows_Files_wizard", resourceCulture);
            }
        }
        
        public static string Start_Junk_Windows_Files_wizard_so_i_can_myself {
            get {
                return ResourceManager.GetString("Start_Junk_Windows_Files_wizard_so_i_can_myself", resourceCulture);
            }
        }
        
        public static string Start_Optimize_Internet_configuration_wizard {
            get {
                return ResourceManager.GetString("Start_Optimize_Internet_configuration_wizard", resourceCulture);
            }
        }
        
        public static string Start_Optimize_Internet_configuration_wizard_so_i_can_myself {
            get {
                return ResourceManager.GetString("Start_Optimize_Internet_configuration_wizard_so_i_can_myself", resourceCulture);
            }
        }
        
        public static string Start_Optimize_system_memory_wizard {
            get {
                return ResourceManager.GetString("Start_Optimize_system_memory_wizard", resourceCulture);
            }
        }
        
        public static string Start_Optimize_system_memory_wizard_so_i_can_myself {
            get {
                return ResourceManager.GetString("Start_Optimize_system_memory_wizard_so_i_can_myself", resourceCulture);
            }
        }
        
        public static string Start_Optimize_Windows_Startup_wizard {
            get {
                return ResourceManager.GetString("Start_Optimize_Windows_Startup_wizard", resourceCulture);
            }
        }
        
        public static string Start_Optimize_Windows_Startup_wizard_so_I_can_safely_turn_off_programs {
            get {
                return ResourceManager.GetString("Start_Optimize_Windows_Startup_wizard_so_I_can_safely_turn_off_programs", resourceCulture);
            }
        }
        
        public static string Start_over {
            get {
                return ResourceManager.GetString("Start_over", resourceCulture);
            }
        }
        
        public static string Start_PC_Cleanup_wizard {
            get {
                return ResourceManager.GetString("Start_PC_Cleanup_wizard", resourceCulture);
            }
        }
        
        public static string Start_PC_Cleanup_wizard_so_I_can_remove_myself {
            get {
                return ResourceManager.GetString("Start_PC_Cleanup_wizard_so_I_can_remove_myself", resourceCulture);
            }
        }
        
        public static string Start_Program_Accelerator_wizard {
            get {
                return ResourceManager.GetString("Start_Program_Accelerator_wizard", resourceCulture);
            }
        }
        
        public static string Start_Program_Accelerator_wizard_so_i_can_myself {
            get {
                return ResourceManager.GetString("Start_Program_Accelerator_wizard_so_i_can_myself", resourceCulture);
            }
        }
        
        public static string Start_Repair_Registry_Issues_wizard {
            get {
                return ResourceManager.GetString("Start_Repair_Registry_Issues_wizard", resourceCulture);
            }
        }
        
        public static string Start_Repair_Registry_Problems_wizard_so_I_can_inspect_myself {
            get {
                return ResourceManager.GetString("Start_Repair_Registry_Problems_wizard_so_I_can_inspect_myself", resourceCulture);
            }
        }
        
        public static string Start_Security_Optimizer_Wizard {
            get {
                return ResourceManager.GetString("Start_Security_Optimizer_Wizard", resourceCulture);
            }
        }
        
        public static string Start_Security_Optimizer_wizard_so_I_can_myself {
            get {
                return ResourceManager.GetString("Start_Security_Optimizer_wizard_so_I_can_myself", resourceCulture);
            }
        }
        
        public static string Start_Startup_Optimizer_wizard {
            get {
                return ResourceManager.GetString("Start_Startup_Optimizer_wizard", resourceCulture);
            }
        }
        
        public static string start_this_service_now {
            get {
                return ResourceManager.GetString("start_this_service_now", resourceCulture);
            }
        }
        
        public static string Start_Total_Registry_Revitalizer_wizard {
            get {
                return ResourceManager.GetString("Start_Total_Registry_Revitalizer_wizard", resourceCulture);
            }
        }
        
        public static string Start_Total_Registry_Revitalizer_wizard_so_I_can_perform_tune_up {
            get {
                return ResourceManager.GetString("Start_Total_Registry_Revitalizer_wizard_so_I_can_perform_tune_up", resourceCulture);
            }
        }
        
        public static string startup_designed_for_IT_professionals {
            get {
                return ResourceManager.GetString("startup_designed_for_IT_professionals", resourceCulture);
            }
        }
        
        public static string Startup_Optimizer_Issues {
            get {
                return ResourceManager.GetString("Startup_Optimizer_Issues", resourceCulture);
            }
        }
        
        public static string Startup_Optimizer_Recommendations {
            get {
                return ResourceManager.GetString("Startup_Optimizer_Recommendations", resourceCulture);
            }
        }
        
        public static string StartupManagerDetails {
            get {
                return ResourceManager.GetString("StartupManagerDetails", resourceCulture);
            }
        }
        
        public static string StartupManagerSubtitle {
            get {
                return ResourceManager.GetString("StartupManagerSubtitle", resourceCulture);
            }
        }
        
        public static string StartupManagerTitle {
            get {
                return ResourceManager.GetString("StartupManagerTitle", resourceCulture);
            }
        }
        
        public static string StartupOptimizerSubtitle {
            get {
                return ResourceManager.GetString("StartupOptimizerSubtitle", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string stop_this_service_now {
            get {
                return ResourceManager.GetString("stop_this_service_now", resourceCulture);
            }
        }
        
        public static string String_Template_HPT_issues_found {
            get {
                return ResourceManager.GetString("String_Template_HPT_issues_found", resourceCulture);
            }
        }
        
        public static string String_Template_HPT_No_issues_found {
            get {
                return ResourceManager.GetString("String_Template_HPT_No_issues_found", resourceCulture);
            }
        }
        
        public static string String_Template_HPT_potentially_unwanted_startup {
            get {
                return ResourceManager.GetString("String_Template_HPT_potentially_unwanted_startup", resourceCulture);
            }
        }
        
        public static string String_Template_HPT_recommendations {
            get {
                return ResourceManager.GetString("String_Template_HPT_recommendations", resourceCulture);
            }
        }
        
        public static string String_Template_HPT_recommendations_Win_Security {
            get {
                return ResourceManager.GetString("String_Template_HPT_recommendations_Win_Security", resourceCulture);
            }
        }
        
        public static string String_Template_HPT_unnecessary_dangerous_startup {
            get {
                return ResourceManager.GetString("String_Template_HPT_unnecessary_dangerous_startup", resourceCulture);
            }
        }
        
        public static string StrongScan_desc {
            get {
                return ResourceManager.GetString("StrongScan_desc", resourceCulture);
            }
        }
        
        public static string Summary_of_actions_performed {
            get {
                return ResourceManager.GetString("Summary_of_actions_performed", resourceCulture);
            }
        }
        
        public static string Super_Control_Panel {
            get {
                return ResourceManager.GetString("Super_Control_Panel", resourceCulture);
            }
        }
        
        public static string SuperControlPanelDetails {
            get {
                return ResourceManager.GetString("SuperControlPanelDetails", resourceCulture);
            }
        }
        
        public static string SuperControlPanelSubtitle {
            get {
                return ResourceManager.GetString("SuperControlPanelSubtitle", resourceCulture);
            }
        }
        
        public static string SysChangeTrackerSubtitle {
            get {
                return ResourceManager.GetString("SysChangeTrackerSubtitle", resourceCulture);
            }
        }
        
        public static string System_Analysis_is_Required {
            get {
                return ResourceManager.GetString("System_Analysis_is_Required", resourceCulture);
            }
        }
        
        public static string System_files {
            get {
                return ResourceManager.GetString("System_files", resourceCulture);
            }
        }
        
        public static string System_Information_Report_desc {
            get {
                return ResourceManager.GetString("System_Information_Report_desc", resourceCulture);
            }
        }
        
        public static string System_Mechanic_Serial_Number_Clear_Cashe {
            get {
                return ResourceManager.GetString("System_Mechanic_Serial_Number_Clear_Cashe", resourceCulture);
            }
        }
        
        public static string System_Mechanic_Serial_Number_Title {
            get {
                return ResourceManager.GetString("System_Mechanic_Serial_Number_Title", resourceCulture);
            }
        }
        
        public static string System_Memory_Analysis {
            get {
                return ResourceManager.GetString("System_Memory_Analysis", resourceCulture);
            }
        }
        
        public static string system_network_restarted_for_new_settings {
            get {
                return ResourceManager.GetString("system_network_restarted_for_new_settings", resourceCulture);
            }
        }
        
        public static string System_Restore {
            get {
                return ResourceManager.GetString("System_Restore", resourceCulture);
            }
        }
        
        public static string System_Shield {
            get {
                return ResourceManager.GetString("System_Shield", resourceCulture);
            }
        }
        
        public static string System_Shield_Alert_Behavior {
            get {
                return ResourceManager.GetString("System_Shield_Alert_Behavior", resourceCulture);
            }
        }
        
        public static string System_Shield_Anti_malware {
            get {
                return ResourceManager.GetString("System_Shield_Anti_malware", resourceCulture);
            }
        }
        
        public static string System_Shield_not_performed_actions {
            get {
                return ResourceManager.GetString("System_Shield_not_performed_actions", resourceCulture);
            }
        }
        
        public static string System_Status_Unknown {
            get {
                return ResourceManager.GetString("System_Status_Unknown", resourceCulture);
            }
        }
        
        public static string System_with_colon {
            get {
                return ResourceManager.GetString("System_with_colon", resourceCulture);
            }
        }
        
        public static string SystemDescText {
            get {
                return ResourceManager.GetString("SystemDescText", resourceCulture);
            }
        }
        
        public static string SystemRestoreConfigureDetails {
            get {
                return ResourceManager.GetString("SystemRestoreConfigureDetails", resourceCulture);
            }
        }
        
        public static string SystemRestoreConfigureSubtitle {
            get {
                return ResourceManager.GetString("SystemRestoreConfigureSubtitle", resourceCulture);
            }
        }
        
        public static string SystemRestoreDetails {
            get {
                return ResourceManager.GetString("SystemRestoreDetails", resourceCulture);
            }
        }
        
        public static string SystemRestoreSubtitle {
            get {
                return ResourceManager.GetString("SystemRestoreSubtitle", resourceCulture);
            }
        }
        
        public static string SystemShieldConfigureDetails {
            get {
                return ResourceManager.GetString("SystemShieldConfigureDetails", resourceCulture);
            }
        }
        
        public static string SystemShieldConfigureSubtitle {
            get {
                return ResourceManager.GetString("SystemShieldConfigureSubtitle", resourceCulture);
            }
        }
        
        public static string SystemShieldDetails {
            get {
                return ResourceManager.GetString("SystemShieldDetails", resourceCulture);
            }
        }
        
        public static string SystemShieldFileDetails {
            get {
                return ResourceManager.GetString("SystemShieldFileDetails", resourceCulture);
            }
        }
        
        public static string SystemShieldFileSubtitle {
            get {
                return ResourceManager.GetString("SystemShieldFileSubtitle", resourceCulture);
            }
        }
        
        public static string SystemShieldFolderDetails {
            get {
                return ResourceManager.GetString("SystemShieldFolderDetails", resourceCulture);
            }
        }
        
        public static string SystemShieldFolderSubtitle {
            get {
                return ResourceManager.GetString("SystemShieldFolderSubtitle", resourceCulture);
            }
        }
        
        public static string SystemShieldHistoryDetails {
            get {
                return ResourceManager.GetString("SystemShieldHistoryDetails", resourceCulture);
            }
        }
        
        public static string SystemShieldHistorySubtitle {
            get {
                return ResourceManager.GetString("SystemShieldHistorySubtitle", resourceCulture);
            }
        }
        
        public static string SystemShieldQuarantineDetails {
            get {
                return ResourceManager.GetString("SystemShieldQuarantineDetails", resourceCulture);
            }
        }
        
        public static string SystemShieldQuarantineSubtitle {
            get {
                return ResourceManager.GetString("SystemShieldQuarantineSubtitle", resourceCulture);
            }
        }
        
        public static string SystemShieldSubtitle {
            get {
                return ResourceManager.GetString("SystemShieldSubtitle", resourceCulture);
            }
        }
        
        public static string SystemTroubleshooterSubtitle {
            get {
                return ResourceManager.GetString("SystemTroubleshooterSubtitle", resourceCulture);
            }
        }
        
        public static string TB {
            get {
                return ResourceManager.GetString("TB", resourceCulture);
            }
        }
        
        public static string TCP_Chimney_Offload_desc {
            get {
                return ResourceManager.GetString("TCP_Chimney_Offload_desc", resourceCulture);
            }
        }
        
        public static string TCP_Chimney_Offload_recommendation {
            get {
                return ResourceManager.GetString("TCP_Chimney_Offload_recommendation", resourceCulture);
            }
        }
        
        public static string ten_AM {
            get {
                return ResourceManager.GetString("ten_AM", resourceCulture);
            }
        }
        
        public static string ten_PM {
            get {
                return ResourceManager.GetString("ten_PM", resourceCulture);
            }
        }
        
        public static string Test {
            get {
                return ResourceManager.GetString("Test", resourceCulture);
            }
        }
        
        public static string TextOF {
            get {
                return ResourceManager.GetString("TextOF", resourceCulture);
            }
        }
        
        public static string The_search_for_deleted_files_complete {
            get {
                return ResourceManager.GetString("The_search_for_deleted_files_complete", resourceCulture);
            }
        }
        
        public static string There_are_no_past_actions_to_undo {
            get {
                return ResourceManager.GetString("There_are_no_past_actions_to_undo", resourceCulture);
            }
        }
        
        public static string These_apply_to_Dashboard_gadget_Jump {
            get {
                return ResourceManager.GetString("These_apply_to_Dashboard_gadget_Jump", resourceCulture);
            }
        }
        
        public static string Third_Party_detected_StringTemplate {
            get {
                return ResourceManager.GetString("Third_Party_detected_StringTemplate", resourceCulture);
            }
        }
        
        public static string Third_Party_Solution {
            get {
                return ResourceManager.GetString("Third_Party_Solution", resourceCulture);
            }
        }
        
        public static string This_Activation_Key_has_expired {
            get {
                return ResourceManager.GetString("This_Activation_Key_has_expired", resourceCulture);
            }
        }
        
        public static string This_message_will_contain_a_download_link {
            get {
                return ResourceManager.GetString("This_message_will_contain_a_download_link", resourceCulture);
            }
        }
        
        public static string This_startup_item_is_a_Windows_Service_desc {
            get {
                return ResourceManager.GetString("This_startup_item_is_a_Windows_Service_desc", resourceCulture);
            }
        }
        
        public static string This_Windows_Service_can_be_stopped_immediately {
            get {
                return ResourceManager.GetString("This_Windows_Service_can_be_stopped_immediately", resourceCulture);
            }
        }
        
        public static string three_AM {
            get {
                return ResourceManager.GetString("three_AM", resourceCulture);
            }
        }
        
        public static string three_days {
            get {
                return ResourceManager.GetString("three_days", resourceCulture);
            }
        }
        
        public static string three_hours {
            get {
                return ResourceManager.GetString("three_hours", resourceCulture);
            }
        }
        
        public static string three_PM {
            get {
                return ResourceManager.GetString("three_PM", resourceCulture);
            }
        }
        
        public static string Time_Remaining {
            get {
                return ResourceManager.GetString("Time_Remaining", resourceCulture);
            }
        }
        
        public static string tips_configured_to_show {
            get {
                return ResourceManager.GetString("tips_configured_to_show", resourceCulture);
            }
        }
        
        public static string To_Activate_SM_please_enter_your {
            get {
                return ResourceManager.GetString("To_Activate_SM_please_enter_your", resourceCulture);
            }
        }
        
        public static string To_Activate_SMFree_please_enter_your {
            get {
                return ResourceManager.GetString("To_Activate_SMFree_please_enter_your", resourceCulture);
            }
        }
        
        public static string to_activate_your_anti_malware_protection {
            get {
                return ResourceManager.GetString("to_activate_your_anti_malware_protection", resourceCulture);
            }
        }
        
        public static string To_avoid_conflict_unable_to_optimize {
            get {
                return ResourceManager.GetString("To_avoid_conflict_unable_to_optimize", resourceCulture);
            }
        }
        
        public static string To_begin_select_search_options_below {
            get {
                return ResourceManager.GetString("To_begin_select_search_options_below", resourceCulture);
            }
        }
        
        public static string To_confirm_select_checkbox {
            get {
                return ResourceManager.GetString("To_confirm_select_checkbox", resourceCulture);
            }
        }
        
        public static string To_ensure_have_other_conflicting_rtp_disabled {
            get {
                return ResourceManager.GetString("To_ensure_have_other_conflicting_rtp_disabled", resourceCulture);
            }
        }
        
        public static string to_install_AV_engine_must_restart {
            get {
                return ResourceManager.GetString("to_install_AV_engine_must_restart", resourceCulture);
            }
        }
        
        public static string To_install_on_another_enter_e_mail_address_below_that_can {
            get {
                return ResourceManager.GetString("To_install_on_another_enter_e_mail_address_below_that_can", resourceCulture);
            }
        }
        
        public static string to_repair_and_enjoy_please_enter_email_address {
            get {
                return ResourceManager.GetString("to_repair_and_enjoy_please_enter_email_address", resourceCulture);
            }
        }
        
        public static string To_wipe_the_drive_type_PROCEED {
            get {
                return ResourceManager.GetString("To_wipe_the_drive_type_PROCEED", resourceCulture);
            }
        }
        
        public static string Toobox_RecoverTitle {
            get {
                return ResourceManager.GetString("Toobox_RecoverTitle", resourceCulture);
            }
        }
        
        public static string Tool {
            get {
                return ResourceManager.GetString("Tool", resourceCulture);
            }
        }
        
        public static string Tool_Name {
            get {
                return ResourceManager.GetString("Tool_Name", resourceCulture);
            }
        }
        
        public static string Toolbox_AppUninstallDetails {
            get {
                return ResourceManager.GetString("Toolbox_AppUninstallDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_AppUninstallerTitle {
            get {
                return ResourceManager.GetString("Toolbox_AppUninstallerTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_BootTimeOptimizationsDetails {
            get {
                return ResourceManager.GetString("Toolbox_BootTimeOptimizationsDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_BootTimeOptimizationsTitle {
            get {
                return ResourceManager.GetString("Toolbox_BootTimeOptimizationsTitle", resourceCulture);
            }
        }
        
        public static string Toolbox_Clean {
            get {
                return ResourceManager.GetString("Toolbox_Clean", resourceCulture);
            }
        }
        
        public static string Toolbox_Clean_Description {
            get {
                return ResourceManager.GetString("Toolbox_Clean_Description", resourceCulture);
            }
        }
        
        public static string Toolbox_CleanAllToolDetails {
            get {
                return ResourceManager.GetString("Toolbox_CleanAllToolDetails", resourceCulture);
            }
        }
        
        public static string Toolbox_CleanAllToolTitle {
            get {
                return ResourceManager.GetString("Toolbox_CleanAllToolTitle", resourceCulture);
            }
        }
    }
}
