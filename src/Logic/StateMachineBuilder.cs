/*
 * Turns a screen flow tree into a Stateless state machine whose states are the activities and
 * whose triggers are TriggerType values. BuildStateMachineFromScreenFlow picks the reset target
 * screen and stores the tree and the condition delegate in fields. ConfigureTransitionsForNode
 * then walks the tree depth-first from the root, permitting a transition from each parent to each
 * child. Conditions become guards that the delegate evaluates when a trigger fires. Nodes also get
 * back, reset, finish, host-not-found and edit-details transitions. Every build overwrites the
 * shared fields, except that _firstScreen keeps any value an earlier build chose.
 */
using System;
using System.Linq;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;
using Stateless;

namespace zalsaRel.Core.AppFlow.Logic
{
    public class StateMachineBuilder
    {
        private IScreenFlow _flowTree;
        /// <summary>
        /// Called inside guards each time a trigger fires, not while building.
        /// </summary>
        private Func<IGenericFlowCondition, bool> _coditionChecker;
        /// <summary>
        /// Screen id that Reset triggers lead to. A build replaces it when no activity has this id,
        /// and the replacement stays for later builds.
        /// </summary>
        private string _firstScreen = "Screeen_Greetings";
        public StateMachine<IScreenFlowActivity, TriggerType> BuildStateMachineFromScreenFlow(IScreenFlow flowTree, Func<IGenericFlowCondition, bool> conditionCheckerDelegate)
        {
            if (flowTree.Activities.All(x => x.ScreenParameters.ScreenId != _firstScreen))
            { 
                // Falls back to the first non-AppStart activity in list order; First throws if
                // every activity is AppStart.
                _firstScreen = flowTree.Activities.First(x => x.ScreenParameters.ScreenType != ScreenType.AppStart).ScreenParameters.ScreenId; 
            }
            _coditionChecker = conditionCheckerDelegate;
            _flowTree = flowTree;
            // The machine starts in the root activity.
            var machine = new StateMachine<IScreenFlowActivity, TriggerType>(flowTree.RootActivity);
            ConfigureTransitionsForNode(machine, flowTree.RootActivity);
            return machine;
        }

