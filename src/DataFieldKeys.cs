/*
 * Names the data fields a flow stores and tests. The factories build conditions on VisitorFound,
 * NetworkError, IsPreRegistered, VisitorValidationFailed, HostSelected and AreYouVaccinated,
 * comparing each with "Yes" or "No".
 */
namespace zalsaRel.Core.AppFlow
{
	public static class DataFieldKeys
	{
		public const string VISITOR_FOUND = "VisitorFound";
		/// <summary>
		/// This alias, like the ones for NetworkError and Country, reuses the string from
		/// SpecialFieldNames or StandardFieldNames, so both names always hold the same key.
		/// </summary>
		public const string IS_PRE_REGISTERED = SpecialFieldNames.IsPreRegistered;
		public const string NETWORK_ERROR = SpecialFieldNames.NetworkError;

		public const string VISITOR_VALIDATION_FAILED = "VisitorValidationFailed";

		public const string HOST_RESULTS_COUNT = "HostResultsCount";

		public const string SELECTED_HOST_KEY = "SelectedHost";
		public const string SELECTED_TENANT_KEY = "SelectedTenant";
		public const string SELECTED_MEETING_DURATION_KEY = "SelectedMeetingDuration";

		public const string HOST_SELECTED = "HostSelected";
		public const string IDSCANNER_ENABLED = "IsIdScannerEnabled";
		public const string MEETING_DETAILS_ENABLED = "HostInfoScreenEnabled";
		public const string BADGE_PRINTING_ENABLED = "BadgePrintingEnabled";

		public const string COUNTRY_KEY = StandardFieldNames.Country;
		public const string ORGRESIDENTS = "Residents";
		public const string HALLWAY = "IMSHallway";
		public const string REGISTRATION_TYPE = "RegistrationType";

		public const string ARE_YOU_VACCINATED = "AreYouVaccinated";
		public const string VISITOR_VACCINATED = "VisitorVaccinated";
	}
}
