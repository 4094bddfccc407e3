/*
 * Exposes monitor presets through the generic object interface by converting between MonitorPreset
 * and GenericObject2 and passing reads and updates to MonitorPreset's static operations. Those
 * operations apply the permission checks. Single and batch reads convert the returned presets into
 * six named properties plus relations to the monitor, video wall preset and video wall. Collection
 * queries support only presets under a Monitor or a VideoWallPreset. Updates read back only the id
 * and definition XML from the incoming object. Creating and deleting presets are not supported.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.Extension.Refs;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Implementation of the generic interface for MonitorPreset to support client features using the generic client interface.
    /// </summary>
    [Management.Common.EntityName("MonitorPreset")]
    internal class MonitorPresetGeneric : IGenericObjectSupport2
    {
        #region IGenericObjectSupport2 Members
        /// <summary>
        /// Only the id is used. The entity name, properties to load and client version do not
        /// affect the result.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToGenericObject2(MonitorPreset.QueryMonitorPreset(requestContext, id));
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Presets the caller may not read are already removed, so fewer objects than ids can
            // come back.
            return ConvertToGenericObject2s(MonitorPreset.QueryMonitorPresetsByIds(requestContext, ids));
        }

        /// <summary>
        /// Returns null, not an empty array, for any entity and parent pair other than
        /// MonitorPreset under Monitor or under VideoWallPreset.
        /// </summary>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            if (parentEntityName == "Monitor" && entityName == "MonitorPreset")
            {
                return MonitorPreset.QueryMonitorPresetIdsByMonitorId(requestContext, parentId);
            }
            if (parentEntityName == "VideoWallPreset" && entityName == "MonitorPreset")
            {
                return MonitorPreset.QueryMonitorPresetIdsByVideoWallPresetId(requestContext, parentId);
            }
            return null;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            throw new NotSupportedException();
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Only Id and DefinitionXml from the converted preset reach the update. Other
            // properties on the incoming object are ignored, and custom properties come from the
            // separate argument.
            MonitorPreset monitorPreset = ConvertToMonitorPreset(genericObject);
            return ConvertToGenericObject2(MonitorPreset.UpdateMonitorPreset(requestContext, monitorPreset.Id, monitorPreset.DefinitionXml, customProperties));
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// A null preset gives null. Custom properties are not copied into the generic object.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(MonitorPreset monitorPreset)
        {
            if (monitorPreset == null) { return null; }

            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", monitorPreset.Id));
            properties.Add(new ObjectProperty2("DefinitionXml", monitorPreset.DefinitionXml));
            properties.Add(new ObjectProperty2("LastModified", monitorPreset.LastModified));
            properties.Add(new ObjectProperty2("MonitorId", monitorPreset.MonitorId));
            properties.Add(new ObjectProperty2("VideoWallPresetId", monitorPreset.VideoWallPresetId));
            properties.Add(new ObjectProperty2("VideoWallId", monitorPreset.VideoWallId));

            List<RelationProperty> relations = new List<RelationProperty>();
            // The relations repeat the three ids already given as properties, so clients can
            // navigate to the monitor, video wall preset and video wall.
            relations.Add(new RelationProperty("Monitor", monitorPreset.MonitorId));
            relations.Add(new RelationProperty("VideoWallPreset", monitorPreset.VideoWallPresetId));
            relations.Add(new RelationProperty("VideoWall", monitorPreset.VideoWallId));

            return new GenericObject2(monitorPreset.Id, "MonitorPreset", properties.ToArray(), relations.ToArray());
        }

        private static GenericObject2[] ConvertToGenericObject2s(MonitorPreset[] monitorPresets)
        {
            List<GenericObject2> monitorPresetGenericObject2List = new List<GenericObject2>();
            // Converts each preset in order. A null entry becomes a null element in the result.
            foreach (MonitorPreset monitorPreset in monitorPresets)
            {
                monitorPresetGenericObject2List.Add(ConvertToGenericObject2(monitorPreset));
            }
            return monitorPresetGenericObject2List.ToArray();
        }

        private static MonitorPreset ConvertToMonitorPreset(GenericObject2 genericObject)
        {
            return ConvertToMonitorPreset(genericObject.Properties);
        }

        /// <summary>
        /// Copies only the properties that are present. Absent ones keep their defaults: null for
        /// strings and DateTime's default value for LastModified.
        /// </summary>
        private static MonitorPreset ConvertToMonitorPreset(ObjectProperty2[] properties)
        {
            MonitorPreset monitorPreset = new MonitorPreset();
#pragma warning disable CS0612 // Type or member is obsolete
            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                monitorPreset.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }
            if (GenericObjectHelper2.Contains(properties, "DefinitionXml"))
            {
                monitorPreset.DefinitionXml = GenericObjectHelper2.GetProperty<string>(properties, "DefinitionXml");
            }
            if (GenericObjectHelper2.Contains(properties, "LastModified"))
            {
                monitorPreset.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            }
            if (GenericObjectHelper2.Contains(properties, "MonitorId"))
            {
                monitorPreset.MonitorId = GenericObjectHelper2.GetProperty<string>(properties, "MonitorId");
            }
            if (GenericObjectHelper2.Contains(properties, "VideoWallPresetId"))
            {
                monitorPreset.VideoWallPresetId = GenericObjectHelper2.GetProperty<string>(properties, "VideoWallPresetId");
            }
            if (GenericObjectHelper2.Contains(properties, "VideoWallId"))
            {
                monitorPreset.VideoWallId = GenericObjectHelper2.GetProperty<string>(properties, "VideoWallId");
            }
#pragma warning restore CS0612 // Type or member is obsolete
            return monitorPreset;
        }
    }
}
