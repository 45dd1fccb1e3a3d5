namespace zalsaRel.Core.AppFlow
{
	/// <summary>
	/// Those variable names are used for database layer.
	/// Should not be removed or reassigned.
	/// </summary>
	public static class SpecialFieldNames
	{
		/// <summary>
		/// Values are stored in the database, so renaming a string breaks reads of existing data.
		/// </summary>
		public const string AccessCardIdKey = "AccessCardId";

		public const string SolroNorEmployeeVisitorType = "Employee";
		public const string SolroNorEmployeeIdField = "EmployeeId";

		public const string ScanID = "ScanID";
		/// <summary>
		/// DataFieldKeys reuses this value and the one below for the flow conditions.
		/// </summary>
		public const string IsPreRegistered = "IsPreRegistered";
		public const string NetworkError = "NetworkError";
	}
}
