/*
 * Overrides the pre-validation part of a ScreenFlowFactory tree. Sign-out chains hang under both
 * the start and visitor-type steps, as in the face-thermometry variant. The main path runs privacy
 * policy, an ID prompt screen, an ID scan with ShowInstructions off, details, additional info and
 * photo taking, and the photo activity is returned to the caller.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories
{
    public class ScreenFlowFactoryTouchlessIdScan : ScreenFlowFactory
    {
        protected override ScreenFlowActivity BeforeValidationActivities(ScreenFlowActivity startActivity)
        {
            var signOut = new VisitorSignOutScreen();
            var signOutLegalDoc = new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut };

            startActivity.AddChild(signOut).AddChild(signOutLegalDoc).AddChild(EndScreen);

            var visitorType = startActivity.AddChild(new VisitorTypeSelectionScreen());
            var privacyPolicyScreen = new LegalDocumentsScreen { DocumentType = LegalFlowType.PrivacyPolicy };
            
            // The prompt has Next disabled and a countdown with CountdownAction NavigateNext and
            // CountdownInterval 10, so moving on to the scanner rests on that countdown. Its text
            // stands in for the scan screen's own instructions, which are switched off below.
            var idScanningActivity = visitorType.AddChild(privacyPolicyScreen)
                .AddChild(new GenericTextScreen
                {
                    BackButtonEnabled = true,
                    NextButtonEnabled = false,
                    TextToShow = "\n\n\nOn the next screen, you will need to scan your government issued ID using the tablet's rear camera.\n\nPlease have your ID ready.",
                    ScreenTitleLabelId = "idscan_topheader",
                    CountdownTimerEnabled = true,
                    CountdownAction = CountdownActionType.NavigateNext, 
                    CountdownInterval = 10
                })
                .AddChild(new IdScanningScreen() { ShowInstructions = false });

            visitorType.AddChild(signOut).AddChild(signOutLegalDoc).AddChild(EndScreen);

            return idScanningActivity
                .AddChild(new VisitorDetailsScreen())
                .AddChild(new AdditionalInfoScreen())
                .AddChild(new PictureTakingScreen());
        }
    }
}
