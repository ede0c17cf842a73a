namespace talnenia.Resources.Resources {
    public partial class Resources {
        
        public static string Note_download_take_twenty {
            get {
                return ResourceManager.GetString("Note_download_take_twenty", resourceCulture);
            }
        }
        
        public static string Note_Per_drive_leftover_optimize {
            get {
                return ResourceManager.GetString("Note_Per_drive_leftover_optimize", resourceCulture);
            }
        }
        
        public static string Note_process_may_take_five_to_ten {
            get {
                return ResourceManager.GetString("Note_process_may_take_five_to_ten", resourceCulture);
            }
        }
        
        public static string Note_process_may_take_some_time {
            get {
                return ResourceManager.GetString("Note_process_may_take_some_time", resourceCulture);
            }
        }
        
        public static string Note_process_minutes_to_complete {
            get {
                return ResourceManager.GetString("Note_process_minutes_to_complete", resourceCulture);
            }
        }
        
        public static string Note_Selecting_files_takes_time {
            get {
                return ResourceManager.GetString("Note_Selecting_files_takes_time", resourceCulture);
            }
        }
        
        public static string Note_some_files_may_not_realign_defrag {
            get {
                return ResourceManager.GetString("Note_some_files_may_not_realign_defrag", resourceCulture);
            }
        }
        
        public static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        public static string NotOptimized {
            get {
                return ResourceManager.GetString("NotOptimized", resourceCulture);
            }
        }
        
        public static string Now_scanning {
            get {
                return ResourceManager.GetString("Now_scanning", resourceCulture);
            }
        }
        
        public static string NTFS_support_only {
            get {
                return ResourceManager.GetString("NTFS_support_only", resourceCulture);
            }
        }
        
        public static string Number_of_overwrite_passes_with_ellipses {
            get {
                return ResourceManager.GetString("Number_of_overwrite_passes_with_ellipses", resourceCulture);
            }
        }
        
        public static string of {
            get {
                return ResourceManager.GetString("of", resourceCulture);
            }
        }
        
        public static string of_system_memory_was_recovered {
            get {
                return ResourceManager.GetString("of_system_memory_was_recovered", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string one_AM {
            get {
                return ResourceManager.GetString("one_AM", resourceCulture);
            }
        }
        
        public static string one_day {
            get {
                return ResourceManager.GetString("one_day", resourceCulture);
            }
        }
        
        public static string one_month {
            get {
                return ResourceManager.GetString("one_month", resourceCulture);
            }
        }
        
        public static string one_PM {
            get {
                return ResourceManager.GetString("one_PM", resourceCulture);
            }
        }
        
        public static string one_to_two_minutes {
            get {
                return ResourceManager.GetString("one_to_two_minutes", resourceCulture);
            }
        }
        
        public static string one_week {
            get {
                return ResourceManager.GetString("one_week", resourceCulture);
            }
        }
        
        public static string Ongoing {
            get {
                return ResourceManager.GetString("Ongoing", resourceCulture);
            }
        }
        
        public static string Oops_it_looks_like_the_e_mail_entered_is_not_valid {
            get {
                return ResourceManager.GetString("Oops_it_looks_like_the_e_mail_entered_is_not_valid", resourceCulture);
            }
        }
        
        public static string Open_expert_view {
            get {
                return ResourceManager.GetString("Open_expert_view", resourceCulture);
            }
        }
        
        public static string Open_Windows_Firewall {
            get {
                return ResourceManager.GetString("Open_Windows_Firewall", resourceCulture);
            }
        }
        
        public static string OptiCore_Description {
            get {
                return ResourceManager.GetString("OptiCore_Description", resourceCulture);
            }
        }
        
        public static string OptiCore_is_disabled {
            get {
                return ResourceManager.GetString("OptiCore_is_disabled", resourceCulture);
            }
        }
        
        public static string OptiCore_Recommendation {
            get {
                return ResourceManager.GetString("OptiCore_Recommendation", resourceCulture);
            }
        }
        
        public static string OptiCoreDesc {
            get {
                return ResourceManager.GetString("OptiCoreDesc", resourceCulture);
            }
        }
        
        public static string Optimization_canceled {
            get {
                return ResourceManager.GetString("Optimization_canceled", resourceCulture);
            }
        }
        
        public static string Optimization_Complete {
            get {
                return ResourceManager.GetString("Optimization_Complete", resourceCulture);
            }
        }
        
        public static string Optimization_Sumary {
            get {
                return ResourceManager.GetString("Optimization_Sumary", resourceCulture);
            }
        }
        
        public static string Optimization_Sumary_desc {
            get {
                return ResourceManager.GetString("Optimization_Sumary_desc", resourceCulture);
            }
        }
        
        public static string Optimize_Automatically {
            get {
                return ResourceManager.GetString("Optimize_Automatically", resourceCulture);
            }
        }
        
        public static string Optimize_Internet_configuration {
            get {
                return ResourceManager.GetString("Optimize_Internet_configuration", resourceCulture);
            }
        }
        
        public static string Optimize_Internet_configuration_Details {
            get {
                return ResourceManager.GetString("Optimize_Internet_configuration_Details", resourceCulture);
            }
        }
        
        public static string Optimize_Internet_configuration_now {
            get {
                return ResourceManager.GetString("Optimize_Internet_configuration_now", resourceCulture);
            }
        }
        
        public static string Optimize_now {
            get {
                return ResourceManager.GetString("Optimize_now", resourceCulture);
            }
        }
        
        public static string Optimize_selected {
            get {
                return ResourceManager.GetString("Optimize_selected", resourceCulture);
            }
        }
        
        public static string Optimize_startup_configuration {
            get {
                return ResourceManager.GetString("Optimize_startup_configuration", resourceCulture);
            }
        }
        
        public static string Optimize_startup_configuration_Details {
            get {
                return ResourceManager.GetString("Optimize_startup_configuration_Details", resourceCulture);
            }
        }
        
        public static string Optimize_startup_programs_now {
            get {
                return ResourceManager.GetString("Optimize_startup_programs_now", resourceCulture);
            }
        }
        
        public static string Optimize_system_drive {
            get {
                return ResourceManager.GetString("Optimize_system_drive", resourceCulture);
            }
        }
        
        public static string Optimize_system_drive_Details {
            get {
                return ResourceManager.GetString("Optimize_system_drive_Details", resourceCulture);
            }
        }
        
        public static string Optimize_system_drive_now {
            get {
                return ResourceManager.GetString("Optimize_system_drive_now", resourceCulture);
            }
        }
        
        public static string Optimize_system_memory_now {
            get {
                return ResourceManager.GetString("Optimize_system_memory_now", resourceCulture);
            }
        }
        
        public static string Optimize_Windows_security_vulnerabilities_now {
            get {
                return ResourceManager.GetString("Optimize_Windows_security_vulnerabilities_now", resourceCulture);
            }
        }
        
        public static string Optimized_hard_drives {
            get {
                return ResourceManager.GetString("Optimized_hard_drives", resourceCulture);
            }
        }
        
        public static string Optimized_Internet_settings {
            get {
                return ResourceManager.GetString("Optimized_Internet_settings", resourceCulture);
            }
        }
        
        public static string OptimizeSystemMemory {
            get {
                return ResourceManager.GetString("OptimizeSystemMemory", resourceCulture);
            }
        }
        
        public static string Optimizing_Internet_settings_with_elipses {
            get {
                return ResourceManager.GetString("Optimizing_Internet_settings_with_elipses", resourceCulture);
            }
        }
        
        public static string Optimizing_selected_hard_drives {
            get {
                return ResourceManager.GetString("Optimizing_selected_hard_drives", resourceCulture);
            }
        }
        
        public static string Optimizing_with_elipses {
            get {
                return ResourceManager.GetString("Optimizing_with_elipses", resourceCulture);
            }
        }
        
        public static string Option_One_Wipe_all_contents {
            get {
                return ResourceManager.GetString("Option_One_Wipe_all_contents", resourceCulture);
            }
        }
        
        public static string Option_One_Wipe_desc {
            get {
                return ResourceManager.GetString("Option_One_Wipe_desc", resourceCulture);
            }
        }
        
        public static string Option_Two_Wipe_all_contents {
            get {
                return ResourceManager.GetString("Option_Two_Wipe_all_contents", resourceCulture);
            }
        }
        
        public static string Option_Two_Wipe_desc {
            get {
                return ResourceManager.GetString("Option_Two_Wipe_desc", resourceCulture);
            }
        }
        
        public static string Optional_with_colon {
            get {
                return ResourceManager.GetString("Optional_with_colon", resourceCulture);
            }
        }
        
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        public static string Options_Wizard_desc {
            get {
                return ResourceManager.GetString("Options_Wizard_desc", resourceCulture);
            }
        }
        
        public static string Optmized {
            get {
                return ResourceManager.GetString("Optmized", resourceCulture);
            }
        }
        
        public static string Original_Settings_Successfully_Restored {
            get {
                return ResourceManager.GetString("Original_Settings_Successfully_Restored", resourceCulture);
            }
        }
        
        public static string Original_Settings_Successfully_Restored_desc {
            get {
                return ResourceManager.GetString("Original_Settings_Successfully_Restored_desc", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string Out_of_date {
            get {
                return ResourceManager.GetString("Out_of_date", resourceCulture);
            }
        }
        
        public static string Overdue {
            get {
                return ResourceManager.GetString("Overdue", resourceCulture);
            }
        }
        
        public static string Overview_Status_Critical {
            get {
                return ResourceManager.GetString("Overview_Status_Critical", resourceCulture);
            }
        }
        
        public static string Overview_Status_Fair {
            get {
                return ResourceManager.GetString("Overview_Status_Fair", resourceCulture);
            }
        }
        
        public static string Overview_Status_Good {
            get {
                return ResourceManager.GetString("Overview_Status_Good", resourceCulture);
            }
        }
        
        public static string Overview_Status_Poor {
            get {
                return ResourceManager.GetString("Overview_Status_Poor", resourceCulture);
            }
        }
        
        public static string Overwrite_passes_label {
            get {
                return ResourceManager.GetString("Overwrite_passes_label", resourceCulture);
            }
        }
        
        public static string Overwriting_warning {
            get {
                return ResourceManager.GetString("Overwriting_warning", resourceCulture);
            }
        }
        
        public static string PA_DD_Template_File_fragmentation {
            get {
                return ResourceManager.GetString("PA_DD_Template_File_fragmentation", resourceCulture);
            }
        }
        
        public static string PA_DD_Template_File_misalignment {
            get {
                return ResourceManager.GetString("PA_DD_Template_File_misalignment", resourceCulture);
            }
        }
        
        public static string PageFileDataTitle {
            get {
                return ResourceManager.GetString("PageFileDataTitle", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string Past_actions {
            get {
                return ResourceManager.GetString("Past_actions", resourceCulture);
            }
        }
        
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        public static string Pattern {
            get {
                return ResourceManager.GetString("Pattern", resourceCulture);
            }
        }
        
        public static string Pattern_label {
            get {
                return ResourceManager.GetString("Pattern_label", resourceCulture);
            }
        }
        
        public static string PB {
            get {
                return ResourceManager.GetString("PB", resourceCulture);
            }
        }
        
        public static string PC_Status {
            get {
                return ResourceManager.GetString("PC_Status", resourceCulture);
            }
        }
        
        public static string PCHealthStatusGadgetDetails {
            get {
                return ResourceManager.GetString("PCHealthStatusGadgetDetails", resourceCulture);
            }
        }
        
        public static string PCHealthStatusGadgetSubtitle {
            get {
                return ResourceManager.GetString("PCHealthStatusGadgetSubtitle", resourceCulture);
            }
        }
        
        public static string PCHealthStatusGadgetTitle {
            get {
                return ResourceManager.GetString("PCHealthStatusGadgetTitle", resourceCulture);
            }
        }
        
        public static string percent_available {
            get {
                return ResourceManager.GetString("percent_available", resourceCulture);
            }
        }
        
        public static string percent_fragmented {
            get {
                return ResourceManager.GetString("percent_fragmented", resourceCulture);
            }
        }
        
        public static string Percent_free {
            get {
                return ResourceManager.GetString("Percent_free", resourceCulture);
            }
        }
        
        public static string Perform_Deep_Analysis {
            get {
                return ResourceManager.GetString("Perform_Deep_Analysis", resourceCulture);
            }
        }
        
        public static string Perform_Quick_Analysis {
            get {
                return ResourceManager.GetString("Perform_Quick_Analysis", resourceCulture);
            }
        }
        
        public static string Performance_Impact_reported_by_Windows {
            get {
                return ResourceManager.GetString("Performance_Impact_reported_by_Windows", resourceCulture);
            }
        }
        
        public static string Performed {
            get {
                return ResourceManager.GetString("Performed", resourceCulture);
            }
        }
        
        public static string Periodically_display_desktop_messages {
            get {
                return ResourceManager.GetString("Periodically_display_desktop_messages", resourceCulture);
            }
        }
        
        public static string Permanently_delete {
            get {
                return ResourceManager.GetString("Permanently_delete", resourceCulture);
            }
        }
        
        public static string Permanently_delete_items_quarantine {
            get {
                return ResourceManager.GetString("Permanently_delete_items_quarantine", resourceCulture);
            }
        }
        
        public static string PhysicalDataTitle {
            get {
                return ResourceManager.GetString("PhysicalDataTitle", resourceCulture);
            }
        }
        
        public static string Please_click_Restart_Now {
            get {
                return ResourceManager.GetString("Please_click_Restart_Now", resourceCulture);
            }
        }
        
        public static string Please_close_these_programs {
            get {
                return ResourceManager.GetString("Please_close_these_programs", resourceCulture);
            }
        }
        
        public static string Please_connect_to_internet_and_try_again {
            get {
                return ResourceManager.GetString("Please_connect_to_internet_and_try_again", resourceCulture);
            }
        }
        
        public static string Please_enter_a_key_for {
            get {
                return ResourceManager.GetString("Please_enter_a_key_for", resourceCulture);
            }
        }
        
        public static string Please_enter_a_valid_e_mail_address_and_try_again {
            get {
                return ResourceManager.GetString("Please_enter_a_valid_e_mail_address_and_try_again", resourceCulture);
            }
        }
        
        public static string Please_enter_valid_e_mail_address {
            get {
                return ResourceManager.GetString("Please_enter_valid_e_mail_address", resourceCulture);
            }
        }
        
        public static string Please_enter_your {
            get {
                return ResourceManager.GetString("Please_enter_your", resourceCulture);
            }
        }
        
        public static string Please_insert_drive_capacity_at_least {
            get {
                return ResourceManager.GetString("Please_insert_drive_capacity_at_least", resourceCulture);
            }
        }
        
        public static string Please_remove_any_data_to_keep {
            get {
                return ResourceManager.GetString("Please_remove_any_data_to_keep", resourceCulture);
            }
        }
        
        public static string plus_sign {
            get {
                return ResourceManager.GetString("plus_sign", resourceCulture);
            }
        }
        
        public static string Port_with_colon {
            get {
                return ResourceManager.GetString("Port_with_colon", resourceCulture);
            }
        }
        
        public static string potentially_dangerous_startup_programs {
            get {
                return ResourceManager.GetString("potentially_dangerous_startup_programs", resourceCulture);
            }
        }
        
        public static string potentially_unwanted_startup_programs {
            get {
                return ResourceManager.GetString("potentially_unwanted_startup_programs", resourceCulture);
            }
        }
        
        public static string Power_Plan_Selection_Desc {
            get {
                return ResourceManager.GetString("Power_Plan_Selection_Desc", resourceCulture);
            }
        }
        
        public static string PowerSaver {
            get {
                return ResourceManager.GetString("PowerSaver", resourceCulture);
            }
        }
        
        public static string PowerSense_is_disabled {
            get {
                return ResourceManager.GetString("PowerSense_is_disabled", resourceCulture);
            }
        }
        
        public static string PowerSense_Mode_name_with_colon {
            get {
                return ResourceManager.GetString("PowerSense_Mode_name_with_colon", resourceCulture);
            }
        }
        
        public static string PowerSenseDesc {
            get {
                return ResourceManager.GetString("PowerSenseDesc", resourceCulture);
            }
        }
        
        public static string PPoE_Description {
            get {
                return ResourceManager.GetString("PPoE_Description", resourceCulture);
            }
        }
        
        public static string Premuim_AV_Desc {
            get {
                return ResourceManager.GetString("Premuim_AV_Desc", resourceCulture);
            }
        }
        
        public static string Premuim_AV_Message {
            get {
                return ResourceManager.GetString("Premuim_AV_Message", resourceCulture);
            }
        }
        
        public static string Privacy_Policy {
            get {
                return ResourceManager.GetString("Privacy_Policy", resourceCulture);
            }
        }
        
        public static string Privacy_security_concerns_bullet_one {
            get {
                return ResourceManager.GetString("Privacy_security_concerns_bullet_one", resourceCulture);
            }
        }
        
        public static string Privacy_security_concerns_bullet_two {
            get {
                return ResourceManager.GetString("Privacy_security_concerns_bullet_two", resourceCulture);
            }
        }
        
        public static string Privacy_security_concerns_with_colon {
            get {
                return ResourceManager.GetString("Privacy_security_concerns_with_colon", resourceCulture);
            }
        }
        
        public static string Privacy_Shield_Problems_displayname {
            get {
                return ResourceManager.GetString("Privacy_Shield_Problems_displayname", resourceCulture);
            }
        }
        
        public static string PrivacyShieldDetails {
            get {
                return ResourceManager.GetString("PrivacyShieldDetails", resourceCulture);
            }
        }
        
        public static string PrivacyShieldSubtitle {
            get {
                return ResourceManager.GetString("PrivacyShieldSubtitle", resourceCulture);
            }
        }
        
        public static string PrivacyShieldTitle {
            get {
                return ResourceManager.GetString("PrivacyShieldTitle", resourceCulture);
            }
        }
        
        public static string ProblemsView_not_set_to_automatically_resolve {
            get {
                return ResourceManager.GetString("ProblemsView_not_set_to_automatically_resolve", resourceCulture);
            }
        }
        
        public static string proceed_with_download_conf {
            get {
                return ResourceManager.GetString("proceed_with_download_conf", resourceCulture);
            }
        }
        
        public static string process_may_take_several_minutes {
            get {
                return ResourceManager.GetString("process_may_take_several_minutes", resourceCulture);
            }
        }
        
        public static string process_to_recover_deleted_files_canceled {
            get {
                return ResourceManager.GetString("process_to_recover_deleted_files_canceled", resourceCulture);
            }
        }
        
        public static string Product_Configuration {
            get {
                return ResourceManager.GetString("Product_Configuration", resourceCulture);
            }
        }
        
        public static string Product_information_with_colon {
            get {
                return ResourceManager.GetString("Product_information_with_colon", resourceCulture);
            }
        }
        
        public static string Product_License_Error {
            get {
                return ResourceManager.GetString("Product_License_Error", resourceCulture);
            }
        }
        
        public static string program {
            get {
                return ResourceManager.GetString("program", resourceCulture);
            }
        }
        
        public static string Program_Name {
            get {
                return ResourceManager.GetString("Program_Name", resourceCulture);
            }
        }
        
        public static string ProgramAccelerator {
            get {
                return ResourceManager.GetString("ProgramAccelerator", resourceCulture);
            }
        }
        
        public static string ProgramAcceleratorSubtitle {
            get {
                return ResourceManager.GetString("ProgramAcceleratorSubtitle", resourceCulture);
            }
        }
        
        public static string ProgramAcceleratorTM {
            get {
                return ResourceManager.GetString("ProgramAcceleratorTM", resourceCulture);
            }
        }
        
        public static string programs {
            get {
                return ResourceManager.GetString("programs", resourceCulture);
            }
        }
        
        public static string progress_during_virus_spyware_def_updates {
            get {
                return ResourceManager.GetString("progress_during_virus_spyware_def_updates", resourceCulture);
            }
        }
        
        public static string Prompt_before_repairs_optimizations {
            get {
                return ResourceManager.GetString("Prompt_before_repairs_optimizations", resourceCulture);
            }
        }
        
        public static string Prompt_before_restoring_quarantined {
            get {
                return ResourceManager.GetString("Prompt_before_restoring_quarantined", resourceCulture);
            }
        }
        
        public static string Prompt_me {
            get {
                return ResourceManager.GetString("Prompt_me", resourceCulture);
            }
        }
        
        public static string Prompt_permanently_deleting_quarantined_items {
            get {
                return ResourceManager.GetString("Prompt_permanently_deleting_quarantined_items", resourceCulture);
            }
        }
        
        public static string Proxy_requires_authentication {
            get {
                return ResourceManager.GetString("Proxy_requires_authentication", resourceCulture);
            }
        }
        
        public static string Proxy_server {
            get {
                return ResourceManager.GetString("Proxy_server", resourceCulture);
            }
        }
        
        public static string Publisher {
            get {
                return ResourceManager.GetString("Publisher", resourceCulture);
            }
        }
        
        public static string Publisher_with_colon {
            get {
                return ResourceManager.GetString("Publisher_with_colon", resourceCulture);
            }
        }
        
        public static string PurchaseProduct {
            get {
                return ResourceManager.GetString("PurchaseProduct", resourceCulture);
            }
        }
        
        public static string Quantity {
            get {
                return ResourceManager.GetString("Quantity", resourceCulture);
            }
        }
        
        public static string Quarantine {
            get {
                return ResourceManager.GetString("Quarantine", resourceCulture);
            }
        }
        
        public static string Quarantined {
            get {
                return ResourceManager.GetString("Quarantined", resourceCulture);
            }
        }
        
        public static string Quarantined_items {
            get {
                return ResourceManager.GetString("Quarantined_items", resourceCulture);
            }
        }
        
        public static string RAM_Usage {
            get {
                return ResourceManager.GetString("RAM_Usage", resourceCulture);
            }
        }
        
        public static string RAM_Usage_Available_Template {
            get {
                return ResourceManager.GetString("RAM_Usage_Available_Template", resourceCulture);
            }
        }
        
        public static string RAM_Usage_Cached_Template {
            get {
                return ResourceManager.GetString("RAM_Usage_Cached_Template", resourceCulture);
            }
        }
        
        public static string RAMJet_Description {
            get {
                return ResourceManager.GetString("RAMJet_Description", resourceCulture);
            }
        }
        
        public static string RAMJet_is_disabled {
            get {
                return ResourceManager.GetString("RAMJet_is_disabled", resourceCulture);
            }
        }
        
        public static string RAMJet_Recommendation {
            get {
                return ResourceManager.GetString("RAMJet_Recommendation", resourceCulture);
            }
        }
        
        public static string RAMJetDesc {
            get {
                return ResourceManager.GetString("RAMJetDesc", resourceCulture);
            }
        }
        
        public static string Re_activate {
            get {
                return ResourceManager.GetString("Re_activate", resourceCulture);
            }
        }
        
        public static string Re_activate_now {
            get {
                return ResourceManager.GetString("Re_activate_now", resourceCulture);
            }
        }
        
        public static string Re_Activate_Now_ForExpired {
            get {
                return ResourceManager.GetString("Re_Activate_Now_ForExpired", resourceCulture);
            }
        }
        
        public static string re_activate_your_service_msg {
            get {
                return ResourceManager.GetString("re_activate_your_service_msg", resourceCulture);
            }
        }
        
        public static string Re_align_files_on {
            get {
                return ResourceManager.GetString("Re_align_files_on", resourceCulture);
            }
        }
        
        public static string Re_aligned_and_defragmented_files {
            get {
                return ResourceManager.GetString("Re_aligned_and_defragmented_files", resourceCulture);
            }
        }
        
        public static string Re_aligned_files {
            get {
                return ResourceManager.GetString("Re_aligned_files", resourceCulture);
            }
        }
        
        public static string Re_aligning_with_elipsis {
            get {
                return ResourceManager.GetString("Re_aligning_with_elipsis", resourceCulture);
            }
        }
        
        public static string Re_analyze {
            get {
                return ResourceManager.GetString("Re_analyze", resourceCulture);
            }
        }
        
        public static string Re_enter_e_mail_address {
            get {
                return ResourceManager.GetString("Re_enter_e_mail_address", resourceCulture);
            }
        }
        
        public static string Reactivate_now_to_repair {
            get {
                return ResourceManager.GetString("Reactivate_now_to_repair", resourceCulture);
            }
        }
        
        public static string Reading_from_disk {
            get {
                return ResourceManager.GetString("Reading_from_disk", resourceCulture);
            }
        }
        
        public static string Real_time {
            get {
                return ResourceManager.GetString("Real_time", resourceCulture);
            }
        }
        
        public static string Real_time_protection_disabled {
            get {
                return ResourceManager.GetString("Real_time_protection_disabled", resourceCulture);
            }
        }
        
        public static string Real_time_protection_enabled {
            get {
                return ResourceManager.GetString("Real_time_protection_enabled", resourceCulture);
            }
        }
        
        public static string RealTimeStatus_Template_Prevented_since_last {
            get {
                return ResourceManager.GetString("RealTimeStatus_Template_Prevented_since_last", resourceCulture);
            }
        }
        
        public static string RealTimeStatus_Template_total_prevented {
            get {
                return ResourceManager.GetString("RealTimeStatus_Template_total_prevented", resourceCulture);
            }
        }
        
        public static string Reanalyze {
            get {
                return ResourceManager.GetString("Reanalyze", resourceCulture);
            }
        }
        
        public static string Reboot_required_header {
            get {
                return ResourceManager.GetString("Reboot_required_header", resourceCulture);
            }
        }
        
        public static string Reboot_required_message {
            get {
                return ResourceManager.GetString("Reboot_required_message", resourceCulture);
            }
        }
        
        public static string Receive_Side_Scaling_desc {
            get {
                return ResourceManager.GetString("Receive_Side_Scaling_desc", resourceCulture);
            }
        }
        
        public static string Receive_Side_Scaling_recommendation {
            get {
                return ResourceManager.GetString("Receive_Side_Scaling_recommendation", resourceCulture);
            }
        }
        
        public static string Receive_Side_Scaling_State {
            get {
                return ResourceManager.GetString("Receive_Side_Scaling_State", resourceCulture);
            }
        }
        
        public static string Receive_Window_Auto_Tuning_desc {
            get {
                return ResourceManager.GetString("Receive_Window_Auto_Tuning_desc", resourceCulture);
            }
        }
        
        public static string Receive_Window_Auto_Tuning_Level {
            get {
                return ResourceManager.GetString("Receive_Window_Auto_Tuning_Level", resourceCulture);
            }
        }
        
        public static string Receive_Window_Auto_Tuning_recommendation {
            get {
                return ResourceManager.GetString("Receive_Window_Auto_Tuning_recommendation", resourceCulture);
            }
        }
        
        public static string Recommendation {
            get {
                return ResourceManager.GetString("Recommendation", resourceCulture);
            }
        }
        
        public static string Recommendations {
            get {
                return ResourceManager.GetString("Recommendations", resourceCulture);
            }
        }
        
        public static string recommendations_available_for_review {
            get {
                return ResourceManager.GetString("recommendations_available_for_review", resourceCulture);
            }
        }
        
        public static string recommended_copy_files_before {
            get {
                return ResourceManager.GetString("recommended_copy_files_before", resourceCulture);
            }
        }
        
        public static string recommended_uninstall_other_programs {
            get {
                return ResourceManager.GetString("recommended_uninstall_other_programs", resourceCulture);
            }
        }
        
        public static string Recommended_wiping_technique {
            get {
                return ResourceManager.GetString("Recommended_wiping_technique", resourceCulture);
            }
        }
        
        public static string Recover_deleted_files {
            get {
                return ResourceManager.GetString("Recover_deleted_files", resourceCulture);
            }
        }
        
        public static string Recover_deleted_files_desc {
            get {
                return ResourceManager.GetString("Recover_deleted_files_desc", resourceCulture);
            }
        }
        
        public static string Recover_selected_files {
            get {
                return ResourceManager.GetString("Recover_selected_files", resourceCulture);
            }
        }
        
        public static string RecoverDeletedEmailDetails {
            get {
                return ResourceManager.GetString("RecoverDeletedEmailDetails", resourceCulture);
            }
        }
        
        public static string RecoverDeletedEmailSubtitle {
            get {
                return ResourceManager.GetString("RecoverDeletedEmailSubtitle", resourceCulture);
            }
        }
        
        public static string RecoverDeletedFilesDetails {
            get {
                return ResourceManager.GetString("RecoverDeletedFilesDetails", resourceCulture);
            }
        }
        
        public static string RecoverDeletedFilesSubtitle {
            get {
                return ResourceManager.GetString("RecoverDeletedFilesSubtitle", resourceCulture);
            }
        }
        
        public static string RecoverDeletedPicturesAndMoviesDetails {
            get {
                return ResourceManager.GetString("RecoverDeletedPicturesAndMoviesDetails", resourceCulture);
            }
        }
        
        public static string RecoverDeletedPicturesAndMoviesSubtitle {
            get {
                return ResourceManager.GetString("RecoverDeletedPicturesAndMoviesSubtitle", resourceCulture);
            }
        }
        
        public static string Recovered_with_colon {
            get {
                return ResourceManager.GetString("Recovered_with_colon", resourceCulture);
            }
        }
        
        public static string Recovering_deleted_files {
            get {
                return ResourceManager.GetString("Recovering_deleted_files", resourceCulture);
            }
        }
        
        public static string RecoverSongsAndSoundsDetails {
            get {
                return ResourceManager.GetString("RecoverSongsAndSoundsDetails", resourceCulture);
            }
        }
        
        public static string RecoverSongsAndSoundsSubtitle {
            get {
                return ResourceManager.GetString("RecoverSongsAndSoundsSubtitle", resourceCulture);
            }
        }
        
        public static string Recovery_details {
            get {
                return ResourceManager.GetString("Recovery_details", resourceCulture);
            }
        }
        
        public static string Recovery_location {
            get {
                return ResourceManager.GetString("Recovery_location", resourceCulture);
            }
        }
        
        public static string Refresh_anti_malware_status {
            get {
                return ResourceManager.GetString("Refresh_anti_malware_status", resourceCulture);
            }
        }
        
        public static string Refresh_firewall_status {
            get {
                return ResourceManager.GetString("Refresh_firewall_status", resourceCulture);
            }
        }
        
        public static string Refresh_list {
            get {
                return ResourceManager.GetString("Refresh_list", resourceCulture);
            }
        }
        
        public static string Refresh_stats {
            get {
                return ResourceManager.GetString("Refresh_stats", resourceCulture);
            }
        }
        
        public static string Registry {
            get {
                return ResourceManager.GetString("Registry", resourceCulture);
            }
        }
        
        public static string Registry_access_speed_desc {
            get {
                return ResourceManager.GetString("Registry_access_speed_desc", resourceCulture);
            }
        }
        
        public static string Registry_errors {
            get {
                return ResourceManager.GetString("Registry_errors", resourceCulture);
            }
        }
        
        public static string Registry_Startup_with_colon {
            get {
                return ResourceManager.GetString("Registry_Startup_with_colon", resourceCulture);
            }
        }
        
        public static string RegistryTuner {
            get {
                return ResourceManager.GetString("RegistryTuner", resourceCulture);
            }
        }
        
        public static string Remind_me_later {
            get {
                return ResourceManager.GetString("Remind_me_later", resourceCulture);
            }
        }
        
        public static string Remove_from_list {
            get {
                return ResourceManager.GetString("Remove_from_list", resourceCulture);
            }
        }
        
        public static string Remove_Installed_Programs {
            get {
                return ResourceManager.GetString("Remove_Installed_Programs", resourceCulture);
            }
        }
        
        public static string Remove_Internet_junk_files_now {
            get {
                return ResourceManager.GetString("Remove_Internet_junk_files_now", resourceCulture);
            }
        }
        
        public static string Remove_Software_Redundancies {
            get {
                return ResourceManager.GetString("Remove_Software_Redundancies", resourceCulture);
            }
        }
        
        public static string Remove_system_clutter_now {
            get {
                return ResourceManager.GetString("Remove_system_clutter_now", resourceCulture);
            }
        }
        
        public static string Remove_Windows_junk_files_now {
            get {
                return ResourceManager.GetString("Remove_Windows_junk_files_now", resourceCulture);
            }
        }
        
        public static string Repair {
            get {
                return ResourceManager.GetString("Repair", resourceCulture);
            }
        }
    }
}
