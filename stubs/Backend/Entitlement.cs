// Stand-in for the back-end SDK's licence side: talnenia.Controller.EntitlementController (with
// its clerk and EntitlementErrorCode), the entitlement service client talnenia.EntitlementLib and
// talnenia.EntitlementDefinitions.Entitlements. It answers as a product that was never activated
// and it always refuses: no serial number exists, every serial or e-mail check answers
// EntitlementErrorCode.ErrorCodeFour (activation key not found), the entitlement request raises
// its ErrorEvent, the service counts as expired, every feature gate is closed and no repair quota
// is granted. Nothing (setting, date, environment variable) changes that.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Logging;
using talnenia.Common;
using talnenia.Controller.SQLite;
using talnenia.EntitlementDefinitions.Entitlements;
using talnenia.EntitlementLib;

namespace talnenia.Controller
{
    /// <summary>
    /// Activation answers. ErrorCodeOne..ErrorCodeTen are the numbered codes the dashboard shows;
    /// the named codes are the ones the activation screen maps to its own screens, and take numbers
    /// apart from those so that a numbered code passes its mapping unchanged.
    /// </summary>
    public enum EntitlementErrorCode
    {
        SerialNumberSuccess = 0,
        ErrorCodeOne = 1,
        ErrorCodeTwo = 2,
        ErrorCodeThree = 3,
        ErrorCodeFour = 4,
        ErrorCodeSix = 6,
        ErrorCodeSeven = 7,
        ErrorCodeEight = 8,
        ErrorCodeNine = 9,
        ErrorCodeTen = 10,
        NoInternetError = 11,
        OtherValidSerialNumber = 12,
        ProductLimitReached = 13,
        ClientError = 14,
        ClientPwdError = 15,
        InvalidSerialNumber = 16,
        SerialNumberNeedsUpdate = 17,
        OemDisabledSerialNumber = 18,
        SerialNumberFraud = 19,
        UnknownResponseError = 20,
        RetailLimitReached = 21,
        SerialNumberExpired = 22,
    }

    /// <summary>
    /// Holds the last entitlement response: none was ever received, so an empty one.
    /// </summary>
    public partial class EntitlementClerk
    {
        private readonly EntitlementResponseMessage m_Response = new EntitlementResponseMessage();

        public EntitlementResponseMessage EntitlementResponse { get { return m_Response; } }
    }

    public partial class EntitlementController
    {
        private static readonly EntitlementController s_Instance = new EntitlementController();
        private static readonly EntitlementClerk s_Clerk = new EntitlementClerk();
        private static bool s_Initialized;

        /// <summary>
        /// The answer of every activation check: activation key not found.
        /// </summary>
        private const EntitlementErrorCode Refusal = EntitlementErrorCode.ErrorCodeFour;

        public static EntitlementController Instance { get { return s_Instance; } }

        public static EntitlementClerk Clerk { get { return s_Clerk; } }

        /// <summary>
        /// Raised when the entitled product or its features change: never, here.
        /// </summary>
        public event EventHandler ProductChangedEvent;

        public event EventHandler EntitlementUpdateFinishedEvent;

        /// <summary>
        /// Loads the entitlement: there is none to load or refresh, so it finishes at once with
        /// the product unchanged.
        /// </summary>
        public void Initialize(bool forceRefresh)
        {
            s_Initialized = true;
            Controller.Log("EntitlementController.Initialize(" + forceRefresh + "): product not activated", Category.Info, Priority.Low);
            var finished = EntitlementUpdateFinishedEvent;
            if (finished != null)
                finished(this, EventArgs.Empty);
        }

        /// <summary>
        /// Checks a serial number, or with an empty serial looks one up by e-mail. Answers the
        /// refusal code as text, as the service's numeric answers are.
        /// </summary>
        public Task<string> CheckSerialNumber(string serialNumber, string email)
        {
            Controller.Log("EntitlementController.CheckSerialNumber: refused (" + Refusal + ")", Category.Info, Priority.Low);
            return Task.FromResult(((int)Refusal).ToString());
        }

        public static bool IsInitialized { get { return s_Initialized; } }

        /// <summary>
        /// The edition installed: a serial-number edition (neither "scan" nor "free").
        /// </summary>
        public static string GetProductName() { return "Standard"; }

        public static bool IsRetailProduct { get { return false; } }
        public static bool IsFreeProduct { get { return false; } }
        public static bool IsScanProduct { get { return false; } }
        public static bool CheckForSerialNumber { get { return true; } }
        public static bool IsSerialNumberExist { get { return false; } }
        public static bool IsKeylessState { get { return true; } }
        public static LicenseState LicenseState { get { return LicenseState.NoKey; } }

