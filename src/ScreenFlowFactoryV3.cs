/*
 * Builds the screen flow trees for sign-in, multi-tenant search, sign-out, pre-registered,
 * returning visitor, manual sign-in and QR code flows. Each public Build method creates a named
 * ScreenFlowTree with a greetings activity and chains screens onto it with AddChild, branching on
 * DataFieldCondition values and FallbackCondition wrappers. The sign-in trees run
 * BeforeValidationActivities, which calls the overridable PersonalDetailsActivities.
 * CreateCommonFlowForActivity or CreateLateValidationFlowForActivity then attaches host selection,
 * and each host branch ends through BuildFinalActivities. The _features field is read whenever a
 * feature-driven screen is created, so it must be set before those screens are built. The
 * pre-registered, returning visitor and QR trees refer to the Default and DisabledManualSignIn
 * trees by flow id.
 */
using System;
using System.Collections.Generic;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow
{
    /// <summary>
    /// This class contains a method for constructing the standard v3 self-sign flow (configurable).
    /// </summary>
    public class ScreenFlowFactoryV3
    {
        /// <summary>
        /// This stays null until BuildFlowWithFeatures runs. Every feature check treats null as "no
        /// features", except the early validation step in CreateCommonFlowForActivity, which treats
        /// null as single validation and therefore enabled. BuildDefaultFlow and BuildMultitenantFlow
        /// set it back to null; the other flows built afterwards on the same factory use the last
        /// features given.
        /// </summary>
        private SignInFlowFeature? _features = null;

        /// <summary>
        /// Exposes _features without a setter, so only the Build methods change it.
        /// </summary>
        internal SignInFlowFeature? Features => _features;


        /// <summary>
        /// Every validation ServerInteractionsScreen built here combines its IsEnabled with this
        /// value using &amp;&amp;. An override that returns false therefore switches off the early,
        /// late and final validation steps, whatever features are set.
        /// </summary>
        internal virtual bool EnableVisitorValidationStep => true;


        #region Greetings Flow
        
        public virtual ScreenFlowTree BuildDefaultFlow()
        {
            // Cleared before any screen is built, because the feature-driven screens read
            // _features as they are created. Without this, features from an earlier
            // BuildFlowWithFeatures call would carry into the default tree.
            _features = null;
            // The name Default is the flow id that the pre-registered, returning visitor and QR
            // flows use in ContinueWithFlowId and ManualSignInFlowId.
            var flowTree = new ScreenFlowTree("Default");

            var greetingsActivity = new ScreenFlowActivity(flowTree, new GreetingsScreen(), true);
            
            flowTree.AddActivity(greetingsActivity);

            // BeforeValidationActivities returns the picture taking activity, and the validation
            // and host selection branches hang from it.
            var beforeValidationStartActivity = BeforeValidationActivities(greetingsActivity);
            CreateCommonFlowForActivity(beforeValidationStartActivity);

            return flowTree;
        }

        public ScreenFlowTree BuildFlowWithFeatures(SignInFlowFeature features)
        {
            // Stored first because IdScanningScreen, InstructionsScreen, the vaccination and web
            // view screens and the validation steps all read _features when they are constructed.
            // Setting it later would build them from the previous value.
            _features = features;

            var flowTree = new ScreenFlowTree("Default");

            var greetingsActivity = new ScreenFlowActivity(flowTree, new GreetingsScreen(), true);

            flowTree.AddActivity(greetingsActivity);

            ScreenFlowActivity beforeValidationStartActivity;

            // LateValidation only changes what follows the picture step, since both branches call
            // BeforeValidationActivities the same way. Example: with LateValidation |
            // DoubleValidation, a visitor passes an enabled validation before the photo, another
            // on whichever host branch is taken, and a final one before the web view.
            if (features.HasFlag(SignInFlowFeature.LateValidation))
            {
                beforeValidationStartActivity = BeforeValidationActivities(greetingsActivity);
                CreateLateValidationFlowForActivity(beforeValidationStartActivity);
            }
            else
            {
                beforeValidationStartActivity = BeforeValidationActivities(greetingsActivity);
                CreateCommonFlowForActivity(beforeValidationStartActivity);
            }
            return flowTree;
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new screen. Its countdown is on only when
        /// _features carries TouchlessExperience, and a null _features turns it off.
        /// </summary>
        protected IdScanningScreen IdScanningScreen => new IdScanningScreen { CountdownTimerEnabled = _features != null && _features.Value.HasFlag(SignInFlowFeature.TouchlessExperience) };
        /// <summary>
        /// Also a new instance per read. The countdown is always on with interval 5, while the
        /// screen as a whole is enabled only with PhotoInstructions.
        /// </summary>
        protected PhotoInstructionsScreen InstructionsScreen => new PhotoInstructionsScreen
        {
            NextButtonLabelId = "dialog_ready",
            ScreenTitleLabelId = "prescreening_title",
            CountdownTimerEnabled = true,
            CountdownInterval = 5,
            IsEnabled = _features != null && _features.Value.HasFlag(SignInFlowFeature.PhotoInstructions)
        };
        
        /*Lorvivel web view custom flow*/
        protected WebViewScreen LorvivelWebViewScreen => new WebViewScreen
        {
            IsEnabled = _features != null && _features.Value.HasFlag(SignInFlowFeature.LorvivelWebViewTemp),
            ScreenTitleLabelId = "COVID-19 Screening",
            ContentUrl = "https://forms.office.com/Pages/ResponsePage.aspx?id=FORM_ID_PLACEHOLDER&qrcode=true"
        };
       
        /// <summary>
        /// This method is intended to be overridden by a subclass to define a custom visitor type flow in the v3 flow. 
        /// </summary>
        /// <param name="startActivity">Activity that we expect to be the last step of the flow before the visitor type selection screen is presented.</param>
        /// <returns>Returns the last activity for the type selection part of the flow.</returns>
        protected virtual ScreenFlowActivity PersonalDetailsActivities(ScreenFlowActivity startActivity)
        {
            // A single sign-out screen instance is placed both under the start activity and under
            // the visitor type selection. Both sign-out branches therefore run through the same
            // object, along with the shared SignOutDocumentsScreen and EndScreen.
            var visitorSignOutStaffScreen = new VisitorSignOutScreen();

            //visitor sign out flow
            startActivity
                .AddChild(visitorSignOutStaffScreen)
                .AddChild(SignOutDocumentsScreen)
                .AddChild(EndScreen);
 
            //delegate sign in flow
            var selectVisitorType = startActivity.AddChild(new VisitorTypeSelectionScreen());

            // This is the sign-in path: privacy documents, then ID scanning, whose countdown
            // setting is fixed from _features at this point.
            var enterDetailsActivity = selectVisitorType
                .AddChild(PrivacyDocumentsScreen, true)
                .AddChild(IdScanningScreen);

            // A second sign-out branch from the type selection, reusing the same three screen
            // instances as the branch above.
            selectVisitorType
                .AddChild(visitorSignOutStaffScreen)
                .AddChild(SignOutDocumentsScreen)
                .AddChild(EndScreen);
            
            // BeforeValidationActivities continues from the returned additional info activity. An
            // override must therefore return the activity on which its sign-in path ends.
            return enterDetailsActivity
                .AddChild(new VisitorDetailsScreen())
                .AddChild(new AdditionalInfoScreen());
        }


        /// <summary>
        /// Appends the vaccination question, an early validation step, photo instructions and
        /// picture taking after the personal details part. It returns the picture taking activity,
        /// where host selection is then attached.
        /// </summary>
        protected virtual ScreenFlowActivity BeforeValidationActivities(ScreenFlowActivity startActivity)
        {
            // This validation is enabled only with DoubleValidation, the reverse of the one in
            // CreateCommonFlowForActivity. Example: with features set to None, this one is off and
            // the later one is on. With DoubleValidation, this one is on, the later one is off,
            // and BuildFinalActivities adds a check after host selection.
            return PersonalDetailsActivities(startActivity)
                .AddChild(CreateVaccinationScreen())
                .AddChild(new ServerInteractionsScreen
                {
                    IsEnabled = EnableVisitorValidationStep && _features != null && _features.Value.HasFlag(SignInFlowFeature.DoubleValidation),
                    Action = ServerAction.ValidateVisitor,
                }, false)
                .AddChild(InstructionsScreen)
                .AddChild(new PictureTakingScreen());
        }

        #endregion
        
        /// <summary>
        /// Returns a new yes/no screen on each call, enabled only when VaccinationQuestion is set,
        /// with ResultFieldKey AreYouVaccinated.
        /// </summary>
        internal IDeviceScreen CreateVaccinationScreen()
        {
            return new YesNoChoiceScreen
            {
                TextToShow = "vaccine_screen_content",
                IsEnabled = _features != null && _features.Value.HasFlag(SignInFlowFeature.VaccinationQuestion),
                NoButtonLabelId = "word_no",
                ResultFieldKey = "AreYouVaccinated",
                YesButtonLabelId = "word_yes",
                ScreenTitleLabelId = "vaccine_screen_header"
            };
        }
        /// <summary>
        /// Validation runs before host selection here. Its activity has two children: the failure
        /// screen when VisitorValidationFailed equals Yes, and host selection under a
        /// FallbackCondition built from that same condition. Host selection then splits on
        /// HostSelected equals No against its own fallback, and each branch is finished by
        /// BuildFinalActivities.
        /// </summary>
        protected virtual void CreateCommonFlowForActivity(ScreenFlowActivity startActivity)
        {
            //first validate without any details
            var validateVisitor = startActivity.AddChild(new ServerInteractionsScreen
            {
                IsEnabled = EnableVisitorValidationStep && (_features == null || !_features.Value.HasFlag(SignInFlowFeature.DoubleValidation)),
                Action = ServerAction.ValidateVisitor
            }, false);

            //validation has failed, visitor is in the block list
            var validationFailedCondition = new DataFieldCondition("VisitorValidationFailed", Operator.Equals, "Yes");
            // Holds the single failure condition from which the host selection branch's
            // FallbackCondition is built.
            IGenericFlowCondition[] conditionsForValidationFailed =
            {
                validationFailedCondition
            };
            // ValidationFailedScreen is one instance per factory, so this branch shares it with
            // every other failure branch, and it leads on to the shared EndScreen.
            validateVisitor.AddChild(ValidationFailedScreen, true, validationFailedCondition)
                .AddChild(EndScreen);

            
            //New condition for selecting new host
            var newHostSelectedCondition = new DataFieldCondition("HostSelected", Operator.Equals, "No");
            DataFieldCondition[] conditionsForHostSelection =
            {
                newHostSelectedCondition
            };

            //visitor navigates to host selection screen
            var hostSelectionActivity = validateVisitor
                .AddChild(new HostSelectionScreen(), true, new FallbackCondition(conditionsForValidationFailed));
            
            //we check if the host was not found -only possible if server says we can choose a new one.
            var hostNotFoundActivity = hostSelectionActivity
                .AddChild(new HostNotFoundScreen(), true, newHostSelectedCondition)
                .AddChild(SignInDocumentsScreen);
            
            // Each host branch gets its own final chain, because BuildFinalActivities creates new
            // screens on every call, apart from the shared ValidationFailedScreen and EndScreen.
            BuildFinalActivities(hostNotFoundActivity);
            
            //host is valid, continue with standard flow

            var standardFlowActivity = hostSelectionActivity
                .AddChild(SignInDocumentsScreen, true, new FallbackCondition(conditionsForHostSelection));

            // The same SignInDocumentsScreen instance used on the host-not-found path is added
            // again here, and a second, separate final chain is appended after it.
            BuildFinalActivities(standardFlowActivity);
        }
        /// <summary>
        /// Validation runs after host selection, once on each host branch. Its IsEnabled ignores
        /// DoubleValidation, so only EnableVisitorValidationStep can switch it off.
        /// </summary>
        protected void CreateLateValidationFlowForActivity(ScreenFlowActivity startActivity)
        {
            //visitor navigates to host selection screen
            var newHostSelectedCondition = new DataFieldCondition("HostSelected", Operator.Equals, "No");
            // Built up front so that the found-host validation can be attached as the fallback
            // sibling of the HostNotFoundScreen branch.
            var standardFlowCondition = new FallbackCondition(new IGenericFlowCondition[]
            {
                newHostSelectedCondition
            });
            var hostSelectionActivity = startActivity.AddChild(new HostSelectionScreen());

            //we check if the host was not found -only possible if server says we can choose a new one.
            var hostNotFoundActivity = hostSelectionActivity.AddChild(new HostNotFoundScreen(), true, newHostSelectedCondition)
                .AddChild(new ServerInteractionsScreen{ Action = ServerAction.ValidateVisitor, IsEnabled = EnableVisitorValidationStep }, false);
            // This validation screen is a separate instance from the one after HostNotFoundScreen.
            // Each branch receives its own failure child and sign-in documents child below.
            var hostFoundActivity = hostSelectionActivity.AddChild(new ServerInteractionsScreen { Action = ServerAction.ValidateVisitor, IsEnabled = EnableVisitorValidationStep }, false, standardFlowCondition);
            
            //validation has failed, visitor is in the block list
            var validationFailedCondition = new DataFieldCondition("VisitorValidationFailed", Operator.Equals, "Yes");
            // A single fallback instance serves both branches, paired with
            // validationFailedCondition, which both branches also share.
            var failedValidationFallbackCondition = new FallbackCondition(new IGenericFlowCondition[] {validationFailedCondition});
            // On both branches a failed validation goes to the shared failure screen and then to
            // the shared EndScreen.
            hostNotFoundActivity.AddChild(ValidationFailedScreen, true, validationFailedCondition)
                .AddChild(EndScreen);
            hostFoundActivity.AddChild(ValidationFailedScreen, true, validationFailedCondition)
                .AddChild(EndScreen);

            //host is valid, continue with standard flow
            var serverHostNotFoundResponse = hostNotFoundActivity.AddChild(SignInDocumentsScreen, true, failedValidationFallbackCondition);

            // With DoubleValidation, BuildFinalActivities adds a further enabled validation after
            // the late one on this branch.
            BuildFinalActivities(serverHostNotFoundResponse);

            var serverResponse = hostFoundActivity.AddChild(SignInDocumentsScreen, true, failedValidationFallbackCondition);

            BuildFinalActivities(serverResponse);
        }

        /// <summary>
        /// Appends the last part shared by the sign-in flows: a validation enabled only with
        /// DoubleValidation, and its failure branch to the shared end screen. After that come the
        /// web view, meeting details, badge printing and end screens. The method is virtual so that
        /// subclasses can replace this tail.
        /// </summary>
        internal virtual void BuildFinalActivities(ScreenFlowActivity startActivity)
        {
            //host is valid - we have more details
            var finalValidateVisitor = startActivity.AddChild(new ServerInteractionsScreen
            {
                IsEnabled = EnableVisitorValidationStep && _features != null && _features.Value.HasFlag(SignInFlowFeature.DoubleValidation),
                Action = ServerAction.ValidateVisitor
            }, false);

            // A new condition is created on each call, so each chain has its own condition objects
            // even though they test the same field.
            var finalValidationFailedCondition = new DataFieldCondition("VisitorValidationFailed", Operator.Equals, "Yes");
            finalValidateVisitor.AddChild(ValidationFailedScreen, true, finalValidationFailedCondition)
                .AddChild(EndScreen);
            var finalValicationFailedFallbackCondition = new FallbackCondition(new IGenericFlowCondition[] {finalValidationFailedCondition});
            
            // The web view screen is always part of the chain. Its IsEnabled follows the
            // LorvivelWebViewTemp feature, as it was set when this property was read.
            finalValidateVisitor.AddChild(LorvivelWebViewScreen, true, finalValicationFailedFallbackCondition)
                .AddChild(new MeetingDetailsScreen()).AddChild(new BadgePrintingScreen()).AddChild(EndScreen);
        }



        #region MultiTenant Flows
        /// <summary>
        /// Unlike BuildDefaultFlow, this skips BeforeValidationActivities, so the tenant search
        /// screen leads straight into host selection.
        /// </summary>
        public ScreenFlowTree BuildMultitenantFlow()
        {
            // With _features reset to null, every feature-driven screen in this tree is disabled,
            // while the early validation in CreateCommonFlowForActivity stays enabled.
            _features = null;
            var flowTree = new ScreenFlowTree("TenantSearch");

            var greeting = new GreetingsScreen();
            var greetingsActivity = new ScreenFlowActivity(flowTree, greeting, true);

            flowTree.AddActivity(greetingsActivity);
            
            var searchScreen = new TenantSearchScreen();

            var tenantLandingActivity = greetingsActivity.AddChild(searchScreen);

            // Tenant search takes the place of the personal details, vaccination and photo
            // screens, so this tree has no ID scanning or picture taking.
            CreateCommonFlowForActivity(tenantLandingActivity);

            return flowTree;
        }
        #endregion


        #region Sign Out QR Flows


        /// <summary>
        /// Reads no features and uses none of the shared screen properties. Every screen in this
        /// tree is created here or by CreateQrNotFoundScreen.
        /// </summary>
        public ScreenFlowTree BuildSignOutFlow()
        {
            var flowTree = new ScreenFlowTree("SignOut");

            var greeting = new GreetingsScreen();
            var greetingsActivity = new ScreenFlowActivity(flowTree, greeting, true);
            flowTree.AddActivity(greetingsActivity);
            var finalScreen = new VirtualEndScreen();
            var signOutScreen = new VisitorSignOutScreen();
            var signOutDocumentsScreen = new LegalDocumentsScreen {DocumentType = LegalFlowType.SignOut};

            var signoutActivity = greetingsActivity.AddChild(signOutScreen);
            // The barcode scan is a child of the sign-out screen, which also leads directly to the
            // documents below.
            var qrScanner = signoutActivity
                .AddChild(new BarcodeScanScreen {ScanMode = BarcodeScanMode.SignOut});
            
            var qrNotFound = new DataFieldCondition("VisitorFound", Operator.Equals, "No");
            // A lookup that sets VisitorFound to No ends on the not-found text screen, which has
            // no child here.
            qrScanner.AddChild(CreateQrNotFoundScreen(), true, qrNotFound);

            signoutActivity.AddChild(signOutDocumentsScreen)
                .AddChild(finalScreen);

            // The same signOutDocumentsScreen and finalScreen instances are reached both directly
            // from sign-out and from a successful QR scan. Whenever VisitorFound is anything other
            // than "No", including when it is not set, the flow continues to the documents.
            qrScanner.AddChild(signOutDocumentsScreen, true, new FallbackCondition(
                    new IGenericFlowCondition[] { qrNotFound }))
                .AddChild(finalScreen);

            return flowTree;
        }

        /// <summary>
        /// This variation of the flow now has customized fields
        /// </summary>
        public ScreenFlowTree BuildSignOutFlowWithFields(IEnumerable<ScreenData> fields)
        {
            var flowTree = new ScreenFlowTree("SignOut");

            var greeting = new GreetingsScreen();
            var greetingsActivity = new ScreenFlowActivity(flowTree, greeting, true);
            flowTree.AddActivity(greetingsActivity);
            var finalScreen = new VirtualEndScreen();
            var signOutScreen = new VisitorSignOutScreen();
            var signOutDocumentsScreen = new LegalDocumentsScreen {DocumentType = LegalFlowType.SignOut};

            var signoutActivity = greetingsActivity.AddChild(signOutScreen);
            var qrScanner = signoutActivity
                .AddChild(new BarcodeScanScreen {ScanMode = BarcodeScanMode.SignOut});

            var qrNotFound = new DataFieldCondition("VisitorFound", Operator.Equals, "No");
            qrScanner.AddChild(CreateQrNotFoundScreen(), true, qrNotFound);

            // The custom fields screen sits between the documents and the final screen on the
            // branch straight from the sign-out screen. The fields sequence is passed on as given.
            signoutActivity.AddChild(signOutDocumentsScreen)
                .AddChild(new AdditionalInfoScreen { DataFields = fields, IsEnabled = true })
                .AddChild(finalScreen);

            

            // As in BuildSignOutFlow, a scan that does not set VisitorFound to No continues to the
            // same documents and final screen instances.
            qrScanner.AddChild(signOutDocumentsScreen, true, new FallbackCondition(new IGenericFlowCondition[] { qrNotFound })).AddChild(finalScreen);
            return flowTree;
        }

        #endregion
        #region Pre-Registered and Returning visitor flows

        /// <summary>
        /// Pre-registered visitor flow
        /// </summary>
        public ScreenFlowTree BuildPreRegisteredVisitorFlow(bool manualSignInEnabled = true)
        {
            // Named PreRegistered. The scan outcome leads to one of three error screens or to a
            // hand-off to the Default tree.
            var flowTree = new ScreenFlowTree("PreRegistered");

            var greetingsActivity = new ScreenFlowActivity(flowTree, new GreetingsScreen(), true);
            
            flowTree.AddActivity(greetingsActivity);

            var barcodeValidationActivity = greetingsActivity
                .AddChild(new BarcodeScanScreen { ScanMode = BarcodeScanMode.PreRegistration });

            // These three condition objects are shared by the scan branches and by the returning
            // visitor branches below.
            var connectionErrorEnabled = new DataFieldCondition("NetworkError", Operator.Equals, "Yes");
            var visitorNotFound = new DataFieldCondition("VisitorFound", Operator.Equals, "No");
            var visitorNotPreRegistered = new DataFieldCondition("IsPreRegistered", Operator.Equals, "No");

            // Each error screen comes from a factory method, so every branch gets its own instance
            // with a back button and a countdown.
            barcodeValidationActivity.AddChild(CreateConnectionErrorScreen(), true, connectionErrorEnabled);
            barcodeValidationActivity.AddChild(CreateQrNotFoundScreen(), true,visitorNotFound);
            barcodeValidationActivity.AddChild(CreateNotPreregisteredScreen(),true,visitorNotPreRegistered);

            // The hand-off is guarded by a FallbackCondition built from all three error
            // conditions. Example: a scan that leaves NetworkError No, VisitorFound Yes and
            // IsPreRegistered Yes matches none of them, so the visitor continues with the Default
            // flow.
            barcodeValidationActivity.AddChild(new VirtualEndScreen{ContinueWithFlowId = "Default"}, true, new FallbackCondition(
                    new DataFieldCondition[] {visitorNotFound, connectionErrorEnabled, visitorNotPreRegistered }));
            
            //other options

            barcodeValidationActivity.AddChild(new VisitorSignOutScreen()).AddChild(new LegalDocumentsScreen {DocumentType = LegalFlowType.SignOut}).AddChild(new VirtualEndScreen());

            // ManualSignInFlowId is the Default tree id, or, when manual sign-in is off, the
            // DisabledManualSignIn id used by BuildDisabledManualSignInVisitorFlow.
            var returningVisitor = new ReturningVisitorSearchScreen
            { SearchMode = ReturningVisitorSearchMode.PreRegistration, ManualSignInFlowId = (manualSignInEnabled ? "Default" : "DisabledManualSignIn")};

            // The returning visitor search is another child of the same scan activity, alongside
            // the scan outcomes above.
            var returningVisitorScreen = barcodeValidationActivity.AddChild(returningVisitor);

            returningVisitorScreen.AddChild(CreateConnectionErrorScreen(), true, connectionErrorEnabled);
            returningVisitorScreen.AddChild(CreateQrNotFoundScreen(), true, visitorNotFound);
            returningVisitorScreen.AddChild(CreateNotPreregisteredScreen(), true, visitorNotPreRegistered);

            returningVisitorScreen.AddChild(new VirtualEndScreen { ContinueWithFlowId = "Default" }, false,
                new FallbackCondition(new DataFieldCondition[] { connectionErrorEnabled, visitorNotFound, visitorNotPreRegistered }));

            return flowTree;
        }

        /// <summary>
        /// Reverses the pre-registered order: the returning visitor search comes first, and the
        /// barcode scan is a child of it.
        /// </summary>
        public ScreenFlowTree BuildReturningVisitorFlow(bool manualSignInEnabled = true)
        {
            var flowTree = new ScreenFlowTree("ReturningVisitor");

            var greetingsActivity = new ScreenFlowActivity(flowTree, new GreetingsScreen(), true);
            
            flowTree.AddActivity(greetingsActivity);
            

            var connectionErrorEnabled = new DataFieldCondition("NetworkError", Operator.Equals, "Yes");
            var visitorNotFound = new DataFieldCondition("VisitorFound", Operator.Equals, "No");
            var returningVisitorScreen = new ReturningVisitorSearchScreen
            { SearchMode = ReturningVisitorSearchMode.ReturningVisitor, ManualSignInFlowId = (manualSignInEnabled ? "Default" : "DisabledManualSignIn") };

            var returningVisitorActivity = greetingsActivity.AddChild(returningVisitorScreen);
            // This connection error screen is built inline with an empty title, unlike the one
            // from CreateConnectionErrorScreen used after the scan.
            returningVisitorActivity.AddChild(new GenericTextScreen { ScreenTitleLabelId = "", TextToShow="connection_error", CountdownTimerEnabled = true}, true, connectionErrorEnabled);
            // The search hands off to Default under the fallback of the network error condition.
            // The barcode scan below is a third child of the search activity.
            returningVisitorActivity.AddChild(new VirtualEndScreen {ContinueWithFlowId = "Default"}, true, new FallbackCondition(new DataFieldCondition[] {connectionErrorEnabled}));

            var barcodeValidationActivity = returningVisitorActivity
                .AddChild(new BarcodeScanScreen{ ScanMode = BarcodeScanMode.ReturningVisitor });

            barcodeValidationActivity.AddChild(CreateConnectionErrorScreen(), true, connectionErrorEnabled);
            barcodeValidationActivity.AddChild(CreateQrNotFoundScreen(), true, visitorNotFound);
            // Only two conditions here, because this flow does not check IsPreRegistered.
            barcodeValidationActivity.AddChild(new VirtualEndScreen{ContinueWithFlowId = "Default"}, true, new FallbackCondition(
                    new DataFieldCondition[] {visitorNotFound, connectionErrorEnabled}));
            
            //other options

            barcodeValidationActivity.AddChild(new VisitorSignOutScreen()).AddChild(new LegalDocumentsScreen {DocumentType = LegalFlowType.SignOut}).AddChild(new VirtualEndScreen());

            return flowTree;
        }

        /// <summary>
        /// Builds the tree whose name matches ManualSignInFlowId when manual sign-in is disabled:
        /// greetings, a walk-in-disabled message with countdown and back button, then an end
        /// screen.
        /// </summary>
        public ScreenFlowTree BuildDisabledManualSignInVisitorFlow()
        {
            var flowTree = new ScreenFlowTree("DisabledManualSignIn");
            var greetingsActivity = new ScreenFlowActivity(flowTree, new GreetingsScreen(), true);
            var walkInDisabled = new GenericTextScreen { ScreenTitleLabelId = "", TextToShow = "custom_walk_in_disabled", CountdownTimerEnabled = true, BackButtonEnabled = true };
            flowTree.AddActivity(greetingsActivity);

            greetingsActivity.AddChild(walkInDisabled).AddChild(new VirtualEndScreen());

            return flowTree;
        }

        #endregion

        #region QR Flows
        public ScreenFlowTree BuildBarcodeCodeScanningFlow()
        {
            var flowTree = new ScreenFlowTree("QrCode");

            var greetingsActivity = new ScreenFlowActivity(flowTree, new GreetingsScreen(), true);
            
            flowTree.AddActivity(greetingsActivity);

            // Uses BarcodeScanMode.All, then branches on the same three conditions and the same
            // Default hand-off as the pre-registered flow.
            var barcodeValidationActivity = greetingsActivity.AddChild(new BarcodeScanScreen {ScanMode = BarcodeScanMode.All});

            var connectionErrorEnabled = new DataFieldCondition("NetworkError", Operator.Equals, "Yes");
            var visitorNotFound = new DataFieldCondition("VisitorFound", Operator.Equals, "No");
            var visitorNotPreRegistered = new DataFieldCondition("IsPreRegistered", Operator.Equals, "No");
            
            // Held in locals, but each screen still comes from a fresh factory call and belongs
            // only to this tree.
            var connectionError = CreateConnectionErrorScreen();
            var qrNotFound = CreateQrNotFoundScreen();
            var notPreregistered = CreateNotPreregisteredScreen();

            barcodeValidationActivity.AddChild(connectionError,true, connectionErrorEnabled);
            barcodeValidationActivity.AddChild(qrNotFound, true, visitorNotFound);
            barcodeValidationActivity.AddChild(notPreregistered, true, visitorNotPreRegistered);
            barcodeValidationActivity.AddChild(new VirtualEndScreen {ContinueWithFlowId = "Default"}, true, new FallbackCondition(
                    new DataFieldCondition[] { visitorNotFound, connectionErrorEnabled, visitorNotPreRegistered}));
            
            barcodeValidationActivity.AddChild(new VisitorSignOutScreen()).AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut }).AddChild(new VirtualEndScreen());
            return flowTree;
        }
        #endregion


        #region Shared screens
        /// <summary>
        /// The factory methods in this region return a new screen on every call, unlike the
        /// get-only properties below, which hold one instance for the whole factory.
        /// </summary>
        private IDeviceScreen CreateNotPreregisteredScreen()
        {
            return new GenericTextScreen
            {
                ScreenTitleLabelId = "visitor_not_preregistered_header",
                TextToShow = "visitor_not_preregistered_message",
                CountdownTimerEnabled = true,
                BackButtonEnabled = true
            };
        }

        private IDeviceScreen CreateConnectionErrorScreen()
        {
            return new GenericTextScreen
            {
                ScreenTitleLabelId = "connection_error_header",
                TextToShow = "connection_error",
                CountdownTimerEnabled = true,
                BackButtonEnabled = true
            };
        }

        private IDeviceScreen CreateQrNotFoundScreen()
        {
            return new GenericTextScreen
            {
                ScreenTitleLabelId = "dialog_qrcode_notfound_header",
                TextToShow = "dialog_qrcode_notfound",
                CountdownTimerEnabled = true,
                BackButtonEnabled = true
            };
        }
        #endregion

        #region  Generic Screens Shared by all flows
        /// <summary>
        /// Initialized once per factory, so every validation failure branch in every tree this
        /// factory builds refers to this object. A change to its properties shows up in all of
        /// them.
        /// </summary>
        protected GenericTextScreen ValidationFailedScreen { get; } = new GenericTextScreen
        {
            BackButtonEnabled = true,
            NextButtonEnabled = false,
            CountdownTimerEnabled = true,
            TextToShow = "visitor_validation_fail_message",
            ScreenTitleLabelId = "visitor_validation_fail_title",
            NextButtonLabelId = "word_continue"
        };

        /// <summary>
        /// The same sharing applies here: the sign-out, sign-in and privacy document screens and
        /// EndScreen are single instances, reused across branches and across all trees built by
        /// this factory.
        /// </summary>
        protected LegalDocumentsScreen SignOutDocumentsScreen { get; } = new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut };
        protected LegalDocumentsScreen SignInDocumentsScreen { get; } = new LegalDocumentsScreen { DocumentType = LegalFlowType.SignIn };
        protected LegalDocumentsScreen OtherDocumentsScreen { get; } = new LegalDocumentsScreen() { DocumentType = LegalFlowType.Other };
        protected LegalDocumentsScreen PrivacyDocumentsScreen { get; } = new LegalDocumentsScreen() { DocumentType = LegalFlowType.PrivacyPolicy };
        protected VirtualEndScreen EndScreen { get; } = new VirtualEndScreen();
        #endregion
    }
}
