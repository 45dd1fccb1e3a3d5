/*
 * Holds one string identifier per screen kind, of the sort a device screen exposes through its
 * ScreenId property.
 */
namespace zalsaRel.Core.AppFlow
{
	/// <summary>
	/// Every member is a const, so its value is copied into each assembly that compiles against it.
	/// Changing a value takes effect there only after that assembly is rebuilt.
	/// </summary>
	public static class Constants
	{
		public const string MeetingInfoScreenId = "Screen_Meeting";
		public const string VisitorInfoScreenId = "Screen_Visitor";
		public const string AdditionalInfoScreenId = "Screeen_AdditionalInfo";
		public const string VisitorTypeScreenId = "Screen_VisitorType";
		public const string SignOutScreenId = "Screen_SignOut";
		public const string PhotoInstructionsScreenId = "Screen_PhotoInstructions";
		public const string PictureScreenId = "Screen_Picture";
		public const string DisclaimerScreenId = "Screen_Disclaimer";
		public const string MultiTenant = "Screen_TenantSelection";
		public const string GreetingsScreenId = "Screeen_Greetings";
		public const string QrScreenId = "Screen_QRCode";
		public const string BadgePrintingScreenId = "Screeen_BadgePrinting";
		public const string HostSelectionScreenId = "Screeen_HostSelection";
		public const string LegalDocumentsScreenId = "Screeen_LegalDocs";
		public const string MultiTenantScreenId = "Screen_MultiTenant";
		public const string WebViewScreenId = "Screen_WebView";
		public const string VisitorSearchScreenId = "Screen_VisitorSearch";
		public const string ReturningMeetingInfoScreenId = "Screen_ReturningMeeting";
	}
}
