using System;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow;

/// <summary>
/// Builds screen flow trees by chaining AddChild calls. Each AddChild returns the new child
/// activity, so a chain describes one linear path and a second chain from the same activity opens a
/// sibling branch.
/// </summary>
public class ScreenFlowFactory
{
    /// <summary>
    /// Null unless BuildFlowWithFeatures runs; BuildDefaultFlow and BuildMultitenantFlow set it back
    /// to null, so they build with every feature switched off.
    /// </summary>
    private SignInFlowFeature? _features;

    /// <summary>
    /// One instance is shared by every validation failure branch in a tree. Changing it changes all
    /// of those branches.
    /// </summary>
    protected GenericTextScreen ValidationFailedScreen { get; } = new()
    {
        BackButtonEnabled = true,
        NextButtonEnabled = false,
        CountdownTimerEnabled = true,
        TextToShow = "visitor_validation_fail_message",
        ScreenTitleLabelId = "visitor_validation_fail_title",
        NextButtonLabelId = "word_continue",
    };

    /// <summary>
    /// A single end node that every branch attaches to, so all paths finish at the same activity.
    /// </summary>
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
    public ScreenFlowTree BuildFlowWithFeatures(SignInFlowFeature features)
    {
            
        // Stored in a field until a later BuildDefaultFlow or BuildMultitenantFlow call clears it.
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
        
        // The same screen instances are added under two parents below, so both sign-out entry
        // points share these objects.
        var visitorSginOutScreen = new VisitorSignOutScreen();
        var legalDocSginOutScreen = new LegalDocumentsScreen()
        {
            DocumentType = LegalFlowType.SignOut
        };
        
        // Sign-out branch straight off the start activity. It runs sign-out, then the sign-out
        // documents, then ends without validation.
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
        
        // Only the touchless feature turns on the ID scan countdown. With no features set, the
        // countdown stays off.
        var idScanningScreenActivity = visitorTypeSelectionScreenActivity
            .AddChild(legalDocPrivacyPolicyScreen)
            .AddChild(new IdScanningScreen()
            {
                CountdownTimerEnabled = _features.HasValue 
                                        && _features.Value.HasFlag(SignInFlowFeature.TouchlessExperience)
            });
        
        // A second sign-out branch reached from visitor type selection, which reuses the sign-out
        // screens created above.
        visitorTypeSelectionScreenActivity
            .AddChild(visitorSginOutScreen)
            .AddChild(legalDocSginOutScreen)
            .AddChild(EndScreen);

        // The returned activity is the photo screen. CreateCommonFlowForActivity attaches
        // validation after it.
        return idScanningScreenActivity
            .AddChild(new VisitorDetailsScreen())
            .AddChild(new AdditionalInfoScreen())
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
        // Validation comes after the photo, so every sign-in path is checked by the server before
        // host selection.
        var validateVisitorAction = BeforeValidationActivities(startActivity)
            .AddChild(new ServerInteractionsScreen
            {
                Action = ServerAction.ValidateVisitor
            }, allowNavigateBack: false);

        // Compares the data field against the literal "Yes". Any other value, including a missing
        // one, fails to match and falls to the fallback branch.
        var validationFailedCondition = new DataFieldCondition(DataFieldKeys.VISITOR_VALIDATION_FAILED, Operator.Equals, "Yes");
            
        var flowConditions = new IGenericFlowCondition[]{ validationFailedCondition };
            
        // A failed validation shows the failure text and then ends. This branch never reaches host
        // selection.
        validateVisitorAction.AddChild(ValidationFailedScreen, condition: validationFailedCondition)
            .AddChild(EndScreen);

        // Compares against the literal "No", so only that exact value sends the visitor to the
        // host-not-found screen.
        var connditionalCheck2 = new DataFieldCondition(DataFieldKeys.HOST_SELECTED, Operator.Equals, "No");
        var flowConditions2 = new IGenericFlowCondition[] { connditionalCheck2 };
        // The fallback of the failure condition, so host selection is reached only when validation
        // did not fail.
        var hostSelectionActivity = validateVisitorAction.AddChild(new HostSelectionScreen(), condition: new FallbackCondition(flowConditions));
            
        // No host was picked. The visitor sees host-not-found and then rejoins the usual sign-in
        // documents, meeting and badge steps.
        hostSelectionActivity
            .AddChild(new HostNotFoundScreen(), condition: connditionalCheck2)
            .AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.SignIn })
            .AddChild(new MeetingDetailsScreen())
            .AddChild(new BadgePrintingScreen())
            .AddChild(EndScreen);
            
        // Fallback of the host-not-found check, so a chosen host goes straight to the sign-in
        // documents.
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
        var flow = new ScreenFlowTree("TenantSearch");
            
        // add the first screen activity (greetings screen), then the tenant search screen
        var greetingsScreen = new GreetingsScreen();
        // Greetings stays the root so the tenant search is always shown before the common flow.
        var greetingsScreenActivity = new ScreenFlowActivity(flow, greetingsScreen);
        flow.AddActivity(greetingsScreenActivity);
        var tenantSearchScreen = new TenantSearchScreen();
        // Tenant search becomes the start activity, so the sign-out and visitor type branches hang
        // under it, not under greetings.
        var tenantSearchScreenActivity = greetingsScreenActivity.AddChild(tenantSearchScreen);
        CreateCommonFlowForActivity(tenantSearchScreenActivity);

        return flow;
    }
}
