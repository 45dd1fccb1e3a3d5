using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Logic
{
    /// <summary>
    /// Moves between screen states in response to triggers.
    /// </summary>
    public interface IScreenFlowManager
    {
        /// <summary> Moves to the next state
        /// </summary>
        bool TriggerState(TriggerType type);

        ModelStates CurrentState { get; }

        IDeviceScreen CurrentStateParameters { get; }
    }
}
