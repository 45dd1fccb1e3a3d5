/*
 * Represents an "otherwise" branch that holds when none of the listed other conditions hold.
 * AppStateMachineBase evaluates it; Check does not.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace zalsaRel.Core.AppFlow.Logic
{
    public class FallbackCondition : IFlowCondition<IEnumerable<IGenericFlowCondition>>, IGenericFlowCondition
    {
        public IEnumerable<IGenericFlowCondition> OtherConditions { get; set; }

        public string Label => "_other_";

        public bool Check(IEnumerable<IGenericFlowCondition> allFlowConditions)
        {
            // Always throws; callers must evaluate the other conditions themselves.
            throw new NotSupportedException();
        }

        public ScreenFlowConditionBaseDTO ToDTO()
        {
            // OtherConditions must be non-null here, which the parameterless constructor does not
            // ensure.
            return new FallbackConditionDTO
            {
                Label = this.Label,
                OtherConditions = this.OtherConditions.Select(c => c.ToDTO()).ToArray()
            };
        }
        public bool AllowToSkipActivityWhenUnsatisfied => false;

        public FallbackCondition() : base()
        {

        }

        public FallbackCondition(params IGenericFlowCondition[] otherConditions)
        {
            OtherConditions = otherConditions; 
        }
    }
}
