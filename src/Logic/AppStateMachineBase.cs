/*
 * Wraps a Stateless state machine whose states are screen flow activities and whose triggers are
 * TriggerType values, built from an IScreenFlow. The constructor and SetFlow build the machine,
 * and FireTrigger moves it. Any exception while firing falls back to the Reset trigger. Conditions
 * attached to the flow come back through CheckGenericCondition, which resolves fallback conditions
 * itself and hands data field conditions to the subclass's CheckCondition. CurrentState and
 * CurrentStateParameters read the current activity's screen, and CurrentState translates its
 * screen type into a ModelStates value.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;
using Stateless;
using Stateless.Reflection;
using System;

namespace zalsaRel.Core.AppFlow.Logic
{
    public abstract class AppStateMachineBase
    {
        /// <summary>
        /// SetFlow replaces this machine wholesale. Every property and FireTrigger read it, so it
        /// must be built before use, which the constructor ensures.
        /// </summary>
        private StateMachine<IScreenFlowActivity, TriggerType> _stateMachine;

        public StateMachineInfo Info => _stateMachine.GetInfo();
        /// <summary>
        /// Worked out on every read from the current activity's screen type, so it reflects the
        /// machine right after each trigger.
        /// </summary>
        public ModelStates CurrentState => FromScreenType(_stateMachine.State.ScreenParameters.ScreenType);
        public IDeviceScreen CurrentStateParameters => _stateMachine.State.ScreenParameters;

        /// <summary>
        /// Rejects a null flow with ArgumentException before building, so the machine field is
        /// never left unset once construction succeeds.
        /// </summary>
        public AppStateMachineBase(IScreenFlow screenFlow)
        {
            if (screenFlow == null)
            {
                throw new ArgumentException("screenFlow cannot be null");
            }

            SetFlow(screenFlow);
        }

        /// <summary>
        /// Builds a fresh machine from the flow, discarding the old machine and its current state.
        /// CheckGenericCondition is passed to the builder as the callback for evaluating flow
        /// conditions.
        /// </summary>
        public void SetFlow(IScreenFlow screenFlow)
        {
            _stateMachine = new StateMachineBuilder().BuildStateMachineFromScreenFlow(screenFlow, CheckGenericCondition);
        }

        /// <summary>
        /// Occurance of the specified even.
        /// </summary>
        /// <param name="trigger">Event occured.</param>
        public bool FireTrigger(TriggerType trigger)
        {
            // Reset bypasses the normal path and its AppStart check, and goes to Reset, which has
            // its own error handling.
            if (trigger == TriggerType.Reset)
            {
                return Reset();
            }

            // Captured before firing so that a move from AppStart to Greetings can be detected
            // afterwards.
            var beforeScreenType = _stateMachine.State.ScreenParameters.ScreenType;            
            try
            {
                _stateMachine.Fire(trigger);

                var afterScreenType = _stateMachine.State.ScreenParameters.ScreenType;
                // Leaving AppStart for Greetings re-fires the same trigger once, so a single call
                // goes AppStart, then Greetings, then wherever that trigger leads from Greetings.
                // The outer call returns true whatever the nested call returns.
                if (beforeScreenType == ScreenType.AppStart && afterScreenType == ScreenType.Greetings)
                {
                    FireTrigger(trigger);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged to the console, the machine is reset and the call reports
                // false. Stateless, for example, throws when the trigger has no permitted
                // transition from the current state.
                Console.WriteLine(ex);
                Reset();
            }
            return false;
        }

        /// <summary>
        /// Fires the Reset trigger and reports whether it succeeded; an exception is logged and
        /// turned into false rather than passed on.
        /// </summary>
        private bool Reset()
        {
            try
            {
                _stateMachine.Fire(TriggerType.Reset);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return false;
        }

        /// <summary>
        /// DataFieldConditionNoFallback also passes the first test because it derives from
        /// DataFieldCondition. A FallbackCondition holds only when none of its other conditions
        /// hold. With others A false and B true it returns false; with all false, or an empty list,
        /// it returns true. Other conditions are evaluated recursively, and the || stops evaluating
        /// once one is true. Any other condition type counts as unsatisfied.
        /// </summary>
        private bool CheckGenericCondition(IGenericFlowCondition condition)
        {
            if(condition is DataFieldCondition)
            {
                return CheckCondition(condition as IFlowCondition<string>);
            }
            else if(condition is FallbackCondition)
            {
                var fallback = condition as FallbackCondition;
                var someConditionSatisfied = false;
                foreach (var otherCondition in fallback.OtherConditions)
                {
                    someConditionSatisfied = someConditionSatisfied || CheckGenericCondition(otherCondition);
                }

                return !someConditionSatisfied;
            }

            return false;
        }


        /// <summary>
        /// Implemented by subclasses to evaluate a data field condition; in this class it is only
        /// called with T as string.
        /// </summary>
        protected abstract bool CheckCondition<T>(IFlowCondition<T> condition);

        /// <summary>
        /// BadgePrinting and FlowCompleted both map to Final, and NORLETRO_FlowCompleted maps to
        /// NORLETRO_Final. Every screen type without a case, Greetings included, falls through to
        /// Greetings.
        /// </summary>
        private ModelStates FromScreenType(ScreenType screenType)
        {
            switch (screenType)
            {
                case ScreenType.TenantSearch:
                    return ModelStates.TenantSearch;
                case ScreenType.VisitorSearch:
                    return ModelStates.VisitorSearch;
                case ScreenType.ReturningMeetingDetails:
                    return ModelStates.ReturningMeetingDetails;
                case ScreenType.AdditionalInfo:
                    return ModelStates.AdditionalInfo;
                case ScreenType.VisitorTypeSelection:
                    return ModelStates.VisitorTypeSelection;
                case ScreenType.VisitorProfile:
                    return ModelStates.VisitorProfile;
                case ScreenType.HostSelection:
                    return ModelStates.HostSelection;
                case ScreenType.HostNotFound:
                    return ModelStates.HostNotFound;
                case ScreenType.LegalDocuments:
                    return ModelStates.LegalDocuments;
                case ScreenType.MeetingDetails:
                    return ModelStates.MeetingDetails;
                case ScreenType.PhotoInstructions:
                    return ModelStates.PhotoInstructions;
                case ScreenType.PictureTaking:
                    return ModelStates.PictureTaking;
                case ScreenType.VisitorSignOut:
                    return ModelStates.VisitorSignOut;
                case ScreenType.BadgePrinting:
                case ScreenType.FlowCompleted:
                    return ModelStates.Final;
                case ScreenType.AppStart:
                    return ModelStates.StartUp;
                case ScreenType.GenericText:
                    return ModelStates.GenericText;
                case ScreenType.IdScan:
                    return ModelStates.IDScan;
                case ScreenType.ServerInteractions:
                    return ModelStates.ServerInteractions;
                case ScreenType.ReturningVisitorDetails:
                    return ModelStates.ReturningVisitorDetails;
                case ScreenType.YesNoChoice:
                    return ModelStates.YesNoChoice;
                case ScreenType.WebView:
                    return ModelStates.WebView;
                case ScreenType.VaccinationCheck:
                    return ModelStates.VaccinationCheck;
                case ScreenType.NORLETRO_ScanConfimation:
                    return ModelStates.NORLETRO_ScanConfimation;
                case ScreenType.NORLETRO_ReturningVisitorCheck:
                    return ModelStates.NORLETRO_ReturningVisitorCheck;
                case ScreenType.NORLETRO_WhiteListCheckVisitor:
                    return ModelStates.NORLETRO_WhiteListCheckVisitor;
                case ScreenType.NORLETRO_WhiteListCheckEscort:
                    return ModelStates.NORLETRO_WhiteListCheckEscort;
                case ScreenType.NORLETRO_WhiteListCheckSponsor:
                    return ModelStates.NORLETRO_WhiteListCheckSponsor;
                case ScreenType.NORLETRO_VisitorProfile:
                    return ModelStates.NORLETRO_VisitorProfile;
                case ScreenType.NORLETRO_SponsorRAIC:
                    return ModelStates.NORLETRO_SponsorRAIC;
                case ScreenType.NORLETRO_EscortRAIC:
                    return ModelStates.NORLETRO_EscortRAIC;
                case ScreenType.NORLETRO_SponsorProfile:
                    return ModelStates.NORLETRO_SponsorProfile;
                case ScreenType.NORLETRO_LegalDocuments:
                    return ModelStates.NORLETRO_LegalDocuments;
                case ScreenType.NORLETRO_PassScan:
                    return ModelStates.NORLETRO_PassScan;
                case ScreenType.NORLETRO_Verification:
                    return ModelStates.NORLETRO_Verification;
                case ScreenType.NORLETRO_ActivitySelection:
                    return ModelStates.NORLETRO_ActivitySelection;
                case ScreenType.NORLETRO_ServerInteractions:
                    return ModelStates.NORLETRO_ServerInteractions;
                case ScreenType.NORLETRO_FlowCompleted:
                    return ModelStates.NORLETRO_Final;
                case ScreenType.BarcodeScan:
                    return ModelStates.BarcodeScan;
                case ScreenType.ReturningVisitorSearch:
                    return ModelStates.ReturningVisitorSearch;
                case ScreenType.NORLETRO_AzureSSO:
                    return ModelStates.NORLETRO_AzureSSO;
                case ScreenType.NORLETRO_ParkingInfo:
                    return ModelStates.NORLETRO_ParkingInfo;
                case ScreenType.NORLETRO_Offices_IdScan:
                    return ModelStates.NORLETRO_Offices_IdScan;
                default:
                    return ModelStates.Greetings;
            }
        }
    }
}
