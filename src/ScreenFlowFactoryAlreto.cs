using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow;

/// <summary>
/// Not derived from ScreenFlowFactory. It builds a shorter tree with no greetings, sign-out,
/// visitor type or privacy policy steps.
/// </summary>
public class ScreenFlowFactoryAlreto
{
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
    /// The ID scan activity is added to the flow as the first child of its virtual root.
    /// </summary>
    public ScreenFlowTree BuildDefaultFlow()
    {
        var flow = new ScreenFlowTree("Default");
            
        CreateCommonFlowForActivity(flow);

        return flow;
    }

    /// <summary>
    /// Defines the screen/activity flow that should be executed before server validation
    /// Derivated classes from the ScreenFlowFactory can replace this method if there's
    /// a need to change the flow.
    /// </summary>
    /// <param name="flow">The screen flow tree</param>
    /// <returns>Returns the last screen activity of the before validation flow. This allows
    /// a new custom flow in derivated classes to be added after this one</returns>
    protected virtual ScreenFlowActivity BeforeValidationActivities(ScreenFlowTree flow)
    {
        // The ID scan screen is the first node of this flow, and its instructions are turned off.
        var idScanningScreenActivity = new ScreenFlowActivity(flow, new IdScanningScreen()
        {
            ShowInstructions = false
        });
        flow.AddActivity(idScanningScreenActivity);
            
        // Returns the photo activity so validation can be chained after it.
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
    /// <param name="flow">Screen Flow Tree</param>
    protected virtual void CreateCommonFlowForActivity(ScreenFlowTree flow)
    {
        // Validation still follows the photo, the same order as in the default factory.
        var validateVisitorAction = BeforeValidationActivities(flow)
            .AddChild(new ServerInteractionsScreen
            {
                Action = ServerAction.ValidateVisitor
            }, allowNavigateBack: false);

        var validationFailedCondition = new DataFieldCondition(DataFieldKeys.VISITOR_VALIDATION_FAILED, Operator.Equals, "Yes");

        var flowConditions = new IGenericFlowCondition[]{ validationFailedCondition };
            
        // Validation failure ends the flow, so host selection is skipped.
        validateVisitorAction.AddChild(ValidationFailedScreen, condition: validationFailedCondition)
            .AddChild(EndScreen);

        var connditionalCheck2 = new DataFieldCondition(DataFieldKeys.HOST_SELECTED, Operator.Equals, "No");
        var flowConditions2 = new IGenericFlowCondition[] { connditionalCheck2 };
        // Host selection is reached only through the fallback, meaning validation did not report
        // "Yes" for failure.
        var hostSelectionActivity = validateVisitorAction.AddChild(new HostSelectionScreen(), condition: new FallbackCondition(flowConditions));
            
        // With no host selected, host-not-found is shown before the sign-in steps.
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
}
