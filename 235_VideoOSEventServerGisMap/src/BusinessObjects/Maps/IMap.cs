/*
 * Full map contract that adds layers, position, settings, view points and properties to the browse
 * map.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Maps
{
    public interface IMap : IBrowseMap, IProperties, IWcfObjectConvertible<GisMapData>
    {
        ILayer[] Layers { get; set; }
        Position Position { get; set; }
        MapSettings MapSettings { get; set; }
        MapViewPoint[] MapViewPoints { get; set; }
        /// <summary>
        /// The new member hides the inherited GisMapBrowseData WcfObject, so access through IMap
        /// yields GisMapData.
        /// </summary>
        new GisMapData WcfObject { get; }
    }
}
