using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;
using System.Collections.Generic;

namespace zalsaRel.Core.AppFlow.Logic
{
    /// <summary>
    /// Drives a screen flow, choosing branches by the visitor's data fields.
    /// </summary>
    public class ScreenFlowManager : AppStateMachineBase, IScreenFlowManager
    {
        /// <summary>
        /// The visitor's data fields by key, e.g. "HostSelected" = "No"; a missing field counts as
        /// empty.
        /// </summary>
        public Dictionary<string, string> DataFields { get; } = new();

        public ScreenFlowManager(IScreenFlow screenFlow) : base(screenFlow) { }

        public bool TriggerState(TriggerType type) => FireTrigger(type);

        protected override bool CheckCondition<T>(IFlowCondition<T> condition)
        {
            var dataFieldCondition = (DataFieldCondition)condition;
            DataFields.TryGetValue(dataFieldCondition.DataFieldId, out var value);
            return dataFieldCondition.Check(value);
        }
    }
}
