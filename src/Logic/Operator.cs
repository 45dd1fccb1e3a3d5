/*
 * Comparison used by conditions; every condition shown here uses Equals.
 */
namespace zalsaRel.Core.AppFlow.Logic
{
    public enum Operator
    {
        Equals,
        NotEquals
    }
}
