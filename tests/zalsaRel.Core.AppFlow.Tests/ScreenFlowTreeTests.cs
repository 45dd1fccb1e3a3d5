/*
 * Checks ScreenFlowTree editing, searching and saving, judging each edit by where
 * ScreenFlowManagerTests.Drive then ends up. Trees come from the default factory flow or are built
 * by hand. Find returns the first activity of a screen type, and First throws when there is none.
 * The tests cover removal that reattaches children or drops a subtree, parent and child searches
 * that take the nearest match, and a save and restore round trip that must keep ids, conditions
 * and a loop back.
 */
using System.Linq;
using Xunit;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Tests
{
    public class ScreenFlowTreeTests
    {
        private static IScreenFlowActivity Find(ScreenFlowTree tree, ScreenType type) =>
            tree.Activities.First(a => a.ScreenParameters.ScreenType == type);

        [Fact]
        public void RemoveActivityReattachesOrDropsTheChildren()
        {
            var tree = new ScreenFlowFactory().BuildDefaultFlow();
            var details = Find(tree, ScreenType.VisitorProfile);
            // Removing additional info without the second argument reattaches its child, the
            // photo, to the removed screen's parent, visitor profile.
            tree.RemoveActivity(Find(tree, ScreenType.AdditionalInfo));

            Assert.Equal(details.Id, Find(tree, ScreenType.PictureTaking).ParentActivityId);
            // With one screen gone, five steps now reach PictureTaking, which took six in the
            // default walk.
            Assert.Equal(ModelStates.PictureTaking, ScreenFlowManagerTests.Drive(tree, "", 5).CurrentState);

            var count = tree.Activities.Count();
            // With true, host selection goes together with everything below it. The test expects
            // ten fewer activities, host-not-found and meeting details among them.
            tree.RemoveActivity(Find(tree, ScreenType.HostSelection), true);
            Assert.Equal(count - 10, tree.Activities.Count());
            Assert.DoesNotContain(tree.Activities, a => a.ScreenParameters.ScreenType is ScreenType.HostNotFound or ScreenType.MeetingDetails);

            // A sign-out screen goes alone, and its documents keep their parent id.
            var signOut = Find(tree, ScreenType.VisitorSignOut);
            tree.RemoveActivity(signOut, true);
            // The check goes by the stored id, since the signOut activity itself has left
            // Activities.
            Assert.Contains(tree.Activities, a => a.ParentActivityId == signOut.Id);
        }

        [Fact]
        public void RemovingAConditionedBranchLeavesTheFallbackToTheRest()
        {
            var tree = new ScreenFlowTree();
            var greeting = new ScreenFlowActivity(tree, new GreetingsScreen());
            tree.AddActivity(greeting);
            var visitorType = greeting.AddChild(new VisitorTypeSelectionScreen());
            // Visitor type gets three branches: Type equals Guest, Type equals Staff, and a
            // fallback.
            var guest = visitorType.AddChild(new PictureTakingScreen(), true, new DataFieldCondition("Type", Operator.Equals, "Guest"));
            visitorType.AddChild(new MeetingDetailsScreen(), true, new DataFieldCondition("Type", Operator.Equals, "Staff"));
            visitorType.AddChild(new HostSelectionScreen(), true, new FallbackCondition());
            tree.RemoveActivity(guest);

            // With the Guest branch removed, Type=Guest matches neither remaining condition, so
            // the second step takes the fallback to host selection.
            Assert.Equal(ModelStates.HostSelection, ScreenFlowManagerTests.Drive(tree, "Type=Guest", 2).CurrentState);
        }

        [Fact]
        public void FindNodeOfTypeTakesTheNearestMatch()
        {
            var tree = new ScreenFlowFactory().BuildDefaultFlow();
            var meeting = Find(tree, ScreenType.MeetingDetails);

            // Searching up from meeting details returns the nearest ancestor of that type, which
            // is the sign-in documents screen after host selection, not the documents before ID
            // scan.
            var signInDocuments = (LegalDocumentsScreen)tree.FindParentNodeOfType(meeting, ScreenType.LegalDocuments).ScreenParameters;
            Assert.Equal(LegalFlowType.SignIn, signInDocuments.DocumentType);
            // When no ancestor has the type, the search gives null rather than throwing.
            Assert.Null(tree.FindParentNodeOfType(meeting, ScreenType.BarcodeScan));

            // A direct child wins over a grandchild that stands earlier in the list.
            var start = new ScreenFlowActivity(tree, new GreetingsScreen());
            tree.AddActivity(start);
            // The grandchild photo, reached through visitor type, is added before the direct photo
            // child, so list order alone would pick it.
            start.AddChild(new VisitorTypeSelectionScreen()).AddChild(new PictureTakingScreen());
            var direct = start.AddChild(new PictureTakingScreen());
            Assert.Same(direct, tree.FindChildNodeOfType(start, ScreenType.PictureTaking));
            // The direct photo has no children, so searching below it finds nothing.
            Assert.Null(tree.FindChildNodeOfType(direct, ScreenType.PictureTaking));
        }

        [Fact]
        public void RestoredFlowKeepsItsLoopBackAndItsConditions()
        {
            var tree = new ScreenFlowTree();
            var greeting = new ScreenFlowActivity(tree, new GreetingsScreen());
            tree.AddActivity(greeting);
            var visitorType = greeting.AddChild(new VisitorTypeSelectionScreen());
            var details = visitorType.AddChild(new VisitorDetailsScreen(), true, new DataFieldConditionNoFallback("AskDetails", Operator.Equals, "Yes"));
            // ReturnTo adds a loop from details back to visitor type taken when Again is Yes.
            // Details itself is reached only when AskDetails is Yes.
            details.ReturnTo(visitorType, new DataFieldCondition("Again", Operator.Equals, "Yes"));
            details.AddChild(new MeetingDetailsScreen(), true, new FallbackCondition());
            var restored = (ScreenFlowTree)tree.RestoreFromDTO(tree.SaveToDTO());

            foreach (var flow in new[] { tree, restored })
            {
                // Trace: step one reaches visitor type, step two details, step three loops back to
                // visitor type, and step four reaches details again. VisitorDetailsScreen reports
                // the VisitorProfile state.
                var manager = ScreenFlowManagerTests.Drive(flow, "AskDetails=Yes;Again=Yes", 4);
                Assert.Equal(ModelStates.VisitorProfile, manager.CurrentState);
                // Changing Again mid-walk makes the next step leave the loop and take the fallback
                // to meeting details, in both the original and the restored tree.
                manager.DataFields["Again"] = "No";
                Assert.True(manager.TriggerState(TriggerType.NextStep));
                Assert.Equal(ModelStates.MeetingDetails, manager.CurrentState);
            }
            // The tuples are compared pairwise in list order, so the restore must keep the
            // activity order as well as ids, original ids, condition types and labels.
            Assert.Equal(tree.Activities.Select(a => (a.Id, a.OriginalActivityId, a.Condition?.GetType(), a.Condition?.Label)),
                restored.Activities.Select(a => (a.Id, a.OriginalActivityId, a.Condition?.GetType(), a.Condition?.Label)));
        }
    }
}
