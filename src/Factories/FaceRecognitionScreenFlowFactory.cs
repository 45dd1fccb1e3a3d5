/*
 * Builds two face-recognition flow trees, each rooted at a greeting activity that is added to a
 * named ScreenFlowTree. Visitors are photographed and a server lookup by picture follows. A
 * VisitorFound value of No leads to a VirtualEndScreen, and the other branch shows the returning
 * visitor's details before ending at that same screen. Each VirtualEndScreen's ContinueWithFlowId
 * names a tree id, "Default" or "PreRegistered", which are the ids these trees are created with.
 * The pre-registration variant asks a yes/no question first and sends pre-registered visitors to
 * an end screen that names "PreRegistered".
 */
using System;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories
{
    public class FaceRecognitionScreenFlowFactory
    {
        /// <summary>
        /// Builds the "Default" tree: greeting, picture, lookup by picture, then either the end
        /// screen or the returning visitor details followed by the end screen. Both ends are the
        /// one flowTermination instance, and it names "Default" again.
        /// </summary>
        public ScreenFlowTree BuildFlow()
        {
            var flow = new ScreenFlowTree("Default");
            GreetingsScreen greetingScreen = new GreetingsScreen();
            var greetingActivity = new ScreenFlowActivity(flow, greetingScreen, true);
            flow.AddActivity(greetingActivity);
            DataFieldCondition findVisitorFailedCondition = new DataFieldCondition("VisitorFound", Operator.Equals, "No");
            var takePictureScreen = greetingActivity.AddChild(new PictureTakingScreen { SmileLabelId = "take_picture_returningface" }, true);
            // The lookup step passes false as the second AddChild argument, while the screens
            // around it pass true.
            var findReturningVisitorScreen = takePictureScreen.AddChild(new ServerInteractionsScreen { Action = ServerAction.FindVisitorByPicture }, false);
            var flowTermination = new VirtualEndScreen { ContinueWithFlowId = "Default" };
            findReturningVisitorScreen.AddChild(flowTermination, true, findVisitorFailedCondition);
            // This branch is paired with the end branch above through a FallbackCondition built
            // from the same findVisitorFailedCondition.
            var visitorDetailsActivity = findReturningVisitorScreen.AddChild(new ReturningVisitorDetailsScreen(), true, new FallbackCondition(findVisitorFailedCondition));
            visitorDetailsActivity.AddChild(flowTermination, true);
            return flow;
        }

        /// <summary>
        /// Flow for pre-registration choice. Visitors who are not pre-registered are looked up by picture,
        /// pre-registered visitors continue with the pre-registered flow.
        /// </summary>
        /// <returns>Flow tree for the pre-registration choice.</returns>
        public ScreenFlowTree BuildFlowPreRegistrationChoice()
        {
            var flow = new ScreenFlowTree("PreRegistered");
            GreetingsScreen greetingScreen = new GreetingsScreen();
            var greetingActivity = new ScreenFlowActivity(flow, greetingScreen, true);
            flow.AddActivity(greetingActivity);
            // flowStartOver names "Default" and closes both outcomes of the picture lookup.
            // flowScan names "PreRegistered", which is this tree's own id, and is used for the
            // other answer to the yes/no question.
            var flowStartOver = new VirtualEndScreen { ContinueWithFlowId = "Default" };
            var flowScan = new VirtualEndScreen { ContinueWithFlowId = "PreRegistered" };
            // Tests IsPreRegistered, the same key set as ResultFieldKey on the yes/no screen
            // below, which ties this condition to that screen's answer.
            DataFieldCondition notPreRegistered = new DataFieldCondition("IsPreRegistered", Operator.Equals, "No");
            YesNoChoiceScreen preRegistrationVisitorScreen = new YesNoChoiceScreen
            {
                ScreenTitleLabelId = "are_you_preregistered_yesno_title",
                YesButtonLabelId = "answer_yes",
                ResultFieldKey = "IsPreRegistered",
                NoButtonLabelId = "answer_no",
                TextToShow = "Have you completed pre-registration via email link?"
            };
            var preregisteredChoice = greetingActivity.AddChild(preRegistrationVisitorScreen, true);
            DataFieldCondition findVisitorFailedCondition = new DataFieldCondition("VisitorFound", Operator.Equals, "No");
            // Only the notPreRegistered branch goes on to picture taking. The FallbackCondition
            // over notPreRegistered further down routes the choice to flowScan instead.
            var takePictureScreen = preregisteredChoice.AddChild(new PictureTakingScreen { SmileLabelId = "take_picture_returningface" }, true, notPreRegistered);
            var findReturningVisitorScreen = takePictureScreen.AddChild(new ServerInteractionsScreen { Action = ServerAction.FindVisitorByPicture }, false);
            findReturningVisitorScreen.AddChild(flowStartOver, true, findVisitorFailedCondition);
            var visitorDetailsActivity = findReturningVisitorScreen.AddChild(new ReturningVisitorDetailsScreen(), true, new FallbackCondition(findVisitorFailedCondition));
            visitorDetailsActivity.AddChild(flowStartOver, true);
            // Passes false like the lookup step; this is the only branch out of the choice that
            // does not go to picture taking.
            preregisteredChoice.AddChild(flowScan, false, new FallbackCondition(notPreRegistered));
            return flow;
        }
    }
}
