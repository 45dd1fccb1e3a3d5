/*
 * Assembles visitor sign-in screen trees from ScreenFlowActivity nodes, where each AddChild hangs
 * a screen under an activity and can guard it with a condition on a data field. BuildDefaultFlow
 * puts a greetings root in a tree and hands it to three private builders, one per FlowId branch.
 * The public CreatePreRegisteredFlow and CreateEmployeeFlow run the same private builders on their
 * own roots, with no guard condition. The pre-registered and employee builders both end in
 * AddCommonFlow, which supplies the shared details, validation, host and badge path, so a change
 * there reaches both of those branches but not the new-visitor one.
 */
using System;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories
{
    /// <summary>
    /// Builds the sign-in screen trees for the Norletro offices: a default tree that branches on
    /// FlowId, plus standalone pre-registered and employee trees.
    /// </summary>
    public class NorletroOfficesScreenFlowFactory
    {
        /// <summary>
        /// All three builders attach to this one greetings activity, so the sign-out chain that
        /// CreateNewVisitorFlow adds sits directly under the root only in the default tree.
        /// </summary>
        public ScreenFlowTree BuildDefaultFlow()
        {
            var flowTree = new ScreenFlowTree("Default");
            var greetings = new ScreenFlowActivity(flowTree, new GreetingsScreen(), true);

            flowTree.AddActivity(greetings);

            // FlowId selects the branch: "Employee" and "NORLETROPreReg" each get their own
            // subtree, and any other value falls through to the new-visitor path.
            var empFlow = new DataFieldCondition("FlowId", Operator.Equals, "Employee");
            var preRegFlow = new DataFieldCondition("FlowId", Operator.Equals, "NORLETROPreReg");
            // The fallback wraps the same two condition objects that are later passed to the
            // employee and pre-registered builders, so the branch tests and the fallback always
            // agree.
            var newVisitorCondition = new FallbackCondition(new IGenericFlowCondition[] { empFlow, preRegFlow });

            CreateNewVisitorFlow(greetings, newVisitorCondition);
            CreateEmployeeFlow(greetings, empFlow);
            CreatePreRegisteredFlow(greetings, preRegFlow);
            
            return flowTree;
        }

        /// <summary>
        /// Adds two children under the start activity: an unguarded chain of sign-out screen,
        /// sign-out legal documents and virtual end, and the guarded new-visitor step. That step is
        /// a validation-failure text screen with Next disabled and a countdown.
        /// </summary>
        private void CreateNewVisitorFlow(ScreenFlowActivity startActivity,IGenericFlowCondition condition = null)
        {
            var endScreen = new VirtualEndScreen();
            var signOut = new VisitorSignOutScreen();
            var signOutLegalDoc = new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut };

            startActivity.AddChild(signOut).AddChild(signOutLegalDoc).AddChild(endScreen);

            var validationScreen = new GenericTextScreen
            {
                BackButtonEnabled = true,
                NextButtonEnabled = false,
                CountdownTimerEnabled = true,
                TextToShow = "visitor_validation_fail_message",
                ScreenTitleLabelId = "visitor_validation_fail_title",
                NextButtonLabelId = "word_continue"
            };

            startActivity.AddChild(validationScreen, true, condition);
        }



        /// <summary>
        /// After the guarded privacy policy and the office ID scan, the branch forks. When
        /// IdScanVisitorFound is not "No", it goes straight into the common flow. When it is "No",
        /// it goes to a pre-registration barcode scan. Under the barcode step, NetworkError "Yes"
        /// shows a connection error and VisitorFound "No" shows a QR-not-found message. The
        /// fallback over those two continues into the common flow. An unguarded sign-out chain and
        /// a returning-visitor search also hang under the barcode step.
        /// </summary>
        private void CreatePreRegisteredFlow(ScreenFlowActivity startActivity,
            IFlowCondition<string> preRegCondition = null)
        {
            var networkValidation = new DataFieldCondition("NetworkError", Operator.Equals, "Yes");
            var visitorNotFound = new DataFieldCondition("VisitorFound", Operator.Equals, "No");
            var qrNotFound = new DataFieldCondition("IdScanVisitorFound", Operator.Equals, "No");
            // One fallback over both failure checks serves the barcode and the search steps, since
            // each of them has the same two error outcomes.
            var fallbackValidation = new FallbackCondition(new [] { visitorNotFound, networkValidation });

            var idScanningActivity = startActivity
                .AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.PrivacyPolicy }, true, preRegCondition)
                .AddChild(new NORLETROOfficeIdScanningScreen());

            // Each AddCommonFlow call creates its own details-to-badge screens, so the ID-scan,
            // barcode and search branches do not share those screen objects.
            AddCommonFlow(idScanningActivity, new FallbackCondition(new [] { qrNotFound }));
            var barcodeActivity = idScanningActivity.AddChild(new BarcodeScanScreen{ScanMode = BarcodeScanMode.PreRegistration}, true, qrNotFound);
            var networkErrorScreen = new GenericTextScreen
            {
                ScreenTitleLabelId = "connection_error_header",
                TextToShow = "connection_error",
                CountdownTimerEnabled = true,
                BackButtonEnabled = true
            };
            var validationQrCodeScreen = new GenericTextScreen
            {
                ScreenTitleLabelId = "dialog_qrcode_notfound_header",
                TextToShow = "dialog_qrcode_notfound",
                CountdownTimerEnabled = true,
                BackButtonEnabled = true
            };

            // The same two error screen objects are attached here and under the search step, so
            // editing their labels or buttons changes both places.
            barcodeActivity.AddChild(networkErrorScreen, true, networkValidation);
            barcodeActivity.AddChild(validationQrCodeScreen, true, visitorNotFound);
            AddCommonFlow(barcodeActivity, fallbackValidation);

            var signOut = new VisitorSignOutScreen();
            var signOutLegalDoc = new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut };
            var endScreen = new VirtualEndScreen();
            barcodeActivity.AddChild(signOut).AddChild(signOutLegalDoc).AddChild(endScreen);


            var searchActivity = barcodeActivity
                .AddChild(new ReturningVisitorSearchScreen
                {
                    SearchMode = ReturningVisitorSearchMode.PreRegistration
                });

            searchActivity.AddChild(networkErrorScreen, true, networkValidation);
            searchActivity.AddChild(validationQrCodeScreen, true, visitorNotFound);
            AddCommonFlow(searchActivity, fallbackValidation);
        }

        /// <summary>
        /// After the guarded privacy policy, Azure SSO runs with Next disabled.
        /// VisitorAzureValidationFailed "Yes" leads to the failure screen and a virtual end, and
        /// the fallback over that condition continues into the common flow.
        /// </summary>
        private void CreateEmployeeFlow(ScreenFlowActivity startActivity,
            IFlowCondition<string> condition = null)
        {
            var endScreen = new VirtualEndScreen();

            var employeeActivity = startActivity
                .AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.PrivacyPolicy }, true, condition)
                .AddChild(new AzureSSOScreen { NextButtonEnabled = false });

            var validationCondition = new DataFieldCondition("VisitorAzureValidationFailed", Operator.Equals, "Yes");

            var fallbackCondition = new[] {validationCondition };

            var validationScreen = new GenericTextScreen
            {
                BackButtonEnabled = true,
                NextButtonEnabled = false,
                CountdownTimerEnabled = true,
                TextToShow = "visitor_validation_fail_message",
                ScreenTitleLabelId = "visitor_validation_fail_title",
                NextButtonLabelId = "word_continue"
            };

            employeeActivity.AddChild(validationScreen, true, validationCondition).AddChild(endScreen);
            
            AddCommonFlow(employeeActivity, new FallbackCondition(fallbackCondition));
        }

        /// <summary>
        /// The tree name equals the FlowId value the default tree tests for pre-registration. The
        /// builder gets no condition, so its privacy policy step is added with a null guard.
        /// </summary>
        public ScreenFlowTree CreatePreRegisteredFlow()
        {
            var flowTree = new ScreenFlowTree("NORLETROPreReg");
            var greetings = new ScreenFlowActivity(flowTree, new GreetingsScreen(), true);

            flowTree.AddActivity(greetings);
            
            CreatePreRegisteredFlow(greetings);

            return flowTree;
        }

        public ScreenFlowTree CreateEmployeeFlow()
        {
            var flowTree = new ScreenFlowTree("Employee");
            var greetings = new ScreenFlowActivity(flowTree, new GreetingsScreen(), true);

            flowTree.AddActivity(greetings);

            CreateEmployeeFlow(greetings);

            return flowTree;
        }

        /// <summary>
        /// Runs details, additional info and a ValidateVisitor server step. VisitorValidationFailed
        /// "Yes" branches to a failure screen. Otherwise the path continues through photo, parking
        /// info with Next disabled, and host selection. HostSelected "No" adds a host-not-found
        /// screen before the sign-in documents. Both host paths then run meeting details and badge
        /// printing into the one end screen created here.
        /// </summary>
        private void AddCommonFlow(ScreenFlowActivity startActivity,
            IGenericFlowCondition condition = null)
        {
            var endScreen = new VirtualEndScreen();
            var visitorActivity = startActivity
                .AddChild(new VisitorDetailsScreen(), true, condition)
                .AddChild(new AdditionalInfoScreen())
                .AddChild(new ServerInteractionsScreen {Action = ServerAction.ValidateVisitor}, false);

            var validationCondition = new DataFieldCondition("VisitorValidationFailed", Operator.Equals, "Yes");

            var fallbackCondition = new[] {validationCondition};


            var validationScreen = new GenericTextScreen
            {
                BackButtonEnabled = true,
                NextButtonEnabled = false,
                CountdownTimerEnabled = true,
                TextToShow = "visitor_validation_fail_message",
                ScreenTitleLabelId = "visitor_validation_fail_title",
                NextButtonLabelId = "word_continue"
            };

            visitorActivity.AddChild(validationScreen, true, validationCondition).AddChild(endScreen);

            var hostSelection = new DataFieldCondition("HostSelected", Operator.Equals, "No");
            var hostSelectionConditions = new[] {hostSelection};
            
            var hostScreenActivity = visitorActivity.AddChild(new PictureTakingScreen(), true, new FallbackCondition(fallbackCondition))
                .AddChild(new ParkingInfoScreen() { NextButtonEnabled = false})
                .AddChild(new HostSelectionScreen());

            hostScreenActivity.AddChild(new HostNotFoundScreen(), true, hostSelection)
                .AddChild(new LegalDocumentsScreen {DocumentType = LegalFlowType.SignIn})
                .AddChild(new MeetingDetailsScreen())
                .AddChild(new BadgePrintingScreen())
                .AddChild(endScreen);

            // This branch builds its own sign-in, meeting and badge screen objects rather than
            // reusing those of the host-not-found chain.
            hostScreenActivity.AddChild(new LegalDocumentsScreen {DocumentType = LegalFlowType.SignIn}, true, new FallbackCondition(hostSelectionConditions))
                .AddChild(new MeetingDetailsScreen())
                .AddChild(new BadgePrintingScreen())
                .AddChild(endScreen);
        }


    }
}