        /// <summary>
        /// Main logic here
        /// </summary>
        /// <param name="machine"></param>
        /// <param name="parentActivity"></param>
        private void ConfigureTransitionsForNode(StateMachine<IScreenFlowActivity, TriggerType> machine, IScreenFlowActivity parentActivity)
        {
            // Nullable comparison: nodes without a parent never match. The deferred query runs
            // once for Count and again for the loop.
            var childs = _flowTree.Activities.Where(x => x.ParentActivityId == parentActivity.Id);
            // A parent with several children is a fork, where the child's screen type decides
            // which trigger leads to it.
            bool forkActivity = childs.Count() > 1;
            foreach (var activity in childs)
            {
                //Модифицируем триггер для некоторых типов экранов
                var nextStepTrigger = TriggerType.NextStep;
                // Example: fork children [BarcodeScan, VisitorSignOut, VisitorProfile] get the
                // BarcodeScan, SignOut and NextStep triggers; a lone BarcodeScan child still gets
                // NextStep.
                switch (activity.ScreenParameters.ScreenType)
                {
                    case ScreenType.VisitorSignOut:
                        {
                            //Изменяем только если это больше одного потомка  у родительской ноды
                            if (forkActivity)
                                nextStepTrigger = TriggerType.SignOut;
                            break;
                        }
                    case ScreenType.BarcodeScan:
                        {
                            //Изменяем только если это больше одного потомка  у родительской ноды
                            if (forkActivity)
                                nextStepTrigger = TriggerType.BarcodeScan;
                            break;
                        }
                    case ScreenType.ReturningVisitorSearch:
                        {
                            //Изменяем только если это больше одного потомка  у родительской ноды
                            if (forkActivity)
                                nextStepTrigger = TriggerType.ReturningVisitorSearch;
                            break;
                        }
                }
                if (activity.Condition == null)
                {
                    machine.Configure(parentActivity)
                        .Permit(nextStepTrigger, activity);
                }
                else
                {
                    //В случае,если узел клонированный - то перенаправляем на оригинал
                    if (activity.OriginalActivityId.HasValue)
                    {
                        // A clone is never entered: the guarded transition goes to the original
                        // node, and continue skips the back, reset and special triggers for the
                        // clone and does not recurse into its children.
                        var orgActivity = _flowTree.Activities.FirstOrDefault(x => x.Id == activity.OriginalActivityId.Value);
                        machine.Configure(parentActivity)
                            .PermitIf(nextStepTrigger, orgActivity,
                            () => _coditionChecker(activity.Condition),
                            activity.Condition.Label);
                        continue;
                    }

                    // Siblings sharing a trigger rely on their guards not passing together when it
                    // fires, because Stateless rejects more than one permitted transition.
                    machine.Configure(parentActivity)
                        .PermitIf(nextStepTrigger, activity,
                        () => _coditionChecker(activity.Condition),
                        activity.Condition.Label);

                    // Paired with the guard above: when the condition holds, the machine enters
                    // this activity; when it fails, the dynamic transition below skips it.
                    if (activity.Condition.AllowToSkipActivityWhenUnsatisfied)
                    {
                        machine.Configure(parentActivity)
                        .PermitDynamicIf(nextStepTrigger, () =>
                        {
                            // The target is picked at fire time by list position, not by tree
                            // shape: in [root, A, B, C], an unsatisfied B leads to C. If the
                            // activity is first or last in the list, the machine moves to the
                            // activity itself.
                            var flowActivities = _flowTree.Activities.ToArray();
                            var index = Array.IndexOf(flowActivities, activity);
                            if (index > 0 && flowActivities.Length > index + 1)
                            {
                                return flowActivities[index + 1];
                            }
                            return activity;
                        },
                        () => activity.Condition.AllowToSkipActivityWhenUnsatisfied && !_coditionChecker(activity.Condition));
                    }

                }

                // Back and Reset transitions are configured only on activities that allow going
                // back.
                if (activity.AllowNavigateBack)
                {
                    // Nearest node that allows going back, starting at the parent, or the root.
                    var parent = FindParentActivityThatAllowBackNavigation(parentActivity);
                    //HANDLING CONDITION
                    if (parent != null)
                    {
                        // If the back target can itself be skipped, PrevStep is split by its
                        // condition at fire time.
                        if (parent.Condition != null && parent.Condition.AllowToSkipActivityWhenUnsatisfied)
                        {
                            machine.Configure(activity).PermitDynamicIf(TriggerType.PrevStep, () =>
                            {
                                var flowActivities = _flowTree.Activities.ToArray();
                                var index = Array.IndexOf(flowActivities, parent);
                                // When the condition fails, PrevStep goes to the activity just
                                // before the target in list order; a target at index 0 or not
                                // found leads to the target.
                                if (index - 1 >= 0)
                                {
                                    return flowActivities[index - 1];
                                }
                                return parent;
                            },
                               () => parent.Condition.AllowToSkipActivityWhenUnsatisfied && !_coditionChecker(parent.Condition));

                            // When the condition holds, PrevStep goes to the target itself; for
                            // any checker result exactly one of the two guards passes.
                            machine.Configure(activity).PermitDynamicIf(TriggerType.PrevStep, () =>
                            {
                                return parent;
                            },
                                () => parent.Condition.AllowToSkipActivityWhenUnsatisfied && _coditionChecker(parent.Condition));
                        }
                        else
                        {
                            machine.Configure(activity).Permit(TriggerType.PrevStep, parent);
                        }
                    }

                    if (activity.ScreenParameters.ScreenId != _firstScreen)
                    {
                        // First succeeds because _firstScreen was either found among, or taken
                        // from, this tree's activities.
                        var startScreen = _flowTree.Activities.First(x => x.ScreenParameters.ScreenId == _firstScreen);
                        machine.Configure(activity).Permit(TriggerType.Reset, startScreen);
                    }
                }
                if (activity.ScreenParameters.ScreenType == ScreenType.HostSelection)
                {
                    // Only ancestors are searched, so a HostNotFound screen must sit above the
                    // host selection in the tree.
                    var hostNotFound = _flowTree.FindParentNodeOfType(activity, ScreenType.HostNotFound);
                    if (hostNotFound != null)
                    {
                        machine.Configure(activity).Permit(TriggerType.HostNotFound, hostNotFound);
                    }
                }

                if (activity.ScreenParameters.ScreenType == ScreenType.FlowCompleted)
                {
                    // Added alongside the NextStep transition, so the parent reaches the
                    // completion screen by either trigger.
                    machine.Configure(parentActivity).Permit(TriggerType.Finish, activity);
                }

                //SPECIFIC ACTIONS & LOGIC.
                if (activity.ScreenParameters.ScreenType == ScreenType.MeetingDetails)
                {
                    HandleMeetingDetails(machine, activity);
                }

                //SPECIFIC ACTIONS & LOGIC.
                if (activity.ScreenParameters.ScreenType == ScreenType.ReturningMeetingDetails)
                {
                    HandleReturningMeetingDetails(machine, activity);
                }

                //Spawn tree
                ConfigureTransitionsForNode(machine, activity);
            }

            //We attach the Reset trigger to the virtual root nodes here (only in this place).
            if (parentActivity.ScreenParameters is VirtualEndScreen ||
                parentActivity.ScreenParameters is VirtualStartScreen)
            {
                // Runs for every visited node with virtual start or end parameters, including
                // leaves, because the recursion visits each node as a parent.
                var startScreen = _flowTree.Activities.First(x => x.ScreenParameters.ScreenId == _firstScreen);
                machine.Configure(parentActivity).Permit(TriggerType.Reset, startScreen);
            }
        }

