/*
 * Reads and writes site records for a master/slave site hierarchy through stored procedures, and
 * pushes a snapshot of a remote slave's site tree into the database. Every database method has the
 * same shape: inside a delegate passed to Connection.ExecuteRetryable it prepares a procedure,
 * binds parameters, then either executes it or reads rows and maps each one to a Site through the
 * nested SiteColumns binder. Queries turn a second result set into an exception.
 * SyncronizeSlaveTree walks the slave's child sites recursively, builds one Site XML element per
 * site, and sends the whole document to a single procedure. It rebuilds that document from scratch
 * whenever a site id repeats during the walk.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Xml;

using VideoOS.Management.Common;
using VideoOS.Platform;
using VideoOS.Utilities.Database;
using VideoOS.Management.VmoClient;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Holds no fields of its own; each public method builds and runs one stored procedure call per
    /// delegate run, using the preparation and binding helpers it inherits.
    /// </summary>
    internal sealed class SiteComponent : GeminiResourceComponent, ISiteComponent
    {
        /// <summary>
        /// Returns every row of admin_query_all_slave_sites in reader order; an empty result gives
        /// an empty array, not null.
        /// </summary>
        public Site[] QuerySlaveSites()
        {
            return Connection.ExecuteRetryable(() =>
            {
                // Preparation and binding sit inside the delegate, so each run of the delegate
                // starts again from PrepareStoredProcedure with freshly bound parameters.
                PrepareStoredProcedure("admin_query_all_slave_sites");
                var reader = ExecuteReader();
                var list = new List<Site>();
                while (reader.Read())
                {
                    list.Add(SiteColumns.Bind(reader));
                }
                // After all rows are read, any further result set from the procedure is treated as
                // a configuration error and aborts the call rather than being ignored.
                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();
                return list.ToArray(); 
            });
        }
        /// <summary>
        /// Overload filtered by one site id, bound as a GUID-typed parameter; it follows the same
        /// empty-result and extra-result-set rules as the parameterless version.
        /// </summary>
        public Site[] QuerySlaveSites(string siteId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_slave_sites");
                BindGuidType("@IDSite", siteId);
                var reader = ExecuteReader();
                List<Site> list = new List<Site>();
                while (reader.Read())
                {
                    list.Add(SiteColumns.Bind(reader));
                }
                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();
                return list.ToArray();
            });
        }

        /// <summary>
        /// Reads only the IDSite column of each row, through a local column binder, and returns the
        /// ids as strings instead of building full Site objects.
        /// </summary>
        public string[] QuerySlaveSiteIds(string siteId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_slave_site_ids");
                BindGuidType("@IDSite", siteId);
                var reader = ExecuteReader();
                List<string> list = new List<string>();
                var columns = new DatabaseColumnBinder("IDSite");
                while (reader.Read())
                {
                    list.Add(columns.GetString(reader));
                }
                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();
                return list.ToArray();
            });
        }

        public Site[] QuerySlaveSitesByIds(string[] siteIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_slave_sites_by_ids");
                BindIdTable("@IDSites", siteIds);
                var reader = ExecuteReader();
                List<Site> list = new List<Site>();
                while (reader.Read())
                {
                    list.Add(SiteColumns.Bind(reader));
                }
                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();
                return list.ToArray();
            });
        }

        /// <summary>
        /// Expects exactly one row: no row throws SecurityDatabaseConfigMissingRowException, and a
        /// second result set throws the extra-rows exception.
        /// </summary>
        public Site QuerySite(string siteId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_site");
                BindGuidType("@IDSite", siteId);
                var reader = ExecuteReader();
                if (!reader.Read())
                    throw new SecurityDatabaseConfigMissingRowException();
                Site site = SiteColumns.Bind(reader);
                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();
                return site;
            });
        }

        /// <summary>
        /// Like QuerySite but without a parameter; a missing row still throws, while a second
        /// result set is reported as SiteHomeNotUniqueException.
        /// </summary>
        public Site QueryHomeSite()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_home_site");
                var reader = ExecuteReader();
                if (!reader.Read())
                    throw new SecurityDatabaseConfigMissingRowException();
                Site site = SiteColumns.Bind(reader);
                if (reader.NextResult())
                    throw new SiteHomeNotUniqueException();
                return site;
            });
        }

        /// <summary>
        /// Differs from QueryHomeSite only when there is no row: it returns null instead of
        /// throwing, so callers must handle a site that has no master.
        /// </summary>
        public Site QueryMasterSite()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_master_site");
                var reader = ExecuteReader();
                if (!reader.Read())
                    return null;    // no row -> no master site, acceptable
                Site site = SiteColumns.Bind(reader);
                if (reader.NextResult())
                    throw new SiteHomeNotUniqueException();
                return site;
            });
        }

        /// <summary>
        /// Sends the full site record to site_attach_master_site, with its address array converted
        /// to one XML string by ServerAddresses.GetAsXml.
        /// </summary>
        public void AttachMasterSite(Site site)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("site_attach_master_site");
                BindGuidType("@IDSite", site.Id);
                BindNameType("@Name", site.Name);
                BindDescription("@Description", site.Description);
                BindXml("@Addresses", ServerAddresses.GetAsXml(site.Addresses));
                //extended master/slave
                BindString("@Version", site.Version, 15, false, System.Data.SqlDbType.NVarChar);
                // ServiceAccount is capped at 256 NVarChar characters and Version above at 15.
                // These methods pass false as the fourth argument, while UpdateHomeSite passes
                // true for the same fields.
                BindString("@ServiceAccount", site.ServiceAccount, 256, false, System.Data.SqlDbType.NVarChar);
                BindInt("@SynchronizationStatus", site.SynchronizationStatus);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Takes exactly the same parameters as AttachMasterSite but calls site_attach_slave_site,
        /// so a field added to one usually needs adding to the other.
        /// </summary>
        public void AttachSlaveSite(Site site)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("site_attach_slave_site");
                BindGuidType("@IDSite", site.Id);
                BindNameType("@Name", site.Name);
                BindDescription("@Description", site.Description);
                BindXml("@Addresses", ServerAddresses.GetAsXml(site.Addresses));
                //extended master/slave
                BindString("@Version", site.Version, 15, false, System.Data.SqlDbType.NVarChar);
                BindString("@ServiceAccount", site.ServiceAccount, 256, false, System.Data.SqlDbType.NVarChar);
                BindInt("@SynchronizationStatus", site.SynchronizationStatus);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Every binder here is called with allowNull set to true, or with a nullable int, so a
        /// null argument is sent as a database null rather than rejected.
        /// </summary>
        public void UpdateHomeSite(string name, string description, ServerAddress[] addresses,
            string version, string serviceAccount, int? synchronizationStatus,
            CustomProperty[] customProperties)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_update_home_site");
                BindNameType("@Name", name, true);
                BindDescription("@Description", description, true);
                // Uses the local BindServerAddresses helper instead of calling
                // ServerAddresses.GetAsXml directly, so a null array is bound as null without
                // being converted.
                BindServerAddresses("@Addresses", addresses, true);
                BindString("@Version", version, 15, true, System.Data.SqlDbType.NVarChar);
                BindString("@ServiceAccount", serviceAccount, 256, true, System.Data.SqlDbType.NVarChar);
                BindInt("@SynchronizationStatus", synchronizationStatus);
                BindCustomProperties("@custom_properties", customProperties);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Converts the array to XML only when it is non-null; for null input the XML parameter
        /// receives null, and allowNull decides whether the binder accepts it.
        /// </summary>
        private DatabaseParameter BindServerAddresses(string parameterName, ServerAddress[] addresses, bool allowNull)
        {
            string value = null;
            if (addresses != null)
                value = ServerAddresses.GetAsXml(addresses);
            return BindXml(parameterName, value, allowNull);
        }


        /// <summary>
        /// Removes a site by its id through delete_site; any effect on related rows is up to the
        /// procedure.
        /// </summary>
        public void DeleteSite(string siteId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_site");
                BindGuidType("@IDSite", siteId);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Flags the site through admin_site_mark_inconsistent. SiteColumns.Bind reads the
        /// MarkInconsistent column back as a date and uses DateTime.MinValue when it is null.
        /// </summary>
        public void MarkInconsistent(string siteId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_site_mark_inconsistent");
                BindGuidType("@IDSite", siteId);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Takes no parameters; admin_authorize_master works only on state held in the database.
        /// </summary>
        public void AuthorizeMaster()
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_authorize_master");
                ExecuteNonQuery();
            });
        }

        public void UpdateSiteState(string siteId, SiteState siteState)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_update_site_state");
                BindGuidType("@IDSite", siteId);
                // The enum is sent as its integer value, and SiteColumns.Bind casts IDSiteState
                // back the same way, so SiteState's numbering must match the stored values.
                BindInt("@IDSiteState", (int)siteState);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Sends only the id, handshake time and synchronization status, for callers that refresh
        /// liveness without rewriting the rest of the record.
        /// </summary>
        public void UpdateSiteHandshakeAndSyncStatus(Site site)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_update_site_handshake_and_sync_status");
                BindGuidType("@IDSite", site.Id);
                BindDateTime("@LastStatusHandshake", site.LastStatusHandshake);
                BindInt("@SynchronizationStatus", site.SynchronizationStatus);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Sends only the version, with the same 15-character NVarChar limit the attach and sync
        /// methods use.
        /// </summary>
        public void UpdateSiteVersion(Site site)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_update_site_version");
                BindGuidType("@IDSite", site.Id);
                BindString("@Version", site.Version, 15, false, System.Data.SqlDbType.NVarChar);
                ExecuteNonQuery();
            });
        }
        /// <summary>
        /// Sends only the service account, limited to 256 NVarChar characters.
        /// </summary>
        public void UpdateSiteServiceAccount(Site site)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_update_site_service_account");
                BindGuidType("@IDSite", site.Id);
                BindString("@ServiceAccount", site.ServiceAccount, 256, false, System.Data.SqlDbType.NVarChar);
                ExecuteNonQuery();
            });
        }
        /// <summary>
        /// Sends only the synchronization status integer for the given site id.
        /// </summary>
        public void UpdateSiteSyncStatus(Site site)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_update_site_sync_status");
                BindGuidType("@IDSite", site.Id);
                BindInt("@SynchronizationStatus", site.SynchronizationStatus);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Writes the complete site through admin_update_site_transaction. Unlike the attach
        /// methods, it also passes LastModified, so the stored modification time follows the
        /// caller's value.
        /// </summary>
        public void SyncSite(Site site)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_update_site_transaction");

                BindGuidType("@IDSite", site.Id);
                BindNameType("@Name", site.Name);
                BindDescription("@Description", site.Description);
                BindXml("@Addresses", ServerAddresses.GetAsXml(site.Addresses));
                BindDateTime("@LastModified", site.LastModified);

                //extended master/slave
                BindString("@Version", site.Version, 15, false, System.Data.SqlDbType.NVarChar);
                BindString("@ServiceAccount", site.ServiceAccount, 256, false, System.Data.SqlDbType.NVarChar);
                BindInt("@SynchronizationStatus", site.SynchronizationStatus);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Reads rows the same way as QuerySlaveSites(siteId), but from
        /// admin_query_slave_sites_complete.
        /// </summary>
        public Site[] QuerySlaveSitesComplete(string siteId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_slave_sites_complete");
                BindGuidType("@IDSite", siteId);
                var reader = ExecuteReader();
                List<Site> list = new List<Site>();
                while (reader.Read())
                {
                    list.Add(SiteColumns.Bind(reader));
                }
                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();
                return list.ToArray();
            });
        }

        /// <summary>
        /// Snapshots the slave's whole site tree and stores it in one procedure call. The top node
        /// is the slave itself, and CreateSlaveChildren adds its descendants depth-first. A
        /// repeated site id is taken to mean the tree changed while it was being read, so the pass
        /// is redone. Any exception from the walk or the database call is caught and discarded, so
        /// callers get no signal of failure.
        /// </summary>
        public void SyncronizeSlaveTree(Site slaveSite, VideoOS.Management.VmoClient.IVmoClient slaveServer)
        {
            try
            {
                XmlDocument sitesXmlDoc;
                sitesXmlDoc = new XmlDocument();
                sitesXmlDoc.LoadXml("<Sites></Sites>");

                // Note that the child sites tree can change during synchronization. If this happens we need to redo it
                bool forceResync = false;
                do
                {
                    forceResync = false;
                    // Resetting to an empty Sites root drops every node from an aborted pass,
                    // including the duplicate node that was appended before the repeat was
                    // detected.
                    sitesXmlDoc.LoadXml("<Sites></Sites>");
                    // The child collection is refreshed before every pass, so a retried walk reads
                    // it again instead of reusing the list that produced the repeat.
                    slaveServer.ManagementServer.ChildSites.Refresh(false);
                    // Ids seen in this pass. The top site's id is added first, so a child that
                    // reports the slave itself also forces a retry.
                    List<string> processedSites = new List<string>();
                    // The top node takes its master id, handshake time, version, account and sync
                    // status from the stored site, and its state is always Attached.
                    Site slaveSiteInformation = SiteComponent.SerializeVmoClientSite(slaveServer.ManagementServer, (int)SiteState.Attached, slaveSite.MasterSiteId, slaveSite.LastStatusHandshake, (int)SiteType.Slave, slaveSite.Version, slaveSite.ServiceAccount, slaveSite.SynchronizationStatus);
                    CreateSiteXmlNode(sitesXmlDoc, slaveSiteInformation);
                    processedSites.Add(slaveSiteInformation.Id);
                    // The document is cleared at the start of each pass, so a retried pass
                    // rebuilds the full set of Site nodes from scratch.
                    forceResync = CreateSlaveChildren(slaveServer.ManagementServer.ChildSites, sitesXmlDoc, processedSites);
                } while (forceResync);
                    
                // Reached only after a pass finishes without a repeated id; the entire tree goes
                // to the database as the single @SiteXmlDefinition XML parameter.
                Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("site_syncronize_slave_site");
                    BindXml("@SiteXmlDefinition", sitesXmlDoc.InnerXml);
                    ExecuteNonQuery();
                });
            }
            catch { }
        }

        /// <summary>
        /// Depth-first walk: for each child it appends a Site node, checks its id against
        /// processedSites, then recurses into that child's children. The first repeat anywhere
        /// below returns true and unwinds every level without finishing the walk, and a null
        /// collection ends its branch with false. Example: S has children A and C, and C lists A
        /// again; nodes S, A, C, A are appended and the second A returns true.
        /// </summary>
        private bool CreateSlaveChildren(ChildSiteCollection childSites, XmlDocument sitesXmlDoc, List<string> processedSites)
        {
            if (childSites == null)
                return false;
            // ToArray iterates over a copy, so the loop covers the children present when this
            // level started.
            foreach (ChildSite slaveSite in childSites.ToArray())
            {
                // The parent is the child's ParentSite when one is set, otherwise the management
                // server it belongs to. Either id is uppercased with the invariant culture to
                // match the Id format that SerializeVmoClientSite produces.
                string parentSiteId = null;
                if (slaveSite.ParentSite != null)
                    parentSiteId = slaveSite.ParentSite.Id.ToString().ToUpper(CultureInfo.InvariantCulture);
                else
                    parentSiteId = slaveSite.ManagementServer.Id.ToString().ToUpper(CultureInfo.InvariantCulture);

                // Connection state, handshake time, version, account and sync status are taken
                // from the live ChildSite; its Version is converted to a string here.
                Site slaveSiteInformation = SiteComponent.SerializeVmoClientSite(slaveSite, (int)slaveSite.ConnectionState, parentSiteId, slaveSite.LastConfirmedHandshake, (int)SiteType.Slave, slaveSite.Version.ToString(), slaveSite.ServiceAccount, slaveSite.SynchronizationStatus);
                CreateSiteXmlNode(sitesXmlDoc, slaveSiteInformation);
                // The check runs after the node is appended, so a repeated site leaves one extra
                // node, which the caller's reset of the document discards.
                if (processedSites.Contains(slaveSiteInformation.Id))
                    return true; //force recreate the slave tree
                processedSites.Add(slaveSiteInformation.Id);

                // next
                if (CreateSlaveChildren(slaveSite.ChildSites, sitesXmlDoc, processedSites))
                    return true; //force recreate the slave tree
            }
            return false;   // no forced resync
        }

        /// <summary>
        /// Builds one Site element with fixed child element names and appends it under the document
        /// root. These element names and text formats are what site_syncronize_slave_site receives,
        /// so changing them changes the procedure's input.
        /// </summary>
        private static void CreateSiteXmlNode(XmlDocument sitesXml, Site slaveSite)
        {
            XmlNode siteNode = sitesXml.CreateNode(XmlNodeType.Element, "Site", null);
            {
                XmlNode id = sitesXml.CreateNode(XmlNodeType.Element, "SiteId", null);
                id.InnerText = slaveSite.Id;
                siteNode.AppendChild(id);
                XmlNode masterSiteId = sitesXml.CreateNode(XmlNodeType.Element, "MasterSiteId", null);
                masterSiteId.InnerText = slaveSite.MasterSiteId;
                siteNode.AppendChild(masterSiteId);
                XmlNode name = sitesXml.CreateNode(XmlNodeType.Element, "Name", null);
                name.InnerText = slaveSite.Name;
                siteNode.AppendChild(name);
                XmlNode description = sitesXml.CreateNode(XmlNodeType.Element, "Description", null);
                description.InnerText = slaveSite.Description;
                siteNode.AppendChild(description);
                XmlNode addresses = sitesXml.CreateNode(XmlNodeType.Element, "Addresses", null);
                // The address XML from ServerAddresses.GetAsXml is set as InnerText, so it is
                // escaped and carried as text rather than as nested child elements.
                addresses.InnerText = ServerAddresses.GetAsXml(slaveSite.Addresses);
                siteNode.AppendChild(addresses);
                XmlNode lastModified = sitesXml.CreateNode(XmlNodeType.Element, "LastModified", null);
                // The "s" pattern gives a culture-independent sortable yyyy-MM-ddTHH:mm:ss form
                // with no time zone.
                lastModified.InnerText = slaveSite.LastModified.ToString("s", CultureInfo.InvariantCulture.DateTimeFormat);
                siteNode.AppendChild(lastModified);
                // The element is named LastConfirmedHandshake but is filled from the site's
                // LastStatusHandshake value.
                XmlNode connectionState = sitesXml.CreateNode(XmlNodeType.Element, "LastConfirmedHandshake", null);
                connectionState.InnerText = slaveSite.LastStatusHandshake.ToString("s", CultureInfo.InvariantCulture.DateTimeFormat);
                siteNode.AppendChild(connectionState);
                XmlNode siteState = sitesXml.CreateNode(XmlNodeType.Element, "SiteState", null);
                // The state is written as its integer value, not its enum name.
                siteState.InnerText = ((int)slaveSite.ConnectionState).ToString(CultureInfo.InvariantCulture);
                siteNode.AppendChild(siteState);
                //extended master/slave
                XmlNode version = sitesXml.CreateNode(XmlNodeType.Element, "Version", null);
                version.InnerText = slaveSite.Version;
                siteNode.AppendChild(version);
                XmlNode serviceAccount = sitesXml.CreateNode(XmlNodeType.Element, "ServiceAccount", null);
                serviceAccount.InnerText = slaveSite.ServiceAccount;
                siteNode.AppendChild(serviceAccount);
                XmlNode syncStatus = sitesXml.CreateNode(XmlNodeType.Element, "SynchronizationStatus", null);
                syncStatus.InnerText = slaveSite.SynchronizationStatus.ToString(CultureInfo.InvariantCulture);
                siteNode.AppendChild(syncStatus);
    
            }

            // DocumentElement is the Sites root that the caller loaded, so the document must
            // already have that root before this is called.
            sitesXml.DocumentElement.AppendChild(siteNode);
        }

        /// <summary>
        /// Builds a Site object: identity, name, description, addresses and LastModified come from
        /// the VMO site, and every other field comes from the arguments. Id is uppercased with the
        /// invariant culture, so ids from different sources compare equal as strings in
        /// processedSites.
        /// </summary>
        public static Site SerializeVmoClientSite(VideoOS.Management.VmoClient.ISite vmoSite, int connectionState,
            string masterSiteId, DateTime lastStatusHandshake, int siteType, string version, string serviceAccount, int synchronizationStatus)
        {
            Site retSite = new Site();

            retSite.Id = vmoSite.Id.ToString().ToUpper(CultureInfo.InvariantCulture);
            retSite.Name = vmoSite.Name;
            retSite.Description = vmoSite.Description;
            List<ServerAddress> addresses = new List<ServerAddress>();
            foreach (var vmoaddress in vmoSite.Addresses)
            {
                ServerAddress sa = new ServerAddress();
                // OriginalString keeps the URL text as it was given rather than the normalized Uri
                // form. The address type is cast between enums, so the two must share numbering.
                sa.URL = vmoaddress.ServerUrl.OriginalString;
                sa.Type = (ServerAddressType)vmoaddress.AddressType;
                addresses.Add(sa);
            }
            retSite.Addresses = addresses.ToArray();
            retSite.LastModified = vmoSite.LastModified;
            retSite.ConnectionState = (SiteState)connectionState;
            retSite.MasterSiteId = masterSiteId;
            retSite.LastStatusHandshake = lastStatusHandshake;
            retSite.SiteType = (SiteType)siteType;
            retSite.Version = version;
            retSite.ServiceAccount = serviceAccount;
            retSite.SynchronizationStatus = synchronizationStatus;

            return retSite;
        }

        /// <summary>
        /// Maps one row of the current result set to a Site by column name. The binders are static
        /// fields created once and shared by every call.
        /// </summary>
        private static class SiteColumns
        {
            public static Site Bind(DatabaseDataReader reader)
            {
                Site site = new Site();

                site.Id = IDSite.GetString(reader);
                site.SiteType = (SiteType)IDSiteType.GetInt32(reader);
                site.Name = Name.GetString(reader);
                site.Description = Description.GetString(reader);
                site.ConnectionState = (SiteState)IDSiteState.GetInt32(reader);
                site.LastModified = LastModified.GetDateTime(reader);
                site.LastStatusHandshake = LastStatusHandshake.GetDateTime(reader);

                // The Addresses column holds XML, which ServerAddresses.GetFromXml turns back into
                // the address array.
                string addresses = Addresses.GetString(reader);
                site.Addresses = ServerAddresses.GetFromXml(addresses).ToArray();

                //inconsistent master/slave hierarchy
                site.MarkedInconsistent = MarkedInconsistent.GetDateTime(reader, true, DateTime.MinValue);
                // IDSiteMaster is read with the nullable flag, and MarkInconsistent above falls
                // back to DateTime.MinValue when null.
                site.MasterSiteId = IDSiteMaster.GetString(reader, true);

                //extended master/slave
                if (site.SiteType == SiteType.Home)
                    site.Version = GeminiApplicationCore.ServerVersion().ToString(4);
                else
                {
                    string version = Version.GetString(reader);
                    if (string.IsNullOrEmpty(version.Trim()))
                        site.Version = new Version(0, 0, 0, 0).ToString(4);
                    else
                        site.Version = version;
                }
                
                site.ServiceAccount = ServiceAccount.GetString(reader);
                site.SynchronizationStatus = SynchronizationStatus.GetInt32(reader);

                // SlaveSiteRelations holds a semicolon-separated id list, so "A;B" becomes ["A",
                // "B"]; null or empty text gives an empty array, never null.
                string slaveSites = SiteRelations.GetString(reader, true);
                if (!string.IsNullOrEmpty(slaveSites))
                {
                    site.RelatedSlaveSiteIds = slaveSites.Split(new char[] { ';' });
                }
                else
                    site.RelatedSlaveSiteIds = new string[0];
                return site;
            }

            /// <summary>
            /// Each procedure whose rows go through Bind must return every one of these columns
            /// under exactly these names.
            /// </summary>
            static DatabaseColumnBinder IDSite = new DatabaseColumnBinder("IDSite");
            static DatabaseColumnBinder IDSiteType = new DatabaseColumnBinder("IDSiteType");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            static DatabaseColumnBinder IDSiteState = new DatabaseColumnBinder("IDSiteState");
            static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            static DatabaseColumnBinder LastStatusHandshake = new DatabaseColumnBinder("LastStatusHandshake");
            static DatabaseColumnBinder Addresses = new DatabaseColumnBinder("Addresses");

            //inconsistent master/slave hierarchy
            static DatabaseColumnBinder MarkedInconsistent = new DatabaseColumnBinder("MarkInconsistent");
            /// <summary>
            /// The MarkedInconsistent binder reads the column named MarkInconsistent, and
            /// SiteRelations reads SlaveSiteRelations.
            /// </summary>
            static DatabaseColumnBinder IDSiteMaster = new DatabaseColumnBinder("IDSiteMaster");

            //extended master/slave
            static DatabaseColumnBinder Version = new DatabaseColumnBinder("Version");
            static DatabaseColumnBinder ServiceAccount = new DatabaseColumnBinder("ServiceAccount");
            static DatabaseColumnBinder SynchronizationStatus = new DatabaseColumnBinder("SynchronizationStatus");
            static DatabaseColumnBinder SiteRelations = new DatabaseColumnBinder("SlaveSiteRelations");
        }
    }
}
