/*
 * Drives the activation dialog through bound flags: three entry screens for e-mail, serial number
 * and retail activation, and result panels of which SetViewState leaves at most one showing.
 * OnActivateNowEvent picks the starting screen from the product name and stored user settings, and
 * the Show*ScreenClick methods switch screens after that. Each activation handler validates its
 * input, calls CheckSerialNumberThread to run CheckForSerialNumber on a worker thread, and maps
 * the returned code to a panel through SetViewState. IsActivationEnabled is cleared while input is
 * checked and set again once a handler finishes. The entry-screen flags are saved before the check
 * and put back after it. A success calls EntitlementFound, which re-initialises the entitlement
 * controller, and the help commands open browser links from EntitlementController.
 */
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.EntitlementLib;
using talnenia.Controller.SQLite;
using talnenia.EntitlementDefinitions.Entitlements;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Windows;
using talnenia.Infrastructure.Events;

namespace talnenia.Infrastructure.Utils
{
    /// <summary>
    /// Registered as a shared MEF part, so every importer gets the same instance and the entered
    /// e-mail, serial number and screen flags persist between openings of the activation UI.
    /// </summary>
    [Export(typeof(SerialNumberValidationViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SerialNumberValidationViewModel : NotificationObject
    {
        #region Private Fields

        /// <summary>
        /// Both fragments are matched against a product name that has already been lower-cased, so
        /// they must stay in lower case or they will never match.
        /// </summary>
        private static String ScanProductName  = "scan";
        private static String FreeProductName  = "free";
        /// <summary>
        /// The three text fields start empty rather than null, and OnActivateNowEvent resets them
        /// to empty, so the Trim and Replace calls in the handlers have a string to work on.
        /// </summary>
        private string emailAddress = "";
        private string emailAddress2 = "";
        private string serialNumber = "";
        private bool emailDisplayState = false;
        /// <summary>
        /// Starts true so the activate button is usable before any attempt. Each handler clears it
        /// while it works and sets it again at the end.
        /// </summary>
        private bool isActivationEnabled = true;
        private bool showFreeMsg = false;
        private bool showScanMsg = false;
        private bool showStdProMsg = false;
        private bool showFreeScanMsg = false;
        private bool serialNumberDisplayState = false;
        private bool retailDisplayState = false;
        private bool successDisplayState = false;
        private bool searchingDisplayState = false;
        private bool serialNumberEntryErrorState3 = false;
        private bool mismatchEmailErrorState = false;
        private bool emailEntryState = false;
        private bool invalidEmailState = false;
        private bool errorOneState = false;
        private bool errorTwoState = false;
        private bool errorFourState = false;
        private bool errorSixState = false;
        private bool errorSevenState = false;
        private bool emailErrorNineState = false;
        #endregion

        #region Property members
        // Properties
        public OnCloseRequestEvent CloseSerialNumberUI { get; set; }

        // Commands
		public ICommand EmailActivationCommand { get; set; }
        /// <summary>
        /// Each command is a DelegateCommand bound to a private click handler in the constructor.
        /// None has a can-execute check, so IsActivationEnabled is the only gate on repeated
        /// clicks.
        /// </summary>
        public ICommand SerialNumberActivationCommand { get; set; }
        public ICommand RetailActivationCommand { get; set; }
        public ICommand ShowEmailScreenCommand { get; set; }
        public ICommand ShowSerialNumberScreenCommand { get; set; }
        public ICommand ShowRetailActivationCommand { get; set; }
        public ICommand WhyDoesNotEmailWorkCommand { get; set; }
        public ICommand ILostMyActivationKeyCommand { get; set; }
        public ICommand NeedHelpEnteringActivationKeyCommand { get; set; }
        public ICommand CannotActivateSoftwareCommand { get; set; }
        public ICommand ReactivateNowCommand { get; set; }
        public ICommand PrivacyPolicyCommand { get; set; }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, including the trimmed value that
        /// ValidateEmail writes back, so the box shows the trimmed address.
        /// </summary>
        public string EmailAddress
        {
            get { return emailAddress; }
            set
            {
                emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
            }
        }

        /// <summary>
        /// The confirmation field. ValidateEmail compares it with EmailAddress ignoring case and
        /// validates it with the same pattern.
        /// </summary>
        public string EmailAddress2
        {
            get { return emailAddress2; }
            set
            {
                emailAddress2 = value;
                RaisePropertyChanged(() => EmailAddress2);
            }
        }

        /// <summary>
        /// The click handlers read and write the backing field serialNumber directly. The trimming
        /// and dash removal done there therefore raise no change notification through this setter.
        /// </summary>
        public string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                serialNumber = value;
                RaisePropertyChanged(() => SerialNumber);
            }
        }

        public bool EmailDisplayState
        {
            get { return emailDisplayState; }
            set
            {
                emailDisplayState = value;
                RaisePropertyChanged(() => EmailDisplayState);
            }
        }

        /// <summary>
        /// Set only by OnActivateNowEvent. ShowScanMsg also decides which path EmailActivationClick
        /// takes, so it is a behaviour switch as well as a message flag.
        /// </summary>
        public bool ShowFreeMsg
        {
            get { return showFreeMsg; }
            set
            {
                showFreeMsg = value;
                RaisePropertyChanged(() => ShowFreeMsg);
            }
        }

        public bool ShowScanMsg
        {
            get { return showScanMsg; }
            set
            {
                showScanMsg = value;
                RaisePropertyChanged(() => ShowScanMsg); ;
            }
        }

        /// <summary>
        /// Show*ScreenClick sets this flag and ShowStdProMsg as opposites. The retail screen and
        /// every error result set both to false.
        /// </summary>
        public bool ShowFreeScanMsg
        {
            get { return showFreeScanMsg; }
            set
            {
                showFreeScanMsg = value;
                RaisePropertyChanged(() => ShowFreeScanMsg);
            }
        }

        public bool ShowStdProMsg
        {
            get { return showStdProMsg; }
            set
            {
                showStdProMsg = value;
                RaisePropertyChanged(() => ShowStdProMsg);
            }
        }

        /// <summary>
        /// One of the three entry-screen flags, with EmailEntryState and RetailDisplayState. The
        /// Show*ScreenClick methods set exactly one of the three to true.
        /// </summary>
        public bool SerialNumberDisplayState
        {
            get { return serialNumberDisplayState; }
            set
            {
                serialNumberDisplayState = value;
                RaisePropertyChanged(() => SerialNumberDisplayState);
            }
        }

        public bool RetailDisplayState
        {
            get { return retailDisplayState; }
            set
            {
                retailDisplayState = value;
                RaisePropertyChanged(() => RetailDisplayState);
            }
        }

        public bool SuccessDisplayState
        {
            get { return successDisplayState; }
            set
            {
                successDisplayState = value;
                RaisePropertyChanged(() => SuccessDisplayState);
            }
        }

        /// <summary>
        /// Set by SetViewState when a check starts. Any later SetViewState call for another state
        /// clears it.
        /// </summary>
        public bool SearchingDisplayState
        {
            get { return searchingDisplayState; }
            set
            {
                searchingDisplayState = value;
                RaisePropertyChanged(() => SearchingDisplayState);
            }
        }

        /// <summary>
        /// Unlike the other error flags, error three also hides the serial and e-mail entry screens
        /// when it is shown. See SetViewState.
        /// </summary>
        public bool SerialNumberEntryErrorState3
        {
            get { return serialNumberEntryErrorState3; }
            set
            {
                serialNumberEntryErrorState3 = value;
                RaisePropertyChanged(() => SerialNumberEntryErrorState3);
            }
        }

        public bool MismatchEmailErrorState
        {
            get { return mismatchEmailErrorState; }
            set
            {
                mismatchEmailErrorState = value;
                RaisePropertyChanged(() => MismatchEmailErrorState);
            }
        }

        public bool EmailEntryState
        {
            get { return emailEntryState; }
            set
            {
                emailEntryState = value;
                RaisePropertyChanged(() => EmailEntryState);
            }
        }

        public bool InvalidEmailState
        {
            get { return invalidEmailState; }
            set
            {
                invalidEmailState = value;
                RaisePropertyChanged(() => InvalidEmailState);
            }
        }

        public bool ErrorOneState
        {
            get { return errorOneState; }
            set
            {
                errorOneState = value;
                RaisePropertyChanged(() => ErrorOneState);
            }
        }

        public bool ErrorTwoState
        {
            get { return errorTwoState; }
            set
            {
                errorTwoState = value;
                RaisePropertyChanged(() => ErrorTwoState);
            }
        }

        public bool ErrorFourState
        {
            get { return errorFourState; }
            set
            {
                errorFourState = value;
                RaisePropertyChanged(() => ErrorFourState);
            }
        }

        public bool ErrorSixState
        {
            get { return errorSixState; }
            set
            {
                errorSixState = value;
                RaisePropertyChanged(() => ErrorSixState);
            }
        }

        public bool ErrorSevenState
        {
            get { return errorSevenState; }
            set
            {
                errorSevenState = value;
                RaisePropertyChanged(() => ErrorSevenState);
            }
        }

        public bool EmailErrorNineState
        {
            get { return emailErrorNineState; }
            set
            {
                emailErrorNineState = value;
                RaisePropertyChanged(() => EmailErrorNineState);
            }
        }

        /// <summary>
        /// The early returns in SerialNumberActivationClick and ValidateEmail leave this flag at
        /// whatever value it had.
        /// </summary>
        public bool IsActivationEnabled
        {
            get { return isActivationEnabled; }
            set
            {
                isActivationEnabled = value;
                RaisePropertyChanged(() => IsActivationEnabled);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// MEF supplies the event aggregator when it builds the single shared instance.
        /// </summary>
        [ImportingConstructor]
        public SerialNumberValidationViewModel(IEventAggregator eventAggregator)
        {
            EmailActivationCommand = new DelegateCommand(EmailActivationClick);
            SerialNumberActivationCommand = new DelegateCommand(SerialNumberActivationClick);
            RetailActivationCommand = new DelegateCommand(RetailActivationClick);
            ShowSerialNumberScreenCommand = new DelegateCommand(ShowSerialNumberScreenClick);
            ShowEmailScreenCommand = new DelegateCommand(ShowEmailScreenClick);
            ShowRetailActivationCommand = new DelegateCommand(ShowRetailScreenClick);
            WhyDoesNotEmailWorkCommand = new DelegateCommand(WhyDoesNotEmailWorkClick);
            ILostMyActivationKeyCommand = new DelegateCommand(ILostMyActivationKeyClick);
            NeedHelpEnteringActivationKeyCommand = new DelegateCommand(NeedHelpEnteringActivationKeyClick);
            CannotActivateSoftwareCommand = new DelegateCommand(CannotActivateSoftwareClick);
            ReactivateNowCommand = new DelegateCommand(ReactivateNowClick);
            PrivacyPolicyCommand = new DelegateCommand(PrivacyPolicyClick);
            
            // The product-name test runs once here, so the message choice is in place before any
            // screen is opened. Each screen switch works it out again.
            ShowFreeScanMsg = IsFreeOrScan();
            ShowStdProMsg = !ShowFreeScanMsg;
        }

        #endregion

        #region Closing events
        
        /// <summary>
        /// Selects the panel SetViewState shows. DS_SerialNumberDisplayState and DS_EmailEntryState
        /// have no case of their own there and reach the default branch.
        /// </summary>
        internal enum DisplayState
        {
            DS_SerialNumberDisplayState,
            DS_SuccessDisplayState,
            DS_SearchingDisplayState,
            DS_MismatchEmailErrorState,
            DS_SerialNumberEntryErrorState3,
            DS_EmailEntryState,
            DS_InvalidEmailState,
            DS_ErrorOneState,
            DS_ErrorTwoState,
            DS_ErrorFourState,
            DS_ErrorSixState,
            DS_ErrorSevenState,
            DS_EmailErrorNineState,
        }

        // Show Email activation
        public void OnActivateNowEvent()
        {
            // Clearing all three inputs first means a reopened dialog never starts with the
            // address or serial from an earlier attempt.
            EmailAddress = string.Empty;
            EmailAddress2 = string.Empty;
            SerialNumber = string.Empty;

            // When the product name is null or empty nothing else happens: no screen is chosen,
            // and the entry and message flags keep their previous values.
            string productName = EntitlementController.GetProductName();

            if (!string.IsNullOrEmpty(productName))
            {
                // Stored address from the user settings table. It only affects the scan branch
                // below.
                string email = UserDBController.Instance.SelectValue(ControllerTables.UserSettingsTable, ControllerConstants.EmailAddress);
                productName = productName.ToLower();
                bool emailActivation = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, ControllerConstants.IsEmailActivation);

                // The branches are tried in order: retail, then the stored e-mail-activation
                // setting, then scan with no stored address, then free, then serial. Example: the
                // name "Scan Pro" with a stored address lowers to "scan pro". The scan branch is
                // skipped because an address exists, "free" is not found, and the serial-number
                // screen opens.
                if (EntitlementController.IsRetailProduct)
                {
                    ShowFreeMsg = false;
                    ShowScanMsg = false;
                    // The retail screen itself turns off both product message flags, so only the
                    // free and scan flags are cleared here.
                    ShowRetailScreenClick();
                }
                else if (emailActivation)
                {
                    ShowFreeMsg = false;
                    ShowScanMsg = false;                   
                    ShowEmailScreenClick();
                }
                else if (productName.Contains(ScanProductName) && string.IsNullOrEmpty(email))  // Show Scan email activation
                {
                    ShowFreeMsg = false;
                    ShowScanMsg = true;                    
                    ShowEmailScreenClick();
                }
                else if (productName.Contains(FreeProductName))                                 // Show Free email activation
                {
                    ShowFreeMsg = true;
                    ShowScanMsg = false;                    
                    ShowEmailScreenClick();
                }               
                else
                {
                    ShowSerialNumberScreenClick();                                             // Show serial number activation
                }
            }
        }

        /// <summary>
        /// Case-insensitive substring test, so any product name containing "scan" or "free" counts
        /// as a free/scan product. Returns false when no name is available.
        /// </summary>
        private bool IsFreeOrScan()
        {
            // Stays false unless a non-empty name contains one of the fragments. For example,
            // "Free Edition" becomes "free edition", which matches "free", so this returns true.
            bool isFreeOrScan = false;

            string productName = EntitlementController.GetProductName();

            if (!string.IsNullOrEmpty(productName))
            {
                productName = productName.ToLower();
                if (productName.Contains(ScanProductName) || productName.Contains(FreeProductName))
                    isFreeOrScan = true;
            }
            return isFreeOrScan;
        }
        #endregion

        /// <summary>
        /// Trims both fields in place and disables activation before checking. A mismatch
        /// (including either field being blank) takes precedence over a format error. If both
        /// fields are empty it returns false without touching IsActivationEnabled or the view
        /// state.
        /// </summary>
        private bool ValidateEmail()
        {
            // A result panel is set only on the failure paths. On success the caller decides what
            // to show.
            bool isValid = true;

            if (string.IsNullOrEmpty(EmailAddress) && string.IsNullOrEmpty(EmailAddress2))
            {
                return false;
            }
            
            // Cleared before the checks. EmailActivationClick sets it again, but
            // RetailActivationClick sets it again itself only on its failure path and at its end.
            IsActivationEnabled = false;
            bool isEmailMatch1 = false;
            bool isEmailMatch2 = false;

            // A field made only of spaces skips trimming and keeps a false match. If both fields
            // are "  ", they are non-empty and equal, so the mismatch test passes and the
            // invalid-format panel is shown.
            if (EmailAddress.Trim().Length > 0)
            {
                EmailAddress = EmailAddress.Trim();
                // The pattern accepts word characters with optional dotted parts before the @, and
                // a final domain label of 1 to 3 letters. A final label such as "info" (4 letters)
                // is rejected.
                isEmailMatch1 = Regex.IsMatch(EmailAddress, "^((([\\w]+\\.[\\w]+)+)|([\\w]+))@(([\\w]+\\.)+)([A-Za-z]{1,3})$");
            }
            if (EmailAddress2.Trim().Length > 0)
            {
                EmailAddress2 = EmailAddress2.Trim();
                isEmailMatch2 = Regex.IsMatch(EmailAddress2, "^((([\\w]+\\.[\\w]+)+)|([\\w]+))@(([\\w]+\\.)+)([A-Za-z]{1,3})$");                 
            }

            if (string.IsNullOrEmpty(EmailAddress) || string.IsNullOrEmpty(EmailAddress2) || !EmailAddress.Equals(EmailAddress2, StringComparison.CurrentCultureIgnoreCase))
            {
                isValid = false;
                SetViewState(DisplayState.DS_MismatchEmailErrorState);
            }
            else if (!isEmailMatch1 || !isEmailMatch2)
            {
                isValid = false;
                SetViewState(DisplayState.DS_InvalidEmailState);                
            }

            return isValid;
        }

        /// <summary>
        /// In Scan mode the address is stored and the serial is looked up synchronously. Anything
        /// longer than 15 characters is treated as found; any other result opens the add-time link
        /// instead. The UI is closed afterwards in either case. Other products go through the
        /// threaded check, and only codes 1, 4 and 9 get their own screen.
        /// </summary>
        private void EmailActivationClick()
        {
            if (ValidateEmail())
            {
                
                // 0 means success throughout this class. The handlers' switch statements read only
                // positive values.
                int errorCode = 0;

                if (ShowScanMsg)
                {
                    // The address is stored before the lookup, so it stays saved even when no
                    // serial comes back.
                    UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, ControllerConstants.EmailAddress, EmailAddress, true);

                    // Waits on the task on the calling thread. There is no connection test, no
                    // searching panel and no three-minute limit here, unlike
                    // CheckSerialNumberThread.
                    string sn = EntitlementController.Instance.CheckSerialNumber("", EmailAddress).Result;

                    // The length test decides whether the result counts as a serial. For example,
                    // a 16-character string passes and is shown in the serial box, while a
                    // 15-character one opens the add-time link.
                    if (!string.IsNullOrEmpty(sn) && sn.Length > 15 && !string.IsNullOrEmpty(EmailAddress))
                    {
                        SerialNumber = sn;
                        EntitlementFound();
                    }
                    else
                    {
                        // Manage Entitlement Notification..
                        ReactivateNowClick();                        
                    }

                    // The dialog is closed on both branches of the scan path.
                    if (CloseSerialNumberUI != null)
                        this.CloseSerialNumberUI();
                }
                else if ((errorCode = CheckSerialNumberThread("", EmailAddress)) > 0)
                {
                    // Both product messages are hidden whenever an error code comes back, so only
                    // the error panel explains the result.
                    ShowFreeScanMsg = false;
                    ShowStdProMsg = false;
                    switch (errorCode)
                    {
                        case 1:
                            SetViewState(DisplayState.DS_ErrorOneState);
                            break;

                        case 4:
                            SetViewState(DisplayState.DS_ErrorFourState);
                            break;

                        case 9:
                            SetViewState(DisplayState.DS_EmailErrorNineState);
                            break;
                    }
                }
                else
                {
                    // The e-mail screen is hidden on success, but the searching flag is cleared
                    // only through SetViewState, which runs first here.
                    SetViewState(DisplayState.DS_SuccessDisplayState);                    
                    EmailEntryState = false;
                }
            }
            // Runs on every path out of this method, including a failed validation.
            IsActivationEnabled = true;
        }

        /// <summary>
        /// Dashes are stripped from the field itself before the check, so the box then shows the
        /// normalised serial. A value made only of whitespace leaves activation disabled, because
        /// the closing reset sits outside the trim check.
        /// </summary>
        private void SerialNumberActivationClick()
        {
            // Reads the backing field. An empty serial returns at once and leaves every flag as it
            // was.
            if (string.IsNullOrEmpty(serialNumber))
            {
                return;
            }

            IsActivationEnabled = false;

            if (serialNumber.Trim().Length > 0)
            {
                // For example, " AB-12-CD " becomes "AB12CD" before it is sent. An empty e-mail is
                // passed, so CheckForSerialNumber accepts only a response that matches this
                // serial.
                serialNumber = serialNumber.Trim();
                serialNumber = serialNumber.Replace("-", "");

                int errorCode = 0;
                if ((errorCode = CheckSerialNumberThread(serialNumber, "")) > 0)
                {
                    ShowFreeScanMsg = false;
                    ShowStdProMsg = false;
                    switch (errorCode)
                    {
                        // Each code comes from CheckForSerialNumber's mapping, or is 1 when there
                        // is no connection. Codes without a case here, such as 7 or 9, show no
                        // result panel.
                        case 1:
                            SetViewState(DisplayState.DS_ErrorOneState);
                            break;

                        case 2:
                            SetViewState(DisplayState.DS_ErrorTwoState);
                            break;

                        case 3:
                            SetViewState(DisplayState.DS_SerialNumberEntryErrorState3);
                            break;

                        case 4:
                            SetViewState(DisplayState.DS_ErrorFourState);
                            break;

                        case 6:
                            SetViewState(DisplayState.DS_ErrorSixState);
                            break;
                    }
                }
                else
                {
                    SetViewState(DisplayState.DS_SuccessDisplayState);           
                    // The serial screen is hidden on success so that only the success panel
                    // remains.
                    SerialNumberDisplayState = false;
                }
            }
            IsActivationEnabled = true;
        }

        /// <summary>
        /// Both an e-mail and a serial are required. A missing serial shows error two before any
        /// e-mail error is shown. A mismatched or malformed address keeps the state that
        /// ValidateEmail already set.
        /// </summary>
        private void RetailActivationClick()
        {
            // Because of short-circuit evaluation, ValidateEmail always runs first, so it trims
            // the fields and may set the mismatch or format panel even when the serial is missing.
            // The error-two panel then replaces it.
            if (!ValidateEmail() || string.IsNullOrEmpty(serialNumber))
            {
                IsActivationEnabled = true;
                if (string.IsNullOrEmpty(serialNumber))
                {
                    SetViewState(DisplayState.DS_ErrorTwoState);
                    return;
                }
                // When both fields are empty, ValidateEmail returns false without setting any
                // panel, so the format error is shown here instead.
                if (string.IsNullOrEmpty(EmailAddress) && string.IsNullOrEmpty(EmailAddress2))
                {
                    SetViewState(DisplayState.DS_InvalidEmailState);
                }
                return;
            }
            
            // A serial made only of spaces passes the guard above and reaches the check as an
            // empty string. CheckForSerialNumber then accepts any non-empty, non-numeric response
            // because an e-mail is present.
            serialNumber = serialNumber.Trim();
            serialNumber = serialNumber.Replace("-", "");
            int errorCode = 0;
            // Sends both serial and address, so this switch covers the union of the serial and
            // e-mail codes, including 9.
            if ((errorCode = CheckSerialNumberThread(serialNumber, EmailAddress)) > 0)
            {
                ShowFreeScanMsg = false;
                ShowStdProMsg = false;
                switch (errorCode)
                {
                    case 1:
                        SetViewState(DisplayState.DS_ErrorOneState);
                        break;

                    case 2:
                        SetViewState(DisplayState.DS_ErrorTwoState);
                        break;

                    case 3:
                        SetViewState(DisplayState.DS_SerialNumberEntryErrorState3);
                        break;

                    case 4:
                        SetViewState(DisplayState.DS_ErrorFourState);
                        break;

                    case 6:
                        SetViewState(DisplayState.DS_ErrorSixState);
                        break;

                    case 9:
                        SetViewState(DisplayState.DS_EmailErrorNineState);                        
                        break;
                }
            }
            else
            {
                SetViewState(DisplayState.DS_SuccessDisplayState);
                // Only the retail screen is hidden on success. The serial and e-mail flags were
                // restored by CheckSerialNumberThread as they were before the check.
                RetailDisplayState = false;
            }
            IsActivationEnabled = true;
        }

        /// <summary>
        /// Returns 1 straight away when no connection is available, without entering the searching
        /// state. Otherwise it hides all three entry screens while the background check runs, then
        /// restores whichever was visible. If the worker is still running after three minutes, Join
        /// gives up and errorCode keeps whatever value it has at that point, which is 0 (success)
        /// unless the worker has already written a result.
        /// </summary>
        private int CheckSerialNumberThread(string sn, string email)
        {
            // Stays 0 unless the worker writes a result, so a timeout is reported as success.
            int errorCode = 0;
            // The no-connection code 1 is the same code the mapping in CheckForSerialNumber gives
            // SerialNumberNeedsUpdate, so both show the error-one panel.
            if (!CommonUtil.IsInternetConnectionAvailable())
            {
                return 1;
            }
            // Entering the searching state also clears any error or success panel left from an
            // earlier attempt.
            SetViewState(DisplayState.DS_SearchingDisplayState);

            // The three entry-screen flags are captured before they are cleared so that they can
            // be put back exactly as they were once the check returns.
            bool[] states = { SerialNumberDisplayState, EmailEntryState, RetailDisplayState };
            SerialNumberDisplayState = false;
            EmailEntryState = false;
            RetailDisplayState = false;

            try
            {
                // The lambda writes the captured errorCode local, so the result can only be read
                // after Join. Join blocks the calling thread for up to three minutes.
                Thread t = new Thread(() => errorCode = CheckForSerialNumber(sn, email));
                t.Start();
                // The limit is 3 × 60 × 1000 = 180000 ms. Join's return value is ignored, and a
                // worker that times out keeps running, so it can still call EntitlementFound after
                // this method has returned.
                t.Join((int)TimeSpan.FromMinutes(3).TotalMilliseconds);
            }
            catch (Exception e)
            {
                // Only failures in creating or starting the thread reach this catch. Failures
                // inside the worker are caught in CheckForSerialNumber.
                Controller.Controller.Log(Controller.Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true);
            }
            // The flags are restored in the same order they were saved in the array: serial,
            // e-mail, retail.
            SerialNumberDisplayState = states[0];
            EmailEntryState = states[1];
            RetailDisplayState = states[2];
            
            return errorCode;
        }

        /// <summary>
        /// Maps a numeric server response to the screen codes used by the click handlers. Several
        /// server errors share one screen: 2 is an unknown, OEM-disabled or other-valid serial; 9
        /// is a product or retail limit. Any numeric code that is not listed passes through
        /// unchanged. A non-numeric response counts as success when it equals the normalised serial
        /// or when an e-mail was supplied. Everything else, including an exception, yields 2.
        /// </summary>
        private int CheckForSerialNumber(string sn, string email)
        {
            try
            {
                // Waits on the task inside the worker thread, so the UI thread is held only by the
                // Join in CheckSerialNumberThread.
                string ent = EntitlementController.Instance.CheckSerialNumber(sn, email).Result;

                int result = 0;
                // Only positive integers are treated as server codes. "0", a negative number or
                // text moves on to the string comparisons below.
                if (int.TryParse(ent, out result) && result > 0)
                {
                    EntitlementErrorCode res = (EntitlementErrorCode)result;
                    if (res == EntitlementErrorCode.OtherValidSerialNumber)
                    {
                        result = 2;
                    }
                    else if (res == EntitlementErrorCode.ProductLimitReached)
                    {
                        result = 9;
                    }
                    else if (res == EntitlementErrorCode.ClientError)
                    {
                        result = 3;
                    }
                    else if (res == EntitlementErrorCode.ClientPwdError)
                    {
                        // ClientPwdError keeps its own numeric value, so the click handlers
                        // receive it unchanged.
                        result = (int)EntitlementErrorCode.ClientPwdError;
                    }
                    else if (res == EntitlementErrorCode.InvalidSerialNumber)
                    {
                        result = 6;
                    }
                    else if (res == EntitlementErrorCode.SerialNumberNeedsUpdate)
                    {
                        result = 1;
                    }
                    else if (res == EntitlementErrorCode.OemDisabledSerialNumber)
                    {
                        result = 2;
                    }
                    else if (res == EntitlementErrorCode.SerialNumberFraud)
                    {
                        result = 7;
                    }
                    else if (res == EntitlementErrorCode.UnknownResponseError)
                    {
                        result = 2;
                    }
                    else if (res == EntitlementErrorCode.RetailLimitReached)
                    {
                        result = 9;
                    }
                    else if (res == EntitlementErrorCode.SerialNumberExpired)
                    {
                        result = 4;
                    }
                    // Every mapped code is logged under the exception category, whatever the code.
                    Controller.Controller.Log("Activation Log :" + result, Category.Exception, Priority.Low);
                    return result;
                }

                if (string.IsNullOrEmpty(ent))
                {
                    // An empty response is the unknown-serial case, code 2, whether the request
                    // used a serial or an e-mail.
                    return 2;
                }
                
                // Both values are compared with dashes removed and in lower case, so "AB-CD"
                // matches "abcd".
                if (!string.IsNullOrEmpty(ent) && !string.IsNullOrEmpty(sn))
                {
                    // Both values are normalised only when both are non-empty. With an empty
                    // serial, as in e-mail activation, the response stays as it is and cannot
                    // equal "", so only the e-mail test below can succeed.
                    ent = ent.Trim().Replace("-", "").ToLower();
                    sn = sn.Trim().Replace("-", "").ToLower();
                }

                if (ent.Equals(sn))
                {
                    // EntitlementFound returns 0, so a match is reported as success once the
                    // entitlement controller has been re-initialised.
                    return EntitlementFound();
                }

                // For e-mail activation any non-empty, non-numeric response is accepted as an
                // entitlement; no comparison with the e-mail is made.
                if (!string.IsNullOrEmpty(ent) && !string.IsNullOrEmpty(email))
                {
                    return EntitlementFound();
                }
            }
            catch (Exception e)
            {
                Controller.Controller.Log(Controller.Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true);
            }
            // Reached after an exception, or when a non-empty response matches neither the serial
            // nor an e-mail request.
            return 2;
        }

        /// <summary>
        /// Re-initialises EntitlementController with true and always returns 0, the success code,
        /// so CheckForSerialNumber can return its result directly. The scan path in
        /// EmailActivationClick ignores the return value. On the threaded path this runs on the
        /// worker thread.
        /// </summary>
        private int EntitlementFound()
        {
            EntitlementController.Instance.Initialize(true);

            return 0;
        }

        /// <summary>
        /// Joins each key/value pair onto its own line for the log.
        /// </summary>
        void EntitlementErrorResponse(object o, EventArgs<Dictionary<string, string>> errors)
        {
            // Each pair is written as "key: value" followed by "\n\r", and the whole text is
            // appended to the method name in one log entry.
            string message = "";
            foreach (string key in errors.Item.Keys)
            {
                message += key + ": " + errors.Item[key] + "\n\r";
            }
            Controller.Controller.Log(Controller.Utils.GetCurrentMethodName() + message, Category.Exception, Priority.Low);
        }

        private void ShowSerialNumberScreenClick()
        {
            // The product message is worked out again on each switch, so it follows the current
            // product name rather than the one seen at construction.
            ShowFreeScanMsg = IsFreeOrScan();
            ShowStdProMsg = !ShowFreeScanMsg;
            SerialNumberDisplayState = true;
            EmailEntryState = false;
            RetailDisplayState = false;
        }

        private void ShowEmailScreenClick()
        {
            // Mirrors the serial screen method, except that EmailEntryState is the one flag set to
            // true.
            ShowFreeScanMsg = IsFreeOrScan();
            ShowStdProMsg = !ShowFreeScanMsg;
            SerialNumberDisplayState = false;
            EmailEntryState = true;
            RetailDisplayState = false;
        }

        private void ShowRetailScreenClick()
        {
            // The retail screen hides both product messages instead of choosing one.
            ShowFreeScanMsg = false;
            ShowStdProMsg = false;
            SerialNumberDisplayState = false;
            EmailEntryState = false;
            RetailDisplayState = true;
        }

        private void WhyDoesNotEmailWorkClick()
        {
            // Each help command opens the URL that the matching EntitlementController method
            // returns, through Controller.Utils.StartBrowserProcess.
            Controller.Utils.StartBrowserProcess(EntitlementController.WhyDoesNotEmailWork());
        }

        private void ILostMyActivationKeyClick()
        {
            Controller.Utils.StartBrowserProcess(EntitlementController.ILostMyActivationKey());
        }

        private void NeedHelpEnteringActivationKeyClick()
        {
            Controller.Utils.StartBrowserProcess(EntitlementController.NeedHelpEnteringActivationKey());
        }

        private void CannotActivateSoftwareClick()
        {
            Controller.Utils.StartBrowserProcess(EntitlementController.CannotActivateSoftware());
        }

        /// <summary>
        /// Saves the address only when it is not empty, then opens the fix-now link whether or not
        /// an address was saved.
        /// </summary>
        public void SMScanClick()
        {
            // Reads the current field as entered. ValidateEmail is not called, so the address is
            // saved untrimmed and unchecked.
            string email = EmailAddress;
            if (!string.IsNullOrEmpty(email))
            {
                UserDBController.Instance.InsertValue(ControllerTables.UserSettingsTable, ControllerConstants.EmailAddress, email, true);
            }
            Controller.Utils.StartBrowserProcess(EntitlementController.GetFixNowLink());
        }

        private void ReactivateNowClick()
        {
            // Also used on the scan path of EmailActivationClick when the lookup returns no usable
            // serial.
            Controller.Utils.StartBrowserProcess(EntitlementController.GetAddTimeLink());
        }

        private void PrivacyPolicyClick()
        {
            Controller.Utils.StartBrowserProcess(EntitlementController.GetPrivacyPolicy());
        }

        /// <summary>
        /// Clears every result flag before setting the one requested, so at most one result panel
        /// is visible at a time. The searching flag is left as it is only when searching itself is
        /// requested. States with no case of their own, such as DS_SerialNumberDisplayState, fall
        /// to default and reopen serial entry.
        /// </summary>
        private void SetViewState(DisplayState state)
        {
            SuccessDisplayState = false;

            // Leaving the flag alone when searching is requested avoids raising a false
            // notification right before the true one set below.
            if (state != DisplayState.DS_SearchingDisplayState)
                SearchingDisplayState = false;

            // Every result flag is cleared here, but the three entry-screen flags are left alone
            // except in the error-three and default cases below.
            MismatchEmailErrorState = false;
            SerialNumberEntryErrorState3 = false;
            InvalidEmailState = false;
            ErrorOneState = false;
            ErrorTwoState = false;
            ErrorFourState = false;
            ErrorSixState = false;
            ErrorSevenState = false;
            EmailErrorNineState = false;

            switch (state)
            {
                case DisplayState.DS_SuccessDisplayState:
                    SuccessDisplayState = true;
                    break;

                case DisplayState.DS_SearchingDisplayState:
                    SearchingDisplayState = true;
                    break;

                case DisplayState.DS_ErrorOneState:
                    ErrorOneState = true;
                    break;

                case DisplayState.DS_ErrorTwoState:
                    ErrorTwoState = true;
                    break;

                case DisplayState.DS_ErrorFourState:
                    ErrorFourState = true;
                    break;

                case DisplayState.DS_ErrorSixState:
                    ErrorSixState = true;
                    break;

                case DisplayState.DS_ErrorSevenState:
                    ErrorSevenState = true;
                    break;

                case DisplayState.DS_EmailErrorNineState:
                    EmailErrorNineState = true;
                    break;

                case DisplayState.DS_InvalidEmailState:
                    InvalidEmailState = true;
                    break;

                case DisplayState.DS_MismatchEmailErrorState:
                    MismatchEmailErrorState = true;
                    break;

                // Error three also hides both entry screens, unlike the other errors, which leave
                // the entry form visible.
                case DisplayState.DS_SerialNumberEntryErrorState3:
                    // Clears the serial and e-mail screens but not the retail one.
                    SerialNumberDisplayState = false;
                    EmailEntryState = false;
                    SerialNumberEntryErrorState3 = true;
                    break;

                default:
                    // Only the serial flag is set. Any e-mail or retail flag that is already true
                    // stays true.
                    SerialNumberDisplayState = true;
                    break;
            }
        }
    }
}
