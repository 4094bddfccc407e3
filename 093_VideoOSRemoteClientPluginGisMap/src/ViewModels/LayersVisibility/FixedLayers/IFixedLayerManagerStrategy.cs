/*
 * Declares a strategy for the layer visibility list. Its one property returns the data of the
 * layers it treats as fixed, and implementers free their resources through Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.Links;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.VisibilityManagement;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Decorators;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Devices;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Handlers;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using ISpecification = VideoOS.RemoteClient.Plugin.GisMap.Specifications.ISpecification<VideoOS.RemoteClient.GisMapData.MapLayers.MapLayer>;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.FixedLayers
{
    /// <summary>
    /// Decides which layers are fixed (always shown) in the layer visibility list.
    /// </summary>
    public interface IFixedLayerManagerStrategy : System.IDisposable
    {
        /// <summary>
        /// Get-only, but the value is an IList. Callers may still add or remove entries unless the
        /// implementer returns a read-only list, so any code that edits it has to know which list
        /// it gets.
        /// </summary>
        IList<LayerVisibilityItemData> LayerVisibilityItemsData { get; }
    }
}