        /// <summary>
        /// The licence server refuses: no service period is in force.
        /// </summary>
        public static bool IsServiceExpired { get { return true; } }
        public static string GetProductExpiryDateInDB() { return ""; }

        // Feature gates: all closed.
        public static bool IsSystemShield { get { return false; } }
        public static bool IsSearchRecovery { get { return false; } }
        public static bool IsDriveScrubber { get { return false; } }
        public static bool ActiveCare { get { return false; } }
        public static bool LiveBoost { get { return false; } }
        public static bool Repair { get { return false; } }
        public static bool RunOnStart { get { return false; } }
        public static bool IsTudsPostEnabled { get { return false; } }
        public static bool IsTUDsUpdateEnabled { get { return false; } }
        public static bool IsProductUpdateEnabled { get { return false; } }

        // Repair quota: none granted.
        public static int GetFeatureInt(EntitlementFeatureType feature) { return 0; }
        public static bool IsLimitCountAvailable(int limit, string counterKey) { return false; }

        /// <summary>
        /// Nothing to count: no quota was granted.
        /// </summary>
        public static void IncrementLimitCount(int limit, string counterKey)
        {
        }

        /// <summary>
        /// True until the first-run screens clear it; kept in the settings store.
        /// </summary>
        public static bool IsFirstTimeUse
        {
            get { return UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, "IsFirstTimeUse") != false.ToString(); }
            set { UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, "IsFirstTimeUse", value, true); }
        }

        // The vendor's web pages: this back end knows none, so the links are empty.
        public static string WhyDoesNotEmailWork() { return ""; }
        public static string ILostMyActivationKey() { return ""; }
        public static string NeedHelpEnteringActivationKey() { return ""; }
        public static string CannotActivateSoftware() { return ""; }
        public static string GetFixNowLink() { return ""; }
        public static string GetAddTimeLink() { return ""; }
        public static string GetPrivacyPolicy() { return ""; }
        public static string GetHelpLink() { return ""; }
        public static string NoAntivirusInstalled() { return ""; }
        public static string NoFirewallInstalled() { return ""; }
    }
}

namespace talnenia.EntitlementLib
{
    /// <summary>
    /// Client of the entitlement service. No entitlement exists: every request is answered
    /// through ErrorEvent, before GetEntitlement returns.
    /// </summary>
    public partial class EntitlementManager
    {
        private static readonly EntitlementManager s_Instance = new EntitlementManager();
        private string m_Url;

        public static EntitlementManager Instance { get { return s_Instance; } }

        public event EventHandler<EventArgs<EntitlementResponseMessage>> GetEntitlementsEvent;
        public event EventHandler<EventArgs<Dictionary<string, string>>> ErrorEvent;

        public void Initialize(string entitlementUrl)
        {
            m_Url = entitlementUrl;
        }

        public void GetEntitlement(EntitlementRequest request)
        {
            var errors = new Dictionary<string, string>
            {
                { "ErrorCode", ((int)talnenia.Controller.EntitlementErrorCode.ErrorCodeFour).ToString() },
                { "Message", "No entitlement exists for this product: it was never activated." },
                { "Url", m_Url ?? "" },
            };
            var handler = ErrorEvent;
            if (handler != null)
                handler(this, new EventArgs<Dictionary<string, string>>(errors));
        }
    }

    public partial class EntitlementRequest
    {
        public string MACAddress { get; set; }
        public string EmailAddress { get; set; }
        public string SerialNumber { get; set; }
        public Guid ECommId { get; set; }
        public Guid ProductId { get; set; }
    }

    /// <summary>
    /// An entitlement answer. None is ever received, so only the empty one exists.
    /// </summary>
    public partial class EntitlementResponseMessage
    {
        public bool IsSNValid { get { return false; } }
        public int InstallType { get { return 0; } }
        public string BaseUpdateUrl { get { return ""; } }
        public string ProductVersion { get { return ""; } }
        public Guid ProductId { get { return Guid.Empty; } }
        public string SerialNumber { get { return ""; } }
        public string ProductName { get { return ""; } }
    }
}

namespace talnenia.EntitlementDefinitions.Entitlements
{
    public partial class EventArgs<T> : EventArgs
    {
        public EventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; private set; }
    }

    public enum EntitlementFeatureType
    {
        RepairCount,
    }
}