        /// <summary>
        /// Edit triggers jump back to the nearest ancestor of each type; a type not found above the
        /// meeting details gets no trigger.
        /// </summary>
        void HandleMeetingDetails(StateMachine<IScreenFlowActivity, TriggerType> machine, IScreenFlowActivity activity)
        {
            var hostSelection = _flowTree.FindParentNodeOfType(activity, ScreenType.HostSelection);
            if (hostSelection != null)
            {
                machine.Configure(activity).Permit(TriggerType.SelectAnotherHost, hostSelection);
            }

            var pictureTaking = _flowTree.FindParentNodeOfType(activity, ScreenType.PictureTaking);
            if (pictureTaking != null)
            {
                machine.Configure(activity).Permit(TriggerType.ChangePicture, pictureTaking);
            }

            var visitorInformationType = _flowTree.FindParentNodeOfType(activity, ScreenType.VisitorProfile);
            if (visitorInformationType != null)
            {
                machine.Configure(activity).Permit(TriggerType.ChangeVisitorDetails, visitorInformationType);
            }

            var visitorType = _flowTree.FindParentNodeOfType(activity, ScreenType.VisitorTypeSelection);
            if (visitorType != null)
            {
                machine.Configure(activity).Permit(TriggerType.ChangeVisitorType, visitorType);
            }
        }
        /// <summary>
        /// Same triggers as HandleMeetingDetails, but the targets are searched among descendants,
        /// so they lead forward into the subtree.
        /// </summary>
        void HandleReturningMeetingDetails(StateMachine<IScreenFlowActivity, TriggerType> machine, IScreenFlowActivity activity)
        {
            var hostSelection = _flowTree.FindChildNodeOfType(activity, ScreenType.HostSelection);
            if (hostSelection != null)
            {
                machine.Configure(activity).Permit(TriggerType.SelectAnotherHost, hostSelection);
            }

            var pictureTaking = _flowTree.FindChildNodeOfType(activity, ScreenType.PictureTaking);
            if (pictureTaking != null)
            {
                machine.Configure(activity).Permit(TriggerType.ChangePicture, pictureTaking);
            }

            var visitorInformationType = _flowTree.FindChildNodeOfType(activity, ScreenType.VisitorProfile);
            if (visitorInformationType != null)
            {
                machine.Configure(activity).Permit(TriggerType.ChangeVisitorDetails, visitorInformationType);
            }

            var visitorType = _flowTree.FindChildNodeOfType(activity, ScreenType.VisitorTypeSelection);
            if (visitorType != null)
            {
                machine.Configure(activity).Permit(TriggerType.ChangeVisitorType, visitorType);
            }
        }

        /// <summary>
        /// Includes parentActivity itself, compares to the root by reference and returns null when
        /// the parent chain breaks before a match.
        /// </summary>
        private IScreenFlowActivity FindParentActivityThatAllowBackNavigation(IScreenFlowActivity parentActivity)
        {
            if (parentActivity.AllowNavigateBack || _flowTree.RootActivity == parentActivity)
            {
                return parentActivity;
            }
            var currentParent = _flowTree.Activities.FirstOrDefault(x => x.Id == parentActivity.ParentActivityId);
            if (currentParent != null)
            {
                return FindParentActivityThatAllowBackNavigation(currentParent);
            }
            return null;
        }
    }
}
