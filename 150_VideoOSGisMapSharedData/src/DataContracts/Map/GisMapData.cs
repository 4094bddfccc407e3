/*
 * Full map contract: the browse fields plus layers, a position, map settings, saved view points
 * and capabilities.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts.Map
{
    [ClassDataProperty("GisMapData")]
    public class GisMapData : GisMapBrowseData, IUnknownInstance
    {
        [DataProperty]
        public MapLayerData[] Layers { get; set; }

        [DataProperty]
        public Position Position { get; set; }

        [DataProperty]
        public MapSettingsData MapSettings { get; set; }

        [DataProperty]
        public MapViewPointData[] MapViewPoints { get; set; }

        [DataProperty]
        public MapCapability[] Capabilities { get; set; }

        /// <summary>
        /// Because this class declares IUnknownInstance again, it re-implements it. Through the
        /// interface, a GisMapData therefore yields UnknownGisMapData instead of the base class's
        /// UnknownGisMapBrowseData.
        /// </summary>
        IUnknownClassData IUnknownInstance.UnknownInstance => new UnknownGisMapData();
    }
}
