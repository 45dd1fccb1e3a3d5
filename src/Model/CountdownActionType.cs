/*
 * The two countdown actions: Reset and NavigateNext.
 */
namespace zalsaRel.Core.AppFlow.Model
{
	public enum CountdownActionType
	{
		Reset,
		NavigateNext
	}
}
