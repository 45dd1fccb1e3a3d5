/*
 * Builds screen flow trees in two shapes: a combined tree that branches on StationType to either
 * pass verification or pass issuance, and an issuance-only tree. Both begin with
 * BuildCommonActivities, which creates a "Default" tree with a greeting root and replaces the
 * shared _endScreen. The public builders then read that root back as the tree's last activity and
 * attach their branches to it. Issuance runs an ID scan, a returning-visitor check, visitor
 * details, a photo, legal documents and list checks before sponsor entry. Verification runs a pass
 * scan and then an escort, sign-out or void branch, and numbered error screens come from
 * CreateErrorScreen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories
{
    public class NorletroContractorsScreenFlowFactory
    {
        /// <summary>
        /// Shared as the final step by every branch of the tree being built. BuildCommonActivities
        /// replaces it, so that method has to run before either branch builder; until then the
        /// field is null.
        /// </summary>
        private VirtualEndScreen _endScreen;

        public ScreenFlowTree BuildCombinedFlow()
        {
            var flow = BuildCommonActivities();
            // BuildCommonActivities makes one AddActivity call, adding the greeting, and Last()
            // reads that activity back. The as-cast yields null if the activity is not a
            // ScreenFlowActivity.
            var rootActivity = flow.Activities.Last() as ScreenFlowActivity;
            var checkActivitySelection = rootActivity.AddChild(new NORLETROActivitySelectionScreen(), true);
            // The two conditions split the selection activity on StationType. Only these two
            // branches are added, one for each value.
            DataFieldCondition is_Verification = new DataFieldCondition("StationType", Operator.Equals, "Verification");
            DataFieldCondition is_Issuance = new DataFieldCondition("StationType", Operator.Equals, "Issuance");
            BuildVerificationActivities(checkActivitySelection, is_Verification);
            BuildIssuanceActivities(checkActivitySelection, is_Issuance);
            return flow;
        }

        /// <summary>
        /// Issuance-only tree: the issuance branch hangs directly under the greeting with a null
        /// condition.
        /// </summary>
        public ScreenFlowTree BuildIssuanceFlow()
        {
            var flow = BuildCommonActivities();
            var rootActivity = flow.Activities.Last() as ScreenFlowActivity;
            BuildIssuanceActivities(rootActivity);
            return flow;
        }

        /// <summary>
        /// Builds the issuance branch under rootActivity, guarded by condition (null in the
        /// issuance-only tree), and returns the ID scan activity at its head.
        /// </summary>
        private ScreenFlowActivity BuildIssuanceActivities(ScreenFlowActivity rootActivity, IFlowCondition<string> condition = null)
        {
            NORLETROIdScanningScreen idScanningScreen = new NORLETROIdScanningScreen();
            var idScanActivity = rootActivity.AddChild(idScanningScreen, true, condition);
            // An IdScanned value of Yes leads to confirmation, and the FallbackCondition over
            // idScanned leads to an error screen reading "Please see guard. Error 01.".
            DataFieldCondition idScanned = new DataFieldCondition("IdScanned", Operator.Equals, "Yes");
            var idConfirmationActivity = idScanActivity.AddChild(new NORLETROScanConfirmationScreen(), true, idScanned);
            var errorTextPattern = "Please see guard. Error {0}.";
            idScanActivity.AddChild(CreateErrorScreen(errorTextPattern, "01"), true, new FallbackCondition(idScanned));

            // The returning-visitor check is added with no condition and leads straight to the
            // extra details screen built from the three fields below.
            var visitorExistenceActivity = idConfirmationActivity.AddChild(new NORLETROReturningVisitorCheck(), false);
            // Company (required), e-mail (optional, with an email validation label) and phone
            // (required).
            List<ScreenData> issueNewPassVisitorDetails = new List<ScreenData>();
            issueNewPassVisitorDetails.Add(new ScreenData
            {
                FieldId = "CompanyName",
                IsRequired = true,
                IsVisible = true,
                LabelId = "visitor_sign_in_company"
            });
            issueNewPassVisitorDetails.Add(new ScreenData
            {
                FieldId = "EmailAddress",
                IsRequired = false,
                IsVisible = true,
                LabelId = "visitor_sign_in_email",
                LabelText = "E-MAIL",
                ValidationLabel = "validation_error_email"
            });
            // The pattern ^\d{10,10}$ accepts exactly ten digits and nothing else: 0123456789
            // passes, while 012-345-6789 or an eleven-digit number fails.
            issueNewPassVisitorDetails.Add(new ScreenData
            {
                FieldId = "Phone",
                IsRequired = true,
                IsVisible = true,
                LabelId = "visitor_sign_in_mobile_phone",
                ValidationExpression = "^\\d{10,10}$",
                ValidationLabel = "validation_error_phone",
                LabelText = "MOBILE PHONE"
            });

            var visitorDetailsIssueNewPassVisitor = visitorExistenceActivity.AddChild(new NORLETROVisitorDetailsScreen {
                ScreenTitleLabelId = "norletro_additional_visitor_details",
                DataFields = issueNewPassVisitorDetails.ToArray()
            }, true);
            // Chains picture taking and then legal documents, so issueNewPassActivity is the legal
            // documents activity. Its VisitorLegalDocumentsAccepted value chooses error 02 (No) or
            // the white-list server check (Yes).
            var issueNewPassActivity = visitorDetailsIssueNewPassVisitor.AddChild(new PictureTakingScreen(), true).AddChild(new NORLETROLegalDocumentsScreen(), true);
            issueNewPassActivity.AddChild(CreateErrorScreen(errorTextPattern, "02"), true, new DataFieldCondition("VisitorLegalDocumentsAccepted", Operator.Equals, "No"));
            var issueNewPassServerActivity = issueNewPassActivity.AddChild(new NORLETROWhiteListVisitorCheck(), false, new DataFieldCondition("VisitorLegalDocumentsAccepted", Operator.Equals, "Yes"));
            // After the list check, a gray-list Yes leads to error 10 and a black-list Yes leads
            // to error 03.
            issueNewPassServerActivity.AddChild(CreateErrorScreen(errorTextPattern, "10"), true, new DataFieldCondition("VisitorOnGrayList", Operator.Equals, "Yes"));
            issueNewPassServerActivity.AddChild(CreateErrorScreen(errorTextPattern, "03"), true, new DataFieldCondition("VisitorOnBlackList", Operator.Equals, "Yes"));

            // A GroupSignIn value of Yes goes straight to the shared end screen without sponsor
            // entry.
            issueNewPassServerActivity.AddChild(_endScreen, false, new DataFieldCondition("GroupSignIn", Operator.Equals, "Yes"));
            DataFieldCondition groupSignInYes = new DataFieldCondition("GroupSignIn", Operator.Equals, "Yes");
            DataFieldCondition visitorBlackListError = new DataFieldCondition("VisitorOnBlackList", Operator.Equals, "Yes");

            // Maps each value string to the text shown in the dropdown; the entry with the empty
            // key carries the "-Please select-" prompt.
            Dictionary<string, string> sponsorsDictionary = new Dictionary<string, string>() {
                { "", "-Please select-" 
                }, { "100001", "Sam Carter" 
                }, { "100002", "Pat Morgan" 
                }, { "100003", "Chris Lane" 
                }, { "100004", "Dana Price" 
                }, { "100005", "Robin Hale" 
                }, { "100006", "Terry Walsh" 
                }, { "100007", "Jesse Quinn" 
                }, { "100008", "Morgan Reed" 
                }, { "100009", "Casey Dunn" } };
            ScreenData[] sponsorDetails = new ScreenData[]
            {
                new ScreenData
                {
                    FieldId = "SponsorRAIC",
                    IsRequired = true,
                    IsVisible = true,
                    ControlType = ControlType.DropdownList,
                    PickListValues = sponsorsDictionary,
                    LabelId = "norletro_raic_number_prompt"
                }
            };
            // Sponsor entry is guarded by a FallbackCondition over groupSignInYes and
            // visitorBlackListError, and it is followed by the sponsor white-list check. The
            // variable holds that check activity, the last one in the chain.
            var visitorDetailsVerificatonDetailsScreen = issueNewPassServerActivity.AddChild(new AdditionalInfoScreen
            {
                ScreenTitleLabelId = "norletro_sponsor_sign_in"
            }, true, new FallbackCondition(groupSignInYes, visitorBlackListError)).AddChild(new NORLETROWhiteListSponsorCheck(), false);
            // A sponsor not on the white list gives error 04, and one on the gray list gives error
            // 09. The end screen is then added with no condition.
            visitorDetailsVerificatonDetailsScreen.AddChild(CreateErrorScreen(errorTextPattern, "04"), true, new DataFieldCondition("SponsorOnWhiteList", Operator.Equals, "No"));
            visitorDetailsVerificatonDetailsScreen.AddChild(CreateErrorScreen(errorTextPattern, "09"), true, new DataFieldCondition("SponsorOnGrayList", Operator.Equals, "Yes"));
            visitorDetailsVerificatonDetailsScreen.AddChild(_endScreen, false);
            return idScanActivity;
        }

        /// <summary>
        /// Builds the verification branch under rootActivity, guarded by condition, and returns the
        /// pass scan activity at its head. Its error texts follow "Call SOC. Error {0}.".
        /// </summary>
        private ScreenFlowActivity BuildVerificationActivities(ScreenFlowActivity rootActivity, IFlowCondition<string> condition = null)
        {
            var errorTextPattern = "Call SOC. Error {0}.";
            var passScanActivity = rootActivity.AddChild(new NORLETROPassScanScreen(), true, condition);
            var talkToSOC = new GenericTextScreen { BackButtonEnabled = true, CountdownTimerEnabled = true, TextToShow = "norletro_notice_call_soc", ScreenTitleLabelId = "word_notice" };
            // A PassRecordFound value of No gives error 07. Yes leads to the verification screen,
            // whose VerificationStatus selects the Escort, SignOut or Void branch.
            passScanActivity.AddChild(CreateErrorScreen(errorTextPattern, "07"), true, new DataFieldCondition("PassRecordFound", Operator.Equals, "No"));
            NORLETROVerificationScreen verificationScreen = new NORLETROVerificationScreen();
            var passVerificationActivity = passScanActivity.AddChild(verificationScreen, true, new DataFieldCondition("PassRecordFound", Operator.Equals, "Yes"));
            var isEscort = new DataFieldCondition("VerificationStatus", Operator.Equals, "Escort");
            var isSignOut = new DataFieldCondition("VerificationStatus", Operator.Equals, "SignOut");
            var isVoidPass = new DataFieldCondition("VerificationStatus", Operator.Equals, "Void");
            DataFieldCondition technicalProblem = new DataFieldCondition("TechnicalProblem", Operator.Equals, "Yes");
            DataFieldCondition escortGood = new DataFieldCondition("EscortOnWhiteList", Operator.Equals, "Yes");
            DataFieldCondition escortWhiteListFalse = new DataFieldCondition("EscortOnWhiteList", Operator.Equals, "No");

            DataFieldCondition escortGrayListError = new DataFieldCondition("EscortOnGrayList", Operator.Equals, "Yes");

            // Escort path: RAIC entry (mandatory here), then the escort white-list check. A
            // white-list Yes sets the sign-in status, a white-list No gives error 06 and then the
            // end screen, and a gray-list Yes gives error 08.
            var escortAssignmentActivity = passVerificationActivity.AddChild(new NORLETROEscortRAICScreen { IsRaicMandatory = true }, true, isEscort);

            var assignEscortServerActivity = escortAssignmentActivity.AddChild(new NORLETROWhiteListEscortCheck(), false);
            // Sign-out and void each run a server action. A TechnicalProblem value of Yes shows a
            // notice without a countdown, and the FallbackCondition over it reaches the end
            // screen.
            var signOutServerActivity = passVerificationActivity.AddChild(new NORLETROServerInteractionsScreen { Action = NORLETROActions.SetSignOutStatus }, false, isSignOut);
            var voidPassServerActivity = passVerificationActivity.AddChild(new NORLETROServerInteractionsScreen { Action = NORLETROActions.VoidPass }, false, isVoidPass);
            signOutServerActivity.AddChild(new GenericTextScreen { BackButtonEnabled = true, CountdownTimerEnabled = false, TextToShow = "norletro_technical_problem", ScreenTitleLabelId = "word_notice" }, true, technicalProblem);
            signOutServerActivity.AddChild(_endScreen, false, new FallbackCondition(technicalProblem));
            voidPassServerActivity.AddChild(new GenericTextScreen { BackButtonEnabled = true, CountdownTimerEnabled = false, TextToShow = "norletro_technical_problem", ScreenTitleLabelId = "word_notice" }, true, technicalProblem);
            voidPassServerActivity.AddChild(_endScreen, false, new FallbackCondition(technicalProblem));
            // The same technical-problem and end pair follows the sign-in status update on the
            // escort path.
            var escortAssignmentConfirmation = assignEscortServerActivity.AddChild(new NORLETROServerInteractionsScreen { Action = NORLETROActions.SetSignInStatus }, false, escortGood);
            escortAssignmentConfirmation.AddChild(new GenericTextScreen { BackButtonEnabled = true, CountdownTimerEnabled = false, TextToShow = "norletro_technical_problem", ScreenTitleLabelId = "word_notice" }, true, technicalProblem);
            escortAssignmentConfirmation.AddChild(_endScreen, false, new FallbackCondition(technicalProblem));

            var escortBlacklistedMessage = new GenericTextScreen { BackButtonEnabled = true, CountdownTimerEnabled = false, TextToShow = "norletro_notice_escort_blacklisted", ScreenTitleLabelId = "word_notice" };
            assignEscortServerActivity.AddChild(CreateErrorScreen(errorTextPattern, "06"), true, escortWhiteListFalse).AddChild(_endScreen, true);
            assignEscortServerActivity.AddChild(CreateErrorScreen(errorTextPattern, "08"), true, escortGrayListError);

            return passScanActivity;
        }

        /// <summary>
        /// Starts a "Default" tree with a greeting root and a fresh _endScreen, so each tree built
        /// gets its own end screen instance, shared by all of its branches.
        /// </summary>
        private ScreenFlowTree BuildCommonActivities()
        {
            var flow = new ScreenFlowTree("Default");
            GreetingsScreen greetingScreen = new GreetingsScreen();
            var greetingActivity = new ScreenFlowActivity(flow, greetingScreen, true);
            flow.AddActivity(greetingActivity);
            _endScreen = new VirtualEndScreen();
            return flow;
        }

        /// <summary>
        /// Fills the {0} in text with errorCode, so "Call SOC. Error {0}." with "07" becomes "Call
        /// SOC. Error 07."; the code is also passed to the screen's constructor.
        /// </summary>
        private NORLETROGenericTextScreen CreateErrorScreen(string text, string errorCode)
        {
            return new NORLETROGenericTextScreen(errorCode)
            {
                BackButtonEnabled = true,
                CountdownTimerEnabled = true,
                TextToShow = String.Format(text, errorCode),
                ScreenTitleLabelId = "word_notice"
            };

        }
    }
}
