/*
 * Builds a single visitor sign-in tree keyed "Default". From the greeting, a visitor can sign out
 * at once or pick a visitor type, then either sign out or enter details that a ValidateVisitor
 * server call checks. A watch-list hit inserts a screening-failure screen before host selection;
 * otherwise host selection follows directly. Both host-selection paths split on HostSelected into
 * a host-not-found detour or a direct route to picture, legal documents and meeting details, all
 * ending at one shared VirtualEndScreen.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow
{
    public class QuavitoScreenFlowFactory
    {
        public ScreenFlowTree BuildFlow()
        {
            const string defaultKey = "Default";
            var flowTree = new ScreenFlowTree(defaultKey);
            var greetingsScreen = new GreetingsScreen();
            var rootActivity = new ScreenFlowActivity(flowTree, greetingsScreen, true);
            flowTree.AddActivity(rootActivity); 
            
            var selectVisitorTypeScreen = new VisitorTypeSelectionScreen();
            var endScreen = new VirtualEndScreen();
            var visitorSignOutScreen = new VisitorSignOutScreen();
            // The same sign-out screen instance is attached under the root and again under
            // visitor-type selection, and each time it is followed by endScreen.
            rootActivity.AddChild(visitorSignOutScreen).AddChild(endScreen);
            // Has a Next button labelled word_continue and no countdown, so the flow can go on
            // past a screening failure into host selection.
            var screeningFailureScreen = new GenericTextScreen()
            {
                BackButtonEnabled = true,
                NextButtonEnabled = true,
                CountdownTimerEnabled = false,
                TextToShow = "quavito_screening_fail",
                ScreenTitleLabelId = "quavito_screening_fail_title",
                NextButtonLabelId = "word_continue"
            };

            var visitorSelectionActivity = rootActivity.AddChild(selectVisitorTypeScreen);
            visitorSelectionActivity.AddChild(visitorSignOutScreen)
                .AddChild(endScreen);
            var hostSelectionCondition = new DataFieldCondition("HostSelected", Operator.Equals, "No");
            var hostSelectionConditions = new IGenericFlowCondition[]
            {
                hostSelectionCondition
            };

            var watchListCondition = new DataFieldCondition("WatchListHits", Operator.Equals, "Yes");

            var conditions = new IGenericFlowCondition[]
            {
                watchListCondition
            };

            // visitorDetailsActivity holds the ValidateVisitor server interaction chained after
            // the details screen, and both watch-list branches hang from it.
            var visitorDetailsActivity = visitorSelectionActivity.AddChild(new VisitorDetailsScreen()).
                AddChild(new ServerInteractionsScreen { Action = ServerAction.ValidateVisitor }, false);

            var hostScreeningActivity = visitorDetailsActivity.AddChild(screeningFailureScreen, true, watchListCondition).
                AddChild(new HostSelectionScreen());

            var hostSelectionActivity = visitorDetailsActivity.AddChild(new HostSelectionScreen(),
                true, new FallbackCondition(conditions));

            // HostSelected "No" detours through HostNotFoundScreen before the picture, legal and
            // meeting screens, while the fallback branch below skips that detour. The same two
            // chains are repeated under hostScreeningActivity.
            hostSelectionActivity.
                AddChild(new HostNotFoundScreen(), true, hostSelectionCondition).
                AddChild(new PictureTakingScreen()).
                AddChild(new LegalDocumentsScreen()).
                AddChild(new MeetingDetailsScreen()).
                AddChild(endScreen);


            hostSelectionActivity.
                AddChild(new PictureTakingScreen(), true, new FallbackCondition(hostSelectionConditions)).
                AddChild(new LegalDocumentsScreen()).
                AddChild(new MeetingDetailsScreen()).
                AddChild(endScreen);


            hostScreeningActivity.
                AddChild(new HostNotFoundScreen(), true, hostSelectionCondition).
                AddChild(new PictureTakingScreen()).
                AddChild(new LegalDocumentsScreen()).
                AddChild(new MeetingDetailsScreen()).
                AddChild(endScreen);


            hostScreeningActivity.
                AddChild(new PictureTakingScreen(), true, new FallbackCondition(hostSelectionConditions)).
                AddChild(new LegalDocumentsScreen()).
                AddChild(new MeetingDetailsScreen()).
                AddChild(endScreen);
            return flowTree;
        }
    }
}
