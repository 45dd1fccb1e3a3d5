using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Interfaces
{
    /// <summary>
    /// Generic Condition that could be satisfied for a particular type
    /// </summary>
    public interface IFlowCondition<T> : IGenericFlowCondition
    {
        /// <summary>
        /// Returns whether the condition holds for the given value.
        /// </summary>
        bool Check(T value);
    }

    /// <summary>
    /// Generic condition that could be satisfied
    /// </summary>
    public interface IGenericFlowCondition
    {
        /// <summary>
        /// Unique Text label for the condition. Each implementation should provide unique label.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Converts condition to the DTO (data transfer object).
        /// </summary>
        /// <returns>The DTO.</returns>
        ScreenFlowConditionBaseDTO ToDTO();

        /// <summary>
        /// When true, an activity whose condition fails may be skipped rather than blocking the
        /// flow.
        /// </summary>
        bool AllowToSkipActivityWhenUnsatisfied { get; }
    }
}
