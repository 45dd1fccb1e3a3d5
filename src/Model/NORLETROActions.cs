/*
 * Five actions: set sign-in or sign-out status, void pass, abort or continue issuance.
 */
namespace zalsaRel.Core.AppFlow.Model
{
	public enum NORLETROActions
	{
		SetSignInStatus,
		SetSignOutStatus,
		VoidPass,
		AbortIssuance,
		ContinueIssuance
	}
}
