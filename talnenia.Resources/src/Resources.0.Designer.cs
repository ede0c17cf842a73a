namespace talnenia.Resources.Resources {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("talnenia.Resources.Resources.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string _ActiveCare {
            get {
                return ResourceManager.GetString("_ActiveCare", resourceCulture);
            }
        }
        
        public static string AcceleratedFilesDisplayTemplate {
            get {
                return ResourceManager.GetString("AcceleratedFilesDisplayTemplate", resourceCulture);
            }
        }
        
        public static string Activation_Key_not_found_Please_try_again {
            get {
                return ResourceManager.GetString("Activation_Key_not_found_Please_try_again", resourceCulture);
            }
        }
        
        public static string activation_service_temporarily_down_wait_try_again {
            get {
                return ResourceManager.GetString("activation_service_temporarily_down_wait_try_again", resourceCulture);
            }
        }
        
        public static string ActiveCare_Recommendation {
            get {
                return ResourceManager.GetString("ActiveCare_Recommendation", resourceCulture);
            }
        }
        
        public static string An_internet_connection_required {
            get {
                return ResourceManager.GetString("An_internet_connection_required", resourceCulture);
            }
        }
        
        public static string Analyzing_now_with_elipses {
            get {
                return ResourceManager.GetString("Analyzing_now_with_elipses", resourceCulture);
            }
        }
        
        public static string Cancelling {
            get {
                return ResourceManager.GetString("Cancelling", resourceCulture);
            }
        }
        
        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        public static string Click_to_add_time_now {
            get {
                return ResourceManager.GetString("Click_to_add_time_now", resourceCulture);
            }
        }
        
        public static string CoreUsage_Template_cores_available {
            get {
                return ResourceManager.GetString("CoreUsage_Template_cores_available", resourceCulture);
            }
        }
        
        public static string CoreUsage_Template_lags_prevented {
            get {
                return ResourceManager.GetString("CoreUsage_Template_lags_prevented", resourceCulture);
            }
        }
        
        public static string CPUSpeed_Template_GHZ_frequency {
            get {
                return ResourceManager.GetString("CPUSpeed_Template_GHZ_frequency", resourceCulture);
            }
        }
        
        public static string DataDefragmentedFilesDisplayNoDefreg {
            get {
                return ResourceManager.GetString("DataDefragmentedFilesDisplayNoDefreg", resourceCulture);
            }
        }
        
        public static string DefragmentedFilesDisplayNoDefreg {
            get {
                return ResourceManager.GetString("DefragmentedFilesDisplayNoDefreg", resourceCulture);
            }
        }
        
        public static string DefragmentedFilesDisplayTemplate {
            get {
                return ResourceManager.GetString("DefragmentedFilesDisplayTemplate", resourceCulture);
            }
        }
        
        public static string Defragmenting_system_memory_with_elipsis {
            get {
                return ResourceManager.GetString("Defragmenting_system_memory_with_elipsis", resourceCulture);
            }
        }
        
        public static string Discovered_by {
            get {
                return ResourceManager.GetString("Discovered_by", resourceCulture);
            }
        }
        
        public static string DontShowToolAgain {
            get {
                return ResourceManager.GetString("DontShowToolAgain", resourceCulture);
            }
        }
        
        public static string DriveTypeRegular {
            get {
                return ResourceManager.GetString("DriveTypeRegular", resourceCulture);
            }
        }
        
        public static string DriveTypeSSD {
            get {
                return ResourceManager.GetString("DriveTypeSSD", resourceCulture);
            }
        }
        
        public static string E_mail_not_found_error {
            get {
                return ResourceManager.GetString("E_mail_not_found_error", resourceCulture);
            }
        }
        
        public static string Error_four_customer_care_suggestion {
            get {
                return ResourceManager.GetString("Error_four_customer_care_suggestion", resourceCulture);
            }
        }
        
        public static string Error_four_with_colon {
            get {
                return ResourceManager.GetString("Error_four_with_colon", resourceCulture);
            }
        }
        
        public static string Error_nine_customer_care_suggestion {
            get {
                return ResourceManager.GetString("Error_nine_customer_care_suggestion", resourceCulture);
            }
        }
        
        public static string Error_nine_with_colon {
            get {
                return ResourceManager.GetString("Error_nine_with_colon", resourceCulture);
            }
        }
        
        public static string Error_one_customer_care_suggestion {
            get {
                return ResourceManager.GetString("Error_one_customer_care_suggestion", resourceCulture);
            }
        }
        
        public static string Error_one_with_colon {
            get {
                return ResourceManager.GetString("Error_one_with_colon", resourceCulture);
            }
        }
        
        public static string Error_seven_customer_care_suggestion {
            get {
                return ResourceManager.GetString("Error_seven_customer_care_suggestion", resourceCulture);
            }
        }
        
        public static string Error_seven_msg {
            get {
                return ResourceManager.GetString("Error_seven_msg", resourceCulture);
            }
        }
        
        public static string Error_seven_with_colon {
            get {
                return ResourceManager.GetString("Error_seven_with_colon", resourceCulture);
            }
        }
        
        public static string Error_six_customer_care_suggestion {
            get {
                return ResourceManager.GetString("Error_six_customer_care_suggestion", resourceCulture);
            }
        }
        
        public static string Error_six_msg {
            get {
                return ResourceManager.GetString("Error_six_msg", resourceCulture);
            }
        }
        
        public static string Error_six_with_colon {
            get {
                return ResourceManager.GetString("Error_six_with_colon", resourceCulture);
            }
        }
        
        public static string Error_three_customer_care_suggestion {
            get {
                return ResourceManager.GetString("Error_three_customer_care_suggestion", resourceCulture);
            }
        }
        
        public static string Error_three_with_colon {
            get {
                return ResourceManager.GetString("Error_three_with_colon", resourceCulture);
            }
        }
        
        public static string Error_two_customer_care_suggestion {
            get {
                return ResourceManager.GetString("Error_two_customer_care_suggestion", resourceCulture);
            }
        }
        
        public static string Error_two_with_colon {
            get {
                return ResourceManager.GetString("Error_two_with_colon", resourceCulture);
            }
        }
        
        public static string Expires {
            get {
                return ResourceManager.GetString("Expires", resourceCulture);
            }
        }
        
        public static string GeneralProperty_Disable {
            get {
                return ResourceManager.GetString("GeneralProperty_Disable", resourceCulture);
            }
        }
        
        public static string GeneralProperty_Enable {
            get {
                return ResourceManager.GetString("GeneralProperty_Enable", resourceCulture);
            }
        }
        
        public static string History_Template_App_updated {
            get {
                return ResourceManager.GetString("History_Template_App_updated", resourceCulture);
            }
        }
        
        public static string History_Template_AVDefs_updated {
            get {
                return ResourceManager.GetString("History_Template_AVDefs_updated", resourceCulture);
            }
        }
        
        public static string History_Template_TUDs_updated {
            get {
                return ResourceManager.GetString("History_Template_TUDs_updated", resourceCulture);
            }
        }
        
        public static string issue {
            get {
                return ResourceManager.GetString("issue", resourceCulture);
            }
        }
        
        public static string Issues {
            get {
                return ResourceManager.GetString("Issues", resourceCulture);
            }
        }
        
        public static string Last_analyzed_days_ago {
            get {
                return ResourceManager.GetString("Last_analyzed_days_ago", resourceCulture);
            }
        }
        
        public static string Last_analyzed_hours_ago {
            get {
                return ResourceManager.GetString("Last_analyzed_hours_ago", resourceCulture);
            }
        }
        
        public static string Last_analyzed_minutes_ago {
            get {
                return ResourceManager.GetString("Last_analyzed_minutes_ago", resourceCulture);
            }
        }
        
        public static string Last_analyzed_seconds_ago {
            get {
                return ResourceManager.GetString("Last_analyzed_seconds_ago", resourceCulture);
            }
        }
        
        public static string LB_Config_PowerSense_None {
            get {
                return ResourceManager.GetString("LB_Config_PowerSense_None", resourceCulture);
            }
        }
        
        public static string LB_MPS_CurrentlyActive {
            get {
                return ResourceManager.GetString("LB_MPS_CurrentlyActive", resourceCulture);
            }
        }
        
        public static string LB_MPS_CurrentlyInactive {
            get {
                return ResourceManager.GetString("LB_MPS_CurrentlyInactive", resourceCulture);
            }
        }
        
        public static string LB_RealTimeBoostingOff {
            get {
                return ResourceManager.GetString("LB_RealTimeBoostingOff", resourceCulture);
            }
        }
        
        public static string LB_RealTimeBoostingON {
            get {
                return ResourceManager.GetString("LB_RealTimeBoostingON", resourceCulture);
            }
        }
        
        public static string LB_RealTimeBoostingPartialON {
            get {
                return ResourceManager.GetString("LB_RealTimeBoostingPartialON", resourceCulture);
            }
        }
        
        public static string Lowercase_issues {
            get {
                return ResourceManager.GetString("Lowercase_issues", resourceCulture);
            }
        }
        
        public static string MemoryMech_Template_Available {
            get {
                return ResourceManager.GetString("MemoryMech_Template_Available", resourceCulture);
            }
        }
        
        public static string MemoryMech_Template_Header_text {
            get {
                return ResourceManager.GetString("MemoryMech_Template_Header_text", resourceCulture);
            }
        }
        
        public static string MemoryMech_Template_In_Use {
            get {
                return ResourceManager.GetString("MemoryMech_Template_In_Use", resourceCulture);
            }
        }
        
        public static string MemoryMech_Template_Recovered {
            get {
                return ResourceManager.GetString("MemoryMech_Template_Recovered", resourceCulture);
            }
        }
        
        public static string MemoryMech_Template_Total {
            get {
                return ResourceManager.GetString("MemoryMech_Template_Total", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NB_Automatic {
            get {
                return ResourceManager.GetString("NB_Automatic", resourceCulture);
            }
        }
        
        public static string NB_Ctcp {
            get {
                return ResourceManager.GetString("NB_Ctcp", resourceCulture);
            }
        }
        
        public static string NB_Default {
            get {
                return ResourceManager.GetString("NB_Default", resourceCulture);
            }
        }
        
        public static string NB_Disabled {
            get {
                return ResourceManager.GetString("NB_Disabled", resourceCulture);
            }
        }
        
        public static string NB_Enabled {
            get {
                return ResourceManager.GetString("NB_Enabled", resourceCulture);
            }
        }
        
        public static string NB_Experimental {
            get {
                return ResourceManager.GetString("NB_Experimental", resourceCulture);
            }
        }
        
        public static string NB_Highlyrestricted {
            get {
                return ResourceManager.GetString("NB_Highlyrestricted", resourceCulture);
            }
        }
        
        public static string NB_None {
            get {
                return ResourceManager.GetString("NB_None", resourceCulture);
            }
        }
        
        public static string NB_Normal {
            get {
                return ResourceManager.GetString("NB_Normal", resourceCulture);
            }
        }
        
        public static string NB_Restricted {
            get {
                return ResourceManager.GetString("NB_Restricted", resourceCulture);
            }
        }
        
        public static string NetBooster_DNS_Recommended {
            get {
                return ResourceManager.GetString("NetBooster_DNS_Recommended", resourceCulture);
            }
        }
        
        public static string NetBoosterDNS_Current {
            get {
                return ResourceManager.GetString("NetBoosterDNS_Current", resourceCulture);
            }
        }
        
        public static string NetBoosterDNSKeepCurrent {
            get {
                return ResourceManager.GetString("NetBoosterDNSKeepCurrent", resourceCulture);
            }
        }
        
        public static string RepairingNow {
            get {
                return ResourceManager.GetString("RepairingNow", resourceCulture);
            }
        }
        
        public static string ResultsOutputText_PCCleanup {
            get {
                return ResourceManager.GetString("ResultsOutputText_PCCleanup", resourceCulture);
            }
        }
        
        public static string ResultsOutputText_PCCleanupRepaired {
            get {
                return ResourceManager.GetString("ResultsOutputText_PCCleanupRepaired", resourceCulture);
            }
        }
        
        public static string ResultsOutputText_SearchNRecover {
            get {
                return ResourceManager.GetString("ResultsOutputText_SearchNRecover", resourceCulture);
            }
        }
        
        public static string SearchNRecover_ItemsSelectedCount {
            get {
                return ResourceManager.GetString("SearchNRecover_ItemsSelectedCount", resourceCulture);
            }
        }
        
        public static string Service_Expired {
            get {
                return ResourceManager.GetString("Service_Expired", resourceCulture);
            }
        }
        
        public static string ServiceStatus {
            get {
                return ResourceManager.GetString("ServiceStatus", resourceCulture);
            }
        }
    }
}
