using System;
using System.Collections.Generic;
using System.Security.Principal;
using VideoOS.Common.Integration.Security;
using System.ServiceModel.Description;
using System.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.Management.Server;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Database;
using System.IdentityModel.Tokens.Jwt;
using System.Diagnostics.CodeAnalysis;
using VideoOS.IdentityServer.Common;


namespace VideoOS.Management.Server
{
    /// <summary>
    /// One handler serves all three entity names; the name returned for a site depends on its
    /// SiteType, not on the name asked for.
    /// </summary>
    [EntityName("MasterSite")]
    [EntityName("ChildSite")]
    [EntityName("Site")]
    internal class SitesGeneric: IGenericObjectSupport2
    {
        /// <summary>
        /// Query a Site with specified id, only Site that the user has privileges would be 
        /// returned
        /// </summary>
        /// <param name="requestContext">the context of request</param>
        /// <param name="entityName">It is Site</param>
        /// <param name="id">The id of Site</param>
        /// <param name="propertiesToLoad">Properties to load, not used</param>
        /// <param name="clientVersion">Client version, not used here</param>
        /// <returns>A GenericObject2 representation of Site</returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            Site site = null;
            try
            {
                // Returns null to the caller when the site is hidden or missing, instead of
                // failing the whole request.
                site = Site.QuerySite(requestContext, id);
            }
            catch (System.UnauthorizedAccessException)
            {
                //Raised when service account doesnt haveread permission on the object.
                //This feature would be hidden in the friendly UI instead of breaking the whole admin tool.
            }
            catch (SecurityObjectDoesNotExistException)
            {
                //Probably an orphan slave site exist with no longer a corresponding slave site object in master site db.
            }

