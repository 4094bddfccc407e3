/*
 * Exposes Monitor records through the generic-object interface and adds static helpers for monitor
 * view actions. Each method converts incoming property arrays into a Monitor, hands it to the
 * matching static Monitor operation, and turns the returned Monitor back into a GenericObject2.
 * The two converters are the shared contract: ConvertToGenericObject2 writes fifteen named
 * properties plus a VideoWall relation, and ConvertToMonitor reads back the same fifteen names,
 * each only when present. Renaming or adding a property therefore has to be done in both
 * converters, or round trips through create and update will lose it.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Generic object support for Monitor
    /// </summary>
    [EntityName("Monitor")]
    class MonitorGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Query Monitor
        /// </summary>
        /// <param name="requestContext">Request Context</param>
        /// <param name="entityName">Type of object</param>
        /// <param name="id">Identifier of object</param>
        /// <param name="propertiesToLoad">Properties to load</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns></returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A null result from Monitor.QueryMonitor reaches the caller as null, because
            // ConvertToGenericObject2 maps null to null.
            return ConvertToGenericObject2(Monitor.QueryMonitor(requestContext, id));
        }

        /// <summary>
        /// Query Monitors
        /// </summary>
        /// <param name="ids">Identifiers of the objects</param>
        /// <param name="requestContext">Request Context</param>
        /// <param name="propertiesToLoad">Properties to load</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns></returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Each monitor in the returned array becomes one entry at the same position; a null
            // element becomes a null entry rather than being skipped.
            return ConvertToGenericObject2s(Monitor.QueryMonitorsByIds(requestContext, ids));
        }

        /// <summary>
        /// Query Monitor Identifiers
        /// </summary>
        /// <param name="requestContext">Request Context</param>
        /// <param name="entityName">Type of object</param>
        /// <param name="parentEntityName">Parent entity name</param>
        /// <param name="parentId">Parent Identifier</param>
        /// <param name="propertiesToLoad">Properties to load</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns></returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Only the VideoWall-to-Monitor parent and child pair is answered here, and both names
            // must match exactly, since string equality is case-sensitive.
            if (parentEntityName == "VideoWall" && entityName == "Monitor")
                return Monitor.QueryMonitorIds(requestContext, parentId);
            // Any other entity pairing returns null instead of an empty array, so callers must
            // treat null as "no collection handled here".
            return null;
        }

        /// <summary>
        /// Create a Monitor object
        /// </summary>
        /// <param name="requestContext">Request Context</param>
        /// <param name="entityName">Type of object</param>
        /// <param name="properties">Properties of the object</param>
        /// <param name="customProperties">Custom properties (should be null)</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns></returns>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // The Monitor holds only the properties the caller supplied; every absent one keeps
            // the value a new Monitor starts with.
            Monitor monitor = ConvertToMonitor(properties);
            // Custom properties are attached separately because ConvertToMonitor never reads them.
            monitor.CustomProperties = customProperties;
            // The parent video wall id is read again and passed on its own as the target wall; if
            // supplied, the same value already sits in monitor.VideoWallId.
            string videoWallId = GenericObjectHelper2.GetProperty<string>(properties, "VideoWallId");
            // The reply is built from the monitor that Monitor.CreateMonitor returns, not from the
            // input object.
            return ConvertToGenericObject2(Monitor.CreateMonitor(requestContext, videoWallId, monitor));
        }

        /// <summary>
        /// Update a Monitor object
        /// </summary>
        /// <param name="requestContext">Request Context</param>
        /// <param name="genericObject">New object delta</param>
        /// <param name="customProperties">Custom properties (should be null)</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns></returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Only the properties present in the delta are set; fields the client left out keep
            // the values a new Monitor starts with.
            Monitor monitor = ConvertToMonitor(genericObject);
            monitor.CustomProperties = customProperties;
            // The reply reflects the monitor returned by UpdateMonitor, converted with the same
            // fifteen properties as a query.
            return ConvertToGenericObject2(Monitor.UpdateMonitor(requestContext, monitor));
        }

        /// <summary>
        /// Delete a Monitor object
        /// </summary>
        /// <param name="requestContext">Request Context</param>
        /// <param name="id">The ID of the Monitor</param>
        /// <param name="clientVersion">Client version</param>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // Nothing is returned, so the caller learns of failure only through whatever
            // Monitor.DeleteMonitor throws.
            Monitor.DeleteMonitor(requestContext, id);
        }

        #region Isolated Actions
        /// <summary>
        /// Each helper in this region forwards its arguments unchanged to the Monitor method of the
        /// same name. Those that return a monitor convert it the same way as a query, so a null
        /// monitor comes back as null.
        /// </summary>
        internal static GenericObject2 ApplyLayout(IGeminiRequestContext requestContext, string monitorId, string layoutId)
        {
            return ConvertToGenericObject2(Monitor.ApplyLayout(requestContext, monitorId, layoutId));
        }

        /// <summary>
        /// The camera ids, camera group ids and starting position are passed through without
        /// checks, so any validation is left to Monitor.
        /// </summary>
        internal static GenericObject2 ApplyCamerasToMonitorView(IGeminiRequestContext requestContext, string monitorId, string[] cameras, string[] cameraGroups, int fromPosition)
        {
            return ConvertToGenericObject2(Monitor.ApplyCamerasToMonitorView(requestContext, monitorId, cameras, cameraGroups, fromPosition));
        }

        /// <summary>
        /// Cameras and a layout are applied in one call to Monitor instead of two separate helper
        /// calls.
        /// </summary>
        internal static GenericObject2 ApplyCamerasAndLayoutToMonitorView(IGeminiRequestContext requestContext, string monitorId, string[] cameras, string[] cameraGroups, int fromPosition,
                                         string layoutId)
        {
            return ConvertToGenericObject2(Monitor.ApplyCamerasAndLayoutToMonitorView(requestContext, monitorId, cameras, cameraGroups, fromPosition, layoutId));
        }

        /// <summary>
        /// The view item XML strings are forwarded as given; this layer neither parses nor inspects
        /// them.
        /// </summary>
        internal static GenericObject2 ApplyViewItemXmlsToMonitorView(IGeminiRequestContext requestContext, string monitorId, string[] viewItemXmls, int fromPosition)
        {
            return ConvertToGenericObject2(Monitor.ApplyViewItemXmlsToMonitorView(requestContext, monitorId, viewItemXmls, fromPosition));
        }

        /// <summary>
        /// The state XML is forwarded as given, and no monitor object is returned.
        /// </summary>
        internal static void ApplyMonitorStateToMonitor(IGeminiRequestContext requestContext, string monitorId, string xmlState)
        {
            Monitor.ApplyMonitorStateToMonitor(requestContext, monitorId, xmlState);
        }

        /// <summary>
        /// Apply a text and a layout to the view of a Monitor
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="monitorId">Monitor Id</param>
        /// <param name="messageToDisplay">The message to display on the monitor</param>
        /// <param name="fromPosition">The position from which to start inserting the text</param>
        /// <param name="layoutId">Unique Identifier of the layout</param>
        /// <returns>The modified monitor object</returns>
        public static GenericObject2 ApplyTextAndLayoutToMonitorView(IGeminiRequestContext requestContext, string monitorId, string messageToDisplay, int fromPosition, string layoutId)
        {
            // Unlike its neighbours this helper is public, yet it converts the result in the same
            // way.
            return ConvertToGenericObject2(Monitor.ApplyTextAndLayoutToMonitorView(requestContext, monitorId, messageToDisplay, fromPosition, layoutId));
        }

        /// <summary>
        /// No monitor is returned after removal, unlike the apply helpers.
        /// </summary>
        internal static void RemoveCamerasFromMonitorView(IGeminiRequestContext requestContext, string monitorId, string[] cameras, string[] cameraGroups)
        {
            Monitor.RemoveCamerasFromMonitorView(requestContext, monitorId, cameras, cameraGroups);
        }
        #endregion

        #region Convertors
        /// <summary>
        /// Null is passed straight through, which lets every caller return whatever Monitor
        /// produced without its own check.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(Monitor monitor)
        {
            if (monitor == null)
                return null;

            // The property order is fixed here; ConvertToMonitor looks properties up by name, so
            // the order does not matter when reading them back.
            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", monitor.Id));
            properties.Add(new ObjectProperty2("Name", monitor.Name));
            properties.Add(new ObjectProperty2("Description", monitor.Description));
            properties.Add(new ObjectProperty2("CreatedDate", monitor.CreatedDate));
            properties.Add(new ObjectProperty2("LastModified", monitor.LastModified));
            properties.Add(new ObjectProperty2("ViewId", monitor.ViewId));
            // MonitorSize is widened from float to double for transport; for example 1.5f goes out
            // as 1.5. ConvertToMonitor reads it back as a float.
            properties.Add(new ObjectProperty2("MonitorSize", (double)monitor.MonitorSize));
            properties.Add(new ObjectProperty2("LocationX", monitor.LocationX));
            properties.Add(new ObjectProperty2("LocationY", monitor.LocationY));
            // AspectRatio, InsertionMethod, NoLayout and EmptyViewItems are sent as text through
            // ToString, while ConvertToMonitor asks for them by their own types.
            properties.Add(new ObjectProperty2("AspectRatio", monitor.AspectRatio.ToString()));
            properties.Add(new ObjectProperty2("InsertionMethod", monitor.InsertionMethod.ToString()));
            properties.Add(new ObjectProperty2("NoLayout", monitor.NoLayout.ToString()));
            properties.Add(new ObjectProperty2("EmptyViewItems", monitor.EmptyViewItems.ToString()));
            properties.Add(new ObjectProperty2("VideoWallId", monitor.VideoWallId));
            properties.Add(new ObjectProperty2("MonitorState", monitor.MonitorState));

            // There is one relation, to the parent video wall, and it carries the same id as the
            // VideoWallId property.
            List<RelationProperty> relations = new List<RelationProperty>();
            relations.Add(new RelationProperty("VideoWall", monitor.VideoWallId));

            // The entity name "Monitor" matches the EntityName attribute on this class, and the
            // object id is the monitor's own Id.
            return new GenericObject2(monitor.Id, "Monitor", properties.ToArray(), relations.ToArray());
        }

        /// <summary>
        /// Makes a one-to-one mapping with no filtering; the length of the result always equals the
        /// length of the input array.
        /// </summary>
        private static GenericObject2[] ConvertToGenericObject2s(Monitor[] monitors)
        {
            List<GenericObject2> monitorsList = new List<GenericObject2>();
            foreach (Monitor monitor in monitors)
            {
                monitorsList.Add(ConvertToGenericObject2(monitor));
            }

            return monitorsList.ToArray();
        }

        /// <summary>
        /// Only the delta's Properties are read; its relations are ignored, so the parent wall
        /// comes only from the VideoWallId property.
        /// </summary>
        private static Monitor ConvertToMonitor(GenericObject2 genericObject)
        {
            return ConvertToMonitor(genericObject.Properties);
        }

        private static Monitor ConvertToMonitor(ObjectProperty2[] properties)
        {
            // Starts from a fresh Monitor so that fields with no incoming property keep their
            // starting values.
            Monitor monitor = new Monitor();

            // Each property is set only when Contains reports it. Without this guard an omitted
            // name would overwrite the field with whatever GetProperty yields for a missing entry.
            if (GenericObjectHelper2.Contains(properties, "Id"))
                monitor.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            if (GenericObjectHelper2.Contains(properties, "Name"))
                monitor.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            if (GenericObjectHelper2.Contains(properties, "Description"))
                monitor.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description");
            if (GenericObjectHelper2.Contains(properties, "CreatedDate"))
                monitor.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, "CreatedDate");
            if (GenericObjectHelper2.Contains(properties, "LastModified"))
                monitor.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            if (GenericObjectHelper2.Contains(properties, "AspectRatio"))
                monitor.AspectRatio = GenericObjectHelper2.GetProperty<AspectRatio>(properties, "AspectRatio");
            if (GenericObjectHelper2.Contains(properties, "ViewId"))
                monitor.ViewId = GenericObjectHelper2.GetProperty<string>(properties, "ViewId");
            // Read as a float to match the Monitor field, which ConvertToGenericObject2 widens to
            // double.
            if (GenericObjectHelper2.Contains(properties, "MonitorSize"))
                monitor.MonitorSize = GenericObjectHelper2.GetProperty<float>(properties, "MonitorSize");
            if (GenericObjectHelper2.Contains(properties, "LocationX"))
                monitor.LocationX = GenericObjectHelper2.GetProperty<double>(properties, "LocationX");
            if (GenericObjectHelper2.Contains(properties, "LocationY"))
                monitor.LocationY = GenericObjectHelper2.GetProperty<double>(properties, "LocationY");
            // The three setting properties that go out as text are read back here as
            // ElementInsertionMethod and PresetLayoutMethod values.
            if (GenericObjectHelper2.Contains(properties, "InsertionMethod"))
                monitor.InsertionMethod = GenericObjectHelper2.GetProperty<ElementInsertionMethod>(properties, "InsertionMethod");
            if (GenericObjectHelper2.Contains(properties, "NoLayout"))
                monitor.NoLayout = GenericObjectHelper2.GetProperty<PresetLayoutMethod>(properties, "NoLayout");
            if (GenericObjectHelper2.Contains(properties, "EmptyViewItems"))
                monitor.EmptyViewItems = GenericObjectHelper2.GetProperty<PresetLayoutMethod>(properties, "EmptyViewItems");
            if (GenericObjectHelper2.Contains(properties, "VideoWallId"))
                monitor.VideoWallId = GenericObjectHelper2.GetProperty<string>(properties, "VideoWallId");
            if (GenericObjectHelper2.Contains(properties, "MonitorState"))
                monitor.MonitorState = GenericObjectHelper2.GetProperty<string>(properties, "MonitorState");
            
            // The result can be only partly filled, so callers receive a monitor holding just the
            // supplied fields.
            return monitor;
        }
        #endregion
    }
}
