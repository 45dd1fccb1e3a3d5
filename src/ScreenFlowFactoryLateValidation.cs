/*
 * Builds a sign-in flow in which host selection comes before server validation rather than after
 * it. Host selection follows the pre-validation screens. It then splits on the HOST_SELECTED field
 * into two validation nodes, one reached through the host-not-found screen and one reached
 * directly. Each validation node branches on VISITOR_VALIDATION_FAILED, either to the failure
 * screen or to the sign-in documents, meeting details and badge printing.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow;

public class ScreenFlowFactoryLateValidation : ScreenFlowFactory
{
    /// <summary>
    /// Defines the late validation flow within the screens flow.
    /// </summary>
    /// <param name="startActivity">First activity node</param>
    protected override void CreateCommonFlowForActivity(ScreenFlowActivity startActivity)
    {
        var connditionalCheck = new DataFieldCondition(DataFieldKeys.HOST_SELECTED, Operator.Equals, "No");
        var flowConditions = new IGenericFlowCondition[] { connditionalCheck };

        // The returned node is the last pre-validation screen, so host selection is attached after
        // it rather than after a validation step.
        var validateVisitorAction = BeforeValidationActivities(startActivity);
            
        var hostSelectionPreValidationActivity = validateVisitorAction
            .AddChild(new HostSelectionScreen());

        // Taken when HOST_SELECTED equals "No"; validation follows the host-not-found screen, with
        // back navigation turned off.
        var preValidationSyncUpActivity = hostSelectionPreValidationActivity
            .AddChild(new HostNotFoundScreen(), condition: connditionalCheck)
            .AddChild(new ServerInteractionsScreen
            {
                Action = ServerAction.ValidateVisitor
            }, allowNavigateBack: false);
            
        // The other branch is guarded by a fallback built from the same HOST_SELECTED check and
        // goes straight to validation.
        var postValidationSyncUpActivity = hostSelectionPreValidationActivity
            .AddChild(new ServerInteractionsScreen
            {
                Action = ServerAction.ValidateVisitor
            }, allowNavigateBack: false, condition: new FallbackCondition(flowConditions));


        var validationFailedCondition = new DataFieldCondition(DataFieldKeys.VISITOR_VALIDATION_FAILED, Operator.Equals, "Yes");
        var flowConditions2 = new IGenericFlowCondition[]{ validationFailedCondition };

        // Both validation nodes attach the same ValidationFailedScreen and EndScreen instances
        // inherited from the base class.
        preValidationSyncUpActivity.AddChild(ValidationFailedScreen, condition: validationFailedCondition)
            .AddChild(EndScreen);
            
        postValidationSyncUpActivity.AddChild(ValidationFailedScreen, condition: validationFailedCondition)
            .AddChild(EndScreen);
            
        // This one fallback instance is shared by both sign-in branches below.
        var flowFallbackCondition = new FallbackCondition(flowConditions2);
            
        preValidationSyncUpActivity
            .AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.SignIn }, condition: flowFallbackCondition)
            .AddChild(new MeetingDetailsScreen())
            .AddChild(new BadgePrintingScreen())
            .AddChild(EndScreen);
            
        postValidationSyncUpActivity
            .AddChild(new LegalDocumentsScreen { DocumentType = LegalFlowType.SignIn }, condition: flowFallbackCondition)
            .AddChild(new MeetingDetailsScreen())
            .AddChild(new BadgePrintingScreen())
            .AddChild(EndScreen);
            
    }
}
