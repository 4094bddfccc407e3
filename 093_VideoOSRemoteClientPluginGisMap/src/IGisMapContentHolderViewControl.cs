using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using VideoOS.RemoteClient.Application.Providers;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;

namespace VideoOS.RemoteClient.Plugin.GisMap
{
    /// <summary>
    /// Owns the view of Gis Map and map navigation API.
    /// </summary>
    internal interface IGisMapContentHolderViewControl
    {
        // Events

        /// <summary>
        /// The event is fired when the map is initialized
        /// </summary>
        event EventHandler MapInitialized;

        /// <summary>
        /// The zoom scales the map can use; CurrentScale is expected to be one of these.
        /// </summary>
        List<double> Scales { get; }
        double CurrentScale { get; }

        /// <summary>
        /// True while NotificationMessage is being displayed; ShowNotificationMessage and
        /// HideNotificationMessage switch it.
        /// </summary>
        bool IsNotificationMessageShown { get; }
        string NotificationMessage { get; } 

        /// <summary>
        /// Shared extent and scale source; navigation calls on this interface are expected to end
        /// up changing its CurrentExtent and CurrentScale.
        /// </summary>
        IMapExtentManager MapExtentManager { get; }

        /// <summary>
        /// Positions the map onto an arbitrary point and scale.
        /// </summary>
        /// <param name="position">Where to center the map (basically where to look at)</param>
        /// <param name="scale">Zoom level.</param>
        void NavigateTo(MapPoint position, double scale);

        /// <summary>
        /// Positions the map on a given location, given its id.
        /// </summary>
        /// <param name="locationId">P.K. of the location MapLayer item</param>
        /// <returns><see cref="bool"/> true if object exists and is within a map.</returns>
        bool NavigateTo(Guid locationId);

        /// <summary>
        /// Positions the map on a given drarivel item, given its fqid.
        /// </summary>
        /// <param name="itemId"><see cref="FQID"/> of the drarivel item</param>
        /// <param name="drarivelItem"><see cref="DRARIVELItem"/> definition from the config</param>
        /// <param name="scale">New scale to apply</param>
        /// <returns><see cref="Task"/> true if drarivel item exists and is within a map.</returns>
        Task<bool> NavigateAndSelectAsync(FQID itemId, DRARIVELItem drarivelItem, double scale);

        /// <summary>
        /// Positions the map onto a given area on the map
        /// </summary>
        /// <param name="extent"></param>
        void NavigateTo(MapRectangle extent);

        /// <summary>
        /// Gets the current position of the map (the location of the center of the map)
        /// </summary>
        /// <returns></returns>
        MapPoint GetCenter();

        /// <summary>
        /// Shows a single message in the map view; a later call is expected to replace the text
        /// shown.
        /// </summary>
        void ShowNotificationMessage(string message);
        void HideNotificationMessage();

        /// <summary>
        /// Gets the custom list of GIS features(Cameras, Microphones, events) that will be visible on the SmartMap workspace
        /// </summary>
        /// <param name="kind">The type of the gis map feature (Camera, Microphones, event)</param>
        /// <returns>The features layer definition, with a list of FQIDs of each feature(camera, microphone, event...)</returns>
        ILayerFeatures GetFeatures(Guid kind);

        /// <summary>
        /// Sets the custom list of GIS features(Cameras, Microphones, events) that will be visible on the SmartMap workspace
        /// </summary>
        /// <param name="kind">The type of the gis map feature (Camera, Microphones, event)</param>
        /// <param name="features">An instance of <see cref="ILayerFeatures"/> that lists the feature's FQIDs</param>
        void SetFeatures(Guid kind, ILayerFeatures features);
    }
}
