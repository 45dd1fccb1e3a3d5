/*
 * Represents one step of a screen flow: a screen, its back-navigation flag, an optional entry
 * condition and links to its parent activity. New steps are created through AddChild and ReturnTo,
 * which register them with the shared parent flow.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;
using System;
using System.Linq;

namespace zalsaRel.Core.AppFlow.Logic
{
	public class ScreenFlowActivity : IScreenFlowActivity
    {
        private readonly IScreenFlow _parentFlow;
        /// <summary>
        /// Holds the count of the flow's activities when this one was constructed. AddChild and
        /// ReturnTo build before adding, so the first activity added to an empty flow gets 0. Only
        /// ToString uses it.
        /// </summary>
        private readonly int _instanceId;
        
        public Guid Id { get; set; }

        public Guid? ParentActivityId { get; set; }

        public Guid? OriginalActivityId { get; set; }

        public bool AllowNavigateBack { get; private set; } = true;

        public IGenericFlowCondition Condition { get; private set; }

        public IDeviceScreen ScreenParameters { get; private set; }

        public ScreenFlowActivity(IScreenFlow parentFlow, IDeviceScreen screen, bool allowNavigateBack = true, IGenericFlowCondition condition = null) 
            : this(Guid.NewGuid(), parentFlow, screen, allowNavigateBack, condition)
        { }

        public ScreenFlowActivity(Guid id, IScreenFlow parentFlow, IDeviceScreen screen, bool allowNavigateBack = true, IGenericFlowCondition condition = null)
        {
            Id = id;
            _instanceId = parentFlow.Activities.Count();
            _parentFlow = parentFlow;
            ScreenParameters = screen;
            AllowNavigateBack = allowNavigateBack;
            Condition = condition;
        }

        public ScreenFlowActivity AddChild(IDeviceScreen screen, bool allowNavigateBack = true, IGenericFlowCondition condition = null)
        {
            // No one can navigate back from a completed flow, whatever the caller passed.
            if(screen.ScreenType == ScreenType.FlowCompleted)
            {
                allowNavigateBack = false;
            }

            ScreenFlowActivity activity = new ScreenFlowActivity(_parentFlow, screen, allowNavigateBack, condition) { ParentActivityId = Id};
            _parentFlow.AddActivity(activity);
            return activity;
        }


        public override string ToString()
        {
            // For example, an IdScan screen created when the flow had 3 activities yields
            // "IdScan_3".
            return this.ScreenParameters.ScreenType + "_" + _instanceId.ToString();
        }

        /// <summary>
        /// Adds a new activity that reuses the target's screen and back-navigation flag, with
        /// OriginalActivityId pointing at the target. Unlike AddChild, it returns nothing.
        /// </summary>
        public void ReturnTo(ScreenFlowActivity activity, IGenericFlowCondition condition=null)
        {
            ScreenFlowActivity returnToActivity = new ScreenFlowActivity(_parentFlow, activity.ScreenParameters, activity.AllowNavigateBack, condition) { ParentActivityId = Id, OriginalActivityId = activity.Id};
            _parentFlow.AddActivity(returnToActivity);
        }
    }
}
