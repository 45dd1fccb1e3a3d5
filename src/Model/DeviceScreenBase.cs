/*
 * Base for flow screens: each subclass supplies its screen type and id, and all of them share an
 * enabled flag.
 */
using zalsaRel.Core.AppFlow.Interfaces;

namespace zalsaRel.Core.AppFlow.Model
{
    public abstract class DeviceScreenBase : IDeviceScreen
    {
        private readonly int _instanceId;
        public abstract ScreenType ScreenType { get; }
        public abstract string ScreenId { get; }

        public override string ToString()
        {
            // A greetings screen with instance id 0 gives "Greetings_0".
            return ScreenType + "_" + _instanceId;
        }

        public bool IsEnabled { get; set; } = true;
    }
}
