using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories
{
	public class ScreenFlowFactoryV4Telvimex : ScreenFlowFactoryV4
	{
		/// <summary>
		/// Runs the personal-details branch first, then sends the visitor to the instructions
		/// screen only when VisitorValidationFailed is not "Yes", and on to the picture screen.
		/// </summary>
		protected override ScreenFlowActivity BeforeValidationActivities(ScreenFlowActivity startActivity)
		{
			// Build rules
			var hostField = new DataFieldCondition(DataFieldKeys.VISITOR_VALIDATION_FAILED, Operator.Equals, "Yes");
			var hostCond = new[] { hostField };
			return PersonalDetailsActivities(startActivity).AddChild(base.InstructionsScreen, true, new FallbackCondition(hostCond)).AddChild(new PictureTakingScreen());
		}

		protected override ScreenFlowActivity PersonalDetailsActivities(ScreenFlowActivity startActivity)
		{
			// One sign-out screen instance is shared by both sign-out branches below, so its
			// settings apply to both.
			var disclaimer = new VisitorSignOutScreen();

			startActivity
				.AddChild(disclaimer)
				.AddChild(this.SignOutDocumentsScreen)
				.AddChild(this.EndScreen);

			// Visitor type selection is a sibling of the sign-out branch under the start activity,
			// so the kiosk offers either path from the start.
			var nextScreen = startActivity.AddChild(new VisitorTypeSelectionScreen());

			// Build Screen flow
			var hostField = new DataFieldCondition(DataFieldKeys.ARE_YOU_VACCINATED, Operator.Equals, "No");
			var hostCond = new[] { hostField };

			// Answering "No" to AreYouVaccinated ends the flow on the validation-failed screen;
			// any other answer falls back to privacy documents and ID scanning.
			var vaccinationCheckActivity = nextScreen.AddChild(this.CreateVaccinationScreen());

			vaccinationCheckActivity.AddChild(this.ValidationFailedScreen, true, hostField).AddChild(this.EndScreen);

			var wizardScreen = vaccinationCheckActivity.AddChild(this.PrivacyDocumentsScreen, true, new FallbackCondition(hostCond)).AddChild(this.IdScanningScreen);

			nextScreen.AddChild(disclaimer)
			.AddChild(this.SignOutDocumentsScreen)
			.AddChild(this.EndScreen);

			return wizardScreen.AddChild(new VisitorDetailsScreen())
				.AddChild(new AdditionalInfoScreen());
		}
	}
}
