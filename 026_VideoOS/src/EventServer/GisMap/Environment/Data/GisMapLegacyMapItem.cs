/*
 * Builds map-side legacy map items in one of two ways: from a web-service visual element on the
 * local server, or from a bare map id on another host.
 */
namespace VideoOS.EventServer.GisMap.Environment.Data
{
    using System;
    using VideoOS.EventServer.GisMap.Interface.Data;
    using VideoOS.Event.Server.WebService.Map;

    public class GisMapLegacyMapItem : LegacyMapItem
    {
        public GisMapLegacyMapItem(VisualElement visualElement, string hostName)
        {
            if (visualElement == null) throw new ArgumentNullException("visualElement");
            // Both the ID wrapper and its inner string must be usable. A null wrapper, or a string
            // that Guid.TryParse rejects, throws ArgumentException naming visualElement rather
            // than leaving Id empty.
            if (visualElement.ID == null) throw new ArgumentException("visualElement.ID is null", "visualElement");
            Guid id;
            if (!Guid.TryParse(visualElement.ID.ID, out id)) throw new ArgumentException("visualElement.ID.ID is an invalid guid", "visualElement");
            Id = id;
            Name = visualElement.Name;
            HostName = hostName;
            LocalServer = true;
        }

        /// <summary>
        /// Used when only the map id is known, so Name stays unset and LocalServer is false.
        /// </summary>
        public GisMapLegacyMapItem(Guid mapId, string hostName)
        {
            Id = mapId;
            HostName = hostName;
            LocalServer = false;
        }
    }
}
