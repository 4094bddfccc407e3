using System;

using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    /// <summary>
    /// Describes the central unit of the cross linkage. 
    /// Provides access to the main model, interaction information and runtime extent manage.
    /// </summary>
    public interface IThinkGeoController : IDisposable
    {
        /// <summary>
        /// Gives overlays and markers a single access point to the model, the view model,
        /// interaction state and extent handling.
        /// </summary>
        IWorkroom Workroom { get; }

        IGisMapModel Model { get; }

        IGisMapViewModel ViewModel { get; }

        IInteractionStateController InteractionStateController { get; }

        IMapExtentManager MapExtentManager { get; }

        /// <summary>
        /// The concrete control, unlike the interface used elsewhere.
        /// </summary>
        ThinkGeoMapControl MapControl { get; }
    }
}
