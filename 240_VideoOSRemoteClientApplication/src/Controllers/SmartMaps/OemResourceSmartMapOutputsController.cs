/*
 * Configures the shared OEM resource smart map controller for outputs with a fixed icon count and
 * icon name prefix, passing the resource package straight to the base.
 */
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.OemResource;

namespace VideoOS.RemoteClient.Application.Controllers.SmartMaps
{
    internal sealed class OemResourceSmartMapOutputsController : OemResourceSmartMapControllerBase
    {
        /// <summary>
        /// Get-only with an initializer, so this stays 4 for the object's lifetime.
        /// </summary>
        protected override ushort NumOfIconsInResource { get; } = 4;
        protected override string DeviceIconPrefix { get; } = "MapOutputIcon";

        public OemResourceSmartMapOutputsController([NotNull] OemResourcePackage oemResourcePackage) : base(oemResourcePackage) { }
    }
}
