namespace zalsaRel.Core.AppFlow
{
    /// <summary>
    /// Those keys are used to find a label for the field.
    /// I.e. string label = $"label_{VisitorFullNameKey}".
    /// If the label is not found, then a resource string with the key will be shown (in the UI).
    /// </summary>
    public static class StandardFieldNames
	{
		/// <summary>
		/// The key is "VisitorName", so its label lookup is label_VisitorName, not a name built
		/// from FullName.
		/// </summary>
		public const string FullName = "VisitorName";
		public const string EmailAddress = "EmailAddress";
		public const string CompanyName = "CompanyName";
		public const string PurposeOfVisit = "PurposeOfVisit";
		public const string MeetingDuration = "MeetingDuration";
		public const string LicensePlate = "LicensePlate";
		public const string Country = "Country";
	}
}
