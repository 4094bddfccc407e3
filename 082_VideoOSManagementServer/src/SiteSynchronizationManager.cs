/*
 * Keeps the locally stored records of a site hierarchy in step with the live servers they
 * describe. Each entry point takes one stored Site (home, slave or master) and opens connections
 * through a SiteConnectorFactory built over a token store created for that call. It then reads the
 * remote version and server information, normalizes service account names, and writes results back
 * through ISiteComponent instances created from the request context. Before connecting, each sync
 * method sets the handshake time and resets the synchronization status to 0; each failing step
 * sets its own status code, persists it, then throws. Slave sync compares the stored slave tree
 * with the live one and has it rebuilt only when they differ.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Principal;

using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;


namespace VideoOS.Management.Server
{
    /// <summary>
    /// Has only static methods and no fields, so every call builds its own connector, token store
    /// and site components and shares no state with any other call.
    /// </summary>
    internal class SiteSynchronizationManager
    {
        #region Main partial Sync functions

        /// <summary>
        /// Refreshes the stored home site from a connection the home server makes to its own
        /// configured addresses. It persists the detected version, then the normalized service
        /// account, and finally the full home site record. A null site or one whose SiteType is not
        /// Home is ignored without any message. Each failing step stores its own status code before
        /// an exception leaves the method, so callers must expect both a thrown exception and a
        /// changed stored status.
        /// </summary>
        internal static void SynchronizeHomeSite(IGeminiRequestContext requestContext, Site homeSite)
        {
            if (homeSite != null && homeSite.SiteType == SiteType.Home)
            {
                // Starts null because a failed connection never assigns it; the finally block then
                // skips it.
                IVmoClient client = null;
                // Created before the try so the finally block can dispose it on every path,
                // including the throws below.
                SiteTokenCacheStore store = new SiteTokenCacheStore();
                try
                {
                    // Create RemoteSite of HomeSite where HomeSite's Id is the Name
                    RemoteSite homeSiteHomeCopy = new RemoteSite(homeSite.Id,
                        homeSite.Addresses,
                        new ServerVersion(homeSite.Version));

                    // The factory is built over this call's token store, and the finally block
                    // disposes the store after the client, so the store outlives every client
                    // obtained through this connector.
                    ISiteConnectorFactory factory = new SiteConnectorFactory(store, new ClientTokenSettings("GrantValidatorClient"));

                    // Create a Site Connector
                    ISiteConnector connector = factory.Create();

                    // These values are set in memory only; they reach storage when a failure path
                    // calls UpdateSiteHandshakeAndSyncStatus, or as the status passed to
                    // UpdateHomeSite at the end. A run that passes every check therefore carries
                    // status 0 into that final update.
                    homeSite.LastStatusHandshake = DateTime.UtcNow;
                    homeSite.SynchronizationStatus = 0;

                    // Get the first possible connection from addresslist
                    ISiteConnectionResult connectionResultHomeSite = connector.GetSiteConnection(new SiteConnectionInfoWindows(homeSiteHomeCopy, true, true));

                    // A failed connection is stored as status 101. The message prefers the text of
                    // the high-priority exception and falls back to FormatExceptions when the
                    // result carries none.
                    if (connectionResultHomeSite.IsFail)
                    {
                        string errMsg =
                            string.Format(CultureInfo.InvariantCulture, "Server-to-Server connection error. Failed to connect to home site '{0}','{1}' from the home site ifself using the addresses configured for the home site. Exception='{2}'", homeSite.Id, homeSite.Name, connectionResultHomeSite.HighPriorityException?.ExceptionFound?.ToString() ?? connectionResultHomeSite.FormatExceptions());
                        GeminiTrace.Warning(TraceType.General, "SynchronizeHomeSite: {0}", errMsg);
                        homeSite.SynchronizationStatus = 101;
                        // Storage is written before the throw, so the stored status reflects this
                        // failure even though the method then exits with an exception. When the
                        // result carries a specific exception, that object is thrown as is;
                        // throwing a stored exception object this way restarts its stack trace at
                        // this point.
                        UpdateSiteHandshakeAndSyncStatus(requestContext, homeSite);

                        // If we have a client certificate exception then that is more informative than just an general exception
                        if (connectionResultHomeSite.HighPriorityException?.ExceptionFound != null)
                            throw connectionResultHomeSite.HighPriorityException.ExceptionFound;

                        // Reached only when no high-priority exception exists; the inner exception
                        // is null, so all detail is in the message text.
                        throw new SiteToSiteConnectionFailureException(errMsg, null);
                    }

                    // ServerAddress is the address from the site's list that actually answered;
                    // every later query in this method goes to this single URL rather than to the
                    // stored list.
                    Uri masterUrl = connectionResultHomeSite.ServerAddress;
                    // Assigned only after a successful connection, so the finally block disposes
                    // it only when it exists.
                    client = connectionResultHomeSite.VmoClient;

                    // A null version is handled as its own failure with status 102, separate from
                    // connection errors.
                    Version serverVersion = SitesUtil.GetServerVersionFromSite(masterUrl);

                    if (serverVersion == null)
                    {
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot get server version from home site '{0}'",
                            masterUrl.OriginalString
                        );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeHomeSite: {0}", errMsg);
                        homeSite.SynchronizationStatus = 102;

                        UpdateSiteHandshakeAndSyncStatus(requestContext, homeSite);

                        throw new InvalidServerVersionException(errMsg, null);
                    }

                    // ToString(4) gives four dotted components; Version.ToString with a field
                    // count larger than the number of components the version defines throws
                    // ArgumentException, so the reported version must carry all four parts.
                    homeSite.Version = serverVersion.ToString(4);

                    // Persisted on its own before server information is queried, so the refreshed
                    // version stays stored even if a later step fails.
                    UpdateSiteVersion(requestContext, homeSite);

                    // Missing server information is stored as status 103 and surfaces as an
                    // unauthorized-access exception rather than a version or connection error.
                    ServerInformationOld homeIisServerInformation = SitesUtil.GetServerInformationFromSite(masterUrl);

                    if (homeIisServerInformation == null)
                    {
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot get server information from home site '{0}'",
                            masterUrl.OriginalString
                        );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeHomeSite: {0}", errMsg);
                        homeSite.SynchronizationStatus = 103;

                        UpdateSiteHandshakeAndSyncStatus(requestContext, homeSite);

                        throw new VmoUnauthorizedAccessException(errMsg, null);
                    }

                    string wellKnownAccount = null;
                    // Starts as the account exactly as reported and is replaced only by the
                    // branches below.
                    string modifiedAccount = homeIisServerInformation.ServiceAccount;

                    #region Find home service account in well known

                    try
                    {
                        // The reported account is first tried as a SID string; the SDDL form such
                        // as S-1-5-20, the NetworkService SID, parses, while a DOMAIN\name form
                        // makes the constructor throw ArgumentException, which leads to the catch
                        // branch.
                        SecurityIdentifier identAccount = new SecurityIdentifier(homeIisServerInformation.ServiceAccount);

                        // In the SID branch the raw SID string, not a derived name, is what the
                        // home record keeps.
                        homeSite.ServiceAccount = homeIisServerInformation.ServiceAccount;

                        if (identAccount.IsWellKnown(WellKnownSidType.NetworkServiceSid))
                        {
                            // Worked example for NetworkService: with DomainName CORP and
                            // ComputerName SRV01 the name built is CORP\SRV01$; with a null or
                            // empty DomainName it is SRV01$, the machine account form by which
                            // such a service appears to other machines.
                            if (String.IsNullOrEmpty(homeIisServerInformation.DomainName))
                            {
                                wellKnownAccount = string.Format(CultureInfo.InvariantCulture, "{0}$", homeIisServerInformation.ComputerName);
                            }
                            else
                            {
                                wellKnownAccount = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}$", homeIisServerInformation.DomainName, homeIisServerInformation.ComputerName);
                            }

                            modifiedAccount = wellKnownAccount;
                        }
                    }
                    catch (ArgumentException) // we may not be able to create sid from NS account then it is not a well known account
                    {
                        // Splits a non-SID account on backslash. For ComputerName SRV01, the value
                        // srv01\svc gives two parts whose first matches case-insensitively, so
                        // only svc remains; CORP\svc, a bare name or a name with several
                        // backslashes keeps its full text. Whatever results is stored on the home
                        // record in this branch.
                        string[] nameSplit =
                            homeIisServerInformation.ServiceAccount.Split(new[] { '\\' });

                        if (nameSplit.Length == 2 &&
                            string.Compare(nameSplit[0], homeIisServerInformation.ComputerName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            modifiedAccount = nameSplit[1]; //remove machine name so the account can be validated
                        }

                        homeSite.ServiceAccount = modifiedAccount;
                    }

                    #endregion

                    // Stores the account chosen above before the final record update.
                    UpdateSiteServiceAccount(requestContext, homeSite);

                    // Runs only after every earlier check passed, so a run that throws never
                    // reaches this combined write of name, description, addresses, version,
                    // account, status and custom properties.
                    using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                    {
                        siteComponent.UpdateHomeSite(homeSite.Name, homeSite.Description, homeSite.Addresses, homeSite.Version, homeSite.ServiceAccount, homeSite.SynchronizationStatus, homeSite.CustomProperties);
                    }
                }
                finally
                {
                    // Client disposal is null-conditional because a failure before the connection
                    // succeeds leaves it unassigned; the store is always non-null here.
                    client?.Dispose();
                    store.Dispose();
                }
            }
        }

        /// <summary>
        /// Checks one stored slave of the home site against the live slave server and reconciles
        /// the stored record. It connects to the slave and to the home server, reads both versions
        /// and server information, normalizes both service accounts, and requires each side's
        /// account to be an administrator on the other. Depending on what the slave reports as its
        /// master and on the stored ConnectionState, it then syncs the slave tree, advances the
        /// state, or deletes the record. Only a Slave-type site whose MasterSiteId equals the home
        /// site's Id is processed; anything else returns without action.
        /// </summary>
        internal static void SynchronizeSlaveSite(IGeminiRequestContext requestContext, Site slaveSite, Site homeSite)
        {
            if (slaveSite != null && homeSite != null && slaveSite.MasterSiteId == homeSite.Id && slaveSite.SiteType == SiteType.Slave)
            {
                // Live client for the slave server; its ManagementServer is later read for the
                // slave's master and child sites.
                IVmoClient remoteSite = null;
                // Holds the home server connection; in this method it is only released in the
                // finally block.
                IVmoClient client = null;
                // Created before the try so the finally block can dispose it whichever step fails.
                SiteTokenCacheStore store = new SiteTokenCacheStore();
                try
                {
                    // Create RemoteSite of HomeSite and SlaveSite where the site's Id is the Name
                    RemoteSite homeSiteHomeCopy = new RemoteSite(homeSite.Id,
                        homeSite.Addresses,
                        new ServerVersion(homeSite.Version));
                    // Both sites are wrapped with their Id as the RemoteSite name so the connector
                    // can try each one's stored address list.
                    RemoteSite slaveSiteSlaveCopy = new RemoteSite(slaveSite.Id,
                        slaveSite.Addresses,
                        new ServerVersion(slaveSite.Version));

                    ISiteConnectorFactory factory = new SiteConnectorFactory(store, new ClientTokenSettings("GrantValidatorClient"));
                    
                    // Create a Site Connector
                    ISiteConnector connector = factory.Create();

                    // Timestamp and status go on the slave record, not the home record, because
                    // every outcome of this method is reported against the slave.
                    slaveSite.LastStatusHandshake = DateTime.UtcNow;
                    slaveSite.SynchronizationStatus = 0;

                    // Get the first possible connection from addresslist
                    ISiteConnectionResult connectionResultSlaveSite = connector.GetSiteConnection(new SiteConnectionInfoWindows(slaveSiteSlaveCopy, true, true));

                    // Slave connection failure is stored as 201 and home connection failure below
                    // as 202, so the stored code tells which of the two connections failed.
                    if (connectionResultSlaveSite.IsFail)
                    {
                        string errMsg =
                            string.Format(CultureInfo.InvariantCulture, "Server-to-Server connection error. Failed to connect to slave site '{0}','{1}' from home site '{2}','{3}'using the addresses configured for the slave site. Exception='{4}'", slaveSite.Id, slaveSite.Name, homeSite.Id, homeSite.Name, connectionResultSlaveSite.HighPriorityException?.ExceptionFound?.ToString() ?? connectionResultSlaveSite.FormatExceptions());
                        GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);
                        slaveSite.SynchronizationStatus = 201;
                        UpdateSiteHandshakeAndSyncStatus(requestContext, slaveSite);

                        // If we have a client certificate exception then that is more informative than just an general exception
                        if (connectionResultSlaveSite.HighPriorityException?.ExceptionFound != null)
                            throw connectionResultSlaveSite.HighPriorityException.ExceptionFound;

                        throw new SiteToSiteConnectionFailureException(errMsg, null);
                    }

                    // The slave URL that answered is the one used for the slave version, server
                    // information and admin check below.
                    Uri slaveUrl = connectionResultSlaveSite.ServerAddress;
                    // Passed later to MasterNotExistOnRemoteServer and SyncSlaveSites, so both
                    // work over this same connection.
                    remoteSite = connectionResultSlaveSite.VmoClient;

                    // Get the first possible connection from addresslist
                    ISiteConnectionResult connectionResultHomeSite = connector.GetSiteConnection(new SiteConnectionInfoWindows(homeSiteHomeCopy, true, true));

                    // The home server is reached through its own addresses, the same check
                    // SynchronizeHomeSite makes, because the home version, server information and
                    // admin check below query the home URL.
                    if (connectionResultHomeSite.IsFail)
                    {
                        string errMsg =
                            string.Format(CultureInfo.InvariantCulture, "Server-to-Server connection error. Failed to connect to home site '{0}','{1}' from the home site ifself using the addresses configured for the home site. Exception='{2}'", homeSite.Id, homeSite.Name, connectionResultHomeSite.HighPriorityException?.ExceptionFound?.ToString() ?? connectionResultHomeSite.FormatExceptions());
                        GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);
                        slaveSite.SynchronizationStatus = 202;
                        UpdateSiteHandshakeAndSyncStatus(requestContext, slaveSite);

                        // If we have a client certificate exception then that is more informative than just an general exception
                        if (connectionResultHomeSite.HighPriorityException?.ExceptionFound != null)
                            throw connectionResultHomeSite.HighPriorityException.ExceptionFound;

                        throw new SiteToSiteConnectionFailureException(errMsg, null);
                    }

                    Uri masterUrl = connectionResultHomeSite.ServerAddress;
                    client = connectionResultHomeSite.VmoClient;

                    // Versions are read home first, then slave: a missing home version is 203 and
                    // a missing slave version 204.
                    Version masterVersion = SitesUtil.GetServerVersionFromSite(masterUrl);

                    if (masterVersion == null)
                    {
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot get server version from home site '{0}'",
                            masterUrl.OriginalString
                            );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);
                        slaveSite.SynchronizationStatus = 203;

                        UpdateSiteHandshakeAndSyncStatus(requestContext, slaveSite);

                        throw new InvalidServerVersionException(errMsg, null);
                    }

                    Version slaveVersion = SitesUtil.GetServerVersionFromSite(slaveUrl);

                    if (slaveVersion == null)
                    {
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot get server version from slave site '{0}'",
                            slaveUrl.OriginalString
                            );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);
                        slaveSite.SynchronizationStatus = 204;

                        UpdateSiteHandshakeAndSyncStatus(requestContext, slaveSite);

                        throw new InvalidServerVersionException(errMsg, null);
                    }

                    // Only the slave version is written back here; the home version is checked for
                    // presence but left unchanged on the home record.
                    slaveSite.Version = slaveVersion.ToString(4);

                    // Persisted before server information is queried, so a later failure still
                    // leaves the refreshed slave version stored.
                    UpdateSiteVersion(requestContext, slaveSite);

                    // Server information from both ends feeds the cross-administrator checks;
                    // missing home information is 206, missing slave information 207.
                    ServerInformationOld homeIisServerInformation = SitesUtil.GetServerInformationFromSite(masterUrl);

                    if (homeIisServerInformation == null)
                    {
                        string errMsg = String.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot get server information from home site '{0}'",
                            masterUrl.OriginalString
                            );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);
                        slaveSite.SynchronizationStatus = 206;

                        UpdateSiteHandshakeAndSyncStatus(requestContext, slaveSite);

                        throw new VmoUnauthorizedAccessException(errMsg, null);
                    }

                    ServerInformationOld slaveIisServerInformation = SitesUtil.GetServerInformationFromSite(slaveUrl);

                    if (slaveIisServerInformation == null)
                    {
                        string errMsg = String.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot get server information from slave site '{0}'",
                            slaveUrl.OriginalString
                            );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);
                        slaveSite.SynchronizationStatus = 207;

                        UpdateSiteHandshakeAndSyncStatus(requestContext, slaveSite);

                        throw new VmoUnauthorizedAccessException(errMsg, null);
                    }

                    // Data to trace if home site account check fails
                    bool isWellKnownHomeAccount = false;
                    // These locals exist only to be traced when an admin check fails; they show
                    // which normalization branch produced the tested name and stay null or false
                    // when their branch did not run.
                    SecurityIdentifier homeSiteIdent = null;
                    string homeSiteMachineNSAccount = null;
                    string homeServiceAccountDomain = null;

                    // Data to trace if slave site account check fails
                    bool isWellKnownSlaveAccount = false;
                    SecurityIdentifier slaveSiteIdent = null;
                    string slaveSiteMachineNSAccount = null;
                    string slaveServiceAccountDomain = null;

                    #region Update home data to site component

                    // The home account is normalized as in SynchronizeHomeSite, but no record is
                    // updated with it here; homeModifiedAccount is only the name tested on the
                    // slave server.
                    string homeModifiedAccount = homeIisServerInformation.ServiceAccount;

                    #region Find home service account in well known

                    try
                    {
                        homeSiteIdent = new SecurityIdentifier(homeIisServerInformation.ServiceAccount);

                        // NetworkService is replaced by the home machine account name, the
                        // identity under which that service appears on other machines, so the
                        // admin check on the slave tests the right account.
                        if (homeSiteIdent.IsWellKnown(WellKnownSidType.NetworkServiceSid))
                        {
                            isWellKnownHomeAccount = true;

                            if (String.IsNullOrEmpty(homeIisServerInformation.DomainName))
                            {
                                homeSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}$",
                                    homeIisServerInformation.ComputerName);
                            }
                            else
                            {
                                homeSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}$",
                                    homeIisServerInformation.DomainName,
                                    homeIisServerInformation.ComputerName);
                            }

                            homeModifiedAccount = homeSiteMachineNSAccount;
                        }
                    }
                    catch (ArgumentException) // we may not be able to create sid from NS account then it is not a well known account
                    {
                        string[] nameSplit =
                            homeIisServerInformation.ServiceAccount.Split(new[] {'\\'});

                        // Unlike the home-site method, the first part of a two-part name is kept
                        // in homeServiceAccountDomain for tracing even when it does not match the
                        // computer name.
                        if (nameSplit.Length == 2)
                        {
                            homeServiceAccountDomain = nameSplit[0];

                            if (string.Compare(homeServiceAccountDomain, homeIisServerInformation.ComputerName,
                                    StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                homeModifiedAccount = nameSplit[1]; //remove machine name so the account can be validated
                            }
                        }
                    }

                    #endregion

                    #endregion

                    #region Update slave data to site component

                    // The slave account follows the same rules, and the slave record is updated
                    // too: with the raw SID string when parsing succeeds, otherwise with the
                    // normalized name.
                    string slaveModifiedAccount = slaveIisServerInformation.ServiceAccount;

                    #region Find slave service account in well known

                    try
                    {
                        slaveSiteIdent = new SecurityIdentifier(slaveIisServerInformation.ServiceAccount);

                        slaveSite.ServiceAccount = slaveIisServerInformation.ServiceAccount;

                        if (slaveSiteIdent.IsWellKnown(WellKnownSidType.NetworkServiceSid))
                        {
                            isWellKnownSlaveAccount = true;

                            if (String.IsNullOrEmpty(slaveIisServerInformation.DomainName))
                            {
                                slaveSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}$",
                                    slaveIisServerInformation.ComputerName);
                            }
                            else
                            {
                                slaveSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}$",
                                    slaveIisServerInformation.DomainName,
                                    slaveIisServerInformation.ComputerName);
                            }

                            slaveModifiedAccount = slaveSiteMachineNSAccount;
                        }
                    }
                    catch (ArgumentException) // we may not be able to create sid from NS account then it is not a well known account
                    {
                        string[] nameSplit =
                            slaveIisServerInformation.ServiceAccount.Split(new[] {'\\'});

                        if (nameSplit.Length == 2)
                        {
                            slaveServiceAccountDomain = nameSplit[0];

                            if (string.Compare(slaveServiceAccountDomain, slaveIisServerInformation.ComputerName,
                                    StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                slaveModifiedAccount = nameSplit[1]; //remove machine name so the account can be validated
                            }
                        }

                        // Written only in the non-SID branch; in the SID branch the raw SID string
                        // assigned earlier stays on the record.
                        slaveSite.ServiceAccount = slaveModifiedAccount;
                    }

                    #endregion

                    // Update db with full domain/computer account for operators to display in MC
                    UpdateSiteServiceAccount(requestContext, slaveSite);

                    #endregion

                    // Check that the IIS server accounts are administrators on the other server

                    if (!SitesUtil.IsIISServerAccountAdminOnSite(masterUrl, slaveModifiedAccount))
                    {
                        // The checks run in a fixed order: the slave account must be admin on the
                        // home server (208) before the home account is tested on the slave server
                        // (209). Example: a slave running as NetworkService on SRV02 in domain
                        // CORP is tested on the home server as CORP\SRV02$.
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Slave IIS service account '{0}' is not administrator on home site '{1}'",
                            slaveModifiedAccount,
                            masterUrl.OriginalString
                            );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);
                        // The following trace lines record every input of the slave account
                        // normalization, so a rejected name can be traced back to the values it
                        // was built from.
                        GeminiTrace.Warning(TraceType.General, "                      slaveSiteServerInformation.ServiceAccount '{0}'", slaveIisServerInformation.ServiceAccount);
                        GeminiTrace.Warning(TraceType.General, "                      slaveSiteServerInformation.DomainName '{0}'", slaveIisServerInformation.DomainName);
                        GeminiTrace.Warning(TraceType.General, "                      slaveSiteServerInformation.ComputerName '{0}'", slaveIisServerInformation.ComputerName);
                        GeminiTrace.Warning(TraceType.General, "                      slaveSiteIdent '{0}'", slaveSiteIdent);
                        GeminiTrace.Warning(TraceType.General, "                      slaveSiteMachineNSAccount '{0}'", slaveSiteMachineNSAccount);
                        GeminiTrace.Warning(TraceType.General, "                      slaveServiceAccountDomain '{0}'", slaveServiceAccountDomain);
                        GeminiTrace.Warning(TraceType.General, "                      isWellKnownSlaveAccount '{0}'", (object)isWellKnownSlaveAccount);

                        slaveSite.SynchronizationStatus = 208;
                        UpdateSiteHandshakeAndSyncStatus(requestContext, slaveSite);

                        throw new VmoUnauthorizedAccessException(errMsg, null);
                    }

                    // Reverse check, reached only after the slave account passed; the home name is
                    // tested exactly as normalized, for example CORP\SRV01$ or a bare svc.
                    if (!SitesUtil.IsIISServerAccountAdminOnSite(slaveUrl, homeModifiedAccount))
                    {
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Home IIS service account '{0}' is not administrator on slave site '{1}'",
                            homeModifiedAccount,
                            slaveUrl.OriginalString
                            );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);
                        GeminiTrace.Warning(TraceType.General, "                      homeSiteServerInformation.ServiceAccount '{0}'", homeIisServerInformation.ServiceAccount);
                        GeminiTrace.Warning(TraceType.General, "                      homeSiteServerInformation.DomainName '{0}'", homeIisServerInformation.DomainName);
                        GeminiTrace.Warning(TraceType.General, "                      homeSiteServerInformation.ComputerName '{0}'", homeIisServerInformation.ComputerName);
                        GeminiTrace.Warning(TraceType.General, "                      homeSiteIdent '{0}'", homeSiteIdent);
                        GeminiTrace.Warning(TraceType.General, "                      homeSiteMachineNSAccount '{0}'", homeSiteMachineNSAccount);
                        GeminiTrace.Warning(TraceType.General, "                      homeServiceAccountDomain '{0}'", homeServiceAccountDomain);
                        GeminiTrace.Warning(TraceType.General, "                      isWellKnownHomeAccount '{0}'", (object)isWellKnownHomeAccount);

                        slaveSite.SynchronizationStatus = 209;
                        UpdateSiteHandshakeAndSyncStatus(requestContext, slaveSite);

                        throw new VmoUnauthorizedAccessException(errMsg, null);
                    }

                    // A slave that reports no master is handed to MasterNotExistOnRemoteServer,
                    // which by stored state either sends an attach request or deletes the record.
                    // Status 210 is then persisted and the method returns without checking master
                    // identity or syncing the tree.
                    if (remoteSite.ManagementServer.MasterSite == null)
                    {
                        string errMsg =
                            string.Format(CultureInfo.InvariantCulture, "Slave site '{0}' does not have home site '{1}' as master, slave ConnectionState='{2}'. Creating home site on slave", slaveSite.Name, homeSite.Name, slaveSite.ConnectionState);
                        GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);

                        MasterNotExistOnRemoteServer(requestContext, slaveSite, homeSite, remoteSite);

                        slaveSite.SynchronizationStatus = 210;
                        UpdateSiteHandshakeAndSyncStatus(requestContext, slaveSite);
                        return; // do not continue partial sync if remote server doesn't have master site
                    }

                    // Test if remote site have a master site which is not this
                    if (string.Compare(remoteSite.ManagementServer.MasterSite.Id.ToString(), homeSite.Id, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // Master ids are compared as strings ignoring case, since Guid.ToString
                        // renders the remote id in lowercase while the stored Id is a string of
                        // any casing. A slave that reports a different master has its record
                        // deleted, and no status is persisted for it.
                        string errMsg =
                            string.Format(CultureInfo.InvariantCulture, "Slave site '{0}' does have another site '{1}','{2}' as master than the home site '{3}','{4}'. Slave site is deleted.",
                                slaveSite.Name, remoteSite.ManagementServer.MasterSite.Id, remoteSite.ManagementServer.MasterSite.Name, homeSite.Id, homeSite.Name);
                        GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);

                        using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                        {
                            siteComponent.DeleteSite(slaveSite.Id);
                        }
                        return;  // do not continue partial sync if remote server doesn't have master site it it should have
                    }

                    // Normal handling of the slave
                    switch (slaveSite.ConnectionState)
                    {
                        // Attached: the tree is synced and the state stays Attached, unless the
                        // slave reports its master entry as Unauthorized, in which case the stored
                        // slave record is deleted.
                        case SiteState.Attached:
                            if (remoteSite.ManagementServer.MasterSite.ConnectionState !=
                                ConnectionState.Unauthorized)
                            {
                                // Sync slave site hiearchy with the remote site hierearchy
                                SyncSlaveSites(requestContext, slaveSite, remoteSite);
                            }
                            else
                            {
                                string errMsg = string.Format(CultureInfo.InvariantCulture, "Slave site '{0}' is deleted due to invalid master ConnectionState. Slave site ConnectionState='{1}', MasterSite ConnectionState='{2}'",
                                    slaveSite.Name, slaveSite.ConnectionState, remoteSite.ManagementServer.MasterSite.ConnectionState);
                                GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);

                                // Delete slaveSite from site database
                                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                                {
                                    siteComponent.DeleteSite(slaveSite.Id);
                                }
                            }
                            break;
                        // AttachPending: if the slave reports its master entry as Unauthorized,
                        // the stored state moves to WaitRemoteAuthorize. Otherwise the tree is
                        // synced and the state becomes Attached; because the sync runs first, a
                        // sync exception leaves the state at AttachPending for the next run.
                        case SiteState.AttachPending:
                            if (remoteSite.ManagementServer.MasterSite.ConnectionState == ConnectionState.Unauthorized)
                            {
                                string errMsg = string.Format(CultureInfo.InvariantCulture,
                                    "Slave site '{0}':  Correcting master site '{1}' ConnectionState from Unauthorized to WaitRemoteAuthorize",
                                    slaveSite.Name, remoteSite.ManagementServer.MasterSite.Name);
                                GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);

                                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                                {
                                    siteComponent.UpdateSiteState(slaveSite.Id, SiteState.WaitRemoteAuthorize);
                                }
                            }
                            else
                            {
                                SyncSlaveSites(requestContext, slaveSite, remoteSite);

                                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                                {
                                    siteComponent.UpdateSiteState(slaveSite.Id, SiteState.Attached);
                                }
                            }
                            break;
                        // A stored Unauthorized slave is deleted whatever the slave reports about
                        // its master.
                        case SiteState.Unauthorized:
                            {
                                string errMsg = string.Format(CultureInfo.InvariantCulture,
                                    "Slave site '{0}' is deleted due to invalid slave site ConnectionState=Unauthorized.",
                                    slaveSite.Name);
                                GeminiTrace.Warning(TraceType.General, "SynchronizeSlaveSite: {0}", errMsg);

                                // Delete unauthorized slave site from site database
                                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                                {
                                    siteComponent.DeleteSite(slaveSite.Id);
                                }
                            }
                            break;
                        // WaitRemoteAuthorize: once the slave no longer reports its master as
                        // Unauthorized, the tree is synced and the state becomes Attached.
                        // Otherwise the same state is written again and the record waits for a
                        // later run. A stored state matching no case passes through the switch
                        // with no action.
                        case SiteState.WaitRemoteAuthorize:
                            if (remoteSite.ManagementServer.MasterSite.ConnectionState != ConnectionState.Unauthorized)
                            {
                                // Sync slave site hiearchy with the remote site hierearchy
                                SyncSlaveSites(requestContext, slaveSite, remoteSite);

                                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                                {
                                    siteComponent.UpdateSiteState(slaveSite.Id, SiteState.Attached);
                                }
                            }
                            else
                            {
                                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                                {
                                    siteComponent.UpdateSiteState(slaveSite.Id, SiteState.WaitRemoteAuthorize);
                                }
                            }
                            break;
                    }
                }
                finally
                {
                    // Runs after the early returns as well as after exceptions, so both clients
                    // and the store are released on every path out of the try.
                    client?.Dispose();
                    remoteSite?.Dispose();
                    store.Dispose();
                }
            }
        }

        /// <summary>
        /// Handles a slave server that reports no master. Only AttachPending tries to repair this:
        /// it sends the home site's id, addresses and version to the slave through AttachMasterSite
        /// and moves the stored state to WaitRemoteAuthorize. Attached, WaitRemoteAuthorize and
        /// Unauthorized records are deleted, and any other state leaves storage untouched.
        /// </summary>
        private static void MasterNotExistOnRemoteServer(IGeminiRequestContext requestContext, Site site, Site homeSite, IVmoClient remoteSite)
        {
            switch (site.ConnectionState)
            {
                case SiteState.AttachPending:
                    // Create attach messages
                    AddressCollection addrCol = new AddressCollection();
                    // Each stored ServerAddress becomes a client Address; URL must be an absolute
                    // URI string or the Uri constructor throws UriFormatException, and the cast
                    // maps the address type to the client enum by its underlying numeric value.
                    foreach (ServerAddress sa in homeSite.Addresses)
                    {
                        addrCol.Add(new Address(new Uri(sa.URL), (VideoOS.Management.VmoClient.AddressType)sa.Type));
                    }
                    try
                    {
                        // new Guid requires homeSite.Id to be in a Guid string format; otherwise a
                        // FormatException leaves this method before any state update.
                        remoteSite.ManagementServer.AttachMasterSite(new Guid(homeSite.Id), addrCol, homeSite.Version);
                    }
                    catch (FeatureNotLicensedException)
                    {
                        // When the slave rejects the attach with FeatureNotLicensedException, the
                        // stored record is removed and the state update below is skipped by the
                        // return.
                        GeminiTrace.Warning(TraceType.General, "Attach Master Site on remote site: {0}. Server is not licensed to have a master. Deleting site from system.", remoteSite.ManagementServer.Name);
                        using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                        {
                            siteComponent.DeleteSite(site.Id);
                        }
                        return;
                    }

                    // Update site status
                    using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                    {
                        // Reached only after AttachMasterSite returned normally; the record then
                        // waits for the slave side to authorize the home site.
                        siteComponent.UpdateSiteState(site.Id, SiteState.WaitRemoteAuthorize);
                    }
                    break;
                case SiteState.Attached:
                case SiteState.WaitRemoteAuthorize:
                case SiteState.Unauthorized:
                    // Records in any of these three states whose slave no longer reports a master
                    // are removed.
                    using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                    {
                        siteComponent.DeleteSite(site.Id);
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the stored slave tree from the live slave client only when IsInSync finds a
        /// difference, then always persists the slave's handshake time and status, which is still 0
        /// when called from SynchronizeSlaveSite. Each step opens and disposes its own site
        /// component.
        /// </summary>
        private static void SyncSlaveSites(IGeminiRequestContext requestContext, Site slaveSite, IVmoClient remoteSite)
        {
            // Is remote slave site in sync with local slave site
            if (!IsInSync(requestContext, slaveSite, remoteSite))
            {
                // Sync slave tree
                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                {
                    siteComponent.SyncronizeSlaveTree(slaveSite, remoteSite);
                }
            }

            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                siteComponent.UpdateSiteHandshakeAndSyncStatus(slaveSite);
            }
        }

        // This one should be kept very brief for load reasons
        private static bool IsInSync(IGeminiRequestContext requestContext, Site localSlaveSite, IVmoClient remoteSite)
        {
            // Loads the stored slave and every site below it with one query, keys them by Id
            // upper-cased with the invariant culture, and hands the map to ValidateSites.
            // Upper-casing makes lookups independent of case; two stored ids that differ only by
            // case make Dictionary.Add throw ArgumentException.
            Site[] slaveSites;
            Dictionary<string, Site> sitesCol = new Dictionary<string, Site>();

            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                slaveSites = siteComponent.QuerySlaveSitesComplete(localSlaveSite.Id);
            }

            foreach (Site iSite in slaveSites)
            {
                sitesCol.Add(iSite.Id.ToUpper(CultureInfo.InvariantCulture), iSite);
            }

            return ValidateSites(remoteSite, sitesCol);
        }

        /// <summary>
        /// Returns true only on an exact match: the slave server itself must be in the map with the
        /// same last-modified second, every remote child must match its stored entry, and the
        /// matched count must equal the map size. Example: a map of 3 (slave plus two children) and
        /// a remote tree of the slave plus two matching children gives a count of 3 and true; a
        /// fourth stored child absent remotely leaves 3 against 4 and false.
        /// </summary>
        private static bool ValidateSites(IVmoClient remoteSite, Dictionary<string, Site> sitesCol)
        {
            if (!sitesCol.TryGetValue(remoteSite.ManagementServer.Id.ToString().ToUpper(CultureInfo.InvariantCulture), out Site slaveSite))
            {
                return false;
            }

            int validatedSites = 0;

            // Both timestamps are rebuilt from year down to second, dropping fractions and
            // DateTimeKind, so 10:15:30.250 and 10:15:30.900 compare equal while 10:15:30 and
            // 10:15:31 do not. For the slave server itself only this time is compared; parent,
            // version and account are checked for children only.
            if (new DateTime(remoteSite.ManagementServer.LastModified.Year, remoteSite.ManagementServer.LastModified.Month, remoteSite.ManagementServer.LastModified.Day, remoteSite.ManagementServer.LastModified.Hour, remoteSite.ManagementServer.LastModified.Minute, remoteSite.ManagementServer.LastModified.Second).CompareTo(new DateTime(slaveSite.LastModified.Year, slaveSite.LastModified.Month, slaveSite.LastModified.Day, slaveSite.LastModified.Hour, slaveSite.LastModified.Minute, slaveSite.LastModified.Second)) != 0)
            {
                return false;
            }

            // Counts the slave server as the first matched site before its children are walked.
            validatedSites++;

            if (!ValidateSlaveSites(remoteSite.ManagementServer.ChildSites, sitesCol, ref validatedSites))
            {
                return false;
            }

            // If the number of sites validated match number of sites in collection
            if (validatedSites == sitesCol.Count)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the remote child tree depth first, looking up each child by its upper-cased Guid
        /// string and checking it with IsSiteInSync before descending into its own children. The
        /// shared counter rises only after a child's whole subtree has passed; on a false return
        /// the count is incomplete and the caller does not use it. A null collection counts as an
        /// empty level and passes.
        /// </summary>
        private static bool ValidateSlaveSites(ChildSiteCollection remoteSlaveSites, Dictionary<string, Site> sitesCol, ref int validatedSites)
        {
            if (remoteSlaveSites == null)
            {
                return true;
            }

            foreach (ChildSite remoteChildSite in remoteSlaveSites)
            {
                // A remote child missing from the stored map means the stored tree is behind, so
                // the walk stops at the first such child.
                if (!sitesCol.TryGetValue(remoteChildSite.Id.ToString().ToUpper(CultureInfo.InvariantCulture), out Site localSite))
                {
                    return false;
                }

                if (!IsSiteInSync(remoteChildSite, localSite))
                {
                    return false;
                }

                if (!ValidateSlaveSites(remoteChildSite.ChildSites, sitesCol, ref validatedSites))
                {
                    return false;
                }

                validatedSites++;
            }

            return true;
        }

        /// <summary>
        /// Compares one remote child with its stored entry on id, last-modified second, parent,
        /// four-part version string and service account, the string comparisons ignoring case. The
        /// expected parent is the remote parent child site's id, or the slave server's own id for a
        /// top-level child, and it must equal the stored MasterSiteId. Example: a top-level child
        /// under slave server id X is in sync only if its stored MasterSiteId equals X in any
        /// casing.
        /// </summary>
        private static bool IsSiteInSync(ChildSite remoteChildSite, Site localSite)
        {
            // Second precision, as in ValidateSites, so sub-second differences alone never trigger
            // a tree rebuild.
            DateTime remoteLastModified = new DateTime(remoteChildSite.LastModified.Year, remoteChildSite.LastModified.Month, remoteChildSite.LastModified.Day, remoteChildSite.LastModified.Hour, remoteChildSite.LastModified.Minute, remoteChildSite.LastModified.Second);
            DateTime localLastModified = new DateTime(localSite.LastModified.Year, localSite.LastModified.Month, localSite.LastModified.Day, localSite.LastModified.Hour, localSite.LastModified.Minute, localSite.LastModified.Second);
            string parentID = null;

            // Find parentID
            if (remoteChildSite.ParentSite != null)
            {
                parentID = remoteChildSite.ParentSite.Id.ToString();
            }
            else
            {
                parentID = remoteChildSite.ManagementServer.Id.ToString();
            }

            // Check if sites are in sync
            if (remoteChildSite == null ||
                localSite == null ||
                string.Compare(remoteChildSite.Id.ToString(), localSite.Id, StringComparison.OrdinalIgnoreCase) != 0 ||
                remoteLastModified.CompareTo(localLastModified) != 0 ||
                string.Compare(parentID, localSite.MasterSiteId, StringComparison.OrdinalIgnoreCase) != 0 ||
                string.Compare(remoteChildSite.Version.ToString(4), localSite.Version, StringComparison.OrdinalIgnoreCase) != 0 ||
                string.Compare(remoteChildSite.ServiceAccount, localSite.ServiceAccount, StringComparison.OrdinalIgnoreCase) != 0)
            {
                // Any single differing field is enough to report the child out of sync and stop
                // the walk.
                return false;
            }

            return true;
        }

        #endregion

        #region Update state methods

        /// <summary>
        /// UpdateSiteVersion
        /// </summary>
        /// <param name="requestContext">IGeminiRequestContext</param>
        /// <param name="site">Site</param>
        private static void UpdateSiteVersion(IGeminiRequestContext requestContext, Site site)
        {
            // Each update helper opens its own site component and disposes it after one call, so
            // no component is held open across the network steps of the sync methods.
            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                siteComponent.UpdateSiteVersion(site);
            }
        }

        /// <summary>
        /// UpdateSiteServiceAccount
        /// </summary>
        /// <param name="requestContext">IGeminiRequestContext</param>
        /// <param name="site">Site</param>
        private static void UpdateSiteServiceAccount(IGeminiRequestContext requestContext, Site site)
        {
            // Writes whatever ServiceAccount the Site object holds; the callers set it from the
            // account normalization just before.
            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                siteComponent.UpdateSiteServiceAccount(site);
            }
        }

        /// <summary>
        /// UpdateSiteHandshakeAndSyncStatus
        /// </summary>
        /// <param name="requestContext">IGeminiRequestContext</param>
        /// <param name="site">Site</param>
        private static void UpdateSiteHandshakeAndSyncStatus(IGeminiRequestContext requestContext, Site site)
        {
            // The callers assign the handshake time and status code just before calling this; on
            // the failure paths it is the last storage write before the exception.
            using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
            {
                siteComponent.UpdateSiteHandshakeAndSyncStatus(site);
            }
        }

        #endregion

        #region Master Sync Methods

        /// <summary>
        /// SynchronizeMasterSite
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="masterSite">Data about master site in site collection of home site</param>
        /// <param name="homeSite">Data about home site</param>
        internal static void SynchronizeMasterSite(IGeminiRequestContext requestContext, Site masterSite, Site homeSite)
        {
            // Runs only for a Master-type site whose Id equals the home site's MasterSiteId. It
            // connects to the master and to the home server, refreshes the stored master version
            // and account, and requires each side's account to be an administrator on the other.
            // It then checks that the master still lists the home site as a child. If not, or if
            // the stored state is AttachPending or WaitRemoteAuthorize, the master record is
            // deleted; Attached and Unauthorized records are overwritten from the live master
            // data.
            if (masterSite != null && homeSite != null && homeSite.MasterSiteId == masterSite.Id && masterSite.SiteType == SiteType.Master)
            {
                IVmoClient client = null;
                // Live client for the master server, used after the checks to read its child sites
                // and to build the synced record; client holds the home connection and is only
                // released in the finally block.
                IVmoClient masterClient = null;
                SiteTokenCacheStore store = new SiteTokenCacheStore();

                try
                {
                    // Create RemoteSite of HomeSite and MasterSite where the site's Id is the Name
                    RemoteSite homeSiteHomeCopy = new RemoteSite(homeSite.Id,
                        homeSite.Addresses,
                        new ServerVersion(homeSite.Version));
                    RemoteSite masterSiteMasterCopy = new RemoteSite(masterSite.Id,
                        masterSite.Addresses,
                        new ServerVersion(masterSite.Version));

                    ISiteConnectorFactory factory = new SiteConnectorFactory(store, new ClientTokenSettings("GrantValidatorClient"));

                    // Create a Site Connector
                    ISiteConnector connector = factory.Create();

                    // Timestamp, status 0 and every failure code below, all in the 300s, are
                    // stored on the master record.
                    masterSite.LastStatusHandshake = DateTime.UtcNow;
                    masterSite.SynchronizationStatus = 0;

                    // Get the first possible connection from addresslist
                    ISiteConnectionResult connectionResultMasterOnMasterSite = connector.GetSiteConnection(new SiteConnectionInfoWindows(masterSiteMasterCopy, true, true));

                    // Master connection failure is stored as 301 and home self-connection failure
                    // below as 302.
                    if (connectionResultMasterOnMasterSite.IsFail)
                    {
                        string errMsg =
                            string.Format(CultureInfo.InvariantCulture, "Server-to-Server connection error. Failed to connect to master site '{0}','{1}' from home site '{2}','{3}'using the addresses configured for the master site. Exception='{4}'", masterSite.Id, masterSite.Name, homeSite.Id, homeSite.Name, connectionResultMasterOnMasterSite.HighPriorityException?.ExceptionFound?.ToString() ?? connectionResultMasterOnMasterSite.FormatExceptions());
                        GeminiTrace.Warning(TraceType.General, "SynchronizeMasterSite: {0}", errMsg);
                        masterSite.SynchronizationStatus = 301;
                        UpdateSiteHandshakeAndSyncStatus(requestContext, masterSite);

                        // If we have a client certificate exception then that is more informative than just an general exception
                        if (connectionResultMasterOnMasterSite.HighPriorityException?.ExceptionFound != null)
                            throw connectionResultMasterOnMasterSite.HighPriorityException.ExceptionFound;

                        throw new SiteToSiteConnectionFailureException(errMsg, null);
                    }

                    Uri masterUrl = connectionResultMasterOnMasterSite.ServerAddress;
                    masterClient = connectionResultMasterOnMasterSite.VmoClient;

                    // Get the first possible connection from addresslist
                    ISiteConnectionResult connectionResultHomeOnHomeSite = connector.GetSiteConnection(new SiteConnectionInfoWindows(homeSiteHomeCopy, true, true));

                    if (connectionResultHomeOnHomeSite.IsFail)
                    {
                        string errMsg =
                            string.Format(CultureInfo.InvariantCulture, "Server-to-Server connection error. Failed to connect to home site '{0}','{1}' from the home site ifself using the addresses configured for the home site. Exception='{2}'", homeSite.Id, homeSite.Name, connectionResultHomeOnHomeSite.HighPriorityException?.ExceptionFound?.ToString() ?? connectionResultHomeOnHomeSite.FormatExceptions());
                        GeminiTrace.Warning(TraceType.General, "SynchronizeMasterSite: {0}", errMsg);
                        masterSite.SynchronizationStatus = 302;
                        UpdateSiteHandshakeAndSyncStatus(requestContext, masterSite);

                        // If we have a client certificate exception then that is more informative than just an general exception
                        if (connectionResultHomeOnHomeSite.HighPriorityException?.ExceptionFound != null)
                            throw connectionResultHomeOnHomeSite.HighPriorityException.ExceptionFound;

                        throw new SiteToSiteConnectionFailureException(errMsg, null);
                    }

                    Uri homeUrl = connectionResultHomeOnHomeSite.ServerAddress;
                    client = connectionResultHomeOnHomeSite.VmoClient;

                    // The home version is only checked for presence (303) and not stored; the
                    // master version (304) is the one written back.
                    Version serverVersion = SitesUtil.GetServerVersionFromSite(homeUrl);

                    if (serverVersion == null)
                    {
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot get server version from home site '{0}'",
                            homeUrl.OriginalString
                        );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeMasterSite: {0}", errMsg);
                        masterSite.SynchronizationStatus = 303;

                        UpdateSiteHandshakeAndSyncStatus(requestContext, masterSite);

                        throw new InvalidServerVersionException(string.Format(CultureInfo.InvariantCulture, "Cannot get server version from home site '{0}'",
                            homeUrl.OriginalString), null);
                    }

                    Version masterVersion = SitesUtil.GetServerVersionFromSite(masterUrl);

                    if (masterVersion == null)
                    {
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot get server version from master site '{0}'",
                            masterUrl.OriginalString
                        );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeMasterSite: {0}", errMsg);
                        masterSite.SynchronizationStatus = 304;

                        UpdateSiteHandshakeAndSyncStatus(requestContext, masterSite);

                        throw new InvalidServerVersionException(errMsg, null);
                    }

                    // Persisted immediately so the refreshed master version survives any later
                    // failure.
                    masterSite.Version = masterVersion.ToString(4);

                    UpdateSiteVersion(requestContext, masterSite);

                    // Missing home information is 306 and missing master information 307; both are
                    // needed for the cross-administrator checks.
                    ServerInformationOld homeIisServerInformation = SitesUtil.GetServerInformationFromSite(homeUrl);

                    if (homeIisServerInformation == null)
                    {
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot get server information from home site '{0}'",
                            homeUrl.OriginalString
                        );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeMasterSite: {0}", errMsg);
                        masterSite.SynchronizationStatus = 306;

                        UpdateSiteHandshakeAndSyncStatus(requestContext, masterSite);

                        throw new VmoUnauthorizedAccessException(errMsg, null);
                    }

                    ServerInformationOld masterIisServerInformation = SitesUtil.GetServerInformationFromSite(masterUrl);

                    if (masterIisServerInformation == null)
                    {
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot get server information from master site '{0}'",
                            masterUrl.OriginalString
                        );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeMasterSite: {0}", errMsg);
                        masterSite.SynchronizationStatus = 307;

                        UpdateSiteHandshakeAndSyncStatus(requestContext, masterSite);

                        throw new VmoUnauthorizedAccessException(errMsg, null);
                    }

                    // Data to trace if home site account check fails
                    bool isWellKnownHomeAccount = false;
                    // These locals exist only to be traced when an admin check fails and stay null
                    // or false when their normalization branch did not run.
                    SecurityIdentifier homeSiteIdent = null;
                    string homeSiteMachineNSAccount = null;
                    string homeServiceAccountDomain = null;

                    // Data to trace if master site account check fails
                    bool isWellKnownMasterAccount = false;
                    SecurityIdentifier masterSiteIdent = null;
                    string masterSiteMachineNSAccount = null;
                    string masterServiceAccountDomain = null;

                    #region Update home data to site component

                    // Normalized as for the home account in SynchronizeSlaveSite; the result is
                    // only the name tested on the master server and is not stored.
                    string homeModifiedAccount = homeIisServerInformation.ServiceAccount;

                    #region Find home service account in well known

                    try
                    {
                        homeSiteIdent = new SecurityIdentifier(homeIisServerInformation.ServiceAccount);

                        if (homeSiteIdent.IsWellKnown(WellKnownSidType.NetworkServiceSid))
                        {
                            isWellKnownHomeAccount = true;

                            if (String.IsNullOrEmpty(homeIisServerInformation.DomainName))
                            {
                                homeSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}$",
                                    homeIisServerInformation.ComputerName);
                            }
                            else
                            {
                                homeSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}$",
                                    homeIisServerInformation.DomainName,
                                    homeIisServerInformation.ComputerName);
                            }

                            homeModifiedAccount = homeSiteMachineNSAccount;
                        }
                    }
                    catch (ArgumentException) // we may not be able to create sid from NS account then it is not a well known account
                    {
                        string[] nameSplit =
                            homeIisServerInformation.ServiceAccount.Split(new[] { '\\' });

                        if (nameSplit.Length == 2)
                        {
                            homeServiceAccountDomain = nameSplit[0];

                            if (string.Compare(homeServiceAccountDomain, homeIisServerInformation.ComputerName,
                                    StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                homeModifiedAccount = nameSplit[1]; //remove machine name so the account can be validated
                            }
                        }
                    }

                    #endregion

                    #endregion

                    #region Update master data to site component

                    string masterModifiedAccount = masterIisServerInformation.ServiceAccount;

                    #region Find master service account in well known

                    try
                    {
                        // The master record is updated with the raw SID string when parsing
                        // succeeds, and with the normalized name in the catch branch.
                        masterSiteIdent = new SecurityIdentifier(masterIisServerInformation.ServiceAccount);

                        masterSite.ServiceAccount = masterIisServerInformation.ServiceAccount;

                        if (masterSiteIdent.IsWellKnown(WellKnownSidType.NetworkServiceSid))
                        {
                            isWellKnownMasterAccount = true;

                            if (String.IsNullOrEmpty(masterIisServerInformation.DomainName))
                            {
                                masterSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}$",
                                    masterIisServerInformation.ComputerName);
                            }
                            else
                            {
                                masterSiteMachineNSAccount = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}$",
                                    masterIisServerInformation.DomainName,
                                    masterIisServerInformation.ComputerName);
                            }

                            masterModifiedAccount = masterSiteMachineNSAccount;
                        }
                    }
                    catch (ArgumentException) // we may not be able to create sid from NS account then it is not a well known account
                    {
                        string[] nameSplit =
                            masterIisServerInformation.ServiceAccount.Split(new[] { '\\' });

                        // Example: a master reporting SRV03\svc with ComputerName SRV03 is tested
                        // as svc; CORP\svc keeps CORP for tracing and is tested in full.
                        if (nameSplit.Length == 2)
                        {
                            masterServiceAccountDomain = nameSplit[0];

                            if (string.Compare(masterServiceAccountDomain, masterIisServerInformation.ComputerName,
                                    StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                masterModifiedAccount = nameSplit[1]; //remove machine name so the account can be validated
                            }
                        }

                        masterSite.ServiceAccount = masterModifiedAccount;
                    }

                    #endregion

                    // Update db with full domain/computer account for operators to display in MC
                    UpdateSiteServiceAccount(requestContext, masterSite);

                    #endregion

                    // Check that the IIS server accounts are administrators on the other server

                    if (!SitesUtil.IsIISServerAccountAdminOnSite(homeUrl, masterModifiedAccount))
                    {
                        // The master account must be admin on the home server (308) before the
                        // home account is tested on the master server (309); the trace lines that
                        // follow record every input of the normalization.
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Master IIS service account '{0}' is not administrator on home site '{1}'",
                            masterModifiedAccount,
                            homeUrl.OriginalString
                            );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeMasterSite: {0}", errMsg);
                        GeminiTrace.Warning(TraceType.General, "                       masterSiteServerInformation.ServiceAccount '{0}'", masterIisServerInformation.ServiceAccount);
                        GeminiTrace.Warning(TraceType.General, "                       masterSiteServerInformation.DomainName '{0}'", masterIisServerInformation.DomainName);
                        GeminiTrace.Warning(TraceType.General, "                       masterSiteServerInformation.ComputerName '{0}'", masterIisServerInformation.ComputerName);
                        GeminiTrace.Warning(TraceType.General, "                       masterSiteIdent '{0}'", masterSiteIdent);
                        GeminiTrace.Warning(TraceType.General, "                       masterSiteMachineNSAccount '{0}'", masterSiteMachineNSAccount);
                        GeminiTrace.Warning(TraceType.General, "                       masterServiceAccountDomain '{0}'", masterServiceAccountDomain);
                        GeminiTrace.Warning(TraceType.General, "                       isWellKnownMasterAccount '{0}'", (object)isWellKnownMasterAccount);

                        masterSite.SynchronizationStatus = 308;
                        UpdateSiteHandshakeAndSyncStatus(requestContext, masterSite);

                        throw new VmoUnauthorizedAccessException(errMsg, null);
                    }

                    if (!SitesUtil.IsIISServerAccountAdminOnSite(masterUrl, homeModifiedAccount))
                    {
                        string errMsg = string.Format(
                            CultureInfo.InvariantCulture,
                            "Home IIS service account '{0}' is not administrator on master site '{1}'",
                            homeModifiedAccount,
                            masterUrl.OriginalString
                            );
                        GeminiTrace.Warning(TraceType.General, "SynchronizeMasterSite: {0}", errMsg);
                        GeminiTrace.Warning(TraceType.General, "                       homeSiteServerInformation.ServiceAccount '{0}'", homeIisServerInformation.ServiceAccount);
                        GeminiTrace.Warning(TraceType.General, "                       homeSiteServerInformation.DomainName '{0}'", homeIisServerInformation.DomainName);
                        GeminiTrace.Warning(TraceType.General, "                       homeSiteServerInformation.ComputerName '{0}'", homeIisServerInformation.ComputerName);
                        GeminiTrace.Warning(TraceType.General, "                       homeSiteIdent '{0}'", homeSiteIdent);
                        GeminiTrace.Warning(TraceType.General, "                       homeSiteMachineNSAccount '{0}'", homeSiteMachineNSAccount);
                        GeminiTrace.Warning(TraceType.General, "                       homeServiceAccountDomain '{0}'", homeServiceAccountDomain);
                        GeminiTrace.Warning(TraceType.General, "                       isWellKnownHomeAccount '{0}'", (object)isWellKnownHomeAccount);

                        masterSite.SynchronizationStatus = 309;
                        UpdateSiteHandshakeAndSyncStatus(requestContext, masterSite);

                        throw new VmoUnauthorizedAccessException(errMsg, null);
                    }

                    bool isHomeConnectedToParent = false;

                    // Looks up the home site among the master's child sites by Guid; new Guid
                    // throws FormatException when homeSite.Id is not in a Guid string format.
                    ChildSite parentSite =
                        masterClient.ManagementServer.ChildSites[new Guid(homeSite.Id)];

                    if (parentSite != null)
                    {
                        isHomeConnectedToParent = true;
                    }

                    // Test if slave reference on the master site have been deleted since last successful sync
                    if (!isHomeConnectedToParent)
                    {
                        // A master that no longer lists the home site as a child has its record
                        // deleted, and the method returns without persisting any status.
                        string errMsg =
                            string.Format(CultureInfo.InvariantCulture, "Master site '{0}','{1}' does not have home site '{2}','{3}' as slave. Master site is deleted.", masterSite.Id, masterSite.Name,
                                homeSite.Id, homeSite.Name);
                        GeminiTrace.Warning(TraceType.General, "SynchronizeMasterSite: {0}", errMsg);

                        using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                        {
                            siteComponent.DeleteSite(masterSite.Id);
                        }
                        return;
                    }

                    switch (masterSite.ConnectionState)
                    {
                        case SiteState.Attached: // runtime status
                        case SiteState.Unauthorized: // runtime status
                            {
                                // The live master server is converted into a Site that carries the
                                // stored ConnectionState, MasterSiteId, handshake time, version,
                                // service account and status, so SyncSite overwrites the stored
                                // master with the remote data while keeping the values this run
                                // set.
                                Site syncSlaveSite = SiteComponent.SerializeVmoClientSite(masterClient.ManagementServer, (int)masterSite.ConnectionState, masterSite.MasterSiteId, masterSite.LastStatusHandshake, 2, masterSite.Version, masterSite.ServiceAccount, masterSite.SynchronizationStatus);

                                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                                {
                                    siteComponent.SyncSite(syncSlaveSite);
                                }
                            }
                            break;
                        case SiteState.AttachPending:
                        case SiteState.WaitRemoteAuthorize:
                            {
                                // Records still in an attach phase on this side are deleted once
                                // the master is found; a stored state matching no case is left
                                // untouched.
                                string errMsg = string.Format(CultureInfo.InvariantCulture, "Master site '{0}' is deleted due to invalid ConnectionState='{1}'.", masterSite.Name, masterSite.ConnectionState);
                                GeminiTrace.Warning(TraceType.General, "SynchronizeMasterSite: {0}", errMsg);

                                // Delete unauthorized object from site database
                                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                                {
                                    siteComponent.DeleteSite(masterSite.Id);
                                }
                            }
                            break;
                    }
                }
                finally
                {
                    // All three resources are released on every path, including the early return
                    // after deletion.
                    masterClient?.Dispose();
                    client?.Dispose();
                    store.Dispose();
                }
            }
        }

        #endregion

        #region Home Site Start interactive synchronization

        /// <summary>
        /// StartSynchronizeOnMasterSite
        /// </summary>
        /// <param name="masterSite">Data about master site in site collection of home site</param>
        /// <param name="homeSite">Data about home site</param>
        internal static void StartSynchronizeOnMasterSite(Site masterSite, Site homeSite)
        {
            // Asks the master server to synchronize the home site's entry there. Because && binds
            // tighter than ||, the guard lets the body run only when both sites are non-null, the
            // ids match, the master is of type Master, and its stored state is Unauthorized or
            // Attached. Unlike the other entry points it takes no request context and writes
            // nothing to storage.
            if (!(masterSite == null || homeSite == null ||
                  homeSite.MasterSiteId != masterSite.Id || masterSite.SiteType != SiteType.Master ||
                  masterSite.ConnectionState != SiteState.Unauthorized && masterSite.ConnectionState != SiteState.Attached))
            {
                IVmoClient client = null;
                try
                {
                    RemoteSite masterSiteMasterCopy = new RemoteSite(
                        masterSite.Id,
                        masterSite.Addresses,
                        new ServerVersion(masterSite.Version)
                        );

                    // The token store is scoped by a using block, so it is disposed before the
                    // finally block disposes the client, the reverse of the order in the other
                    // methods.
                    using (SiteTokenCacheStore store = new SiteTokenCacheStore())
                    {
                        ISiteConnectorFactory factory = new SiteConnectorFactory(store, new ClientTokenSettings("GrantValidatorClient"));

                        // Create a Site Connector
                        ISiteConnector connector = factory.Create();

                        // Get the first possible connection from addresslist
                        ISiteConnectionResult connectionResultMasterOnMasterSite = connector.GetSiteConnection(new SiteConnectionInfoWindows(masterSiteMasterCopy, true, true));

                        // On failure the message is traced and an exception thrown, but the catch
                        // below discards every exception, so callers never see it and the trace
                        // line is the only record; no status is stored.
                        if (connectionResultMasterOnMasterSite.IsFail)
                        {
                            string errMsg = string.Format(CultureInfo.InvariantCulture, "Server-to-Server connection error. Failed to connect to master site '{0}','{1}' from home site '{2}','{3}'using the addresses configured for the master site. Exception='{4}'", masterSite.Id, masterSite.Name, homeSite.Id, homeSite.Name, connectionResultMasterOnMasterSite.HighPriorityException?.ExceptionFound?.ToString() ?? connectionResultMasterOnMasterSite.FormatExceptions());
                            GeminiTrace.Warning(TraceType.General, "StartSynchronizeOnMasterSite: {0}", errMsg);

                            // If we have a client certificate exception then that is more informative than just an general exception
                            if (connectionResultMasterOnMasterSite.HighPriorityException?.ExceptionFound != null)
                                throw connectionResultMasterOnMasterSite.HighPriorityException?.ExceptionFound;

                            throw new SiteToSiteConnectionFailureException(errMsg, null);
                        }

                        client = connectionResultMasterOnMasterSite.VmoClient;

                        bool isHomeConnectedToParent = false;

                        // The home site must appear among the master's child sites; a missing
                        // entry ends the method quietly.
                        ChildSite parentSite = client.ManagementServer.ChildSites[new Guid(homeSite.Id)];

                        if (parentSite != null)
                        {
                            // Only an entry whose state is Attached or WaitRemoteAuthorize goes on
                            // to Synchronize; any other state returns below without a call.
                            if (parentSite.ConnectionState == ConnectionState.Attached ||
                                parentSite.ConnectionState == ConnectionState.WaitRemoteAuthorize)
                                isHomeConnectedToParent = true;
                        }
                        else // Slave reference on the master site has been deleted
                        {
                            return;
                        }


                        if (!isHomeConnectedToParent)
                        {
                            return;
                        }

                        // Sync slave tree
                        parentSite.Synchronize();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Runs whether the method returned early, finished, or had its exception
                    // discarded, so the client is released in each case.
                    if (client != null)
                    {
                        client.Dispose();
                    }
                }
            }
        }

        #endregion
    }
}
