/*
 * Wraps a map as an ILegacyMapItem in one of two ways: from a local VisualElement, whose ID must
 * parse as a Guid, or from a bare map Guid on another host. LocalServer records which constructor
 * built the item, and all properties are set once there, since the setters are protected.
 */
using System;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.EventServer.GisMap.Environment.Data
{
    public class GisMapLegacyMapItem : ILegacyMapItem
    {
        public Guid Id { get; protected set; }
        public string Name { get; protected set; }
        public string HostName { get; protected set; }
        public bool LocalServer { get; protected set; }

        public GisMapLegacyMapItem(VisualElement visualElement, string hostName)
        {
            if (visualElement == null)
            {
                throw new ArgumentNullException("visualElement");
            }

            if (visualElement.ID == null)
            {
                throw new ArgumentException("ID can not be null", "visualElement");
            }

            // For example, ID.ID text that is not a Guid throws ArgumentException naming
            // visualElement.
            if (!Guid.TryParse(visualElement.ID.ID, out Guid id))
            {
                throw new ArgumentException("ID is an invalid guid", "visualElement");
            }

            Id = id;
            Name = visualElement.Name;
            HostName = hostName;
            LocalServer = true;
        }
        
        /// <summary>
        /// Remote form: Name stays null and LocalServer is false.
        /// </summary>
        public GisMapLegacyMapItem(Guid mapId, string hostName)
        {
            Id = mapId;
            HostName = hostName;
            LocalServer = false;
        }
    }
}
