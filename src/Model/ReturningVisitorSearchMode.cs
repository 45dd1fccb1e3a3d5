/*
 * Names the two modes of a returning-visitor search: PreRegistration and ReturningVisitor.
 */
namespace zalsaRel.Core.AppFlow.Model
{
    public enum ReturningVisitorSearchMode
    {
        PreRegistration,
        ReturningVisitor
    }
}
