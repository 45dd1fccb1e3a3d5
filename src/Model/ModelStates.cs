/*
 * Lists the named states of the app's flow, including a block of states prefixed NORLETRO_. Most
 * names have a counterpart in ScreenType, but the two enums differ in order and in a few members.
 */
namespace zalsaRel.Core.AppFlow.Model
{
    public enum ModelStates
    {
        /// <summary>
        /// Values are implicit and start at 0 in declaration order, so Greetings is 0 and
        /// TenantSearch is 1, while ScreenType.TenantSearch is 2; inserting a member here shifts
        /// every later value.
        /// </summary>
        Greetings,
        TenantSearch,
        VisitorSearch,
        ReturningMeetingDetails,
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
        Final,
        Settings,
        SelectVisitorSignOut,
        BarcodeScan,
        GenericText,
        IDScan,
        ReturningVisitorSearch,
        ReturningVisitorDetails,
        ServerInteractions,
        StartUp,
        YesNoChoice,
        WebView,
        VaccinationCheck,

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
        /// <summary>
        /// Matches ScreenType.NORLETRO_FlowCompleted, which has a different name.
        /// </summary>
        NORLETRO_Final,
        NORLETRO_AzureSSO,
        NORLETRO_ParkingInfo,
        NORLETRO_Offices_IdScan,
    }
}
