/*
 * Builds fixed screen-flow trees in code, one per public method: default sign-in, sign-out,
 * pre-registered visitor, returning visitor, barcode scanning and multi-tenant. Each method
 * creates a ScreenFlowTree, wraps a GreetingsScreen in a root activity and registers it with
 * AddActivity. It then grows branches with AddChild, and a chained call continues from the
 * activity the previous call returned. Branches are picked by DataFieldCondition checks on fields
 * such as NetworkError, VisitorFound and IsPreRegistered, plus a FallbackCondition built from the
 * sibling conditions. The class has no fields, so every call yields a new tree.
 */
using System;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories
{
	[Obsolete("used in unit tests")]
	public class TestScreenFlowFactory
	{
		/// <summary>
		/// The tree is named "Default". Everything after the greeting comes from
		/// CreateCommonFlowForActivity, which attaches the sign-in branches to the root.
		/// </summary>
		public ScreenFlowTree BuildDefaultFlow()
		{
			var screenFlow = new ScreenFlowTree("Default");
			var greetings = new ScreenFlowActivity(screenFlow, new GreetingsScreen());
			screenFlow.AddActivity(greetings);

			CreateCommonFlowForActivity(greetings);

			return screenFlow;
		}

		/// <summary>
		/// Tree named "SignOut": a greeting, then the sign-out screen. From there the visitor
		/// either goes straight to the sign-out documents or passes through a sign-out barcode scan
		/// first.
		/// </summary>
		public ScreenFlowTree BuildSignOutFlow()
		{
			var signOutFlow = new ScreenFlowTree("SignOut");

			var signOutGreetingsActivity = new ScreenFlowActivity(signOutFlow, new GreetingsScreen());
			signOutFlow.AddActivity(signOutGreetingsActivity);

			// documentScreen and endScreen are created once and attached to both the direct path
			// and the path after the scan below.
			var endScreen = new VirtualEndScreen();
			var signOutScreen = new VisitorSignOutScreen();
			var documentScreen = new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut };


			var firstActivity = signOutGreetingsActivity.AddChild(signOutScreen);
			// The scan is a child of the sign-out screen, a sibling of the direct document path
			// added further down.
			var barcodeActivity = firstActivity.AddChild(new BarcodeScanScreen{ ScanMode = BarcodeScanMode.SignOut });

			// Compares VisitorFound with "No". The same instance is reused inside the
			// FallbackCondition below, so both branches off the scan rest on one check.
			var notFoundCondition = new DataFieldCondition(DataFieldKeys.VISITOR_FOUND, Operator.Equals, "No");
			barcodeActivity.AddChild(new GenericTextScreen
			{
				ScreenTitleLabelId = WordKeys.DIALOG_QRCODE_NOTFOUND_HEADER,
				TextToShow = WordKeys.DIALOG_QRCODE_NOTFOUND,
				CountdownTimerEnabled = true,
				BackButtonEnabled = true,
			}, condition: notFoundCondition);

			firstActivity.AddChild(documentScreen).AddChild(endScreen);
			// The fallback wraps only the not-found check, so the scan has exactly two children:
			// the not-found message, or the sign-out documents followed by the end screen.
			barcodeActivity.AddChild(documentScreen, condition: new FallbackCondition(new[] { notFoundCondition })).AddChild(endScreen);

			return signOutFlow;
		}

		/// <summary>
		/// Tree named "Default" that starts with a pre-registration barcode scan. Each failure
		/// check gets its own message screen, and the fallback ends in a VirtualEndScreen whose
		/// ContinueWithFlowId is "Default".
		/// </summary>
		public ScreenFlowTree BuildPreRegisteredVisitorFlow()
		{
			var preRegFlow = new ScreenFlowTree("Default");

			var greetingsActivity = new ScreenFlowActivity(preRegFlow, new GreetingsScreen());

			preRegFlow.AddActivity(greetingsActivity);

			var barcodeActivity = greetingsActivity.AddChild(new BarcodeScanScreen { ScanMode = BarcodeScanMode.PreRegistration });

			// The three checks test NetworkError = "Yes", VisitorFound = "No" and IsPreRegistered
			// = "No". The same instances are attached under both the scan and the search activity.
			var networkError = new DataFieldCondition(DataFieldKeys.NETWORK_ERROR, Operator.Equals, "Yes");
			var notFoundCondition = new DataFieldCondition(DataFieldKeys.VISITOR_FOUND, Operator.Equals, "No");
			var notPreregistered = new DataFieldCondition(DataFieldKeys.IS_PRE_REGISTERED, Operator.Equals, "No");

			var networkScreen = new GenericTextScreen
			{
				ScreenTitleLabelId = WordKeys.CONNECTION_ERROR_HEADER,
				TextToShow = WordKeys.CONNECTION_ERROR,
				CountdownTimerEnabled = true,
				BackButtonEnabled = true,
			};

			var notFoundScreen = new GenericTextScreen
			{
				ScreenTitleLabelId = WordKeys.DIALOG_QRCODE_NOTFOUND_HEADER,
				TextToShow = WordKeys.DIALOG_QRCODE_NOTFOUND,
				CountdownTimerEnabled = true,
				BackButtonEnabled = true,
			};

			// CreateNotPreregisteredScreen returns a new instance on each call, so this screen and
			// the one under the search activity are separate objects.
			var unregisteredScreen = CreateNotPreregisteredScreen();

			barcodeActivity.AddChild(networkScreen, condition: networkError);
			barcodeActivity.AddChild(notFoundScreen, condition: notFoundCondition);
			barcodeActivity.AddChild(unregisteredScreen, condition: notPreregistered);
			// The fallback is given all three sibling checks. For example, a scan that stored
			// VisitorFound = "Yes", NetworkError = "No" and IsPreRegistered = "Yes" fails every
			// one of those equality checks.
			barcodeActivity.AddChild(new VirtualEndScreen { ContinueWithFlowId = "Default" }, condition: new FallbackCondition(new[] { notFoundCondition, networkError, notPreregistered }));

			barcodeActivity.AddChild(new VisitorSignOutScreen()).AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut }).AddChild(new VirtualEndScreen()); // cancel flow (SignOut screen, legal documents, exit)

			// A search in PreRegistration mode is a further child of the scan. Its error branches
			// mirror the scan's, but the network and not-found messages have no back button
			// enabled.
			var searchScreen = new ReturningVisitorSearchScreen { SearchMode = ReturningVisitorSearchMode.PreRegistration };
			var searchActivity = barcodeActivity.AddChild(searchScreen);

			searchActivity.AddChild(new GenericTextScreen
			{
				ScreenTitleLabelId = WordKeys.CONNECTION_ERROR_HEADER,
				TextToShow = WordKeys.CONNECTION_ERROR,
				CountdownTimerEnabled = true,
			}, condition: networkError);
			searchActivity.AddChild(new GenericTextScreen
			{
				ScreenTitleLabelId = WordKeys.DIALOG_QRCODE_NOTFOUND_HEADER,
				TextToShow = WordKeys.DIALOG_QRCODE_NOTFOUND,
				CountdownTimerEnabled = true,
			}, condition: notFoundCondition);
			searchActivity.AddChild(CreateNotPreregisteredScreen(), condition: notPreregistered);
			// Unlike the fallback under the scan, this call passes false as the second argument.
			// The list order differs, but it holds the same three condition objects.
			searchActivity.AddChild(new VirtualEndScreen { ContinueWithFlowId = "Default" }, false, new FallbackCondition(new[] { networkError, notFoundCondition, notPreregistered }));


			return preRegFlow;
		}

		/// <summary>
		/// Builds a new not-pre-registered message with a countdown and a back button each time it
		/// is called. It is used three times across the pre-registration and barcode flows.
		/// </summary>
		IDeviceScreen CreateNotPreregisteredScreen() => new GenericTextScreen
		{
			ScreenTitleLabelId = WordKeys.VISITOR_NOT_PREREGISTERED_HEADER,
			TextToShow = WordKeys.VISITOR_NOT_PREREGISTERED_MESSAGE,
			CountdownTimerEnabled = true,
			BackButtonEnabled = true,
		};

		/// <summary>
		/// Tree named "Default" that starts with a returning-visitor search. The barcode scan is a
		/// child of the search, not of the greeting.
		/// </summary>
		public ScreenFlowTree BuildReturningVisitorFlow()
		{
			var returningVisitorFlow = new ScreenFlowTree("Default");

			var greetingsActivity = new ScreenFlowActivity(returningVisitorFlow, new GreetingsScreen());

			returningVisitorFlow.AddActivity(greetingsActivity);

			// Only network and not-found checks are used here; pre-registration status is not
			// tested in this flow.
			var networkCondition = new DataFieldCondition(DataFieldKeys.NETWORK_ERROR, Operator.Equals, "Yes");
			var notFoundCondition = new DataFieldCondition(DataFieldKeys.VISITOR_FOUND, Operator.Equals, "No");

			var searchActivity = greetingsActivity.AddChild(new ReturningVisitorSearchScreen { SearchMode = ReturningVisitorSearchMode.ReturningVisitor });
			searchActivity.AddChild(new GenericTextScreen { ScreenTitleLabelId = "", TextToShow = WordKeys.CONNECTION_ERROR, CountdownTimerEnabled = true }, condition: networkCondition);
			searchActivity.AddChild(new VirtualEndScreen { ContinueWithFlowId = "Default" }/* so the kiosk would jump to default flow (change mode) */, condition: new FallbackCondition(new[] { networkCondition }));


			// The scan is another child of the search, beside the network message and the fallback
			// end screen.
			var barcodeActivity = searchActivity.AddChild(new BarcodeScanScreen { ScanMode = BarcodeScanMode.ReturningVisitor });

			barcodeActivity.AddChild(new GenericTextScreen { ScreenTitleLabelId = WordKeys.CONNECTION_ERROR_HEADER, TextToShow = WordKeys.CONNECTION_ERROR, CountdownTimerEnabled = true, BackButtonEnabled = true }, condition: networkCondition);
			barcodeActivity.AddChild(new GenericTextScreen { ScreenTitleLabelId = WordKeys.DIALOG_QRCODE_NOTFOUND_HEADER, TextToShow = WordKeys.DIALOG_QRCODE_NOTFOUND, CountdownTimerEnabled = true, BackButtonEnabled = true }, condition: notFoundCondition);
			barcodeActivity.AddChild(new VirtualEndScreen { ContinueWithFlowId = "Default" }, condition: new FallbackCondition(new[] { notFoundCondition, networkCondition })); // invalid barcode or network error

			barcodeActivity.AddChild(new VisitorSignOutScreen()).AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut }).AddChild(new VirtualEndScreen()); // cancel flow (SignOut screen, legal documents, exit)

			return returningVisitorFlow;
		}

		/// <summary>
		/// Same shape as the scan part of BuildPreRegisteredVisitorFlow, but with ScanMode All and
		/// no search branch.
		/// </summary>
		public ScreenFlowTree BuildBarcodeCodeScanningFlow()
		{
			var barcodeCodeScanningFlow = new ScreenFlowTree("Default");

			var greetingsActivity = new ScreenFlowActivity(barcodeCodeScanningFlow, new GreetingsScreen());

			barcodeCodeScanningFlow.AddActivity(greetingsActivity);

			var barcodeActivity = greetingsActivity.AddChild(new BarcodeScanScreen { ScanMode = BarcodeScanMode.All });

			var networkError = new DataFieldCondition(DataFieldKeys.NETWORK_ERROR, Operator.Equals, "Yes");
			var notFoundCondition = new DataFieldCondition(DataFieldKeys.VISITOR_FOUND, Operator.Equals, "No");
			var notPreregistered = new DataFieldCondition(DataFieldKeys.IS_PRE_REGISTERED, Operator.Equals, "No");

			var networkScreen = new GenericTextScreen
			{
				ScreenTitleLabelId = WordKeys.CONNECTION_ERROR_HEADER,
				TextToShow = WordKeys.CONNECTION_ERROR,
				CountdownTimerEnabled = true,
				BackButtonEnabled = true,
			};

			var notFoundScreen = new GenericTextScreen
			{
				ScreenTitleLabelId = WordKeys.DIALOG_QRCODE_NOTFOUND_HEADER,
				TextToShow = WordKeys.DIALOG_QRCODE_NOTFOUND,
				CountdownTimerEnabled = true,
				BackButtonEnabled = true,
			};

			var unregisteredScreen = CreateNotPreregisteredScreen();

			barcodeActivity.AddChild(networkScreen, condition: networkError);
			barcodeActivity.AddChild(notFoundScreen, condition: notFoundCondition);
			barcodeActivity.AddChild(unregisteredScreen, condition: notPreregistered);
			barcodeActivity.AddChild(new VirtualEndScreen { ContinueWithFlowId = "Default" }, condition: new FallbackCondition(new[] { notFoundCondition, networkError, notPreregistered }));

			barcodeActivity.AddChild(new VisitorSignOutScreen())
				.AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut })
				.AddChild(new VirtualEndScreen()); // cancel flow (SignOut screen, legal documents, exit)
			return barcodeCodeScanningFlow;
		}

		/// <summary>
		/// The shortest tree: greeting, tenant search, then a VirtualEndScreen with no
		/// ContinueWithFlowId set.
		/// </summary>
		public ScreenFlowTree BuildMultitenantFlow()
		{
			var screenFlow = new ScreenFlowTree("Default");
			var greetingsActivity = new ScreenFlowActivity(screenFlow, new GreetingsScreen());
			screenFlow.AddActivity(greetingsActivity);
			var tenantSearch = new TenantSearchScreen();
			greetingsActivity.AddChild(tenantSearch).AddChild(new VirtualEndScreen());
			return screenFlow;
		}

		/// <summary>
		/// Attaches the full sign-in path to startActivity: visitor type, privacy policy, ID scan,
		/// visitor details, additional info and server validation. After validation it branches to
		/// either a failure exit, or picture, host selection, sign-in documents, meeting details,
		/// badge printing and exit.
		/// </summary>
		private void CreateCommonFlowForActivity(ScreenFlowActivity startActivity)
		{
			var visitorTypeSelection = startActivity.AddChild(new VisitorTypeSelectionScreen());

			var privacyDocumentsScreen = new LegalDocumentsScreen { DocumentType = LegalFlowType.PrivacyPolicy };

			// validateVisitorActivity is the ServerInteractionsScreen activity at the end of this
			// chain, created with ValidateVisitor and false as the second argument. The validation
			// branches hang from it.
			var validateVisitorActivity = visitorTypeSelection
				.AddChild(privacyDocumentsScreen)
				.AddChild(new IdScanningScreen())
				.AddChild(new VisitorDetailsScreen())
				.AddChild(new AdditionalInfoScreen())
				.AddChild(new ServerInteractionsScreen { Action = ServerAction.ValidateVisitor }, false);

			// VisitorValidationFailed = "Yes" picks the failure message. The one-element array
			// feeds the FallbackCondition for the picture-taking branch.
			var validationFailedCondition = new DataFieldCondition(DataFieldKeys.VISITOR_VALIDATION_FAILED, Operator.Equals, "Yes");
			var validationFailedConditions = new[] { validationFailedCondition };


			var validationFailedScreen = new GenericTextScreen
			{
				BackButtonEnabled = true,
				NextButtonEnabled = false,
				CountdownTimerEnabled = true,
				TextToShow = WordKeys.VISITOR_VALIDATION_FAIL_MESSAGE,
				ScreenTitleLabelId = WordKeys.VISITOR_VALIDATION_FAIL_TITLE,
				NextButtonLabelId = WordKeys.WORD_CONTINUE
			};

			// One VirtualEndScreen instance ends the failure path and both host paths.
			var exitScreen = new VirtualEndScreen();
			validateVisitorActivity.AddChild(validationFailedScreen, condition: validationFailedCondition).AddChild(exitScreen);

			// Compares HostSelected with "No". On that branch, the host-not-found screen comes
			// before the sign-in documents.
			var hostSelected = new DataFieldCondition(DataFieldKeys.HOST_SELECTED, Operator.Equals, "No");
			var hostSelectedCond = new[] { hostSelected };

			var hostSelection = validateVisitorActivity.AddChild(new PictureTakingScreen(), true, new FallbackCondition(validationFailedConditions)).AddChild(new HostSelectionScreen());

			hostSelection.AddChild(new HostNotFoundScreen(), condition: hostSelected).AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.SignIn }).AddChild(new MeetingDetailsScreen()).AddChild(new BadgePrintingScreen()).AddChild(exitScreen);
			// Fallback branch of host selection: the same steps as above without the
			// host-not-found screen. Each step gets a new screen object, except the shared exit.
			hostSelection.AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.SignIn }, condition: new FallbackCondition(hostSelectedCond)).AddChild(new MeetingDetailsScreen()).AddChild(new BadgePrintingScreen()).AddChild(exitScreen);
		}
	}
}
