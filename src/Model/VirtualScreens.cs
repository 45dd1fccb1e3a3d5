namespace zalsaRel.Core.AppFlow.Model
{
    #region Virtual screen classes

    /// <summary>
    /// Marks the start of a flow and is not shown as a real screen.
    /// </summary>
    public class VirtualStartScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.AppStart;

        public override string ScreenId => "Start";
    }

    /// <summary>
    /// Marks where a flow completes. A non-empty ContinueWithFlowId names the flow to continue
    /// with.
    /// </summary>
    public class VirtualEndScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.FlowCompleted;

        public override string ScreenId => "End";

        /// <summary>Id of the flow that should continue after this one</summary>
        public string ContinueWithFlowId { get; set; }

    }

    #endregion

    #region Device screen parameter classes

    public class GreetingsScreen : DeviceScreenBase
    {
        /// <summary>
        /// Language to use by default if no others are prompted
        /// </summary>
        public string DefaultLanguage { get; set; }
        /// <summary>
        /// Languages offered on the greeting screen. DefaultLanguage applies when the visitor
        /// chooses none.
        /// </summary>
        public string[] Languages { get; set; }

        /// <summary>
        /// If specified, this theme (if used) will be applied to the app.
        /// </summary>
        public string ThemeName { get; set; }

        public string LogoUrl { get; set; }
        public bool ShowEvacuationButton { get; set; }
        public override ScreenType ScreenType => ScreenType.Greetings;

        
        public System.Collections.Generic.IEnumerable<string> GreetingGalleryFileUrls { get; set; }        
        public override string ScreenId => "Screeen_Greetings";
    }

    /// <summary>
    /// Just a bit of text with instructions for next steps - usually shown between screens
    /// </summary>
    public class PhotoInstructionsScreen : DeviceScreenBase
    {
        public string ScreenTitleLabelId { get; set; }
        
        /// <summary>A startup timer is shown a few seconds instead the upcoming screen</summary>
        public bool CountdownTimerEnabled { get; set; }

        /// <summary>
        /// Countdown length for the timer, 15 by default.
        /// </summary>
        public int CountdownInterval { get; set; } = 15;

        public string CountdownLabelId { get; set; } = "moving_forward_in";

        public string NextButtonLabelId { get; set; }

        public override ScreenType ScreenType => ScreenType.PhotoInstructions;

        public override string ScreenId => "Screen_PhotoInstructions";
    }
    
    /// <summary>
    /// Answer to this screen is to be stored in visitor record.
    /// </summary>
    public class PictureTakingScreen : DeviceScreenBase
    {
        /// <summary>If set to true, then this step cannot be skipped by the user and it becomes mandatory</summary>
        public bool? IsPictureMandatory { get; set; }

        /// <summary>
        /// Instruction base localization ID that should be shown on the screen. Visitor may still skip this step if theis instruction alone wasnt' enough. 
        /// This overrides the setting IsPictureMandatory = true
        /// </summary>
        public string SmileLabelId { get; set; }

        public override ScreenType ScreenType => ScreenType.PictureTaking;

        public override string ScreenId => "Screen_Picture";
    }

    public class VisitorSearchScreen : DeviceScreenBase
    {
        /// <summary>
        /// This is just an intro screen with either "Cool, let's see  if we've met before.", "Welcome back!"
        ///  "returning_visitor_guess_what_visitor_welcome", "welcome_back"
        /// </summary>
        public string LabelId { get; set; }

        public override ScreenType ScreenType => ScreenType.VisitorSearch;

        public override string ScreenId => "Screen_VisitorSearch";
    }

    public class TenantSearchScreen : DeviceScreenBase
    {
        /// <summary>
        /// Whether the primary tenant appears among the search results.
        /// </summary>
        public bool IncludePrimaryTenant { get; set; }

        /// <summary>Serves to differentiate the need to ability to hide the fields for a specific case and upgrade conservatively (companyname and TenantName). Can be deprecated in the future</summary>
        public bool ShowTenantNames { get; set; }

        public override ScreenType ScreenType => ScreenType.TenantSearch;

        public override string ScreenId => "Screen_MultiTenant";

        /// <summary>
        /// Tenant names are shown by default, so that only an explicit false hides them.
        /// </summary>
        public TenantSearchScreen()
        {
            ShowTenantNames = true;
        }
    }

    public class LegalDocumentsScreen : DeviceScreenBase
    {
        /// <summary>Obsolete - to be changed with a Guid Id</summary>
        [System.Obsolete("Use this property only for customers with kiosk versions prior to 20.4.5")]
        public int[] LegalDocumentsIds { get; set; }

        /// <summary>This is the actual identifier for the user that will be registered</summary>
        public System.Guid[] LegalDocumentsUIDs { get; set; }

        /// <summary>
        /// The vaccination flow sets this to Other for its extra document.
        /// </summary>
        public LegalFlowType DocumentType { get; set; }

        public override ScreenType ScreenType => ScreenType.LegalDocuments;

        public override string ScreenId => "Screen_Disclaimer";
    }

    public class VisitorSignOutScreen : DeviceScreenBase
    {
        public bool UseQRCodeFirst { get; set; }

        public override ScreenType ScreenType => ScreenType.VisitorSignOut;

        public override string ScreenId => "Screen_SignOut";
    }

    /// <summary>
    /// Manual visitor details entry is the most complex screen to submit meaningful data. It consists of multiple fields 
    /// and each of them can be configured to be visible or hidden and mandatory or not. 
    /// This screen is configured to be what is in the Visitor app
    /// </summary>
    public class VisitorDetailsScreen : DeviceScreenBase
    {
        /// <summary>All the data fields that are placed on this screen and options whether they should be treated as required</summary>
        public System.Collections.Generic.IEnumerable<ScreenData> DataFields { get; set; }

        /// <summary>
        /// Whether required fields are marked visually on the screen.
        /// </summary>
        public bool MarkRequiredFields { get; set; }

        public override ScreenType ScreenType => ScreenType.VisitorProfile;

        public override string ScreenId => "Screen_Visitor";
    }

    public class VisitorTypeSelectionScreen : DeviceScreenBase
    {
        public System.Collections.Generic.IEnumerable<CustomVisitorTypeModel> VisitorTypes { get; set; }

        public override ScreenType ScreenType => ScreenType.VisitorTypeSelection;

        public override string ScreenId => "Screen_VisitorType";
    }

    public class HostSelectionScreen : DeviceScreenBase
    {
        public long? DefaultHostId { get; set; }

        /// <summary>
        /// Number of characters to allow search the host names
        /// </summary>
        public int HostSearchMinCharacters { get; set; }
        
        /// <summary> 
        /// When the flag for NotInListOptionEnabled is on, it's enabled for sign in this flag is off for sign out.
        /// </summary>
        public bool NotInListOptionEnabled { get; set; }
        
        public override ScreenType ScreenType => ScreenType.HostSelection;

        public override string ScreenId => "Screeen_HostSelection";

        /// <summary>
        /// By default the "not in list" option is on and a search needs 3 characters.
        /// </summary>
        public HostSelectionScreen()
        {
            NotInListOptionEnabled=true;
            HostSearchMinCharacters = 3;
        }
    }

    /// <summary>
    /// Screen that is shown when the user somehow cannot select a host
    /// </summary>
    public class HostNotFoundScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.HostNotFound;

        public override string ScreenId => "HostNotFoundScreen";
    }

    public class BadgePrintingScreen : DeviceScreenBase
    {
        public string BadgeTemplateName { get; set; }

        public string PrinterIpAddress { get; set; }

        /// <summary>
        /// Turn off printer status monitoring.
        /// </summary>
        public bool StatusMonitoringDisabled { get; set; }

        public string ConnectionMethod { get; set; }

        /// <summary>
        /// Optional if more than one printer (Brady printer and DYMO printer) can have the same IP address
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// AirPrint is the default connection method unless the configuration replaces it.
        /// </summary>
        public BadgePrintingScreen()
        {
            ConnectionMethod = "AirPrint";
        }

        public override ScreenType ScreenType => ScreenType.BadgePrinting;

        public override string ScreenId => "Screeen_BadgePrinting";
    }

    public class AdditionalInfoScreen : DeviceScreenBase
    {
        public string ScreenTitleLabelId { get; set; }

        /// <summary>All the data fields that are placed on this screen and options whether they should be treated as required</summary>
        public System.Collections.Generic.IEnumerable<ScreenData> DataFields { get; set; }

        public override ScreenType ScreenType => ScreenType.AdditionalInfo;

        public override string ScreenId => "Screeen_AdditionalInfo";
    }

    public class MeetingDetailsScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.MeetingDetails;

        public override string ScreenId => "Screen_Meeting";
    }

    public class ReturningMeetingDetailsScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.ReturningMeetingDetails;

        public override string ScreenId => "Screen_ReturningMeeting";
    }

    /// <summary>
    /// Just a bit of text - usually one step that could be shown to avoid condition cloning
    /// </summary>
    public class GenericTextScreen : DeviceScreenBase
    {
        public string ScreenTitleLabelId { get; set; }

        /// <summary>
        /// Virtual so that subclasses can format the text when it is read.
        /// </summary>
        public virtual string TextToShow { get; set; }

        /// <summary>
        /// Opaque black unless set otherwise.
        /// </summary>
        public ColorModel TextColor { get; set; } = new ColorModel(0, 0, 0);

        public bool BackButtonEnabled { get; set; }

        public bool NextButtonEnabled { get; set; }

        /// <summary>A countdown timer is shown a few seconds instead the upcoming screen</summary>
        public bool CountdownTimerEnabled { get; set; }

        /// <summary>
        /// Countdown length, 15 by default. CountdownAction decides what happens when it ends.
        /// </summary>
        public int CountdownInterval { get; set; } = 15;

        public string CountdownLabelId { get; set; } = "sign_in_out_completely_finishing_timer";

        public CountdownActionType CountdownAction { get; set; }

        /// <summary>Next button's label. If left empty, back to 'kiosk_flow_start'</summary>
        public string NextButtonLabelId { get; set; }

        public override ScreenType ScreenType => ScreenType.GenericText;

        public override string ScreenId => "Screen_GenericText";


    }

    public class IdScanningScreen : DeviceScreenBase
    {
        public bool IsMandatory { get; set; }

        public bool IsCapturedTextEditable { get; set; }

        /// <summary>The actual visitor types that are elligible for ID scanning based on their visitor type id. If empty, assume all</summary>
        public string[] ApplicableVisitorTypes { get; set; }

        /// <summary>When capture all fields is false the app tries to fetch just the necessary fields for the app to work as expected.</summary>
        public bool CaptureAllFields { get; set; }

        /// <summary>Applicable when Mandatory is false</summary>
        public bool CountdownTimerEnabled { get; set; }

        /// <summary>
        /// Countdown length, 15 by default. It applies only when the scan is not mandatory.
        /// </summary>
        public int CountdownInterval { get; set; } = 15;

        public string CountdownLabelId { get; set; }

        /// <summary>
        /// Instructions are shown unless this is turned off.
        /// </summary>
        public bool ShowInstructions { get; set; } = true;

        public override ScreenType ScreenType => ScreenType.IdScan;

        public override string ScreenId => "IdScan";
    }

    public class ServerInteractionsScreen : DeviceScreenBase
    {
        /// <summary>Should be set when server interaction is to lookup a visitor by code or be an exact definition of a QR code string without possible elements</summary>
        public ServerAction Action { get; set; }

        public override ScreenType ScreenType => ScreenType.ServerInteractions;

        public override string ScreenId => "ServerInteractionsScreen";
    }

    public class BarcodeScanScreen : DeviceScreenBase
    {
        /// <summary>Barcode identifierws that are supported by the kiosk's decoding library, e.g. any 1D, QRCode, PDF417, Aztec.... </summary>
        public string[] SupportedCodes { get; set; } = new string[] { "QRCode" };

        public override ScreenType ScreenType => ScreenType.BarcodeScan;

        public override string ScreenId => "BarcodeScanScreen";

        public BarcodeScanMode ScanMode { get; set; }

        public bool ShowInstructions { get; set; }

        public string AdvancedModeButtonText { get; set; }

        /// <summary>
        /// Title of the screen, default to "Book an Appointment".
        /// </summary>
        public string ScreenTitleLabelId { get; set; }
    }

    public class ReturningVisitorSearchScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.ReturningVisitorSearch;

        public override string ScreenId => "ReturningVisitorSearchScreen";

        /// <summary>
        /// Default to existing behavior (just email address)
        /// </summary>
        public ReturningVisitorSearchMode SearchMode { get; set; }

        /// <summary>
        /// The flow to switch to when the visitor signs in manually instead of through the search.
        /// </summary>
        public string ManualSignInFlowId { get; set; }
    }

    public class ReturningVisitorDetailsScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.ReturningVisitorDetails;

        public override string ScreenId => "ReturningVisitorDetailsScreen";
    }

    /// <summary>
    /// Simple yes/no choice step in the flow with just two buttons
    /// </summary>
    public class YesNoChoiceScreen : DeviceScreenBase
    {
        /// <summary>
        /// Instruction base localization ID that should be shown on the screen
        /// </summary>
        public string ScreenTitleLabelId { get; set; }

        public string TextToShow { get; set; }

        public override ScreenType ScreenType => ScreenType.YesNoChoice;

        public override string ScreenId => "Screen_YesNoChoice";

        /// <summary>
        /// Label ID (as defined in DB table rtDataTranslation) to use for the Yes button label
        /// </summary>
        public string YesButtonLabelId { get; set; }

        /// <summary>
        /// Label ID (as defined in DB table rtDataTranslation) to use for the No button label
        /// </summary>
        public string NoButtonLabelId { get; set; } 

        /// <summary>
        /// Which key in the visitor data form collection should be set based on  with the result of this step - Yes, No or Skip
        /// </summary>
        public string ResultFieldKey { get; set; }
    }

    /// <summary>
    /// Screen is used to perform vaccination check for customers on particular invitation
    /// </summary>
    public class VaccinationCheckScreen : DeviceScreenBase
    {
        /// <summary>
        /// Text with the information on CA regulations that is to be shown above the question
        /// </summary>
        public string TextToShow { get; set; }

        public override ScreenType ScreenType => ScreenType.VaccinationCheck;

        public override string ScreenId => "Screen_Vaccination";

        /// <summary>
        /// Label ID (as defined in DB table rtDataTranslation) to use for the Yes button label
        /// </summary>
        public string YesButtonLabelId { get; set; }

        /// <summary>
        /// Label ID (as defined in DB table rtDataTranslation) to use for the No button label
        /// </summary>
        public string NoButtonLabelId { get; set; }

        /// <summary>
        /// Label ID (as defined in DB table rtDataTranslation) to use for the Refuse button label
        /// </summary>
        public string RefuseButtonLabelId { get; set; }

        /// <summary>
        /// Which key in the visitor data form collection should be set based on  with the result of this step - Yes, No or Skip
        /// </summary>
        public string ResultFieldKey { get; set; }

        /// <summary>
        /// Flag that indicates if back camera must be used for QR scanning (if present)
        /// </summary>
        public bool UseBackCameraForQrPassport { get; set; }

        /// <summary>
        /// Flag that indicates if QR scanning feature is available
        /// </summary>
        public bool VaccinationQrScanning { get; set; }
    }

    /// <summary>
    /// Shows web content. The Next button can be gated by the URL the web view navigates to.
    /// </summary>
    public class WebViewScreen: DeviceScreenBase
    {
        public string ContentUrl { get; set; }

        public string ScreenTitleLabelId { get; set; }

        public override ScreenType ScreenType => ScreenType.WebView;

        public override string ScreenId => "Screen_WebView";

        public bool NextButtonEnabled { get; set; }

        /// <summary>
        /// Navigation within the webview that meets the following RegExp condition would enable the Next button If href  matches this..
        /// </summary>
        public string NextNavigationConditionRegexp { get; set; }

        /// <summary>
        /// Next is enabled by default, so only an explicit false hides it.
        /// </summary>
        public WebViewScreen()
        {
            NextButtonEnabled = true;
        }
    }
    #endregion

    #region NORLETRO-specific device screen parameter classes
    /// <summary>
    /// Same settings as IdScanningScreen. Only the class type differs.
    /// </summary>
    public class NORLETROIdScanningScreen : IdScanningScreen
    {

    }

    public class NORLETROScanConfirmationScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_ScanConfimation;

        public override string ScreenId => "ScanConfirmation";
    }

    public class NORLETROReturningVisitorCheck : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_ReturningVisitorCheck;

        public override string ScreenId => "ReturningVisitorCheck";
    }

    /// <summary>
    /// Used as Condition and is made a screen to be easily handled in flows
    /// </summary>
    public class NORLETROWhiteListVisitorCheck : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_WhiteListCheckVisitor;

        public override string ScreenId => "NORLETROWhiteListVisitorCheck";
    }

    /// <summary>
    /// Used as Condition and is made a screen to be easily handled in flows
    /// </summary>
    public class NORLETROWhiteListSponsorCheck : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_WhiteListCheckSponsor;

        public override string ScreenId => "NORLETRO_WhiteListCheckSponsor";
    }

    /// <summary>
    /// Used as Condition and is made a screen to be easily handled in flows
    /// </summary>
    public class NORLETROWhiteListEscortCheck : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_WhiteListCheckEscort;

        public override string ScreenId => "NORLETRO_WhiteListCheckEscort";
    }

    public class NORLETROVisitorDetailsScreen : AdditionalInfoScreen
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_VisitorProfile;

        public override string ScreenId => "VisitorProfile";
    }

    /// <summary>
    /// Keeps ScreenId "Screen_Disclaimer" from the base class and changes only the ScreenType.
    /// </summary>
    public class NORLETROLegalDocumentsScreen : LegalDocumentsScreen
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_LegalDocuments;

        public bool IsSponsor { get; set; }
    }

    public class NORLETROSponsorDetailsScreen : AdditionalInfoScreen
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_SponsorProfile;        

        public override string ScreenId => "SponsorProfile";
    }

    public class NORLETROSponsorRAICScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_SponsorRAIC;

        public override string ScreenId => "NORLETROSponsorRAICScreen";

        /// <summary>
        /// Sponsors must provide a RAIC by default.
        /// </summary>
        public NORLETROSponsorRAICScreen()
        {
            IsRaicMandatory = true;
        }

        public virtual string ScreenTitleLabelId { get; set; }
        public virtual bool IsRaicMandatory { get; set; }
    }

    public class NORLETROEscortRAICScreen : NORLETROSponsorRAICScreen
    {
        /// <summary>
        /// Only the getter is overridden, so this always returns the fixed label. Any value
        /// assigned goes to the base property and is never read back here.
        /// </summary>
        public override string ScreenTitleLabelId => "norletro_escort_assignment";

        /// <summary>
        /// Field initializers run before the base constructor, and that constructor then assigns
        /// true through this virtual property. A new instance therefore holds true until it is set
        /// again.
        /// </summary>
        public override bool IsRaicMandatory { get; set; } = false;

        public override ScreenType ScreenType => ScreenType.NORLETRO_EscortRAIC;

        public override string ScreenId => "NORLETROEscortRAICScreen";
    }

    /// <summary>
    /// Obtain RAIC for the sponsor
    /// </summary>
    public class NORLETROActivitySelectionScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_ActivitySelection;

        public override string ScreenId => "NORLETROActivitySelectionScreen";
    }

    public class NORLETROPassScanScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_PassScan;

        public override string ScreenId => "NORLETROPassScanScreen";
    }

    public class NORLETROVerificationScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_Verification;

        public override string ScreenId => "NORLETROVerificationScreen";
    }

    public class NORLETROServerInteractionsScreen : DeviceScreenBase
    {
        public NORLETROActions Action { get; set; }

        public override ScreenType ScreenType => ScreenType.NORLETRO_ServerInteractions;

        public override string ScreenId => "NORLETROServerInteractionsScreen";
    }

    /// <summary>
    /// Keeps ScreenId "End" from VirtualEndScreen. Only the ScreenType differs.
    /// </summary>
    public class NORLETROVirtualEndScreen : VirtualEndScreen
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_FlowCompleted;

        public bool PromtForAdditionalVisitors { get; set; }
    }

    /// <summary>
    /// Generic text with error code - NORLETRO
    /// </summary>
    public class NORLETROGenericTextScreen : GenericTextScreen
    {
        private readonly string _errorCode;
        private string _text;
        public override string TextToShow
        {
            get
            {
                // _text is a composite format and the error code fills {0}. A null error code
                // formats as empty, and a null text throws ArgumentNullException. Braces meant
                // literally must be doubled, as "{{".
                return string.Format(_text, _errorCode);
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// The error code is fixed at construction, and only the text can change afterwards.
        /// </summary>
        public NORLETROGenericTextScreen(string errorCode = null)
        {
            _errorCode = errorCode;
        }
    }

    public class AzureSSOScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_AzureSSO;

        public override string ScreenId => "AzureSSOScreen";

        public bool NextButtonEnabled { get; set; }
    }

    public class ParkingInfoScreen : DeviceScreenBase
    {
        public override ScreenType ScreenType => ScreenType.NORLETRO_ParkingInfo;

        public override string ScreenId => "ParkingInfoScreen";

        public bool NextButtonEnabled { get; set; }
    }

    /// <summary>
    /// ID scan for the office
    /// </summary>
    public class NORLETROOfficeIdScanningScreen : IdScanningScreen
    {
        /// <summary>
        /// OverrideScreenType
        /// </summary>
        public override ScreenType ScreenType => ScreenType.NORLETRO_Offices_IdScan;

        /// <summary>
        /// nameof keeps the id equal to the class name across renames.
        /// </summary>
        public override string ScreenId => nameof(NORLETROOfficeIdScanningScreen);
    }
    #endregion
}
