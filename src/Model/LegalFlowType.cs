/*
 * Set as DocumentType on LegalDocumentsScreen; the factories use SignIn, SignOut and
 * PrivacyPolicy.
 */
namespace zalsaRel.Core.AppFlow.Model
{
	public enum LegalFlowType
	{
		SignIn,
		SignOut,
		PreRegistration,
		PrivacyPolicy,
		Other
	}
}
