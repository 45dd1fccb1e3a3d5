/*
 * Builds the default flow around a vaccination question. After greetings and the personal details
 * steps, a yes/no screen stores its answer under "Vaccinated". A "Yes" leads through a legal
 * document, instructions and a photo, while the fallback branch skips the legal document. Both
 * branches then end with the shared common steps.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;
using System;
using System.Linq;

namespace zalsaRel.Core.AppFlow
{
    /// <summary>
    /// Screen flow that allows vaccinated visitors to be exempt from the need to wear a face mask.
    /// </summary>
    public class ScreenFlowFactoryV3Vaccination : ScreenFlowFactoryV3
    {
        public override ScreenFlowTree BuildDefaultFlow()
        {
            ScreenFlowTree defaultFlow = new ScreenFlowTree("Default");
            ScreenFlowActivity greetings = new ScreenFlowActivity(defaultFlow, new GreetingsScreen(), true);

            defaultFlow.AddActivity(greetings);

            // Compares the "Vaccinated" field with "Yes"; the vaccination screen sets that field
            // as its result key.
            var cond_vaccinated = new DataFieldCondition("Vaccinated", Logic.Operator.Equals, "Yes");
            // Built from the vaccinated condition, so it forms the branch for answers that
            // condition does not match, such as "No".
            var cond_notVaccinated = new FallbackCondition(new IGenericFlowCondition[] { cond_vaccinated });

            // The question is added after the activity that PersonalDetailsActivities returns, and
            // both branches below start from it.
            var vaccinationScreen = PersonalDetailsActivities(greetings)
                .AddChild(CreateVaccinationScreen(), true);

            // The legal document is fixed by its Guid, and this branch is taken only under
            // cond_vaccinated.
            var vaccinatedFlow = vaccinationScreen.AddChild(new LegalDocumentsScreen()
            {
                IsEnabled = true,
                DocumentType = LegalFlowType.Other,
                LegalDocumentsUIDs = new[] { Guid.Parse("64ee82e6-7ac4-4b4d-8d08-f9a076b15aa6") },
            }, true, cond_vaccinated)
                .AddChild(InstructionsScreen, true)
                .AddChild(new PictureTakingScreen(), true)
                ;

            // Each branch gets the same common steps, appended after its picture-taking activity.
            CreateCommonFlowForActivity(vaccinatedFlow);

            var notVaccinatedFlow = vaccinationScreen.AddChild(InstructionsScreen, true, cond_notVaccinated)
                .AddChild(new PictureTakingScreen(), true)
                ;

            CreateCommonFlowForActivity(notVaccinatedFlow);
            
            return defaultFlow;
        }

        /// <summary>
        /// Create the vaccination screen for this flow
        /// </summary>
        /// <returns></returns>
        private IDeviceScreen CreateVaccinationScreen()
        {
            // The result key must stay "Vaccinated" to match cond_vaccinated, because renaming
            // only one of them breaks the branching.
            return new YesNoChoiceScreen
            {
                TextToShow = "\nCalifornia state regulations require that employers verify the vaccination status of visitors prior to permitting them to be inside a workplace without a face covering.\n\nPlease respond “Yes” if you have been fully vaccinated against COVID-19 or “No” if you have not received the full vaccine or prefer not to answer. Only fully vaccinated visitors are permitted to be without a face covering inside the office.\n\n",
                IsEnabled = true,
                NoButtonLabelId = "word_no",
                ResultFieldKey = "Vaccinated",
                YesButtonLabelId = "word_yes",
                ScreenTitleLabelId = "Have you been vaccinated?"
            };
        }
    }
}
