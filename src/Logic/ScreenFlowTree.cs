/*
 * Keeps a screen flow as a flat list of activities linked by parent ids, starting with a root
 * activity. The constructors put a virtual start node there. AddActivity attaches nodes under an
 * existing parent. RemoveActivity deletes a node with its subtree, deletes it alone, or lifts its
 * children to its parent. After each add or remove, SyncFallbackConditions refreshes the sibling
 * conditions of any fallback child under the affected parent. The tree flattens to a DTO,
 * RestoreFromDTO rebuilds a new tree from one, and two searches find the nearest ancestor or
 * descendant of a screen type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Logic
{
    public class ScreenFlowTree : IScreenFlow
    {
        /// <summary>
        /// Flat node store: index 0 holds the root, and the tree shape comes only from each node's
        /// ParentActivityId. StateMachineBuilder picks next and previous activities by position in
        /// this list, so insertion order matters.
        /// </summary>
        private readonly List<IScreenFlowActivity> _activities;
        public string Name { get; set; }

        public IEnumerable<IScreenFlowActivity> Activities => _activities;
        public IScreenFlowActivity RootActivity { get; private set; }
        public Guid Uid { get; private set; }

        /// <summary>
        /// Represents a flow tree.
        /// </summary>
        public ScreenFlowTree(string name = "Default") : this(Guid.NewGuid())
        {
            // Only this constructor sets Name; the Guid-based constructors leave it null.
            Name = name;
        }

        /// <summary>
        /// Represents a flow tree.
        /// </summary>
        public ScreenFlowTree(Guid uid) : this(uid, Guid.Empty) { }

        /// <summary>
        /// Represents a flow tree.
        /// </summary>
        public ScreenFlowTree(Guid uid, Guid startScreenId)
        {
            Uid = uid;
            _activities = new List<IScreenFlowActivity>(10);

            var innerInitialParameters = new VirtualStartScreen();
            // Guid.Empty selects the overload without an id; otherwise the given id becomes the
            // root's id. The root gets no condition and no back navigation.
            RootActivity = startScreenId == Guid.Empty ? new ScreenFlowActivity(this, innerInitialParameters, false, null) : new ScreenFlowActivity(startScreenId, this, innerInitialParameters, false, null);
            AddRootActivity(RootActivity);
        }

        private void AddRootActivity(IScreenFlowActivity activity)
        {
            // Clearing keeps the root as the only entry at index 0. When RestoreFromDTO swaps in
            // the AppStart node, this also drops the virtual root and anything added before it.
            _activities.Clear();
            _activities.Add(activity);
        }

        private void ValidateBranch(IScreenFlowActivity endActivity)
        {

        }

        /// <summary>
        /// Example: under P, children A (condition c1), B (condition c2) and C (FallbackCondition)
        /// give C.OtherConditions = [c1, c2]. Children without a condition are ignored, and only
        /// the first fallback child found is updated.
        /// </summary>
        private void SyncFallbackConditions(Guid activityId)
        {
            var activities = _activities.Where(x => x.ParentActivityId.HasValue && x.ParentActivityId.Value == activityId);
            if (!activities.Any())
            {
                return;
            }
            var fallbackActivity = activities.FirstOrDefault(x =>
                x.Condition != null &&
                x.Condition is FallbackCondition);
            if (fallbackActivity == null)
            {
                return;
            }

            var others = activities.Where(x =>
                x.Condition != null &&
                !(x.Condition is FallbackCondition));
            // With no conditioned siblings, the fallback keeps its previous OtherConditions.
            if (!others.Any())
            {
                return;
            }
            var otherConditions = new List<IGenericFlowCondition>();
            otherConditions.AddRange(others.Select(x => x.Condition));
            (fallbackActivity.Condition as FallbackCondition).OtherConditions = otherConditions;
        }

        /// <summary>
        /// Appends a new activity to "parent"
        /// If parentActivityId is null, then using RootActivity as parent.
        /// </summary>
        /// <param name="newActivity">Activity</param>
        public void AddActivity(IScreenFlowActivity newActivity)
        {
            //If no parent -> use RootActivity as parent
            if (!newActivity.ParentActivityId.HasValue)
            {
                newActivity.ParentActivityId = RootActivity.Id;
            }

            //Check if parent exists
            var parentActivity = Activities.FirstOrDefault(x => x.Id == newActivity.ParentActivityId.Value);
            if (parentActivity == null)
            {
                // Thrown before the add, so the list is unchanged, though a defaulted
                // ParentActivityId stays set on the caller's object.
                throw new ArgumentException("Parent activity not found.", "newActivity.ParentActivityId");
            }

            _activities.Add(newActivity);

            // Runs after the add so the new node's own condition joins its siblings' set.
            SyncFallbackConditions(newActivity.ParentActivityId.Value);
            ValidateBranch(newActivity);
        }

        /// <summary>
        /// Restores AppFlow from DTO
        /// Remember - it doesn't support virtual app start screen bc the tree restored from the DTO
        /// </summary>
        /// <param name="screenFlowDTO"></param>
        public IScreenFlow RestoreFromDTO(ScreenFlowTreeDTO screenFlowDTO)
        {
            // Builds a separate tree instead of filling this one; it gets a new Uid, the name
            // Default and a virtual root.
            var tree = new ScreenFlowTree();
            foreach (var node in screenFlowDTO.Activities)
            {
                //Restore condition from DTO
                var cond = RestoreConditionFromDTO(node.Condition);
                // The AppStart node replaces the virtual root, so it must come first in the DTO.
                // Nodes listed earlier are either rejected for a missing parent or cleared along
                // with the virtual root.
                if (node.ScreenParameters.ScreenType == ScreenType.AppStart)
                {
                    var rootActivity = new ScreenFlowActivity(node.Id, tree, node.ScreenParameters, false, cond);
                    tree.RootActivity = rootActivity;
                    tree.AddRootActivity(rootActivity);
                    continue;
                }
                var activity = new ScreenFlowActivity(node.Id, tree, node.ScreenParameters, node.AllowNavigateBack, cond);
                activity.ParentActivityId = node.ParentActivityId;
                activity.OriginalActivityId = node.OriginalActivityId;
                // AddActivity requires the parent to be restored already, so parents must precede
                // children in the DTO; a null parent id attaches the node to the current root.
                tree.AddActivity(activity);
            }
            return tree;
        }

        private IGenericFlowCondition RestoreConditionFromDTO(ScreenFlowConditionBaseDTO conditionDTO)
        {
            if (conditionDTO == null) return null;

            switch (conditionDTO.ConditionType)
            {
                case ConditionType.Fallback:
                    {
                        // Nested conditions are restored recursively; unknown nested types become
                        // null elements.
                        return new FallbackCondition(((FallbackConditionDTO)conditionDTO).OtherConditions.Select(RestoreConditionFromDTO).ToArray());
                    }
                case ConditionType.DataField:
                    {
                        var cond = (DataFieldConditionDTO)conditionDTO;
                        // The flag picks the class: false gives DataFieldCondition, true gives
                        // DataFieldConditionNoFallback, both built from the same field id,
                        // operator and expected value.
                        if (!cond.AllowToSkipActivityWhenUnsatisfied)
                        {
                            return new DataFieldCondition(cond.DataFieldId, cond.Operator, cond.ExpectedValue);
                        }
                        else
                        {
                            return new DataFieldConditionNoFallback(cond.DataFieldId, cond.Operator, cond.ExpectedValue);
                        }
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Serialize AppFlow into DTO structure.
        /// </summary>
        public ScreenFlowTreeDTO SaveToDTO()
        {
            // Activities are written in list order, which RestoreFromDTO relies on to meet parents
            // before their children; a missing condition stays null.
            var result = new ScreenFlowTreeDTO()
            {
                Activities = Activities.Select(a => new ScreenFlowActivityDTO()
                {
                    Id = a.Id,
                    ParentActivityId = a.ParentActivityId,
                    OriginalActivityId = a.OriginalActivityId,
                    AllowNavigateBack = a.AllowNavigateBack,
                    ScreenParameters = a.ScreenParameters,
                    Condition = a.Condition?.ToDTO()
                }).ToArray()
            };
            return result;
        }

        /// <summary>
        /// Search a parent node from the given  with a given screen type
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="screenType"></param>
        /// <returns></returns>
        public IScreenFlowActivity FindParentNodeOfType(IScreenFlowActivity activity, ScreenType screenType)
        {
            // Only ancestors are checked, not the activity itself. Null is returned at a node with
            // no parent or when a parent id is not in the tree. Each call climbs one level, so the
            // nearest matching ancestor wins.
            if (!activity.ParentActivityId.HasValue)
            {
                return null;
            }

            var activityNode = Activities.FirstOrDefault(x => x.Id == activity.ParentActivityId.Value);
            if (activityNode == null)
            {
                return null;
            }
            if (activityNode.ScreenParameters.ScreenType == screenType)
            {
                return activityNode;
            }


            return FindParentNodeOfType(activityNode, screenType);
        }

        /// <summary>
        /// Search a child node from the given  with a given screen type
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="screenType"></param>
        /// <returns></returns>
        public IScreenFlowActivity FindChildNodeOfType(IScreenFlowActivity activity, ScreenType screenType)
        {
            var children = Activities.Where(x => x.ParentActivityId == activity.Id).ToList();
            if (!children.Any())
            {
                return null;
            }
            // Direct children win: if A has children B and C, C has the type and B has a
            // grandchild D of that type, C is returned.
            var containerNode = children.FirstOrDefault(x => x.ScreenParameters.ScreenType == screenType);
            if (containerNode != null)
            {
                return containerNode;
            }

            // Otherwise subtrees are searched depth-first in list order, so a deep match under the
            // first child beats a shallower match under a later child.
            foreach (var child in children)
            {
                var node = FindChildNodeOfType(child, screenType);
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }

        public void RemoveActivity(IScreenFlowActivity activity, bool deleteAllChilds = false)
        {
            // A VisitorSignOut node is removed alone; its children are neither deleted nor moved.
            if (activity.ScreenParameters.ScreenType == ScreenType.VisitorSignOut)
            {
                _activities.Remove(activity);
                if (activity.ParentActivityId.HasValue) SyncFallbackConditions(activity.ParentActivityId.Value);
                return;
            }

            //Удаляем все дочерние элементы
            if (deleteAllChilds)
            {
                // Copied to a list because the recursive calls remove items from _activities.
                var childs = _activities.Where(x => x.ParentActivityId == activity.Id).ToList();
                foreach (var child in childs)
                {
                    // Descendants are removed before the node itself, each re-syncing its own
                    // parent.
                    RemoveActivity(child, true);
                }
                _activities.Remove(activity);
                if (activity.ParentActivityId.HasValue) SyncFallbackConditions(activity.ParentActivityId.Value);
                return;
            }

            //"Присоединяем" все дочерние элементы к родителю удаляемого элемента
            var oldParentId = activity.ParentActivityId;
            // Only ParentActivityId changes while enumerating, so the list is not modified
            // mid-loop. Removing a parentless node leaves its children parentless.
            var activitiesWhiteParent = _activities.Where(x => x.ParentActivityId == activity.Id);
            foreach (var act in activitiesWhiteParent)
            {
                act.ParentActivityId = oldParentId;
            }
            _activities.Remove(activity);
            // Synced after the children have joined the old parent, so their conditions enter the
            // fallback's list.
            if (oldParentId.HasValue) SyncFallbackConditions(oldParentId.Value);
        }
    }
}
