/*
 * Three factory variants that differ in how the ValidateVisitor server step before the photo is
 * placed and switched. ScreenFlowFactoryV4 runs personal details, an advanced vaccination check
 * and one validation step gated by EnableVisitorValidationStep and the DoubleValidation flag.
 * ScreenFlowFactoryV4Belrenor validates unconditionally both before and after the sign-in
 * documents, and replaces the final activities with meeting details, badge printing and end.
 * ScreenFlowFactoryV4NoServerSideCheck only turns EnableVisitorValidationStep off.
 */
using System;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories
{
    /// <summary>
    /// Sign-In flow factory with the following:
    /// Office selection screens, visitor details, additional info
    /// client validation and server validation 
    /// Terminal settings / travelers profiling questions
    /// Alert messages
    /// Conditions (Already signed in)
    /// ID scanning
    /// Picture taking
    /// Parking info
    /// Host (Recepient) selection
    /// Legal/Privacy Policy (In-Out)
    /// Meeting info
    /// Badge printing 
    /// </summary>
    public class ScreenFlowFactoryV4 : ScreenFlowFactoryV3
    {
        protected override ScreenFlowActivity BeforeValidationActivities(ScreenFlowActivity startActivity)
        {
            var validationCondition = new DataFieldCondition("VisitorValidationFailed", Operator.Equals, "Yes");

            var fallbackCondition = new IGenericFlowCondition[] { validationCondition };
                
            var vaccination = PersonalDetailsActivities(startActivity).AddChild(CreateAdvancedVaccinationScreen());

            // Both operands must hold for the step to run. EnableVisitorValidationStep false,
            // Features null (null == true is false) or the flag clear each leave it disabled.
            var validationActivity = vaccination.AddChild(new ServerInteractionsScreen
            {
                IsEnabled = EnableVisitorValidationStep && Features?.HasFlag(SignInFlowFeature.DoubleValidation) == true,
                Action = ServerAction.ValidateVisitor
            }, false);

            validationActivity.AddChild(ValidationFailedScreen, true, validationCondition).AddChild(EndScreen);

            // Unlike ScreenFlowFactoryV3Tr, no sign-in documents screen sits between this
            // validation and the instructions.
            return validationActivity.AddChild(InstructionsScreen, condition: new FallbackCondition(fallbackCondition))
                .AddChild(new PictureTakingScreen());
        }

        /// <summary>
        /// A null Features turns off both the vaccination question and the QR scanning. The answer
        /// goes under the AreYouVaccinated field key, and the QR passport scan uses the back
        /// camera. The method is internal and non-virtual, so ScreenFlowFactoryV4Belrenor uses it
        /// unchanged.
        /// </summary>
        internal IDeviceScreen CreateAdvancedVaccinationScreen()
        {
            return new VaccinationCheckScreen
            {
                TextToShow = "vaccine_screen_content",
                IsEnabled = Features?.HasFlag(SignInFlowFeature.VaccinationQuestion) == true,
                ResultFieldKey = "AreYouVaccinated",
                VaccinationQrScanning = Features?.HasFlag(SignInFlowFeature.VaccinationQrScan) == true,
                UseBackCameraForQrPassport = true
            };
        }
    }

    public class ScreenFlowFactoryV4Belrenor : ScreenFlowFactoryV4
    {
        protected override ScreenFlowActivity BeforeValidationActivities(ScreenFlowActivity startActivity)
        {
            var validationCondition = new DataFieldCondition("VisitorValidationFailed", Operator.Equals, "Yes");

            var fallbackCondition = new IGenericFlowCondition[] { validationCondition };

            // The vaccination variable holds the validation activity that ends this chain, not the
            // vaccination screen. Both validation steps in this variant are enabled outright,
            // whatever EnableVisitorValidationStep or the feature flags say.
            var vaccination = PersonalDetailsActivities(startActivity).AddChild(CreateAdvancedVaccinationScreen())
                .AddChild(new ServerInteractionsScreen
                {
                    IsEnabled = true,
                    Action = ServerAction.ValidateVisitor
                }, false);

            vaccination.AddChild(ValidationFailedScreen, true, validationCondition).AddChild(EndScreen);


            // The second validation runs after the sign-in documents. Both failure branches reuse
            // one condition, ValidationFailedScreen and EndScreen, and each continuation has its
            // own FallbackCondition over that condition.
            var signInDocs = vaccination.AddChild(SignInDocumentsScreen, condition: new FallbackCondition(fallbackCondition))
                .AddChild(new ServerInteractionsScreen
                {
                    IsEnabled = true,
                    Action = ServerAction.ValidateVisitor
                }, false);

            signInDocs.AddChild(ValidationFailedScreen, true, validationCondition).AddChild(EndScreen);


            return signInDocs.AddChild(InstructionsScreen, condition: new FallbackCondition(fallbackCondition))
                .AddChild(new PictureTakingScreen());
        }

        /// <summary>
        /// Each call builds new meeting details and badge printing screens ahead of the shared
        /// EndScreen.
        /// </summary>
        internal override void BuildFinalActivities(ScreenFlowActivity startActivity)
        {
            startActivity.AddChild(new MeetingDetailsScreen())
                  .AddChild(new BadgePrintingScreen())
                  .AddChild(EndScreen);
        }
    }


    public class ScreenFlowFactoryV4NoServerSideCheck: ScreenFlowFactoryV4
    {
        /// <summary>
        /// Makes the &amp;&amp; in ScreenFlowFactoryV4.BeforeValidationActivities false, so that
        /// validation step stays disabled whatever the DoubleValidation flag says.
        /// </summary>
        internal override bool EnableVisitorValidationStep => false;
    }
}
