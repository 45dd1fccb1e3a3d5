/*
 * Carries a screen flow tree as plain data for JSON transfer. The tree is a flat array of
 * activities, each linked to its parent by Guid, and each holds its screen settings and the
 * condition that selects it.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using System;

namespace zalsaRel.Core.AppFlow.Model
{
    /// <summary>
    /// DTO class to transport screen flow tree over API calls - serialized as JSON
    /// </summary>
    public class ScreenFlowTreeDTO
    {
        public ScreenFlowActivityDTO[] Activities { get; set; }
    }

    public class ScreenFlowActivityDTO
    {
        public Guid Id { get; set; }

        public Guid? ParentActivityId { get; set; }

        public Guid? OriginalActivityId { get; set; }

        public ScreenFlowConditionBaseDTO Condition { get; set; }

        public IDeviceScreen ScreenParameters { get; set; }

        public bool AllowNavigateBack { get; set; }
    }

    public abstract class ScreenFlowConditionBaseDTO
    {
        public string Label { get; set; }

        /// <summary>
        /// Each concrete subclass returns a fixed kind, Fallback or DataField, so the two
        /// subclasses can be told apart.
        /// </summary>
        public abstract ConditionType ConditionType { get; }
    }

    public class FallbackConditionDTO : ScreenFlowConditionBaseDTO
    {
        public override ConditionType ConditionType => ConditionType.Fallback;

        /// <summary>
        /// The conditions this fallback is defined against; in the vaccination flow it wraps the
        /// vaccinated check.
        /// </summary>
        public ScreenFlowConditionBaseDTO[] OtherConditions { get; set; }
    }

    public class DataFieldConditionDTO : ScreenFlowConditionBaseDTO
    {
        public override ConditionType ConditionType => ConditionType.DataField;

        public string ExpectedValue { get; set; }

        public string DataFieldId { get; set; }

        public Operator Operator { get; set; }

        public bool AllowToSkipActivityWhenUnsatisfied { get; set; }
    }
}
