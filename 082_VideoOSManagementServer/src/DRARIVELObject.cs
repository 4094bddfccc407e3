using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi.AccessControl;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Class containing information about a DRARIVEL object
    /// </summary>
    public sealed class DRARIVELObject
    {
        internal string Id { get; set; }
        internal string Name { get; set; }
        internal string Kind { get; set; }
        internal string SubKind { get; set; }
        internal string PluginId { get; set; }
        internal string CustomData { get; set; }

        internal DateTime CreatedDate { get; set; }
        internal DateTime LastModified { get; set; }

        internal string RelationIds { get; set; }

        internal string ParentGroupId { get; set; }

        /// <summary>
        /// Query a list of DRARIVEL Objects
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="serverGroupId">The id of the Server Group the DRARIVEL Objects are assigned. If null id is passed CurrentServerGroupId will be used.</param>
        /// <param name="checkApplicationPermission">If true permission for viewing the DRARIVEL Objects will be cheked. Should be true when called from client, and false if called internally</param>
        /// <returns>Queried DRARIVEL Objects</returns>
        internal static DRARIVELObject[] QueryDRARIVELObjects(IGeminiRequestContext requestContext, string serverGroupId, bool checkApplicationPermission)
        {
            // The final true lets serverGroupId be null. Per the parameter doc, the component then
            // uses the current server group.
            Validation.CheckObjectId(ref serverGroupId, "serverGroupId", true);
            if (checkApplicationPermission)
                requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            using (IMIPObjectComponent componentConnection = requestContext.CreateDRARIVELObjectComponent())
            {
                DRARIVELObject[] drarivelObjects = componentConnection.QueryDRARIVELObjects(serverGroupId);

                return drarivelObjects;
            }
        }


        /// <summary>
        /// Query the DRARIVEL Object with a specific DRARIVELObjectId. Null if not found.
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="drarivelObjectId">The DRARIVEL Object Id for the DRARIVEL Object to find</param>
        /// <returns>Queried DRARIVEL Object with DRARIVELObjectId or null</returns>
        internal static DRARIVELObject QueryDRARIVELObject(IGeminiRequestContext requestContext, string drarivelObjectId)
        {
            Validation.CheckObjectId(ref drarivelObjectId, "drarivelObjectId", false);
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            using (IMIPObjectComponent componentConnection = requestContext.CreateDRARIVELObjectComponent())
            {
                DRARIVELObject drarivelObject = componentConnection.QueryDRARIVELObject(drarivelObjectId);

                return drarivelObject;
            }
        }


        /// <summary>
        /// Queries DRARIVEL Objects with the specified ids.
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="drarivelObjectIds">Ids of the DRARIVEL Object to retrieve</param>
        /// <param name="needAdminSecurity">True if check of administrate permission is needed</param>
        /// <returns>Queried DRARIVEL Objects with drarivelObjectIds</returns>
        internal static DRARIVELObject[] QueryDRARIVELObjectsByIds(IGeminiRequestContext requestContext, string[] drarivelObjectIds, bool needAdminSecurity)
        {
            // Internal callers may pass false to skip the GENERIC_READ check.
            if (needAdminSecurity)
                requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            using (IMIPObjectComponent componentConnection = requestContext.CreateDRARIVELObjectComponent())
            {
                DRARIVELObject[] drarivelObjects = componentConnection.QueryDRARIVELObjectsByIds(drarivelObjectIds);

                return drarivelObjects;
            }
        }

        /// <summary>
        /// Queries DRARIVEL Objects of the specified kind.
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="kind">The kind of the DRARIVEL Object to retrieve</param>
        /// <param name="subKind">The subKind of the DRARIVEL Object to retrieve</param>
        /// <returns>Queried DRARIVEL Objects</returns>
        internal static DRARIVELObject[] QueryDRARIVELObjectsByKind(IGeminiRequestContext requestContext, string kind, string subKind)
        {
            // No application permission is checked here, unlike the other queries. kind is
            // required and subKind may be null.
            Validation.CheckObjectId(ref kind, "kind", false);
            Validation.CheckObjectId(ref subKind, "subKind", true);

            using (IMIPObjectComponent componentConnection = requestContext.CreateDRARIVELObjectComponent())
            {
                DRARIVELObject[] drarivelObjects = componentConnection.QueryDRARIVELObjectsByKind(kind, subKind);

                return drarivelObjects;
            }
        }

        /// <summary>
        /// Create a DRARIVEL Object with the specified properties.
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="id">The id of the DRARIVEL Obejct</param>
        /// <param name="parentId">The id of the parent DRARIVEL Object. Can be null if Kind is not Group</param>
        /// <param name="name">The name of the DRARIVEL Opject. Must be unique under same parent</param>
        /// <param name="kind">The kind of the DRARIVEL Object</param>
        /// <param name="subKind">Ther SubKind of the DRARIVEL Object</param>
        /// <param name="pluginId">The PluginId of the plugin that creatred the DRARIVEL Object</param>
        /// <param name="customData">The custom data stored for this DRARIVEL Object</param>
        /// <returns>Created DRARIVEL Object</returns>
        internal static DRARIVELObject CreateDRARIVELObject(IGeminiRequestContext requestContext, string id, string parentId, string name, string kind, string subKind, string pluginId, string customData)
        {
            // parentId and customData are passed to the component without validation.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            Validation.CheckName(name, "name");
            Validation.CheckObjectId(id, "id", false);
            Validation.CheckObjectId(kind, "kind", false);
            Validation.CheckObjectId(subKind, "subKind", true);
            Validation.CheckObjectId(pluginId, "pluginId", false);
            //Convert id to required formatting...
            id = GeminiResourceComponent.GetGuid(id);
            using (IMIPObjectComponent componentConnection = requestContext.CreateDRARIVELObjectComponent())
            {
                // The object is created first because the group membership added next refers to
                // its converted id.
                componentConnection.CreateDRARIVELObject(id, parentId, name, kind, subKind, pluginId, customData);

                // If it is a Group, add it as a member of the basic group
                if (string.CompareOrdinal(kind, "6d3bdb33-d913-470f-8784-3dd4ee94db8c") == 0)
                {
                    // Objects whose kind is the group kind are made members of the basic group, so
                    // new groups always start inside it.
                    GroupMemberUtility.AddMember(requestContext, "9EA76B67-E0FF-4A8F-A904-F4DB1DB6A9CF", id);
                }

                // Notification is only attempted; its result is not awaited or checked.
                Integration.TryNotifyServerAsync();

                // The object is read back through the same component, so the result shows the
                // stored form of the id.
                return FindDRARIVELObject(requestContext, componentConnection, id);
            }
        }

        /// <summary>
        /// Update a DRARIVEL Object with the specified properties.
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="id">The id of the DRARIVEL Obejct</param>
        /// <param name="name">The name of the DRARIVEL Opject. Must be unique under same parent</param>
        /// <param name="customData">The custom data stored for this DRARIVEL Object</param>
        /// <returns>Updated DRARIVEL Object</returns>
        internal static DRARIVELObject UpdateDRARIVELObject(IGeminiRequestContext requestContext, string id, string name, string customData)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            // Unlike create, the id is not converted with GetGuid before it is passed to the
            // component.
            Validation.CheckObjectId(id, "id", false);
            Validation.CheckName(name, "name");

            using (IMIPObjectComponent componentConnection = requestContext.CreateDRARIVELObjectComponent())
            {
                componentConnection.UpdateDRARIVELObject(id, name, customData);

                Integration.TryNotifyServerAsync();

                return FindDRARIVELObject(requestContext, componentConnection, id); ;
            }
        }

        /// <summary>
        /// Delete a DRARIVEL Object.
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="drarivelObjectId">The Id of the DRARIVEL Objet to delete</param>
        internal static void DeleteDRARIVELObject(IGeminiRequestContext requestContext, string drarivelObjectId)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            Validation.CheckObjectId(ref drarivelObjectId, "drarivelObject", false);

            using (IMIPObjectComponent componentConnection = requestContext.CreateDRARIVELObjectComponent())
            {
                // Deleting an unknown id does nothing here, but servers are still notified
                // afterwards.
                DRARIVELObject drarivelObject = componentConnection.QueryDRARIVELObject(drarivelObjectId);

                if (drarivelObject != null)
                {
                    // A group's memberships are removed before the object itself is deleted.
                    if (string.CompareOrdinal(drarivelObject.Kind, "6d3bdb33-d913-470f-8784-3dd4ee94db8c") == 0)
                    {
                        GroupMemberUtility.RemoveMember(requestContext, null, null, drarivelObjectId);
                    }

                    componentConnection.DeleteDRARIVELObject(drarivelObjectId);
                }
            }
            Integration.TryNotifyServerAsync();
        }

        private static DRARIVELObject FindDRARIVELObject(IGeminiRequestContext requestContext, IMIPObjectComponent drarivelComponent, string drarivelObjectId)
        {
            var useLocalComponent = false;
            try
            {
                if (drarivelComponent == null)
                {
                    drarivelComponent = requestContext.CreateDRARIVELObjectComponent();
                    useLocalComponent = true;
                }
                var drarivelObject = drarivelComponent.QueryDRARIVELObject(drarivelObjectId);
                return drarivelObject;
            }
            finally
            {
                if (useLocalComponent)
                    drarivelComponent.Dispose();
            }
        }
    }
}
