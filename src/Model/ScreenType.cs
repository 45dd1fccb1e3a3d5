/*
 * Enumerates screen kinds, mostly with the same names as ModelStates, plus members such as
 * TenantSelection, BadgePrinting and AppStart that ModelStates lacks.
 */
namespace zalsaRel.Core.AppFlow.Model
{
    public enum ScreenType
    {
        Greetings,
        TenantSelection,
        TenantSearch,
        VisitorTypeSelection,
        VisitorProfile,
        PhotoInstructions,
        PictureTaking,
        HostSelection,
        MeetingDetails,
        VisitorSignOut,
        LegalDocuments,
        HostNotFound,
        AdditionalInfo,
        BadgePrinting,
        AppStart,
        GenericText,
        IdScan,
        ServerInteractions,
        BarcodeScan,
        ReturningVisitorSearch,
        ReturningVisitorDetails,
        YesNoChoice,
        FlowCompleted,
        WebView,
        VaccinationCheck,
        VisitorSearch,
        ReturningMeetingDetails,

        /// <summary>
        /// Both enums hold 27 members before this block, so each NORLETRO_ member has the same
        /// number in both. For example, NORLETRO_ScanConfimation is 27, and NORLETRO_FlowCompleted
        /// is 41, like ModelStates.NORLETRO_Final; only the earlier members differ in value.
        /// </summary>
        NORLETRO_ScanConfimation,
        NORLETRO_WhiteListCheckVisitor,
        NORLETRO_WhiteListCheckEscort,
        NORLETRO_WhiteListCheckSponsor,
        NORLETRO_ReturningVisitorCheck,
        NORLETRO_VisitorProfile,
        NORLETRO_SponsorRAIC,
        NORLETRO_SponsorProfile,
        NORLETRO_EscortRAIC,
        NORLETRO_LegalDocuments,
        NORLETRO_ActivitySelection,
        NORLETRO_PassScan,
        NORLETRO_Verification,
        NORLETRO_ServerInteractions,
        NORLETRO_FlowCompleted,
        NORLETRO_AzureSSO,
        NORLETRO_ParkingInfo,
        NORLETRO_Offices_IdScan,
    }
}
