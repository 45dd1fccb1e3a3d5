using System;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow;

/// <summary>
/// Same as ScreenFlowFactory, but it adds a photo instructions step and accepts a nullable feature
/// set.
/// </summary>
public class ScreenFlowFactoryV2
{
    /// <summary>
    /// Null means no features, so every feature-gated option is off.
    /// </summary>
    private SignInFlowFeature? _features;

    protected GenericTextScreen ValidationFailedScreen { get; } = new()
    {
        BackButtonEnabled = true,
        NextButtonEnabled = false,
        CountdownTimerEnabled = true,
        TextToShow = "visitor_validation_fail_message",
        ScreenTitleLabelId = "visitor_validation_fail_title",
        NextButtonLabelId = "word_continue",
    };

    protected VirtualEndScreen EndScreen { get; } = new();

    /// <summary>
    /// Default flow configuration
    /// </summary>
    public ScreenFlowTree BuildDefaultFlow()
    {
        _features = null;
        // create the screen flow tree
        var flow = new ScreenFlowTree("Default");

        // add the first screen activity (greetings screen)
        var greetingsScreenActivity = new ScreenFlowActivity(flow, new GreetingsScreen());
        flow.AddActivity(greetingsScreenActivity);

        CreateCommonFlowForActivity(greetingsScreenActivity);

        return flow;
    }

    /// <summary>
    /// Custom flow configuration
    /// </summary>
    public ScreenFlowTree BuildFlowWithFeatures(SignInFlowFeature? features)
    {
        // Passing null clears any features stored by an earlier call.
        _features = features;

        // create the screen flow tree
        var flow = new ScreenFlowTree("Default");
        // add the first screen activity (greetings screen)
        var greetingsScreenActivity = new ScreenFlowActivity(flow, new GreetingsScreen());
        flow.AddActivity(greetingsScreenActivity);

        CreateCommonFlowForActivity(greetingsScreenActivity);

        return flow;
    }

    /// <summary>
    /// Defines the screen/activity flow that should be executed before server validation
    /// Derivated classes from the ScreenFlowFactory can replace this method if there's
    /// a need to change the flow.
    /// </summary>
    /// <param name="startActivity">First activity node</param>
    /// <returns>Returns the last screen activity of the before validation flow. This allows
    /// a new custom flow in derivated classes to be added after this one</returns>
    protected virtual ScreenFlowActivity BeforeValidationActivities(ScreenFlowActivity startActivity)
    {
        // These instances are shared by the two sign-out branches below.
        var visitorSginOutScreen = new VisitorSignOutScreen();
        var legalDocSginOutScreen = new LegalDocumentsScreen()
        {
            DocumentType = LegalFlowType.SignOut
        };

        startActivity
            .AddChild(visitorSginOutScreen)
            .AddChild(legalDocSginOutScreen)
            .AddChild(EndScreen);

        var visitorTypeSelectionScreenActivity = startActivity
            .AddChild(new VisitorTypeSelectionScreen());

        var legalDocPrivacyPolicyScreen = new LegalDocumentsScreen()
        {
            DocumentType = LegalFlowType.PrivacyPolicy
        };

        // Only the touchless feature switches on the ID scan countdown.
        var idScanningScreenActivity = visitorTypeSelectionScreenActivity
            .AddChild(legalDocPrivacyPolicyScreen)
            .AddChild(new IdScanningScreen()
            {
                CountdownTimerEnabled = _features.HasValue
                                        && _features.Value.HasFlag(SignInFlowFeature.TouchlessExperience)
            });

        // Sign-out can also be reached from visitor type selection. It reuses the same screen
        // instances.
        visitorTypeSelectionScreenActivity
            .AddChild(visitorSginOutScreen)
            .AddChild(legalDocSginOutScreen)
            .AddChild(EndScreen);

        // The photo instructions screen is always placed in the tree. IsEnabled follows the photo
        // instructions feature, and the countdown of 5 follows the touchless feature.
        return idScanningScreenActivity
            .AddChild(new VisitorDetailsScreen())
            .AddChild(new AdditionalInfoScreen())
            .AddChild(
                new PhotoInstructionsScreen()
                {
                    NextButtonLabelId = "dialog_ready",
                    ScreenTitleLabelId = "prescreening_title",
                    CountdownTimerEnabled =
                        _features.HasValue && _features.Value.HasFlag(SignInFlowFeature.TouchlessExperience),
                    CountdownInterval = 5,
                    IsEnabled = _features.HasValue && _features.Value.HasFlag(SignInFlowFeature.PhotoInstructions),
                })
            .AddChild(new PictureTakingScreen());
    }

