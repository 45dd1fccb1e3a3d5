/*
 * Exercises ScreenFlowManager on trees built by the factories or by hand, checking which screen
 * each trigger reaches and which triggers are refused. Drive is the shared helper. It builds a
 * manager, loads Key=Value pairs into its data fields and fires a given number of NextStep
 * triggers, so later assertions start from a known screen. Step counts in the tests are positions
 * in each factory's flow, so reordering a factory's screens shifts them. The last test formats the
 * manager's state machine as DOT with Stateless and checks what the simplifier keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Stateless.Graph;
using Xunit;
using zalsaRel.Core.AppFlow.Factories;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Tests
{
    public class ScreenFlowManagerTests
    {
        /// <summary>
        /// Yields one row, as type full name and method name, for every public method returning
        /// ScreenFlowTree on each exported type whose name contains Factory. A new factory build
        /// method is therefore tested by the theory below without being listed.
        /// </summary>
        public static IEnumerable<object[]> FactoryBuildMethods() =>
            typeof(ScreenFlowTree).Assembly.GetExportedTypes()
                .Where(t => t.Name.Contains("Factory"))
                .SelectMany(t => t.GetMethods().Where(m => m.ReturnType == typeof(ScreenFlowTree))
                    .Select(m => new object[] { t.FullName, m.Name }));

        /// <summary>
        /// Fields is a semicolon list such as "HostSelected=No;VisitorValidationFailed=Yes". Empty
        /// entries are dropped, so "" sets no field at all.
        /// </summary>
        internal static ScreenFlowManager Drive(ScreenFlowTree tree, string fields, int nextSteps)
        {
            var manager = new ScreenFlowManager(tree);
            foreach (var field in fields.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                // Each entry needs an '='. Otherwise the index [1] throws. Split('=') has no
                // limit, so text after a second '=' is lost. A repeated key keeps its last value.
                manager.DataFields[field.Split('=')[0]] = field.Split('=')[1];
            }
            for (var i = 0; i < nextSteps; i++)
            {
                // Each step must be accepted, so a refused NextStep fails the test here rather
                // than leaving the caller on an unexpected screen.
                Assert.True(manager.TriggerState(TriggerType.NextStep));
            }
            return manager;
        }

        [Theory]
        [MemberData(nameof(FactoryBuildMethods))]
        public void EveryFactoryFlowStartsOnItsFirstRealScreen(string factoryName, string methodName)
        {
            var factoryType = typeof(ScreenFlowTree).Assembly.GetType(factoryName);
            var method = factoryType.GetMethod(methodName);
            // A parameter with a declared default gets that default, and a value type gets its
            // zero value. Any other parameter gets an empty ScreenData array, which Invoke accepts
            // only where that array type can be assigned.
            var arguments = method.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : Array.Empty<ScreenData>()).ToArray();
            // The factory is created through its parameterless constructor, so every matched
            // factory type needs one.
            var tree = (ScreenFlowTree)method.Invoke(Activator.CreateInstance(factoryType), arguments);

            var manager = Drive(tree, "", 1);

            // The screen reached hangs under the virtual start, or under the greeting right below it.
            var greeting = tree.Activities.FirstOrDefault(a => a.ParentActivityId == tree.RootActivity.Id && a.ScreenParameters.ScreenType == ScreenType.Greetings);
            // Parameters are compared by reference, so the match must be the very object held in
            // the tree. A greeting itself does not count. When there is no greeting under the
            // root, greeting?.Id is null.
            Assert.Contains(tree.Activities, a => a.ScreenParameters == manager.CurrentStateParameters
                && a.ScreenParameters.ScreenType != ScreenType.Greetings
                && (a.ParentActivityId == tree.RootActivity.Id || a.ParentActivityId == greeting?.Id));
        }

        [Fact]
        public void DefaultFlowWalksFromVisitorTypeToTheEnd()
        {
            var manager = new ScreenFlowManager(new ScreenFlowFactory().BuildDefaultFlow());
            var reached = new List<ModelStates>();
            // The cap of 20 ends the loop even if a flow never refuses NextStep. A refused trigger
            // ends the loop before anything is added, so reached holds only the accepted steps.
            while (reached.Count < 20 && manager.TriggerState(TriggerType.NextStep))
            {
                reached.Add(manager.CurrentState);
            }

            // Twelve accepted steps are expected. LegalDocuments comes twice, before ID scan and
            // after host selection, and two successive steps both report Final.
            Assert.Equal(new[]
            {
                ModelStates.VisitorTypeSelection, ModelStates.LegalDocuments, ModelStates.IDScan, ModelStates.VisitorProfile,
                ModelStates.AdditionalInfo, ModelStates.PictureTaking, ModelStates.ServerInteractions, ModelStates.HostSelection,
                ModelStates.LegalDocuments, ModelStates.MeetingDetails, ModelStates.Final, ModelStates.Final
            }, reached);
            // The end screen takes no NextStep, so the kiosk is back on the greeting.
            Assert.Equal(ModelStates.Greetings, manager.CurrentState);
        }

        /// <summary>
        /// Rows are fields, step count and expected state. The eighth step leaves the server
        /// interaction step: VisitorValidationFailed "Yes" in any letter case ("yES") gives
        /// GenericText, and "No" gives HostSelection. The ninth step leaves host selection:
        /// "HostSelected=no" gives HostNotFound, and "Yes" gives the sign-in LegalDocuments.
        /// </summary>
        [Theory]
        [InlineData("VisitorValidationFailed=Yes", 8, ModelStates.GenericText)]
        [InlineData("VisitorValidationFailed=yES;HostSelected=No", 8, ModelStates.GenericText)]
        [InlineData("VisitorValidationFailed=No", 8, ModelStates.HostSelection)]
        [InlineData("HostSelected=no", 9, ModelStates.HostNotFound)]
        [InlineData("HostSelected=Yes", 9, ModelStates.LegalDocuments)]
        public void DataFieldsAndFallbacksChooseTheBranch(string fields, int nextSteps, ModelStates expected)
        {
            Assert.Equal(expected, Drive(new ScreenFlowFactory().BuildDefaultFlow(), fields, nextSteps).CurrentState);
        }

        [Theory]
        [InlineData("Vaccinated=Yes", ModelStates.LegalDocuments)]
        [InlineData("Vaccinated=No", ModelStates.PhotoInstructions)]
        public void VaccinationAnswerChoosesItsOwnBranch(string fields, ModelStates expected)
        {
            // The seventh step of the vaccination flow leaves the screen that branches on
            // Vaccinated: "Yes" leads to LegalDocuments and "No" to PhotoInstructions.
            Assert.Equal(expected, Drive(new ScreenFlowFactoryV3Vaccination().BuildDefaultFlow(), fields, 7).CurrentState);
        }

        [Theory]
        [InlineData(typeof(ScreenFlowFactory))]
        [InlineData(typeof(ScreenFlowFactoryV2))]
        [InlineData(typeof(ScreenFlowFactoryV3))]
        public void FlowsBuiltAfterAFeatureFlowHaveTheFeaturesOff(Type factoryType)
        {
            // dynamic binds the three build calls by name at run time, so each listed factory type
            // only needs methods with those names.
            dynamic factory = Activator.CreateInstance(factoryType);
            // True when any IdScanningScreen in the tree has its countdown timer on, as the
            // TouchlessExperience build does.
            Func<ScreenFlowTree, bool> countdown = tree => tree.Activities.Select(a => a.ScreenParameters).OfType<IdScanningScreen>().Any(s => s.CountdownTimerEnabled);

            Assert.True(countdown(factory.BuildFlowWithFeatures(SignInFlowFeature.TouchlessExperience)));
            // The same factory instance builds the default flow right after the feature flow, so
            // feature settings must not carry over into a later build.
            Assert.False(countdown(factory.BuildDefaultFlow()));
            // This tree is discarded. The build only sets up the same carry-over check for the
            // multitenant flow.
            factory.BuildFlowWithFeatures(SignInFlowFeature.TouchlessExperience);
            Assert.False(countdown(factory.BuildMultitenantFlow()));
        }

        [Theory]
        [InlineData("IdScanned=yes", ModelStates.NORLETRO_ScanConfimation)]
        [InlineData("IdScanned=No", ModelStates.GenericText)]
        [InlineData("", ModelStates.GenericText)]
        public void NotEqualsTakesEveryOtherValueAndAMissingField(string fields, ModelStates expected)
        {
            // The second step of the Norletro registration flow branches on IdScanned: "yes" goes
            // to scan confirmation, while "No" and a missing field both take GenericText.
            Assert.Equal(expected, Drive(new NorletroScreenFlowFactory().BuildRegistrationFlow(), fields, 2).CurrentState);
        }

        [Theory]
        [InlineData("AskPhoto=Yes", new[] { ModelStates.VisitorTypeSelection, ModelStates.PictureTaking, ModelStates.MeetingDetails }, ModelStates.PictureTaking)]
        [InlineData("", new[] { ModelStates.VisitorTypeSelection, ModelStates.MeetingDetails }, ModelStates.VisitorTypeSelection)]
        public void NoFallbackConditionSkipsAnUnsatisfiedScreenBothWays(string fields, ModelStates[] forwards, ModelStates back)
        {
            var tree = new ScreenFlowTree();
            var greeting = new ScreenFlowActivity(tree, new GreetingsScreen());
            tree.AddActivity(greeting);
            // AddChild returns the new child, so this builds one chain: visitor type, then a photo
            // screen shown only when AskPhoto is Yes with no fallback branch, then meeting
            // details.
            greeting.AddChild(new VisitorTypeSelectionScreen())
                .AddChild(new PictureTakingScreen(), true, new DataFieldConditionNoFallback("AskPhoto", Operator.Equals, "Yes"))
                .AddChild(new MeetingDetailsScreen());
            // With zero steps, Drive only loads the fields, and the manager stays at its start.
            var manager = Drive(tree, fields, 0);

            // Records the state after each NextStep, or Settings when a step is refused, which no
            // screen in this tree has, so a refusal shows as a mismatch. Without AskPhoto the
            // photo is skipped and meeting details follows visitor type.
            Assert.Equal(forwards, forwards.Select(_ => manager.TriggerState(TriggerType.NextStep) ? manager.CurrentState : ModelStates.Settings));
            // PrevStep from meeting details skips the unsatisfied photo as well, landing on
            // visitor type. With AskPhoto=Yes it lands on the photo.
            Assert.True(manager.TriggerState(TriggerType.PrevStep));
            Assert.Equal(back, manager.CurrentState);
        }

        [Fact]
        public void PrevStepAndResetSkipScreensThatRefuseBackNavigation()
        {
            // Eight steps leave the default flow on host selection, the screen after the server
            // interaction step.
            var manager = Drive(new ScreenFlowFactory().BuildDefaultFlow(), "", 8);

            // Host selection goes back past the server validation step to the photo.
            Assert.True(manager.TriggerState(TriggerType.PrevStep));
            Assert.Equal(ModelStates.PictureTaking, manager.CurrentState);
            // Reset from host selection returns to the greeting, the default flow's first screen.
            Assert.True(manager.TriggerState(TriggerType.Reset));
            Assert.Equal(ModelStates.Greetings, manager.CurrentState);

            // The validation step itself takes neither PrevStep nor Reset, and stays where it is.
            manager = Drive(new ScreenFlowFactory().BuildDefaultFlow(), "", 7);
            // Unlike the refused NextStep and HostNotFound elsewhere, which land on the greeting,
            // these refusals leave the state unchanged.
            Assert.False(manager.TriggerState(TriggerType.PrevStep));
            Assert.False(manager.TriggerState(TriggerType.Reset));
            Assert.Equal(ModelStates.ServerInteractions, manager.CurrentState);

            // A flow without a greeting resets to its first screen.
            manager = Drive(new ScreenFlowFactoryAlreto().BuildDefaultFlow(), "", 3);
            // The Alreto flow has no greeting, so Reset after three steps returns to IDScan, its
            // first screen.
            Assert.True(manager.TriggerState(TriggerType.Reset));
            Assert.Equal(ModelStates.IDScan, manager.CurrentState);
        }

        [Fact]
        public void ForkTriggersTakeTheirOwnBranch()
        {
            var manager = new ScreenFlowManager(new ScreenFlowFactory().BuildDefaultFlow());
            // Reset first moves a fresh manager to the greeting, and SignOut forks from there to
            // the sign-out screen.
            Assert.True(manager.TriggerState(TriggerType.Reset));
            Assert.True(manager.TriggerState(TriggerType.SignOut));
            Assert.Equal(ModelStates.VisitorSignOut, manager.CurrentState);

            // After one step into the returning-visitor flow, BarcodeScan forks to its own screen.
            // In the pre-registered flow, ReturningVisitorSearch forks to the search screen, and
            // Finish jumps from there straight to Final.
            manager = Drive(new ScreenFlowFactoryV3().BuildReturningVisitorFlow(), "", 1);
            Assert.True(manager.TriggerState(TriggerType.BarcodeScan));
            Assert.Equal(ModelStates.BarcodeScan, manager.CurrentState);

            manager = Drive(new ScreenFlowFactoryV3().BuildPreRegisteredVisitorFlow(), "", 1);
            Assert.True(manager.TriggerState(TriggerType.ReturningVisitorSearch));
            Assert.Equal(ModelStates.ReturningVisitorSearch, manager.CurrentState);
            Assert.True(manager.TriggerState(TriggerType.Finish));
            Assert.Equal(ModelStates.Final, manager.CurrentState);
        }

        [Theory]
        [InlineData(TriggerType.SelectAnotherHost, ModelStates.HostSelection)]
        [InlineData(TriggerType.ChangePicture, ModelStates.PictureTaking)]
        [InlineData(TriggerType.ChangeVisitorDetails, ModelStates.VisitorProfile)]
        [InlineData(TriggerType.ChangeVisitorType, ModelStates.VisitorTypeSelection)]
        public void MeetingDetailsEditTriggersGoBackToTheirScreen(TriggerType trigger, ModelStates expected)
        {
            // Ten steps reach meeting details, the tenth entry of the default walk above. Each
            // edit trigger then goes back to the screen it names.
            var manager = Drive(new ScreenFlowFactory().BuildDefaultFlow(), "", 10);

            Assert.Equal(ModelStates.MeetingDetails, manager.CurrentState);
            Assert.True(manager.TriggerState(trigger));
            Assert.Equal(expected, manager.CurrentState);
        }

        [Fact]
        public void HostNotFoundIsTakenOnlyFromBelowAHostNotFoundScreen()
        {
            var tree = new ScreenFlowTree();
            var greeting = new ScreenFlowActivity(tree, new GreetingsScreen());
            tree.AddActivity(greeting);
            // Host-not-found stands above host selection here. After two steps the manager is on
            // host selection, and HostNotFound goes back up to it.
            greeting.AddChild(new HostNotFoundScreen()).AddChild(new HostSelectionScreen());
            var manager = Drive(tree, "", 2);

            Assert.True(manager.TriggerState(TriggerType.HostNotFound));
            Assert.Equal(ModelStates.HostNotFound, manager.CurrentState);

            // In the default flow the host-not-found screen follows host selection, so the trigger
            // is refused and the kiosk resets to the greeting.
            manager = Drive(new ScreenFlowFactory().BuildDefaultFlow(), "", 8);
            Assert.False(manager.TriggerState(TriggerType.HostNotFound));
            Assert.Equal(ModelStates.Greetings, manager.CurrentState);
        }

        [Fact]
        public void CleanedDiagramKeepsTheForwardEdgesOnly()
        {
            // A fresh default-flow manager's state machine is formatted as DOT by Stateless's
            // UmlDotGraph and then passed through the simplifier.
            var graph = (string)UmlDotGraphSimplifier.Clean(UmlDotGraph.Format(new ScreenFlowManager(new ScreenFlowFactory().BuildDefaultFlow()).Info));

            // The cleaned graph must keep the top-to-bottom direction and the forward, sign-out,
            // finish and fallback ("Next [ELSE]") edge labels.
            foreach (var kept in new[] { "rankdir=\"TB\"", "label=\"Next\"", "label=\"SignOut\"", "label=\"Finish\"", "label=\"Next [ELSE]\"" })
            {
                Assert.Contains(kept, graph);
            }
            // Backward and edit triggers such as PrevStep, Reset and ChangePicture must be gone,
            // and so must any "_other_" text.
            foreach (var dropped in new[] { "\"PrevStep\"", "\"Reset\"", "\"ChangePicture\"", "_other_" })
            {
                Assert.DoesNotContain(dropped, graph);
            }
            // An even count of double quotes on every line means cleaning never cuts a line inside
            // a quoted label or attribute.
            Assert.All(graph.Split('\n'), line => Assert.Equal(0, line.Count(c => c == '"') % 2));
        }
    }
}
