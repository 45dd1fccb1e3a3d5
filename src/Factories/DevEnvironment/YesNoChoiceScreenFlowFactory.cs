/*
 * Overrides the steps before validation in the V3 factory. From the start activity it adds a
 * sign-out path and a visitor-type branch. That branch splits into a second sign-out path and a
 * sign-in path: privacy policy, visitor details, additional info, a yes/no vaccination question
 * stored under VisitorVaccinated, then picture taking. The method returns the picture-taking
 * activity.
 */
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Factories.DevEnvironment
{
	public class YesNoChoiceScreenFlowFactory : ScreenFlowFactoryV3
	{
		protected override ScreenFlowActivity BeforeValidationActivities(ScreenFlowActivity startActivity)
		{
			var visitorSignOutScreen = new VisitorSignOutScreen();
			var legalDocs = new LegalDocumentsScreen { DocumentType = LegalFlowType.SignOut };
			startActivity
				.AddChild(visitorSignOutScreen)
				.AddChild(legalDocs)
				.AddChild(this.EndScreen);

			var visitorTypeActivity = startActivity.AddChild(new VisitorTypeSelectionScreen());

			// Build Screen flow
			var privacyPolicyScreen = new LegalDocumentsScreen { DocumentType = LegalFlowType.PrivacyPolicy };
			var privacyActivity = visitorTypeActivity.AddChild(privacyPolicyScreen);

			// The sign-out and legal-document screen objects added under the start activity are
			// attached again here, so both sign-out paths use the same instances.
			visitorTypeActivity.AddChild(visitorSignOutScreen)
				.AddChild(legalDocs)
				.AddChild(this.EndScreen);
			return privacyActivity
				.AddChild(new VisitorDetailsScreen())
				.AddChild(new AdditionalInfoScreen())
				.AddChild(new YesNoChoiceScreen
				{
					TextToShow = "Have you been vaccinated?",
					IsEnabled = true,
					NoButtonLabelId = "No / Decline to vaccinate",
					YesButtonLabelId = "Yes",
					ResultFieldKey = DataFieldKeys.VISITOR_VACCINATED,
				})
				.AddChild(new PictureTakingScreen());
		}
	}
}
