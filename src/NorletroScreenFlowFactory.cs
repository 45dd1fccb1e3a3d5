/*
 * Assembles screen-flow trees for kiosk stations. There is a verification flow, an issuance flow,
 * a combined flow that branches to either one on the StationType field, and a standalone
 * registration flow. Each tree starts from one greeting activity, and branches are grown with
 * AddChild, which returns the new child activity so that calls can be chained. Children are
 * guarded by DataFieldCondition or FallbackCondition on named data fields. The verification,
 * issuance and combined builders call BuildCommonActivities first, because that call also replaces
 * the _endScreen the private branch builders attach to; the registration flow uses a local end
 * screen instead.
 */
using System.Linq;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow
{
    public class NorletroScreenFlowFactory
    {
        /// <summary>
        /// Replaced on every BuildCommonActivities call, so all end branches of one verification,
        /// issuance or combined tree share one VirtualEndScreen instance. The branch builders read
        /// it and depend on BuildCommonActivities having run first in the same build.
        /// </summary>
        private VirtualEndScreen _endScreen;

        public ScreenFlowTree BuildVerificationFlow()
        {
            var flowTree = BuildCommonActivities();
            // The common tree holds only the greeting activity at this point, so Last() returns
            // that root. The verification branch is grown beneath it, and the pass-scan activity
            // it returns is not needed here.
            var rootActivity = flowTree.Activities.Last() as ScreenFlowActivity;
            BuildVerificationActivities(rootActivity);
            return flowTree;
        }

        public ScreenFlowTree BuildIssuanceFlow()
        {
            var flowTree = BuildCommonActivities();
            // Same root lookup as the verification flow; the returned ID-scanning activity is
            // discarded.
            var rootActivity = flowTree.Activities.Last() as ScreenFlowActivity;
            BuildIssuanceActivities(rootActivity);

            return flowTree;
        }

        public ScreenFlowTree BuildCombinedFlow()
        {
            var flowTree = BuildCommonActivities();

            // Inserts an activity-selection screen under the greeting. Both station branches are
            // attached beneath it as siblings, each guarded by its StationType value,
            // "Verification" or "Issuance".
            var rootActivity = (flowTree.Activities.Last() as ScreenFlowActivity).AddChild(new NORLETROActivitySelectionScreen());

            var verificationCondition = new DataFieldCondition("StationType", Operator.Equals, "Verification");
            var issuanceCondition = new DataFieldCondition("StationType", Operator.Equals, "Issuance");

            BuildVerificationActivities(rootActivity, verificationCondition);
            BuildIssuanceActivities(rootActivity, issuanceCondition);
            return flowTree;
        }

        public ScreenFlowTree BuildRegistrationFlow()
        {
            // Builds its own greeting root rather than calling BuildCommonActivities, so
            // _endScreen is left untouched and the local endScreen below is the only terminal in
            // this tree.
            var flowTree = new ScreenFlowTree("Default");
            var greetingsScreen = new GreetingsScreen();
            var rootActivity = new ScreenFlowActivity(flowTree, greetingsScreen, true);
            flowTree.AddActivity(rootActivity);

            var endScreen = new VirtualEndScreen();

            // This single instance is attached as the child at every refusal point in this flow:
            // failed scan, refused visitor documents, blacklisted visitor, sponsor not
            // whitelisted, EscortOnWhiteList "No", and refused sponsor documents.
            var noticePleseSeeGuardScreen = new GenericTextScreen()
            {
                BackButtonEnabled = true,
                CountdownTimerEnabled = true,
                TextToShow = "norletro_notice_please_see_guard",
                ScreenTitleLabelId = "word_notice"
            };

            var idScanningScreen = new NORLETROIdScanningScreen();
            var idScanningActivity = rootActivity.AddChild(idScanningScreen);

            // Complementary tests on IdScanned: "Yes" leads to confirmation, and any other value
            // leads to the guard notice.
            var scanWasSuccessful = new DataFieldCondition("IdScanned", Operator.Equals, "Yes");
            var scanWasUnsuccessful = new DataFieldCondition("IdScanned", Operator.NotEquals, "Yes");

            var confirmationActivity =
                idScanningActivity.AddChild(new NORLETROScanConfirmationScreen(), true, scanWasSuccessful);
            idScanningActivity.AddChild(noticePleseSeeGuardScreen, true, scanWasUnsuccessful);

            var returningVisitor = new NORLETROReturningVisitorCheck();
            var returningVisitorActivity = confirmationActivity.AddChild(returningVisitor, false);

            // Company, e-mail and mobile phone are all required here; the issuance flow's copy
            // makes e-mail optional and adds validation.
            var visitorDetailsDataFields = new[]
            {
                new ScreenData()
                {
                    FieldId = "CompanyName",
                    IsRequired = true, IsVisible = true,
                    LabelId = "visitor_sign_in_company"
                },
                new ScreenData()
                {
                    FieldId = "EmailAddress",
                    IsRequired = true,
                    IsVisible = true,
                    LabelId = "visitor_sign_in_email",
                    LabelText = "E-MAIL"
                },
                new ScreenData()
                {
                    FieldId = "Phone",
                    IsRequired = true,
                    IsVisible = true,
                    LabelId = "visitor_sign_in_mobile_phone",
                    LabelText = "MOBILE PHONE"
                }
            };

            // All sponsor fields are optional, and the sponsor e-mail and phone reuse the visitor
            // e-mail and phone label ids.
            var sponsorDataFields = new[]
            {
                new ScreenData()
                {
                    FieldId = "PurposeOfVisit",
                    IsRequired = false,
                    IsVisible = true,
                    LabelId = "visitor_sign_in_purpose_of_visit",
                    LabelText = "PURPOSE OF VISIT"
                },
                new ScreenData()
                {
                    FieldId = "AreaAccessing",
                    IsRequired = false,
                    IsVisible = true,
                    LabelId = "visitor_sign_in_area_accessing",
                    LabelText = "AREA ACCESSING"
                },
                new ScreenData()
                {
                    FieldId = "SponsorEmailAddress",
                    IsRequired = false,
                    IsVisible = true,
                    LabelId = "visitor_sign_in_email",
                    LabelText = "E-MAIL"
                },
                new ScreenData()
                {
                    FieldId = "SponsorPhone",
                    IsRequired = false,
                    IsVisible = true,
                    LabelId = "visitor_sign_in_mobile_phone",
                    LabelText = "MOBILE PHONE"
                }
            };

            // The chained calls form a straight line: details, then picture, then legal documents.
            // The variable ends up holding the legal-documents activity, which is where the
            // acceptance branches attach.
            var visitorDetailsActivity = returningVisitorActivity.AddChild(new NORLETROVisitorDetailsScreen
            {
                ScreenTitleLabelId = "norletro_additional_visitor_details",
                DataFields = visitorDetailsDataFields
            }).AddChild(new PictureTakingScreen()).AddChild(new NORLETROLegalDocumentsScreen());

            visitorDetailsActivity.AddChild(noticePleseSeeGuardScreen, true,
                new DataFieldCondition("VisitorLegalDocumentsAccepted", Operator.Equals, "No"));

            // The whitelist check is reached only when VisitorLegalDocumentsAccepted is "Yes";
            // "No" routes to the guard notice above.
            var visitorCheck = new NORLETROWhiteListVisitorCheck();
            var visitorCheckActivity = visitorDetailsActivity.AddChild(visitorCheck, false,
                new DataFieldCondition("VisitorLegalDocumentsAccepted", Operator.Equals, "Yes"));

            visitorCheckActivity.AddChild(noticePleseSeeGuardScreen, true,
                new DataFieldCondition("VisitorOnBlackList", Operator.Equals, "Yes"));

            var sponsorRAIC = new NORLETROSponsorRAICScreen() { ScreenTitleLabelId = "norletro_sponsor_sign_in" };
            // Sponsor sign-in follows only when VisitorOnBlackList is "No". sponsorSignIn holds
            // the sponsor whitelist check chained after the RAIC screen, so the SponsorOnWhiteList
            // branches hang from that check.
            var sponsorSignIn = visitorCheckActivity.AddChild(sponsorRAIC, true,
                new DataFieldCondition("VisitorOnBlackList", Operator.Equals, "No"))
                .AddChild(new NORLETROWhiteListSponsorCheck());
            var sponsorDetailsActivity = sponsorSignIn.AddChild(new NORLETROSponsorDetailsScreen
            {
                ScreenTitleLabelId = "norletro_sponsor_details",
                DataFields = sponsorDataFields
            }, true, new DataFieldCondition("SponsorOnWhiteList", Operator.Equals, "Yes"));

            // This second legal-documents screen is flagged IsSponsor, and its outcome is read
            // from the SponsortLegalDocumentsAccepted field.
            var sponsorLegalDocAcceptance = sponsorDetailsActivity.AddChild(new NORLETROLegalDocumentsScreen() { IsSponsor = true });
            sponsorSignIn.AddChild(noticePleseSeeGuardScreen, true,
                new DataFieldCondition("SponsorOnWhiteList", Operator.Equals, "No"));


            // Escort RAIC is optional here (IsRaicMandatory false) and is reached only after the
            // sponsor accepts. escortRaicActivity holds the escort whitelist check chained after
            // it.
            var escortRaicActivity = sponsorLegalDocAcceptance.AddChild(new NORLETROEscortRAICScreen() { IsRaicMandatory = false }, true, new DataFieldCondition("SponsortLegalDocumentsAccepted", Operator.Equals, "Yes")).AddChild(new NORLETROWhiteListEscortCheck());
            var escortOnWhiteListCondition = new DataFieldCondition("EscortOnWhiteList", Operator.Equals, "Yes");
            var escortOnGrayListCondition = new DataFieldCondition("EscortOnWhiteList", Operator.Equals, "No");

            // The third branch also ends at endScreen, guarded by a FallbackCondition built from
            // both EscortOnWhiteList conditions.
            var fallbackCondition = new FallbackCondition(new IGenericFlowCondition[] { escortOnWhiteListCondition, escortOnGrayListCondition });
            escortRaicActivity.AddChild(endScreen, false, escortOnWhiteListCondition);
            escortRaicActivity.AddChild(noticePleseSeeGuardScreen, true, escortOnGrayListCondition);
            escortRaicActivity.AddChild(endScreen, true, fallbackCondition);

            sponsorLegalDocAcceptance.AddChild(noticePleseSeeGuardScreen, true,
                new DataFieldCondition("SponsortLegalDocumentsAccepted", Operator.Equals, "No"));
            return flowTree;
        }

        /// <summary>
        /// Grows the issuance branch under rootActivity: ID scan, confirmation, returning-visitor
        /// check, visitor details, picture, legal documents, visitor whitelist check, then sponsor
        /// sign-in and sponsor documents, with numbered error screens at refusal points. The
        /// condition argument guards only the first edge, which lets the combined flow gate the
        /// whole branch on StationType; BuildIssuanceFlow passes none. Returns the ID-scanning
        /// activity.
        /// </summary>
        private ScreenFlowActivity BuildIssuanceActivities(ScreenFlowActivity rootActivity, IFlowCondition<string> condition = null)
        {
            var idScanningScreen = new NORLETROIdScanningScreen();
            var idScanningActivity = rootActivity.AddChild(idScanningScreen, true, condition);

            var scanWasSuccessfulCondition = new DataFieldCondition("IdScanned", Operator.Equals, "Yes");
            var confimationActivity = idScanningActivity.AddChild(new NORLETROScanConfirmationScreen(), true, scanWasSuccessfulCondition);

            // Template for CreateErrorScreen; code "01" yields "Please see guard. Error 01.".
            var errorScreenText = "Please see guard. Error {0}.";
            // The scan-failure branch is guarded by a FallbackCondition over the success
            // condition, not by an explicit NotEquals test as in the registration flow.
            idScanningActivity.AddChild(CreateErrorScreen(errorScreenText, "01"), true,
                new FallbackCondition(new[] { scanWasSuccessfulCondition }));


            var returningVisitorActivity = confimationActivity.AddChild(new NORLETROReturningVisitorCheck(), false);

            // Unlike registration, e-mail is optional but carries the validation_error_email
            // label. The Phone expression accepts exactly ten digits: "5551234567" matches, while
            // "555-123-4567" or a nine-digit number does not.
            var visitorDetailsDataFields = new[]
            {
                new ScreenData()
                {
                    FieldId = "CompanyName",
                    IsRequired = true, IsVisible = true,
                    LabelId = "visitor_sign_in_company"
                },
                new ScreenData()
                {
                    FieldId = "EmailAddress",
                    IsRequired = false,
                    IsVisible = true,
                    LabelId = "visitor_sign_in_email",
                    LabelText = "E-MAIL",
                    ValidationLabel = "validation_error_email"
                },
                new ScreenData()
                {
                    FieldId = "Phone",
                    IsRequired = true,
                    IsVisible = true,
                    LabelId = "visitor_sign_in_mobile_phone",
                    ValidationExpression = "^\\d{10,10}$",
                    ValidationLabel = "validation_error_phone",
                    LabelText = "MOBILE PHONE"
                }
            };

            var visitorDetailsActivity = returningVisitorActivity.AddChild(new NORLETROVisitorDetailsScreen
            {
                ScreenTitleLabelId = "norletro_additional_visitor_details",
                DataFields = visitorDetailsDataFields
            }).AddChild(new PictureTakingScreen()).AddChild(new NORLETROLegalDocumentsScreen());

            visitorDetailsActivity.AddChild(CreateErrorScreen(errorScreenText, "02"), true,
                new DataFieldCondition("VisitorLegalDocumentsAccepted", Operator.Equals, "No"));

            var visitorCheckActivity = visitorDetailsActivity.AddChild(new NORLETROWhiteListVisitorCheck(), false,
                new DataFieldCondition("VisitorLegalDocumentsAccepted", Operator.Equals, "Yes"));

            // Error codes mark which check failed: 02 refused visitor documents, 10 gray-listed
            // visitor, 03 blacklisted visitor, 04 sponsor not whitelisted, 09 sponsor gray-listed,
            // 05 refused sponsor documents.
            visitorCheckActivity.AddChild(CreateErrorScreen(errorScreenText, "10"), true,
                new DataFieldCondition("VisitorOnGrayList", Operator.Equals, "Yes"));

            visitorCheckActivity.AddChild(CreateErrorScreen(errorScreenText, "03"), true,
                new DataFieldCondition("VisitorOnBlackList", Operator.Equals, "Yes"));

            // GroupSignIn "Yes" skips every sponsor step and ends the flow at the shared
            // _endScreen.
            visitorCheckActivity.AddChild(_endScreen, false, new DataFieldCondition("GroupSignIn", Operator.Equals, "Yes"));

            // These repeat the conditions used just above and feed the FallbackCondition that
            // guards sponsor sign-in, alongside the group and blacklist branches.
            var groupSignInCondition = new DataFieldCondition("GroupSignIn", Operator.Equals, "Yes");
            var visitorOnBlackListCondition = new DataFieldCondition("VisitorOnBlackList", Operator.Equals, "Yes");

            var sponsorSignIn = visitorCheckActivity.AddChild(new NORLETROSponsorRAICScreen() { ScreenTitleLabelId = "norletro_sponsor_sign_in" }, true,
                new FallbackCondition(new[] { groupSignInCondition, visitorOnBlackListCondition })).AddChild(new NORLETROWhiteListSponsorCheck());
            // No DataFields are assigned to the sponsor details screen here, unlike the
            // registration flow's sponsorDataFields.
            var sponsorDetailsActivity = sponsorSignIn.AddChild(new NORLETROSponsorDetailsScreen() { ScreenTitleLabelId = "norletro_sponsor_details" },  true,
                new DataFieldCondition("SponsorOnWhiteList", Operator.Equals, "Yes"));

            sponsorSignIn.AddChild(CreateErrorScreen(errorScreenText, "04"), true,
                new DataFieldCondition("SponsorOnWhiteList", Operator.Equals, "No"));

            sponsorSignIn.AddChild(CreateErrorScreen(errorScreenText, "09"), true,
                new DataFieldCondition("SponsorOnGrayList", Operator.Equals, "Yes"));

            var sponsorLegalDocAcceptance = sponsorDetailsActivity.AddChild(new NORLETROLegalDocumentsScreen() { IsSponsor = true });

            sponsorLegalDocAcceptance.AddChild(_endScreen, false,
                new DataFieldCondition("SponsortLegalDocumentsAccepted", Operator.Equals, "Yes"));
            sponsorLegalDocAcceptance.AddChild(CreateErrorScreen(errorScreenText, "05"), true,
                new DataFieldCondition("SponsortLegalDocumentsAccepted", Operator.Equals, "No"));
            return idScanningActivity;
        }



        /// <summary>
        /// Grows the verification branch: pass scan, then verification, which splits on
        /// VerificationStatus into escort sign-in, sign-out or voiding the pass. As in the issuance
        /// builder, the condition argument guards only the pass-scan edge. Returns the pass-scan
        /// activity.
        /// </summary>
        private ScreenFlowActivity BuildVerificationActivities(ScreenFlowActivity rootActivity, IFlowCondition<string> condition = null)
        {
            // Verification errors use the SOC template, so "07" gives "Call SOC. Error 07.". Code
            // 07 means no pass record was found; codes 06 and 08 come from the escort checks.
            var errorScreenText = "Call SOC. Error {0}.";

            var callSocScreen = new GenericTextScreen { BackButtonEnabled = true, CountdownTimerEnabled = true, TextToShow = "norletro_notice_call_soc", ScreenTitleLabelId = "word_notice" };
            var passScan = new NORLETROPassScanScreen();
            var passScanActivity = rootActivity.AddChild(passScan, true, condition);

            passScanActivity.AddChild(CreateErrorScreen(errorScreenText, "07"), true,
                new DataFieldCondition("PassRecordFound", Operator.Equals, "No"));

            var verification = new NORLETROVerificationScreen();
            var verificationActivity = passScanActivity.AddChild(verification, true,
                new DataFieldCondition("PassRecordFound", Operator.Equals, "Yes"));
            // Escort status requires an RAIC here (IsRaicMandatory true), unlike registration.
            // escortRaicActivity holds the whitelist check chained after it.
            var escortRaicActivity = verificationActivity.AddChild(new NORLETROEscortRAICScreen() { IsRaicMandatory = true }, true,
                new DataFieldCondition("VerificationStatus", Operator.Equals, "Escort")).AddChild(new NORLETROWhiteListEscortCheck());
            // SignOut and Void statuses lead to server-interaction screens running
            // SetSignOutStatus and VoidPass respectively.
            var serverInteractionsActivity = verificationActivity.AddChild(
                new NORLETROServerInteractionsScreen { Action = NORLETROActions.SetSignOutStatus },
                false, new DataFieldCondition("VerificationStatus", Operator.Equals, "SignOut"));
            var voidPassServerInteractionsActivity = verificationActivity.AddChild(
                new NORLETROServerInteractionsScreen { Action = NORLETROActions.VoidPass },
                false, new DataFieldCondition("VerificationStatus", Operator.Equals, "Void"));

            var technicalProblem = new DataFieldCondition("TechnicalProblem", Operator.Equals, "Yes");
            // Escort outcomes by field: EscortOnWhiteList "Yes" saves the sign-in status,
            // EscortOnWhiteList "No" shows error 06, and EscortOnGrayList "Yes" shows error 08. Go
            // by the field and value tested, not by the variable name.
            var escortOnWhiteListCondition = new DataFieldCondition("EscortOnWhiteList", Operator.Equals, "Yes");
            var escortOnGrayListCondition = new DataFieldCondition("EscortOnWhiteList", Operator.Equals, "No");
            var escortOnBlackListCoondition = new DataFieldCondition("EscortOnGrayList", Operator.Equals, "Yes");


            // Each server action gets the same pair of children: a technical-problem notice
            // without a countdown when TechnicalProblem is "Yes", and _endScreen under a fallback
            // over that condition.
            serverInteractionsActivity.AddChild(new GenericTextScreen()
            {
                BackButtonEnabled = true,
                CountdownTimerEnabled = false,
                TextToShow = "norletro_technical_problem",
                ScreenTitleLabelId = "word_notice"
            }, true, technicalProblem);
            serverInteractionsActivity.AddChild(_endScreen, false,
                new FallbackCondition(new IGenericFlowCondition[] { technicalProblem }));
            voidPassServerInteractionsActivity.AddChild(new GenericTextScreen()
            {
                BackButtonEnabled = true,
                CountdownTimerEnabled = false,
                TextToShow = "norletro_technical_problem",
                ScreenTitleLabelId = "word_notice"
            }, true, technicalProblem);
            voidPassServerInteractionsActivity.AddChild(_endScreen, false,
                new FallbackCondition(new IGenericFlowCondition[] { technicalProblem }));
            // A whitelisted escort triggers a SetSignInStatus server call, followed by the same
            // technical-problem and end pair as the sign-out and void actions.
            var saveEscortStatus =
                escortRaicActivity.AddChild(new NORLETROServerInteractionsScreen { Action = NORLETROActions.SetSignInStatus },
                    false, escortOnWhiteListCondition);

            saveEscortStatus.AddChild(
                new GenericTextScreen
                {
                    BackButtonEnabled = true,
                    CountdownTimerEnabled = false,
                    TextToShow = "norletro_technical_problem",
                    ScreenTitleLabelId = "word_notice"
                }, true, technicalProblem);
            saveEscortStatus.AddChild(_endScreen, false,
                new FallbackCondition(new IGenericFlowCondition[] { technicalProblem }));

            var callSma = new GenericTextScreen()
            {
                BackButtonEnabled = true,
                CountdownTimerEnabled = false,
                TextToShow = "norletro_notice_escort_blacklisted",
                ScreenTitleLabelId = "word_notice"
            };

            // The error 06 screen is followed directly by the end screen, whereas the error 08
            // screen below has no child.
            escortRaicActivity.AddChild(CreateErrorScreen(errorScreenText, "06"), true, escortOnGrayListCondition)
                .AddChild(_endScreen, true);

            escortRaicActivity.AddChild(CreateErrorScreen(errorScreenText, "08"), true, escortOnBlackListCoondition);
            return passScanActivity;
        }

        /// <summary>
        /// Creates a fresh tree keyed "Default" whose only activity is the greeting root, and
        /// resets _endScreen so each built tree gets its own end-screen instance. Callers fetch the
        /// root with Activities.Last().
        /// </summary>
        private ScreenFlowTree BuildCommonActivities()
        {
            var flowTree = new ScreenFlowTree("Default");
            var greetingsScreen = new GreetingsScreen();
            var rootActivity = new ScreenFlowActivity(flowTree, greetingsScreen, true);
            flowTree.AddActivity(rootActivity);
            _endScreen = new VirtualEndScreen();
            return flowTree;
        }

        /// <summary>
        /// Uses the code twice: it is passed to the NORLETROGenericTextScreen constructor and
        /// substituted into {0} of text. For example, ("Call SOC. Error {0}.", "06") shows "Call
        /// SOC. Error 06.". Every error screen gets a back button and a countdown.
        /// </summary>
        private NORLETROGenericTextScreen CreateErrorScreen(string text, string errorCode)
        {
            return new NORLETROGenericTextScreen(errorCode)
            {
                BackButtonEnabled = true,
                CountdownTimerEnabled = true,
                TextToShow = string.Format(text, errorCode),
                ScreenTitleLabelId = "word_notice"
            };
        }
    }
}
