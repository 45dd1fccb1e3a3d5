/*
 * Holds the names of the standard screen flows and five factories that each build one
 * ScreenFlowTree of visitor screens under the Default flow id. Every BuildFlow follows one
 * pattern: it creates a tree, adds a GreetingsScreen activity as the root, and grows branches from
 * it with chained AddChild calls. A branch that holds a DataFieldCondition has a sibling given a
 * FallbackCondition built from the same condition, so each split point has a conditioned branch
 * and a fallback branch. The thank-you and sign-out screen objects are made once per build and
 * passed to several parents, while the other screens are created fresh for each branch. Each call
 * returns a new tree, and no state is kept between calls.
 */
using System.Collections.Generic;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow
{
    /// <summary>
    /// String ids for the screen flows. The factories below use only FlowIdDefault, and the mapping
    /// turns the ids into a lookup table.
    /// </summary>
    public static class StandartScreenFlowNames
    {
        public const string FlowIdDefault = "Default";
        public const string FlowIdDelivery = "Delivery";
        public const string FlowIdPreRegistered = "PreRegistered";
        public const string FlowIdReturningVisitor = "ReturningVisitor";
        public const string FlowIdSignOut = "SignOut";
        public const string FlowIdQrCode = "QrCode";
        public const string FlowIdTenantSearch = "TenantSearch";
        public const string FlowIdFaceRecognition = "FaceRecognition";
        public const string FlowIdSignInByEmail = "SignInByEmail";
        /// <summary>
        /// This is the one id left out of PlatformDefaultScreenFlowsMapping, so a lookup by this id
        /// in that dictionary finds no entry.
        /// </summary>
        public const string FlowIdDisabledManualSignIn = "DisabledManualSignIn";

        /// <summary>
        /// Maps each of nine flow ids to itself, so the key and the value are the same string.
        /// Being expression-bodied, each read builds a new dictionary, and changing the result does
        /// not affect later reads. A repeated key in the initializer would make Dictionary.Add
        /// throw when the property is read.
        /// </summary>
        public static Dictionary<string, string> PlatformDefaultScreenFlowsMapping =>
            new Dictionary<string, string>()
            {
                {FlowIdDefault, FlowIdDefault},
                {FlowIdDelivery, FlowIdDelivery},
                {FlowIdPreRegistered, FlowIdPreRegistered},
                {FlowIdReturningVisitor, FlowIdReturningVisitor},
                {FlowIdSignOut, FlowIdSignOut},
                {FlowIdQrCode, FlowIdQrCode},
                {FlowIdTenantSearch, FlowIdTenantSearch},
                {FlowIdFaceRecognition, FlowIdFaceRecognition},
                {FlowIdSignInByEmail, FlowIdSignInByEmail}
            };
    }

    /// <summary>
    /// Builds a flow that puts a data-privacy text screen before visitor-type selection and splits
    /// once, on the HostSelected field.
    /// </summary>
    public class AgilentScreenFlowFactory
    {
        /// <summary>
        /// Returns a new tree on every call, and the root activity is registered with it before any
        /// children are attached.
        /// </summary>
        public ScreenFlowTree BuildFlow()
        {
            var flow = new ScreenFlowTree(StandartScreenFlowNames.FlowIdDefault);

            var greetingsScreen = new GreetingsScreen();
            // The root activity is bound to the tree and to the greetings screen. All later
            // activities come from AddChild on this node or on its descendants.
            var rootNode = new ScreenFlowActivity(flow, greetingsScreen, true);
            flow.AddActivity(rootNode);

            var visitorTypeScreen = new VisitorTypeSelectionScreen();
            var thankYouScreen = new VirtualEndScreen();
            var visitorSingOutScreen = new VisitorSignOutScreen();
            // First branch from the root: the sign-out screen, then the thank-you screen. The same
            // two objects are attached again under the visitor-type activity.
            rootNode
                .AddChild(visitorSingOutScreen, true)
                .AddChild(thankYouScreen, true);

            // The text, title and button label are given as label ids, not as display text. The
            // Back and Next buttons are on and the countdown timer is off for this screen only.
            var dataPrivacyScreen = new GenericTextScreen()
            {
                BackButtonEnabled = true,
                NextButtonEnabled = true,
                CountdownTimerEnabled = false,
                TextToShow = "agilent_data_privacy",
                ScreenTitleLabelId= "agilent_data_privacy_title",
                NextButtonLabelId="word_next"
            };

            // The value at the end of the chain is stored, and later branches are attached to it:
            // the sign-out path and the visitor-details path.
            var visitorTypeScreenActivity = rootNode
                .AddChild(dataPrivacyScreen, true)
                .AddChild(visitorTypeScreen, true);

            // Repeats the sign-out and thank-you branch one level down, reusing the same screen
            // objects as the root branch.
            visitorTypeScreenActivity
                .AddChild(visitorSingOutScreen, true)
                .AddChild(thankYouScreen, true);
            
            // Compares the HostSelected field with "No". The one-element array is what the
            // sibling's FallbackCondition receives.
            var conditionHostSelectedNo = new DataFieldCondition("HostSelected", Operator.Equals, "No");
            var conditionHostSelectedNoList = new IGenericFlowCondition[] {conditionHostSelectedNo};

            //default flow
            var hostSelectionScreenActivity =
                visitorTypeScreenActivity
                    .AddChild(new VisitorDetailsScreen(), true)
                    .AddChild(new HostSelectionScreen(),true);
            
            // Branch used when HostSelected is "No": it adds HostNotFoundScreen before the four
            // screens shared with the fallback branch below. Each screen except thank-you is a new
            // object.
            hostSelectionScreenActivity
                .AddChild(new HostNotFoundScreen(),true,conditionHostSelectedNo)
                .AddChild(new PictureTakingScreen(),true)
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);

            // Fallback sibling of the HostNotFound branch. It is built from the same condition
            // list and skips straight to picture taking.
            hostSelectionScreenActivity
                .AddChild(new PictureTakingScreen(),true,new FallbackCondition(conditionHostSelectedNoList))
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);
            
            return flow;
        }
    }
    
    /// <summary>
    /// Builds a flow with three splits: VisitorType equal to "Delivery", AreYouUsCitizen equal to
    /// "No", and HostSelected equal to "No".
    /// </summary>
    public class ZenmetixScreenFlowFactory
    {
        /// <summary>
        /// Example trace: if VisitorType is "Delivery", the path from visitor type is
        /// HostSelection, then LegalDocuments, then thank-you. Otherwise it is IdScanning, then
        /// VisitorDetails, then either AdditionalInfo (citizen "No") or HostSelection directly.
        /// </summary>
        public ScreenFlowTree BuildFlow()
        {
            var flow = new ScreenFlowTree(StandartScreenFlowNames.FlowIdDefault);

            var greetingsScreen = new GreetingsScreen();
            var rootNode = new ScreenFlowActivity(flow, greetingsScreen, true);
            flow.AddActivity(rootNode);

            var visitorTypeScreen = new VisitorTypeSelectionScreen();
            var thankYouScreen = new VirtualEndScreen();
            var visitorSingOutScreen = new VisitorSignOutScreen();
            rootNode
                .AddChild(visitorSingOutScreen, true)
                .AddChild(thankYouScreen, true);

            var visitorTypeScreenActivity = rootNode
                .AddChild(visitorTypeScreen, true);

            visitorTypeScreenActivity
                .AddChild(visitorSingOutScreen, true)
                .AddChild(thankYouScreen, true);
            
            // The Delivery condition is used directly by the host-selection branch at 137. Its
            // list form is used by the fallback on the ID-scanning branch.
            var conditionVisitorTypeEqualsDelivery = new DataFieldCondition("VisitorType", Operator.Equals, "Delivery");
            var conditionVisitorTypeEqualsDeliveryList = new IGenericFlowCondition[] {conditionVisitorTypeEqualsDelivery};
            
            var conditionAreYouUsCitizenIsNo = new DataFieldCondition("AreYouUsCitizen", Operator.Equals, "No");
            var conditionAreYouUsCitizenIsNoList = new IGenericFlowCondition[] {conditionAreYouUsCitizenIsNo};
            
            var conditionHostSelectedNo = new DataFieldCondition("HostSelected", Operator.Equals, "No");
            var conditionHostSelectedNoList = new IGenericFlowCondition[] {conditionHostSelectedNo};

            //default flow
            var visitorDetailsActivity =
                visitorTypeScreenActivity
                    .AddChild(new IdScanningScreen(), true, new FallbackCondition(conditionVisitorTypeEqualsDeliveryList))
                    .AddChild(new VisitorDetailsScreen(), true);

            // Delivery branch: host selection and legal documents only, with no ID scan, visitor
            // details, picture or meeting screens.
            visitorTypeScreenActivity
                .AddChild(new HostSelectionScreen(), true, conditionVisitorTypeEqualsDelivery)
                .AddChild(new LegalDocumentsScreen(), true)
                .AddChild(thankYouScreen, true);

            // Citizen "No" branch: an AdditionalInfo screen with its own title label comes before
            // host selection. The stored result is then split on HostSelected.
            var additionalInfoHostSelectionActivity =
                visitorDetailsActivity
                    .AddChild(new AdditionalInfoScreen()
                        {
                            ScreenTitleLabelId = "visitor_sign_in_tell_about_yourself"
                        },
                        true, conditionAreYouUsCitizenIsNo)
                    .AddChild(new HostSelectionScreen(),true);

            // HostSelected "No" split under the AdditionalInfo path. It has the same screen
            // sequence as the split at 168, but each screen is a separate object.
            additionalInfoHostSelectionActivity
                .AddChild(new HostNotFoundScreen(),true,conditionHostSelectedNo)
                .AddChild(new PictureTakingScreen(),true)
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);

            // Fallback sibling of 151, built from the HostSelected list, with no HostNotFound
            // screen.
            additionalInfoHostSelectionActivity
                .AddChild(new PictureTakingScreen(),true,new FallbackCondition(conditionHostSelectedNoList))
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);

            // Fallback sibling of the AdditionalInfo branch, hung on the same visitor-details
            // activity. It goes straight to host selection when the citizen condition is not the
            // one that applies.
            var hostSelectionScreenActivity =
                visitorDetailsActivity
                    .AddChild(new HostSelectionScreen(),true,new FallbackCondition(conditionAreYouUsCitizenIsNoList));
               
            // This HostSelected split repeats 151 and 158 for the path without AdditionalInfo.
            // Changes to one path's screens must be made to both.
            hostSelectionScreenActivity                .
                AddChild(new HostNotFoundScreen(),true,conditionHostSelectedNo)
                .AddChild(new PictureTakingScreen(),true)
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);
            
            // Fallback sibling of 168. It reuses the shared HostSelected list, since the
            // conditions are only read here and not changed.
            hostSelectionScreenActivity
                .AddChild(new PictureTakingScreen(),true,new FallbackCondition(conditionHostSelectedNoList))
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);

            // Every non-delivery path ends in the shared thank-you object, and so does the
            // delivery path.
            return flow;
        }
    }
    
    /// <summary>
    /// Builds a flow that asks for a license plate on an AdditionalInfo screen when ParkingRequired
    /// is "Yes". The rest of the layout matches the Galvatec factory.
    /// </summary>
    public class GarletoScreenFlowFactory
    {
        public ScreenFlowTree BuildFlow()
        {
            var flow = new ScreenFlowTree(StandartScreenFlowNames.FlowIdDefault);

            var greetingsScreen = new GreetingsScreen();
            var rootNode = new ScreenFlowActivity(flow, greetingsScreen, true);
            flow.AddActivity(rootNode);

            var visitorTypeScreen = new VisitorTypeSelectionScreen();
            var thankYouScreen = new VirtualEndScreen();
            var visitorSingOutScreen = new VisitorSignOutScreen();
            rootNode
                .AddChild(visitorSingOutScreen, true)
                .AddChild(thankYouScreen, true);
            
            // A single required, visible field with the id LicensePlate. It has both a label id
            // and a literal label text, and it is attached only to the AdditionalInfo screen at
            // 233.
            var dataFields = new ScreenData[]
            {
                new ScreenData() { FieldId = "LicensePlate", IsRequired = true, IsVisible = true
                    , LabelId = "visitor_sign_in_livense_plate", LabelText = "LICENSE PLATE"}
            };

            // In this flow, visitor type is the root's direct child, with no data-privacy or
            // ID-scanning screen before it.
            var visitorTypeScreenActivity = rootNode.AddChild(visitorTypeScreen, true);

            visitorTypeScreenActivity
                .AddChild(visitorSingOutScreen, true)
                .AddChild(thankYouScreen, true);

            // As in the other factories, Delivery sends the visitor to the short host-selection
            // branch. Its list feeds the fallback on VisitorDetails.
            var conditionVisitorTypeEqualsDelivery = new DataFieldCondition("VisitorType", Operator.Equals, "Delivery");
            var conditionVisitorTypeEqualsDeliveryList = new IGenericFlowCondition[] {conditionVisitorTypeEqualsDelivery};
            
            // Compares ParkingRequired with "Yes". The condition is used directly on the
            // AdditionalInfo branch, and the list form on its fallback sibling at 256.
            var conditionParkingRequired = new DataFieldCondition("ParkingRequired", Operator.Equals, "Yes");
            var conditionParkingRequiredList = new IGenericFlowCondition[] {conditionParkingRequired};
            
            var conditionHostSelectedNo = new DataFieldCondition("HostSelected", Operator.Equals, "No");
            var conditionHostSelectedNoList = new IGenericFlowCondition[] {conditionHostSelectedNo};
            
            //default flow
            var visitorDetailsActivity =
                visitorTypeScreenActivity
                    .AddChild(new VisitorDetailsScreen(), true,new FallbackCondition(conditionVisitorTypeEqualsDeliveryList));
            
            // Delivery branch: host selection, then legal documents, then thank-you, with no
            // visitor details.
            visitorTypeScreenActivity
                .AddChild(new HostSelectionScreen(), true, conditionVisitorTypeEqualsDelivery)
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(thankYouScreen, true);

            // Parking branch: AdditionalInfo shows the license-plate field, then host selection.
            // The result is split on HostSelected at 243 and 250.
            var hostSelectionScreenActivity =
                visitorDetailsActivity
                    .AddChild(new AdditionalInfoScreen()
                        {
                            ScreenTitleLabelId = "visitor_sign_in_tell_about_yourself", 
                            DataFields = dataFields
                        },
                        true, conditionParkingRequired)
                    .AddChild(new HostSelectionScreen(),true);
               
            hostSelectionScreenActivity                .
                AddChild(new HostNotFoundScreen(),true,conditionHostSelectedNo)
                .AddChild(new PictureTakingScreen(),true)
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);
            
            hostSelectionScreenActivity
                .AddChild(new PictureTakingScreen(),true,new FallbackCondition(conditionHostSelectedNoList))
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);
            
            // Fallback for visitors where ParkingRequired is not the matching case. It goes
            // straight to host selection and is split on HostSelected the same way as the parking
            // branch.
            var hostSelectionScreenActivityFallBack =
                visitorDetailsActivity
                    .AddChild(new HostSelectionScreen(),true,new FallbackCondition(conditionParkingRequiredList));
               
            // Same HostNotFound sequence as 243, built again with new screen objects for this
            // parent.
            hostSelectionScreenActivityFallBack                .
                AddChild(new HostNotFoundScreen(),true,conditionHostSelectedNo)
                .AddChild(new PictureTakingScreen(),true)
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);
            
            // Fallback sibling of 260, built from the same HostSelected list.
            hostSelectionScreenActivityFallBack
                .AddChild(new PictureTakingScreen(),true,new FallbackCondition(conditionHostSelectedNoList))
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);

            return flow;
        }
    }
    
    /// <summary>
    /// Builds the same tree shape as the Garleto factory, but the AdditionalInfo step asks for a
    /// site name and depends on Site being "Other".
    /// </summary>
    public class GalvatecScreenFlowFactory
    {
        public ScreenFlowTree BuildFlow()
        {
            var flow = new ScreenFlowTree(StandartScreenFlowNames.FlowIdDefault);

            var greetingsScreen = new GreetingsScreen();
            var rootNode = new ScreenFlowActivity(flow, greetingsScreen, true);
            flow.AddActivity(rootNode);

            var visitorTypeScreen = new VisitorTypeSelectionScreen();
            var thankYouScreen = new VirtualEndScreen();
            var visitorSingOutScreen = new VisitorSignOutScreen();
            rootNode
                .AddChild(visitorSingOutScreen, true)
                .AddChild(thankYouScreen, true);
            
            // A single required, visible SiteName field, shown only on the AdditionalInfo screen
            // built at 325.
            var dataFields = new ScreenData[]
            {
                new ScreenData() { FieldId = "SiteName", IsRequired = true, IsVisible = true
                    , LabelId = "visitor_sign_in_sitename", LabelText = "SITE NAME"}
            };

            var visitorTypeScreenActivity = rootNode.AddChild(visitorTypeScreen, true);

            visitorTypeScreenActivity
                .AddChild(visitorSingOutScreen, true)
                .AddChild(thankYouScreen, true);

            var conditionVisitorTypeEqualsDelivery = new DataFieldCondition("VisitorType", Operator.Equals, "Delivery");
            var conditionVisitorTypeEqualsDeliveryList = new IGenericFlowCondition[] {conditionVisitorTypeEqualsDelivery};
            
            // Compares the Site field with "Other". For example, a value of "Other" leads through
            // AdditionalInfo, and any other value takes the fallback host-selection branch at 348.
            var conditionSiteIsOther = new DataFieldCondition("Site", Operator.Equals, "Other");
            var conditionSiteIsOtherList = new IGenericFlowCondition[] {conditionSiteIsOther};
            
            var conditionHostSelectedNo = new DataFieldCondition("HostSelected", Operator.Equals, "No");
            var conditionHostSelectedNoList = new IGenericFlowCondition[] {conditionHostSelectedNo};
            
            //default flow
            var visitorDetailsActivity =
                visitorTypeScreenActivity
                    .AddChild(new VisitorDetailsScreen(), true,new FallbackCondition(conditionVisitorTypeEqualsDeliveryList));
            
            // Delivery branch: host selection, legal documents, thank-you.
            visitorTypeScreenActivity
                .AddChild(new HostSelectionScreen(), true, conditionVisitorTypeEqualsDelivery)
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(thankYouScreen, true);

            // The Site-is-Other branch collects SiteName before host selection, then splits on
            // HostSelected.
            var hostSelectionScreenActivity =
                visitorDetailsActivity
                    .AddChild(new AdditionalInfoScreen()
                        {
                            ScreenTitleLabelId = "visitor_sign_in_tell_about_yourself", 
                            DataFields = dataFields
                        },
                        true, conditionSiteIsOther)
                    .AddChild(new HostSelectionScreen(),true);
               
            hostSelectionScreenActivity                
                .AddChild(new HostNotFoundScreen(),true,conditionHostSelectedNo)
                .AddChild(new PictureTakingScreen(),true)
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);
            
            hostSelectionScreenActivity
                .AddChild(new PictureTakingScreen(),true,new FallbackCondition(conditionHostSelectedNoList))
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);
            
            // Fallback sibling of the AdditionalInfo branch on the same visitor-details activity.
            // It goes straight to host selection.
            var hostSelectionScreenActivityFallBack =
                visitorDetailsActivity
                    .AddChild(new HostSelectionScreen(),true,new FallbackCondition(conditionSiteIsOtherList));
               
            // Same HostNotFound sequence as 335, built again for the fallback parent.
            hostSelectionScreenActivityFallBack                
                .AddChild(new HostNotFoundScreen(),true,conditionHostSelectedNo)
                .AddChild(new PictureTakingScreen(),true)
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);
            
            // Fallback sibling of 352, with no HostNotFound screen.
            hostSelectionScreenActivityFallBack
                .AddChild(new PictureTakingScreen(),true,new FallbackCondition(conditionHostSelectedNoList))
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(thankYouScreen, true);

            return flow;
        }
    }
    
    /// <summary>
    /// Builds a flow like Zenmetix without the citizen split. It adds a ServerInteractionsScreen
    /// running ValidateVisitorGalvatecTurkey just before thank-you on the delivery path and on both
    /// host-selection paths.
    /// </summary>
    public class GalvatecTurkeyScreenFlowFactory
    {
        public ScreenFlowTree BuildFlow()
        {
            var flow = new ScreenFlowTree(StandartScreenFlowNames.FlowIdDefault);

            var greetingsScreen = new GreetingsScreen();
            var rootNode = new ScreenFlowActivity(flow, greetingsScreen, true);
            flow.AddActivity(rootNode);

            var visitorTypeScreen = new VisitorTypeSelectionScreen();
            var thankYouScreen = new VirtualEndScreen();
            var visitorSingOutScreen = new VisitorSignOutScreen();
            rootNode
                .AddChild(visitorSingOutScreen, true)
                .AddChild(thankYouScreen, true);

            // Visitor type hangs directly off the root, and the sign-out branch is repeated
            // beneath it at 389.
            var visitorTypeScreenActivity = rootNode
                .AddChild(visitorTypeScreen, true);

            visitorTypeScreenActivity
                .AddChild(visitorSingOutScreen, true)
                .AddChild(thankYouScreen, true);
            
            // Delivery decides between the short host-selection path and the ID-scan path. The
            // HostSelected list feeds the fallback at 423.
            var conditionVisitorTypeEqualsDelivery = new DataFieldCondition("VisitorType", Operator.Equals, "Delivery");
            var conditionVisitorTypeEqualsDeliveryList = new IGenericFlowCondition[] {conditionVisitorTypeEqualsDelivery};
            
            var conditionHostSelectedNo = new DataFieldCondition("HostSelected", Operator.Equals, "No");
            var conditionHostSelectedNoList = new IGenericFlowCondition[] {conditionHostSelectedNo};

            //default flow
            var visitorDetailsActivity =
                visitorTypeScreenActivity
                    .AddChild(new IdScanningScreen(), true,new FallbackCondition(conditionVisitorTypeEqualsDeliveryList))
                    .AddChild(new VisitorDetailsScreen(), true);
            
            // Delivery path: the validation screen comes after legal documents and is the only
            // step in the chain added with false as the second argument. The sign-out paths have
            // no validation step.
            visitorTypeScreenActivity
                .AddChild(new HostSelectionScreen(), true, conditionVisitorTypeEqualsDelivery)
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new ServerInteractionsScreen(){Action = ServerAction.ValidateVisitorGalvatecTurkey},false)
                .AddChild(thankYouScreen, true);
            
            // Non-delivery path: after ID scanning and visitor details, host selection follows
            // with no extra-info split. The stored activity is the parent of both HostSelected
            // branches.
            var hostSelectionScreenActivity =
                visitorDetailsActivity
                    .AddChild(new HostSelectionScreen(),true);

            // HostSelected "No" path: HostNotFound comes before the common sequence, and
            // validation runs after meeting details, just before thank-you.
            hostSelectionScreenActivity
                .AddChild(new HostNotFoundScreen(),true,conditionHostSelectedNo)
                .AddChild(new PictureTakingScreen(),true)
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(new ServerInteractionsScreen(){Action = ServerAction.ValidateVisitorGalvatecTurkey},false)
                .AddChild(thankYouScreen, true);

            // Fallback sibling of 415, with the same validation step placed before thank-you.
            hostSelectionScreenActivity
                .AddChild(new PictureTakingScreen(),true,new FallbackCondition(conditionHostSelectedNoList))
                .AddChild(new LegalDocumentsScreen(),true)
                .AddChild(new MeetingDetailsScreen(),true)
                .AddChild(new ServerInteractionsScreen(){Action = ServerAction.ValidateVisitorGalvatecTurkey},false)
                .AddChild(thankYouScreen, true);
            
            // Each ServerInteractionsScreen here is a separate object, created per path, while the
            // thank-you screen is shared by all of them.
            return flow;
        }
    }
}
