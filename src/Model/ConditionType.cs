/*
 * Names the two condition kinds: fallback and data field.
 */
namespace zalsaRel.Core.AppFlow.Model
{
	public enum ConditionType
	{
		Fallback,
		DataField
	}
}
