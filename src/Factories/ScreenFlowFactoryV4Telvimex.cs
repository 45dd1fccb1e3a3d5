/*
 * Builds on the V4 factory. PersonalDetailsActivities branches from the start activity into
 * sign-out and visitor-type paths. After visitor type comes a vaccination screen: AreYouVaccinated
 * = "No" leads to the validation-failed screen and the end, while the fallback continues through
 * privacy documents, ID scan, visitor details and additional info. BeforeValidationActivities
 * takes that path's last activity and appends the instructions screen, under a fallback of
 * VisitorValidationFailed = "Yes", then picture taking.
 */
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories
{
	public class ScreenFlowFactoryV4Telvimex : ScreenFlowFactoryV4
	{
		protected override ScreenFlowActivity BeforeValidationActivities(ScreenFlowActivity startActivity)
		{
			// Build rules
			var validationFailedCondition = new DataFieldCondition(DataFieldKeys.VISITOR_VALIDATION_FAILED, Operator.Equals, "Yes");
			var validationFailedConditions = new[] { validationFailedCondition };
			// The fallback wraps only the validation-failed check, and this override adds no
			// sibling branch for that check itself.
			return PersonalDetailsActivities(startActivity).AddChild(base.InstructionsScreen, true, new FallbackCondition(validationFailedConditions)).AddChild(new PictureTakingScreen());
		}

		protected override ScreenFlowActivity PersonalDetailsActivities(ScreenFlowActivity startActivity)
		{
			var visitorSignOutScreen = new VisitorSignOutScreen();

			startActivity
				.AddChild(visitorSignOutScreen)
				.AddChild(this.SignOutDocumentsScreen)
				.AddChild(this.EndScreen);

			var visitorTypeActivity = startActivity.AddChild(new VisitorTypeSelectionScreen());

			// Build Screen flow
			var notVaccinatedCondition = new DataFieldCondition(DataFieldKeys.ARE_YOU_VACCINATED, Operator.Equals, "No");
			var notVaccinatedConditions = new[] { notVaccinatedCondition };

			var vaccinationCheckActivity = visitorTypeActivity.AddChild(this.CreateVaccinationScreen());

			vaccinationCheckActivity.AddChild(this.ValidationFailedScreen, true, notVaccinatedCondition).AddChild(this.EndScreen);

			// The FallbackCondition gets the same not-vaccinated condition object that picks the
			// failure branch just above.
			var idScanningActivity = vaccinationCheckActivity.AddChild(this.PrivacyDocumentsScreen, true, new FallbackCondition(notVaccinatedConditions)).AddChild(this.IdScanningScreen);

			visitorTypeActivity.AddChild(visitorSignOutScreen)
			.AddChild(this.SignOutDocumentsScreen)
			.AddChild(this.EndScreen);

			return idScanningActivity.AddChild(new VisitorDetailsScreen())
				.AddChild(new AdditionalInfoScreen());
		}
	}
}
