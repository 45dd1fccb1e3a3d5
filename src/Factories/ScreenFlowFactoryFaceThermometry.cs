/*
 * Overrides the pre-validation part of a ScreenFlowFactory tree. It adds a sign-out chain, then a
 * visitor-type selection followed by privacy policy and ID scanning. It continues with details,
 * additional info, photo instructions and photo taking, and returns the photo activity to the
 * caller.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories
{
    public class ScreenFlowFactoryFaceThermometry : ScreenFlowFactory
    {
        protected override ScreenFlowActivity BeforeValidationActivities(ScreenFlowActivity startActivity)
        {
            var signOut = new VisitorSignOutScreen();
            var signOutLegalDoc = new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut };
                                                                                  
            startActivity.AddChild(signOut).AddChild(signOutLegalDoc).AddChild(EndScreen);

            var visitorType = startActivity.AddChild(new VisitorTypeSelectionScreen());
            var privacyPolicyScreen = new LegalDocumentsScreen { DocumentType = LegalFlowType.PrivacyPolicy };

            var idScanningActivity = visitorType.AddChild(privacyPolicyScreen)
                .AddChild(new IdScanningScreen());

            // The same sign-out and sign-out legal document screen objects, plus the inherited
            // EndScreen, hang under both the start activity and the visitor-type step.
            visitorType.AddChild(signOut).AddChild(signOutLegalDoc).AddChild(EndScreen);

            return idScanningActivity
                .AddChild(new VisitorDetailsScreen())
                .AddChild(new AdditionalInfoScreen())
                .AddChild(new PhotoInstructionsScreen { NextButtonLabelId = "Ready", ScreenTitleLabelId = "Pre-screening"})
                .AddChild(new PictureTakingScreen());
        }
    }
}
