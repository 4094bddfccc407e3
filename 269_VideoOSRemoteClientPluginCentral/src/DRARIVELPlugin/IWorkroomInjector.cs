using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.Common.Telemetry;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin
{
    /// <summary>
    /// Implementations attach a DRARIVEL workspace to a workroom before the search feature uses it.
    /// </summary>
    internal interface IWorkroomInjector
    {
        /// <summary>
        /// Injects a DRARIVEL <see cref="IWorkSpace"/> into the <see cref="IWorkroom"/> instance.
        /// </summary>
        void Initialize([NotNull] IWorkroom workroom);
    }
}
