/*
 * Extends ScreenFlowFactoryV3 with a second ValidateVisitor server step placed before the sign-in
 * documents and photo. The other step stays in CreateCommonFlowForActivity ahead of host
 * selection. The DoubleValidation feature flag decides which of the two steps is enabled. Both
 * failure branches reuse the inherited ValidationFailedScreen and EndScreen.
 */
using System;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories
{
    public class ScreenFlowFactoryV3Tr : ScreenFlowFactoryV3
    {
        protected override ScreenFlowActivity BeforeValidationActivities(ScreenFlowActivity startActivity)
        {
            var validationCondition = new DataFieldCondition("VisitorValidationFailed", Operator.Equals, "Yes");

            var fallbackCondition = new[] { validationCondition };

            var vaccination = PersonalDetailsActivities(startActivity).AddChild(CreateVaccinationScreen());

            // With DoubleValidation set, this step is enabled and the common-flow step is
            // disabled. With the flag clear, or with Features null (null == true is false), only
            // the later step is enabled. Either way, exactly one of the two is switched on.
            var validationActivity = vaccination.AddChild(new ServerInteractionsScreen
            {
                IsEnabled = Features?.HasFlag(SignInFlowFeature.DoubleValidation) == true,
                Action = ServerAction.ValidateVisitor
            }, false) ;

            validationActivity.AddChild(ValidationFailedScreen, true, validationCondition).AddChild(EndScreen);

            var signInDocsActivity = validationActivity.AddChild(SignInDocumentsScreen,
                condition: new FallbackCondition(fallbackCondition));

            return signInDocsActivity.AddChild(InstructionsScreen)
                .AddChild(new PictureTakingScreen());
            
        }

        protected override void CreateCommonFlowForActivity(ScreenFlowActivity startActivity)
        {
            // This is the inverse test: Features null gives null != true, which is true, so this
            // step is enabled by default.
            var validationActivity = startActivity.AddChild(new ServerInteractionsScreen
            {
                IsEnabled = Features?.HasFlag(SignInFlowFeature.DoubleValidation) != true,
                Action = ServerAction.ValidateVisitor
            }, false);

            var validationCondition = new DataFieldCondition("VisitorValidationFailed", Operator.Equals, "Yes");

            var fallbackCondition = new[] { validationCondition };

            validationActivity.AddChild(ValidationFailedScreen, true, validationCondition).AddChild(EndScreen);
            
            var hostSelection = new DataFieldCondition("HostSelected", Operator.Equals, "No");
            var hostSelectionConditions = new[] { hostSelection };

            var hostScreenActivity = validationActivity.AddChild(new HostSelectionScreen(),
                        true, new FallbackCondition(fallbackCondition));


            // Both host branches reach OtherDocumentsScreen and then BuildFinalActivities.
            // HostSelected "No" first passes through a host-not-found screen.
            BuildFinalActivities(hostScreenActivity.AddChild(new HostNotFoundScreen(), true, hostSelection)
                .AddChild(OtherDocumentsScreen));

            BuildFinalActivities(hostScreenActivity.AddChild(OtherDocumentsScreen, true,
                new FallbackCondition(hostSelectionConditions)));
        }

        
    }
}