    /// <summary>
    /// Defines the screen flow after the server validation.
    /// Derivated classes from the ScreenFlowFactory can replace this method if there's
    /// a need to change the flow.
    /// </summary>
    /// <param name="startActivity">First activity node</param>
    protected virtual void CreateCommonFlowForActivity(ScreenFlowActivity startActivity)
    {
        // Validation runs after the photo step, so it follows the instructions screen as well.
        var validateVisitorAction = BeforeValidationActivities(startActivity)
            .AddChild(new ServerInteractionsScreen
            {
                Action = ServerAction.ValidateVisitor
            }, allowNavigateBack: false);

        var validationFailedCondition = new DataFieldCondition(DataFieldKeys.VISITOR_VALIDATION_FAILED, Operator.Equals, "Yes");

        var flowConditions = new IGenericFlowCondition[]{ validationFailedCondition };
            
        // On failure the visitor sees the shared failure screen, then the end screen.
        validateVisitorAction.AddChild(ValidationFailedScreen, condition: validationFailedCondition)
            .AddChild(EndScreen);

        var connditionalCheck2 = new DataFieldCondition(DataFieldKeys.HOST_SELECTED, Operator.Equals, "No");
        var flowConditions2 = new IGenericFlowCondition[] { connditionalCheck2 };
        // Fallback of the failure check, so host selection is reached only after a successful
        // validation.
        var hostSelectionActivity = validateVisitorAction.AddChild(new HostSelectionScreen(), condition: new FallbackCondition(flowConditions));
            
        // No host selected. The visitor passes host-not-found, then continues with the sign-in
        // steps.
        hostSelectionActivity
            .AddChild(new HostNotFoundScreen(), condition: connditionalCheck2)
            .AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.SignIn })
            .AddChild(new MeetingDetailsScreen())
            .AddChild(new BadgePrintingScreen())
            .AddChild(EndScreen);
            
        hostSelectionActivity
            .AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.SignIn }, condition: new FallbackCondition(flowConditions2))
            .AddChild(new MeetingDetailsScreen())
            .AddChild(new BadgePrintingScreen())
            .AddChild(EndScreen);
    }


    /// <summary>
    /// Defines the multitenant screen flow tree from start to finish
    /// </summary>
    public ScreenFlowTree BuildMultitenantFlow()
    {
        _features = null;
        // create the screen flow tree
        var flow = new ScreenFlowTree("Default");
            
        // add the first screen activity (greetings screen), then the tenant search screen
        var greetingsScreen = new GreetingsScreen();
        // The tree is named "Default" here, unlike the "TenantSearch" name used in
        // ScreenFlowFactory.
        var greetingsScreenActivity = new ScreenFlowActivity(flow, greetingsScreen);
        flow.AddActivity(greetingsScreenActivity);
        var tenantSearchScreen = new TenantSearchScreen();
        // Tenant search is the start activity passed to the common flow, so every later branch
        // hangs under it.
        var tenantSearchScreenActivity = greetingsScreenActivity.AddChild(tenantSearchScreen);
        CreateCommonFlowForActivity(tenantSearchScreenActivity);

        return flow;
    }
}
