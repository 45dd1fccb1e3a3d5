/*
 * Holds string keys in pairs of header and message or title for connection, QR-code-not-found,
 * preregistration and validation texts, plus one continue word. Each constant's value is its own
 * name in lower case.
 */
namespace zalsaRel.Core.AppFlow
{
	public static class WordKeys
	{
		public const string CONNECTION_ERROR = "connection_error";
		public const string CONNECTION_ERROR_HEADER = "connection_error_header";

		public const string DIALOG_QRCODE_NOTFOUND = "dialog_qrcode_notfound";
		public const string DIALOG_QRCODE_NOTFOUND_HEADER = "dialog_qrcode_notfound_header";

		public const string VISITOR_NOT_PREREGISTERED_HEADER = "visitor_not_preregistered_header";
		public const string VISITOR_NOT_PREREGISTERED_MESSAGE = "visitor_not_preregistered_message";

		public const string VISITOR_VALIDATION_FAIL_MESSAGE = "visitor_validation_fail_message";
		public const string VISITOR_VALIDATION_FAIL_TITLE = "visitor_validation_fail_title";

		public const string WORD_CONTINUE = "word_continue";
	}
}
