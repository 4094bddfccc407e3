using System;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// The component responsible for management of child (slave) sites
	/// </summary>
	public interface ISiteComponent : IDisposable
	{
		/// <summary>
		/// Attach master site.
		/// </summary>
		/// <param name="site">Site object to attach to</param>
		void AttachMasterSite(Site site);

		/// <summary>
		/// Attach a child slave site.
		/// </summary>
		/// <param name="site">Site object to attach to</param>
		void AttachSlaveSite(Site site);

		/// <summary>
		/// Authorize the master site.
		/// </summary>
		void AuthorizeMaster();

		/// <summary>
		/// Remove the site from the site tree with all its child sites.
		/// </summary>
		/// <param name="siteId">ID of the site</param>
		void DeleteSite(string siteId);

		/// <summary>
		/// Marks the site and any children it has as being inconsistent.
		/// </summary>
		/// <param name="siteId">ID of the site</param>
		void MarkInconsistent(string siteId);

		/// <summary>
		/// Queries the home site.
		/// </summary>
		/// <returns>Site object</returns>
		Site QueryHomeSite();

		/// <summary>
		/// Query master site.
		/// </summary>
		/// <returns>Site object</returns>
		Site QueryMasterSite();

		/// <summary>
		/// Query information about a site
		/// </summary>
		/// <param name="siteId">ID of the site</param>
		/// <returns>Site object</returns>
		Site QuerySite(string siteId);

		/// <summary>
		/// Query the ids of the children child sites of this site.
		/// </summary>
		/// <param name="siteId">ID of the site</param>
		/// <returns>List of the id of the sub sites</returns>
		string[] QuerySlaveSiteIds(string siteId);

		/// <summary>
		/// Query all child sites directly connected under the home site.
		/// </summary>
		/// <returns>List of the child sites</returns>
		Site[] QuerySlaveSites();

		/// <summary>
		/// Query the child sites of this site.
		/// </summary>
		/// <param name="siteId">ID of the site</param>
		/// <returns>List of the sub sites</returns>
		Site[] QuerySlaveSites(string siteId);

		/// <summary>
		/// Query child sites by ids.
		/// </summary>
		/// <param name="siteIds">IDs of sites to query.</param>
		/// <returns>List of the requested sites</returns>
		Site[] QuerySlaveSitesByIds(string[] siteIds);

		/// <summary>
		/// Query the complete child site tree structure beloging to a site.
		/// </summary>
		/// <param name="siteId">ID of the site</param>
		/// <returns>List of the child sites</returns>
		Site[] QuerySlaveSitesComplete(string siteId);

		/// <summary>
		/// Synchronize this site with the slave site (a.k.a. back up the slave)
		/// </summary>
		/// <param name="slaveSite">Site object</param>
		/// <param name="slaveServer">Slave server.</param>
		void SyncronizeSlaveTree(Site slaveSite, VmoClient.IVmoClient slaveServer);

		/// <summary>
		/// This method ensures that local server tree information is propagated to the slave.
		/// This needs to be tested before it can be exposed.
		/// </summary>
		/// <param name="site">Site object</param>
		void SyncSite(Site site);

		/// <summary>
		/// Update the home site object.
		/// </summary>
		/// <param name="name">Site name</param>
		/// <param name="description">Site description</param>
		/// <param name="addresses">Network addresses</param>
		/// <param name="version">Version</param>
		/// <param name="serviceAccount">Service account</param>
		/// <param name="synchronizationStatus">Synchronization status</param>
		/// <param name="customProperties">Custom metadata</param>
		void UpdateHomeSite(string name, string description, VideoOS.Management.Common.ServerAddress[] addresses, string version, string serviceAccount, int? synchronizationStatus, CustomProperty[] customProperties);

		/// <summary>
		/// Internal use by security service
		/// </summary>
		/// <param name="site">Site to update</param>
		void UpdateSiteHandshakeAndSyncStatus(Site site);

		/// <summary>
		/// Internal use by security service.
		/// </summary>
		/// <param name="site">Site to update</param>
		void UpdateSiteServiceAccount(Site site);

		/// <summary>
		/// Internal use by security service.
		/// </summary>
		/// <param name="siteId">ID of the site</param>
		/// <param name="siteState">Site state</param>
		void UpdateSiteState(string siteId, SiteState siteState);

		/// <summary>
		/// Internal use by security service.
		/// </summary>
		/// <param name="site">Site to update</param>
		void UpdateSiteSyncStatus(Site site);

		/// <summary>
		/// Internal use by security service.
		/// </summary>
		/// <param name="site">Site to update</param>
		void UpdateSiteVersion(Site site);
	}
}
