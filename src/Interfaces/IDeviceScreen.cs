using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Interfaces
{
    /// <summary>
    /// Interface for a screen in ZalsaRel.Core.AppFlow
    /// </summary>
    public interface IDeviceScreen
    {
        /// <summary>
        /// Type of a device screen
        /// </summary>
        ScreenType ScreenType { get; }

        /// <summary>
        /// Id for the device screen
        /// </summary>
        string ScreenId { get; }

        /// <summary>
        /// Determines whether this screen is enabled in the desired flow
        /// </summary>
        /// <value><c>true</c> if this screen is enabled; otherwise, <c>false</c>.</value>
        bool IsEnabled { get; set; }
    }
}