            // A null site, or one that is neither master nor child, yields null.
            return ConvertToGenericObject2(site);
        }
        /// <summary>
        /// Queries for Sites. It should always return all sites regardless of whether the user has privileges
        /// on 
        /// </summary>
        /// <param name="requestContext">the context of request</param>
        /// <param name="ids">the id of the object to query</param>
        /// <param name="propertiesToLoad">Properties to load, not used</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns>GenericObject2[] as collection of sites.</returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Clients reporting version 0 get the legacy query; any version of 1 or more gets the
            // current one.
            return ConvertToGenericObject2s(clientVersion >= 1 ? Site.QuerySites(requestContext, ids) : Site.QuerySitesLegacy(requestContext, ids));
        }
        /// <summary>
        /// Query the ids of the Object with specified type that meets the criteria specified in targetFilters
        /// </summary>
        /// <param name="requestContext">the context of request</param>
        /// <param name="entityName"> id of the object type</param>
        /// <param name="parentEntityName">id of the object parent type</param>
        /// <param name="parentId"> the id of the parent object</param>
        /// <param name="propertiesToLoad">Properties to load</param>
        /// <param name="clientVersion">Client version</param>
        /// <returns></returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            //Pseudo relation: the Site on top hierarchy is starting point, which represent the ManagementServer itself.
            //With this pseudo relation, admin tool can easily implement management root node and show all Site tree nodes under sub tree.
            if (string.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
                return (clientVersion >= 1 ? Site.QuerySlaveSiteIds(requestContext, parentId) : Site.QuerySlaveSiteIdsLegacy(requestContext, parentId));
            
            // Child sites of a child site are found the same way as those under the management
            // server root, by parent id.
            if (string.Equals(parentEntityName, "ChildSite", StringComparison.Ordinal)
                && string.Equals(entityName, "ChildSite", StringComparison.Ordinal))
                return (clientVersion >= 1 ? Site.QuerySlaveSiteIds(requestContext, parentId) : Site.QuerySlaveSiteIdsLegacy(requestContext, parentId));

            // Any other parent and entity combination has no children here.
            return new string[0];
        }
        /// <summary>
        /// Creating a Site is not supported
        /// </summary>
        /// <param name="requestContext">the context of request</param>
        /// <param name="entityName"> The entityname (Site) of the object</param>
        /// <param name="properties">The properties of the object</param>
        /// <returns>Never returns, always throws NotSupportedException</returns>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Sites change only through the attach operations, never through generic create.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Updating a Site is not supported
        /// </summary>
        /// <param name="requestContext">the context of request</param>
        /// <param name="genericObject"> The genericobject containing the desired properties</param>
        /// <returns></returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Deleting a Site is not supported
        /// </summary>
        /// <param name="requestContext">the context of request</param>
        /// <param name="id"> The id of the Site to delete</param>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Attach a slave site to this master site.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="slaveSiteId"></param>
        /// <param name="slaveSiteAddressesXml"></param>
        /// <param name="slaveSiteVersion"></param>
        /// <returns></returns>
        internal static GenericObject2 AttachSlaveSite(IGeminiRequestContext requestContext, string slaveSiteId, string slaveSiteAddressesXml, string slaveSiteVersion)
        {
            // The cast assumes GetFromXml returns a List of ServerAddress; any other type throws
            // InvalidCastException.
            ServerAddress[] slaveSiteAddresses = ((List<ServerAddress>)ServerAddresses.GetFromXml(slaveSiteAddressesXml)).ToArray();
            return ConvertToGenericObject2(Site.AttachSlaveSite(requestContext, slaveSiteId, slaveSiteAddresses, slaveSiteVersion));
        }

        internal static GenericObject2 AttachMasterSite(IGeminiRequestContext requestContext, string masterSiteId, string masterSiteAddressesXml, string masterSiteVersion)
        {
            ServerAddress[] masterSiteAddresses = ((List<ServerAddress>)ServerAddresses.GetFromXml(masterSiteAddressesXml)).ToArray();
            return ConvertToGenericObject2(Site.AttachMasterSite(requestContext, masterSiteId, masterSiteAddresses, masterSiteVersion));
        }

        internal static GenericObject2 AuthroizeMaster(GeminiRequestContext requestContext)
        {
            return ConvertToGenericObject2(Site.AuthorizeMaster(requestContext));
        }

        /// <summary>
        /// convert Site into GenericObject2
        /// </summary>
        /// <param name="site"> Site object that will get converted </param>
        /// <returns> converted GenericObject </returns>
        private static GenericObject2 ConvertToGenericObject2(Site site)
        {
            // Keeps callers from having to check for an unauthorised or missing site.
            if (site == null)
                return null;

            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", site.Id));
            properties.Add(new ObjectProperty2("Name", site.Name));
            properties.Add(new ObjectProperty2("Description", site.Description));
            properties.Add(new ObjectProperty2("LastModified", site.LastModified));
            // Addresses travel as XML, the same form the attach methods parse on the way in.
            properties.Add(new ObjectProperty2("Addresses", ServerAddresses.GetAsXml(site.Addresses)));
            properties.Add(new ObjectProperty2("ConnectionState", site.ConnectionState.ToString()));
            properties.Add(new ObjectProperty2("LastStatusHandshake", site.LastStatusHandshake));
            properties.Add(new ObjectProperty2("MarkedInconsistent", site.MarkedInconsistent));
            properties.Add(new ObjectProperty2("MasterSiteId", site.MasterSiteId));
            properties.Add(new ObjectProperty2("ServiceAccount", site.ServiceAccount));
            properties.Add(new ObjectProperty2("SynchronizationStatus", site.SynchronizationStatus));
            properties.Add(new ObjectProperty2("Version", site.Version));

            List<RelationProperty> relationProperties = new List<RelationProperty>();
            // A site with no related slave list simply has no relations, not an error.
            if (site.RelatedSlaveSiteIds != null)
            {
                foreach (string slaveSiteId in site.RelatedSlaveSiteIds)
                    relationProperties.Add(new RelationProperty("Site", slaveSiteId));
            }

            if (site.SiteType == SiteType.Slave)
                return new GenericObject2(site.Id, "ChildSite", properties.ToArray(), relationProperties.ToArray());
            if (site.SiteType == SiteType.Master)
                return new GenericObject2(site.Id, "MasterSite", properties.ToArray(), relationProperties.ToArray());
            // Sites of any other type are dropped; ConvertToGenericObject2s skips these nulls.
            return null;
        }

        private static GenericObject2[] ConvertToGenericObject2s(Site[] sites)
        {
            List<GenericObject2> converted = new List<GenericObject2>();
            // Throws if sites is null; an empty array gives an empty result.
            foreach (Site site in sites)
            {
                GenericObject2 go = ConvertToGenericObject2(site);
                if (go != null)
                    converted.Add(go);
            }

            return converted.ToArray();
        }
    }
}
