/*
 * Builds part of a screen flow tree by overriding the version-3 factory's step that adds
 * activities ahead of validation, starting from the start activity it is given. A sign-out path of
 * three steps (sign-out screen, sign-out legal documents, EndScreen) hangs off both the start
 * activity and the visitor type selection. The sign-in path runs through visitor type, privacy
 * policy, a notice branch for the Visitor and Contractor types, ID scanning, visitor details,
 * additional info, photo instructions and picture taking. The method returns the picture-taking
 * activity, the last step of that path. The Features flags, read from the base class, set the
 * countdown on the ID scanning and photo instructions screens and decide whether photo
 * instructions are enabled.
 */
using System;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories
{
    public class CustomScreenFlowFactory : ScreenFlowFactoryV3
    {
        protected override ScreenFlowActivity BeforeValidationActivities(ScreenFlowActivity startActivity)
        {
            // These two screen instances are attached under both the start activity and the
            // visitor type activity, so the same sign-out screens appear in two places in the
            // tree.
            VisitorSignOutScreen visitorSignOut = new VisitorSignOutScreen();
            var privacyPolicySignOut = new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut };

            // AddChild returns the child it creates, so each chained call nests under the previous
            // one: start, then sign-out, then sign-out legal documents, then EndScreen.
            startActivity.
            AddChild(visitorSignOut, true).
            AddChild(privacyPolicySignOut, true).
            AddChild(EndScreen, true);
            var visitorType = startActivity.AddChild(new VisitorTypeSelectionScreen(), true);
            var privacyPolicy = new LegalDocumentsScreen { DocumentType = LegalFlowType.PrivacyPolicy };
            var privacyPolicyActivity = visitorType.AddChild(privacyPolicy, true);
            
            
            // Both conditions test the VisitorType data field, and the array built from them feeds
            // the FallbackCondition on the ID scanning branch below.
            DataFieldCondition visitorTypeVisitor = new DataFieldCondition("VisitorType", Operator.Equals, "Visitor");
            DataFieldCondition visitorTypeContractor = new DataFieldCondition("VisitorType", Operator.Equals, "Contractor");
            var visitorTypeConditions = new IGenericFlowCondition[] { visitorTypeVisitor, visitorTypeContractor };

            // One notice instance, with Next disabled and a countdown of 15, is shared by the
            // Visitor and Contractor branches below.
            GenericTextScreen noticeScreen = new GenericTextScreen
            {
                CountdownInterval = 15,
                TextToShow = "Thank you for your interest!",
                CountdownTimerEnabled = true,
                ScreenTitleLabelId = "word_notice",
                BackButtonEnabled = true,
                NextButtonEnabled = false
            };
            privacyPolicyActivity.AddChild(noticeScreen, true, visitorTypeVisitor);
            privacyPolicyActivity.AddChild(noticeScreen, true, visitorTypeContractor);
            
            // ID scanning is guarded by a FallbackCondition over the two visitor type conditions
            // rather than by a field test of its own. When Features is null, the null-conditional
            // call combined with ?? false leaves the countdown off.
            var idScanningCommonActivity = privacyPolicyActivity.
                AddChild(new IdScanningScreen { CountdownTimerEnabled = Features?.HasFlag(SignInFlowFeature.TouchlessExperience) ?? false }, true,  
                new FallbackCondition(visitorTypeConditions));

            visitorType.
            AddChild(visitorSignOut, true).
            AddChild(privacyPolicySignOut, true).
            AddChild(EndScreen, true);

            var visitorDetailsCommonActivity = idScanningCommonActivity.
            AddChild(new VisitorDetailsScreen(), true).
            AddChild(new AdditionalInfoScreen(), true);

            // IsEnabled follows the PhotoInstructions flag and the countdown follows
            // TouchlessExperience, each false when Features is null; the picture-taking activity
            // chained last is what this method returns.
            return visitorDetailsCommonActivity.
            AddChild(new PhotoInstructionsScreen
            {
                NextButtonLabelId = "dialog_ready",
                ScreenTitleLabelId = "prescreening_title",
                CountdownTimerEnabled = Features?.HasFlag(SignInFlowFeature.TouchlessExperience) ?? false,
                CountdownInterval = 5,
                IsEnabled = Features?.HasFlag(SignInFlowFeature.PhotoInstructions) ?? false
            }, true).
            AddChild(new PictureTakingScreen(), true);
        }
    }
}
