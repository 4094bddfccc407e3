/*
 * Runs server logins, configuration loading and address probing on parallel background threads,
 * then polls their results. Each unit of work is a ServerConnectParameters record handed to its
 * own thread, which records its result and then sets Complete. The caller loops over the list
 * every 50 ms until it sees a success or every item has finished. TryLoginUserContext and
 * PopulateUserContext first pick one ISystemInfo for each online login setting, matching by full
 * Uri and then by DnsSafeHost. PopulateThread goes on to AddSlaveConfigurations, which starts one
 * task per child-site address and waits on ManualResetEvents until one address logs in.
 * FindBestAddress probes OAuth endpoints first and starts legacy probes only if none answers; the
 * outcomes are stored in ServerOfflineCache and ServerTypeCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Platform.Exceptions;
using VideoOS.Platform.SDK.Platform.ServerSlaveInfo;
using VideoOS.Platform.SDK.Util;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Server
{
    /// <summary>
    /// This class is internal and should not be used by clients in any way.
    /// </summary>
    class ParallelHandler
    {
        /// <summary>
        /// Tries to login the user context with all online systemInfos
        /// </summary>
        /// <param name="userContext">The user context.</param>
        /// <param name="lastException">The last exception that occurred can be returned in this parameter.</param>
        /// <param name="autoReconnect">Set this to true if you want client to try login after connection lost.</param>
        /// <param name="autoLoadConfiguration">Load configuration after login.</param>
        /// <returns></returns>
        public static bool TryLoginUserContext(UserContext userContext, out Exception lastException, bool autoReconnect, bool autoLoadConfiguration)
        {
            // Ends true if any matching system info is already logged in or any login thread
            // started below succeeds.
            bool success = false;
            lastException = null;

            List<ServerConnectParameters> connectParametersList = new List<ServerConnectParameters>();
            // Only login settings whose Uri ServerOfflineCache reports as online are considered.
            foreach (var configLoginSetting in userContext.LoginSettings
                .Where(x => ServerOfflineCache.IsServerOnline(x.Uri)))
            {
                ISystemInfo systemInfo = null;
                // The lock guards the enumeration of OnlineSystemInfos. AddSlaveIfReachable adds
                // configurations while holding the same Configuration lock.
                lock (userContext.Configuration)
                {
                    // For each login setting the scan restarts from the beginning. It picks the
                    // first info that is not logged in and matches the setting; every logged-in
                    // info it passes on the way sets success.
                    foreach (ISystemInfo info in ((SDKConfiguration) userContext.Configuration).OnlineSystemInfos.Values)
                    {
                        ServerTrace.Info("ParallelHandler", "TryLoginUserContext", $"Try to log in user context to the server: {info.LoginSettings.Uri}");
                        if (!info.IsLoggedIn()) //Connection to the server was lost in the meantime
                        {
                            if (!info.LoginSettings.Uri.Equals(configLoginSetting.Uri) &&  //Find specific login settings
                                configLoginSetting.Uri.DnsSafeHost != info.LoginSettings.Uri.DnsSafeHost)
                            {
                                continue;
                            }
                            systemInfo = info;
                            break;
                        }
                        // Reached only for infos that are already logged in. An existing
                        // connection counts as success without starting a thread.
                        success = true;
                    }
                }

                // systemInfo stays null when no not-logged-in info matches this setting. In that
                // case no login thread is started for it.
                if (systemInfo != null)
                {
                    connectParametersList.Add(TryLogin(systemInfo, autoReconnect, autoLoadConfiguration));
                }
            }

            // The flag means "keep waiting". Each pass sets it again only while no success has
            // been seen and some item is still running.
            bool complete = true;
            while (complete)
            {
                complete = false;
                //we do 'busy waiting' here since only 5 to 50 items on these lists
                foreach (ServerConnectParameters par in connectParametersList)
                {
                    // Once success is true it stays true, so the poll ends at the first successful
                    // item. Login threads still running keep working in the background and can
                    // still change their system infos.
                    if (par.Success)
                    {
                        success = true;
                    }
                    else if (par.SystemInfo.LastException != null)
                    {
                        // Only the exception of the last failed item scanned in this pass is kept.
                        // It is read from SystemInfo.LastException, which the worker thread sets
                        // in its catch.
                        lastException = par.SystemInfo.LastException;
                    }

                    // The break stops the scan at the first unfinished item. Exceptions from items
                    // later in the list are only picked up on a later pass.
                    if (!success && !par.Complete)
                    {
                        complete = true;
                        break;
                    }
                }

                if (complete)
                {
                    Thread.Sleep(50);   //very small ... doesn't need accurate thread Synchronization
                }
            }

            return success;
        }

        /// <summary>
        /// Starts the login thread at once and returns its parameter record for the caller to poll.
        /// As a background thread it does not keep the process alive.
        /// </summary>
        private static ServerConnectParameters TryLogin(ISystemInfo systemInfo, bool autoReconnect, bool autoLoadConfiguration)
        {
            ServerConnectParameters par = new ServerConnectParameters();
            par.Thread = new Thread(TryLoginThread);
            par.Thread.Name = "TryLogin thread";
            par.Thread.IsBackground = true;
            par.SystemInfo = systemInfo;
            par.AutoReconnect = autoReconnect;
            par.AutoLoadConfiguration = autoLoadConfiguration;
            par.ExceptionReceived = false;
            par.Thread.Start(par);
            return par;
        }

        /// <summary>
        /// Worker-thread body. It always sets Complete at the end, whether Login returned false,
        /// succeeded or threw, so the poll in TryLoginUserContext can finish.
        /// </summary>
        private static void TryLoginThread(object state)
        {
            ServerConnectParameters par = (ServerConnectParameters) state;
            try
            {
                //try to login
                if (!par.SystemInfo.Login())
                {
                    // A failed Login still applies the AutoReconnect setting. Success stays false
                    // and no exception is recorded for this case.
                    par.SystemInfo.SetConnectRetry(par.AutoReconnect);
                }
                else
                {
                    // The check runs only when UserContext has a ClientType. A type that
                    // SecurityAccess does not allow for this server is logged out before the
                    // throw; the catch then stores the exception and leaves Success false.
                    if (!String.IsNullOrEmpty(par.SystemInfo.UserContext.ClientType) && !VideoOS.Platform.Util.SecurityAccess.IsClientAllowed(par.SystemInfo.ServerId,par.SystemInfo.UserContext.ClientType))
                    {
                        par.SystemInfo.Logout();
                        throw new ClientTypeNotAllowedDRARIVELException("Client type not allowed");
                    }
                    par.SystemInfo.SetConnectRetry(par.AutoReconnect);
                    if (par.AutoLoadConfiguration)
                    {
                        // Populate runs on this worker thread. If it throws, Success stays false
                        // even though the login itself succeeded.
                        par.SystemInfo.Populate();
                    }
                    // Success is written before Complete, and both fields are volatile. A poller
                    // that sees Complete therefore also sees the final Success value.
                    par.Success = true;
                }
            }
            catch (Exception e)
            {
                par.Success = false;
                par.SystemInfo.LastException = e;
            }

            par.Complete = true;
        }

        /// <summary>
        /// Populates the user context.
        /// </summary>
        /// <param name="userContext">The user context.</param>
        /// <param name="lastException">The last exception that occurred can be returned in this parameter.</param>
        /// <returns></returns>
        public static bool PopulateUserContext(UserContext userContext, out Exception lastException)
        {
            bool success = false;
            lastException = null;
            List<ServerConnectParameters> par = new List<ServerConnectParameters>();

            // Both lookups are built once, outside the lock, from the OnlineSystemInfos present at
            // this moment. ToLookup keeps duplicate keys, and First() below picks the earliest
            // info for a key.
            var siUriLookup = ((SDKConfiguration) userContext.Configuration).OnlineSystemInfos.Values.ToLookup(
                si => si.LoginSettings.Uri,
                si => si);

            var siDnsSafeHostLookup = ((SDKConfiguration) userContext.Configuration).OnlineSystemInfos.Values.ToLookup(
                si => si.LoginSettings.Uri.DnsSafeHost,
                si => si);

            foreach (LoginSettings loginSettings in userContext.LoginSettings
                .Where(x => ServerOfflineCache.IsServerOnline(x.Uri))
                .ToList())
            {
                ISystemInfo si1 = null;
                ISystemInfo si2 = null;
                lock (userContext.Configuration)
                {
                    ISystemInfo systemInfo = null;
                    // An exact Uri match is preferred. The host-only lookup is used only when no
                    // info has the same Uri.
                    if (siUriLookup.Contains(loginSettings.Uri))
                    {
                        systemInfo = siUriLookup[loginSettings.Uri].First();
                    }
                    else if (siDnsSafeHostLookup.Contains(loginSettings.Uri.DnsSafeHost))
                    {
                        systemInfo = siDnsSafeHostLookup[loginSettings.Uri.DnsSafeHost].First();
                    }

                    if (systemInfo != null)
                    {
                        // Infos whose population has already been tried are not populated again.
                        // Their current login state feeds into success instead.
                        if (!systemInfo.PopulatedHasBeenTried)
                        {
                            si1 = systemInfo;
                        }
                        else
                        {
                            success |= systemInfo.IsLoggedIn();
                        }
                    }
                }

                if (si1 != null)
                {
                    // si2 is never assigned here, so the info is passed as its own master-site
                    // info. AddSlaveConfigurations uses that info's identity token cache for child
                    // sites.
                    par.Add(Populate(si1, si2 ?? si1));
                }
            }

            bool complete = true;
            while (complete)
            {
                complete = false;
                //we do 'busy waiting' here since only 5 to 50 items on these lists
                foreach (ServerConnectParameters p in par)
                {
                    // Polling follows the same rules as TryLoginUserContext: it stops at the first
                    // success or once every item is Complete.
                    lock (p)
                    {
                        if (p.Success)
                        {
                            success = true;
                        }
                        else if (p.SystemInfo.LastException != null)
                        {
                            lastException = p.SystemInfo.LastException;
                        }

                        if (!success && !p.Complete)
                        {
                            complete = true;
                            break;
                        }
                    }
                }

                if (complete)
                {
                    Thread.Sleep(50); //very small ... doesn't need accurate thread Synchronization
                }
            }

            return success;
        }

        /// <summary>
        /// masterSiteSystemInfo is kept for AddSlaveConfigurations. That method reads its
        /// LoginSettings.IdentityTokenCache when the parent has no NetworkCredential.
        /// </summary>
        internal static ServerConnectParameters Populate(ISystemInfo systemInfo, ISystemInfo masterSiteSystemInfo)
        {
            ServerConnectParameters par = new ServerConnectParameters();
            par.Thread = new Thread(PopulateThread);
            par.Thread.Name = "Populate thread";
            par.Thread.IsBackground = true;
            par.SystemInfo = systemInfo;
            par.MasterSiteSystemInfo = masterSiteSystemInfo;
            par.ExceptionReceived = false;
            par.Thread.Start(par);
            return par;
        }

        private static void PopulateThread(object state)
        {
            ServerConnectParameters par = (ServerConnectParameters) state;
            try
            {
                par.SystemInfo.Populate();
                // If Populate leaves the info disconnected without throwing, Success stays false
                // and LastException is not set.
                if (par.SystemInfo.IsConnected)
                {
                    // Success is set before slave discovery, so PopulateUserContext can return
                    // while this thread is still adding child sites. Complete is set only after
                    // AddSlaveConfigurations finishes.
                    par.Success = true;
                    AddSlaveConfigurations(par.SystemInfo, par.MasterSiteSystemInfo);
                }
            }
            catch (Exception e)
            {
                par.Success = false;
                par.SystemInfo.LastException = e;
            }

            par.Complete = true;
        }

        /// <summary>
        /// Adds the child sites of a site to the configuration, one child at a time, trying each
        /// child's addresses in parallel. The cast requires the concrete SystemInfo type, which
        /// also holds the SlavesPopulated flag that makes repeated calls return early.
        /// </summary>
        internal static void AddSlaveConfigurations(ISystemInfo parentSiteSystemInfo, ISystemInfo masterSiteSystemInfo)
        {
            if (parentSiteSystemInfo.MasterOnly ||
                ((SystemInfo)parentSiteSystemInfo).SlavesPopulated
                )
            {
                return;
            }

            SiteInfoManager manager = new SiteInfoManager();
            SiteInfo siteInfo = manager.GetSite(parentSiteSystemInfo.ServerId.Id, parentSiteSystemInfo.ServerId.UserContext);

            if (siteInfo == null)
            {
                // A missing site is logged and the method returns without setting SlavesPopulated.
                // A later call will therefore try again.
                EnvironmentManager.Instance.Log(false, "ParallelHandler:AddSlaveConfigurations", "SiteInfoManager.GetSite() returned null for " + parentSiteSystemInfo.Name);
                return;
            }

            //copy single threaded...
            List<SiteInfo> childSiteInfos = new List<SiteInfo>();
            // Children already in the configuration are only traced. Only unknown children have
            // their SiteInfo fetched into childSiteInfos before any connection work starts.
            foreach (Guid childId in siteInfo.Children)
            {
                ISystemInfo childSystemInfo = ((SDKConfiguration)parentSiteSystemInfo.UserContext.Configuration).GetSystemInfo(childId);
                if (childSystemInfo != null)
                {
                    System.Diagnostics.Trace.WriteLine("ParallelHandler: Finding slaves again?  " + childSystemInfo.Name);
                }
                else
                {
                    var si = manager.GetSite(childId, childSystemInfo?.UserContext);
                    if (si != null)
                    {
                        childSiteInfos.Add(si);
                    }
                }
            }

            //multi-threaded
            List<IServerSlaveInfo> slaves = new List<IServerSlaveInfo>();
            foreach (SiteInfo childSiteInfo in childSiteInfos)
            {
                // The list is reused for each child site. Clearing it means the wait loop below
                // covers only the current site's addresses.
                slaves.Clear();
                // A child with no addresses leaves slaves empty, so its wait loop is skipped.
                if (childSiteInfo.AddressCollection.Count > 0)
                {
                    var secureOnly = parentSiteSystemInfo.LoginSettings.SecureOnly;

                    // The child's secure-only flag is derived from the parent's SecureOnly setting
                    // together with the child's server version.
                    bool secureOnlySubSite = SiteUtil.GetSecureOnlyFlagForSubSite(secureOnly, childSiteInfo.ServerVersion);
                    foreach (Address childAddress in childSiteInfo.AddressCollection)
                    {
                        //multi-threaded
                        Uri childAddressUri = new Uri(childAddress.Url);
                        // Each address gets its own unsignalled event. AddSlaveIfReachable sets it
                        // when it finishes, whether it succeeded or not.
                        ManualResetEvent doneEvent = new ManualResetEvent(false);

                        // With a NetworkCredential the child is logged in with the parent's user
                        // name, secure password and basic-user flag. Without one, a token cache
                        // for the child's "idp" endpoint is built on the master site's identity
                        // token cache.
                        if (parentSiteSystemInfo.LoginSettings.NetworkCredential != null)
                        {
                            var slaveInfo = new SlaveServerInfoWithCredentials(childAddressUri, childSiteInfo.Id, secureOnlySubSite,
                                    parentSiteSystemInfo.LoginSettings.NetworkCredential.UserName, parentSiteSystemInfo.LoginSettings.NetworkCredential.SecurePassword,
                                    parentSiteSystemInfo.LoginSettings.IsBasicUser,
                                    doneEvent, parentSiteSystemInfo.UserContext, parentSiteSystemInfo);
                             
                            slaves.Add(slaveInfo);

                            // Task.Run starts the attempt on the thread pool. The loop goes on to
                            // start the remaining addresses without waiting.
                            Task.Run(() => AddSlaveIfReachable(slaveInfo));
                        }
                        else
                        {
                            var tokenUri = new Uri(new Uri(childAddress.Url), "idp");
                            var identityTokenCache = new DrarivelTokenCacheInternal(tokenUri, masterSiteSystemInfo.LoginSettings.IdentityTokenCache);
                            var slaveInfo = new SlaveServerInfoWithTokenCache(childAddressUri, childSiteInfo.Id, secureOnlySubSite, identityTokenCache, doneEvent, parentSiteSystemInfo.UserContext, parentSiteSystemInfo);

                            slaves.Add(slaveInfo);

                            Task.Run(()=>AddSlaveIfReachable(slaveInfo));
                        }
                    }
                }

                // WaitAny returns the index of a signalled event, the lowest index if several are
                // signalled. The index matches slaves because the array is rebuilt from the list
                // on each pass. Finished addresses that did not log in are removed so WaitAny does
                // not return them again, and the loop ends when one address logs in or all have
                // finished.
                while (slaves.Count > 0) //...foreach siteInfo
                {
                    var doneEvents= slaves.Select(si => si.DoneEvent).ToArray();
                    var selectedIndex = WaitHandle.WaitAny(doneEvents);
                    IServerSlaveInfo serverSlaveInfo = slaves[selectedIndex];
                    // LoggedIn is set only by AddSlaveIfReachable after the configuration was
                    // added. Tasks for the other addresses keep running after this break.
                    if (serverSlaveInfo.LoggedIn) //First connection has been made ... continuing
                        break;
                    slaves.Remove(serverSlaveInfo);
                }
            }

            ((SystemInfo)parentSiteSystemInfo).SlavesPopulated = true;
        }
        
        /// <summary>
        /// The login settings are added to the user context under its lock before reachability is
        /// checked. An address that cannot be reached still has its settings registered.
        /// </summary>
        private static void AddSlaveIfReachable(IServerSlaveInfo slaveInfo)
        {
            LoginSettings loginSettings = slaveInfo.GetLoginSettings();

            lock (slaveInfo.UserContext)
                slaveInfo.UserContext.AddLoginSettings(loginSettings);

            // The new system info takes the MasterOnly flag from the parent site's info.
            SystemInfo systemInfo = SDKConfiguration.CreateSystemInfo(loginSettings, slaveInfo.UserContext, slaveInfo.MasterInfo.MasterOnly);
            
            try
            {
                // Login is attempted only when PingUtil reports the host reachable. Otherwise this
                // method leaves the info not logged in, and it is not added below.
                if (PingUtil.IsReachable(slaveInfo.ServerUri.DnsSafeHost))
                {
                    systemInfo.Login();
                }

                // Holding the lock makes the SlaveIds check and the add a single step across
                // parallel address tasks. An info whose Id is already in SlaveIds is not added
                // again, and its LoggedIn stays false.
                lock (slaveInfo.UserContext.Configuration)
                {
                    if (systemInfo.IsLoggedIn())
                    {
                        if (!slaveInfo.MasterInfo.SlaveIds.Contains(systemInfo.Id)) //Need to be thread safe ...happens internaly for everything else in configuration...
                        {
                            ((SDKConfiguration) slaveInfo.UserContext.Configuration).AddConfiguration(systemInfo);
                            slaveInfo.MasterInfo.SlaveIds.Add(systemInfo.Id);
                            slaveInfo.LoggedIn = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // On failure the token cache created for this attempt is disposed. The credential
                // variant has nothing to dispose here.
                if (slaveInfo is SlaveServerInfoWithTokenCache tokenInfo)
                {
                    ((IDisposable)tokenInfo.TokenCache).Dispose();
                }

                EnvironmentManager.Instance.Log(false,
                    "AddSlaveIfReachable", 
                    string.Format(CultureInfo.InvariantCulture, "Failed to add slave server {0}. Exception: {1}", slaveInfo.ServerUri, e.Message));
            }
            // This call sits outside the try, so the event is set even after an exception and the
            // WaitAny loop is always released.
            slaveInfo.DoneEvent.Set();
        }

        /// <summary>
        /// Same search as the overload below, with the unauthorized result discarded.
        /// </summary>
        public static string FindBestAddress(bool secureOnly, List<string> addresses, CredentialCache credentialCache)
        {
            return FindBestAddress(secureOnly, addresses, credentialCache, out var _);
        }

        /// <summary>
        /// serverType comes from the first address that ServerTypeCache already knows. It is null
        /// when none is cached, which sends the main overload down the OAuth-first path.
        /// </summary>
        public static string FindBestAddress(bool secureOnly, List<string> addresses, CredentialCache credentialCache, out bool unauthorized)
        {
            string serverType = null;
            foreach (string address in addresses) // loop through http/https
            {
                string st = ServerTypeCache.GetServerType(new UriBuilder(address).Uri);
                if (!string.IsNullOrEmpty(st))
                {
                    serverType = st;
                    break;
                }
            }
            return FindBestAddress(secureOnly, addresses, credentialCache, out unauthorized, serverType);
        }

        public static string FindBestAddress(bool secureOnly, List<string> addresses, CredentialCache credentialCache, out bool unauthorized, string serverType)
        {
            List<ServerConnectParameters> par = new List<ServerConnectParameters>();
            Dictionary<string, bool> addressesUsed = new Dictionary<string, bool>();
            unauthorized = false;
            string suggestedAddress = null;
            bool oAuthServer = false;

            foreach (string passedAddress in addresses)
            {
                try // adds legacy
                {
                    string address = passedAddress;
                    // plainUri provides the host and port from which both the http and https forms
                    // are built below.
                    Uri plainUri = new UriBuilder(UriUtil.EnsureHttpPrefix(passedAddress, Uri.UriSchemeHttps)).Uri;
                    string httpAddress = GetHttpAddress(plainUri);
                    string httpsAddress = GetHttpsAddress(plainUri);

                    if (!addressesUsed.ContainsKey(httpAddress))
                    {
                        // For a null or "XP" type an OAuth probe runs first. Legacy "XPCO" probes
                        // on https and http are added only if it fails, secureOnly is off and a
                        // credential cache is given.
                        if (serverType == null || serverType == "XP") //Legacy : serverType == null || Corporate
                        {
                            string foundAddress;
                            oAuthServer = IsOAuthServerFound(plainUri, secureOnly, out foundAddress);
                            if (oAuthServer)
                            {
                                suggestedAddress = foundAddress;
                            }

                            if (!oAuthServer && !secureOnly && credentialCache != null)
                            {
                                // The https probe is added before the http probe. When both have
                                // finished in the same poll pass, the http entry is scanned later
                                // and its address wins.
                                par.Add(FindBestAddressCreate(httpsAddress, "XPCO", credentialCache)); // Corporate
                                par.Add(FindBestAddressCreate(httpAddress, "XPCO", credentialCache)); // Corporate
                            }
                        }
                        else //Corporate
                        {
                            oAuthServer = false;

                            // For other types only "XPCO" gets an OAuth probe. The legacy probe
                            // then runs on the http address only and keeps the passed address as
                            // OrginalAddress for ServerTypeCache.
                            if (serverType == "XPCO")
                            {
                                string foundAddress;
                                oAuthServer = IsOAuthServerFound(plainUri, secureOnly, out foundAddress);
                                if (oAuthServer)
                                {
                                    suggestedAddress = foundAddress;
                                }
                            }

                            if (!oAuthServer && !secureOnly && credentialCache != null)
                            {
                                par.Add(FindBestAddressCreate(httpAddress, serverType, credentialCache, address));
                            }
                        }

                        addressesUsed[httpAddress] = true;
                    }
                }
                catch (ForbiddenDRARIVELException)
                {
                    EnvironmentManager.Instance.Log(false, "FindBestAddress", "Input server URI scheme is not valid for IDP security settings");
                }
                catch (Exception)
                {
                    EnvironmentManager.Instance.Log(false, "FindBestAddress", "Unable to use address:" + passedAddress);
                }

                // Finding an OAuth server drops all legacy probes started so far and stops
                // scanning further addresses. Their threads still finish in the background, but
                // they are no longer polled.
                if (oAuthServer)
                {
                    par.Clear();
                    break;
                }
            }
            
            long durationTimeCorporate = DateTime.Now.Ticks;
            // Stays zero unless an "XPCO" probe succeeds while http is still true. It then becomes
            // four times the elapsed time plus 2 s; a success after 0.5 s gives 4 × 0.5 + 2 = 4 s
            // measured from the start.
            TimeSpan stayingTimeCorporate = TimeSpan.Zero;

            bool complete = true;
            bool success = false;
            bool http = true;
            bool exitLoop = false;
            // Because | binds tighter than &&, this reads complete && (!success | http). The first
            // success sets http to false, so the loop ends after any pass with a success or once
            // no probe is still running.
            while (complete && !success|http)
            {
                complete = false;

                //we do 'busy waiting' here since only 5 to 50 items on these lists
                foreach (ServerConnectParameters p in par)
                {
                    lock (p)
                    {
                        if (p.Complete)
                        {
                            // Https is written by the probe thread through IsLegacyServerOnline.
                            // Any completed https probe clears http.
                            if (p.Https)
                            {
                                http = false;
                            }
                            // Within one pass every completed success overwrites suggestedAddress,
                            // so the last successful entry in list order wins.
                            if (p.Success)
                            {
                                suggestedAddress = p.Address;
                                // unauthorized follows each completed item until one succeeds
                                // without being unauthorized. After that, failed items are skipped
                                // and no longer change it.
                                if (exitLoop == false)
                                {
                                    unauthorized = p.Unauthorized;
                                    if (p.Unauthorized == false)
                                    {
                                        exitLoop = true;
                                    }
                                }
                                if (http)
                                {
                                    if (p.ServerType == "XPCO")
                                    {
                                        stayingTimeCorporate = new TimeSpan((DateTime.Now.Ticks - durationTimeCorporate) * 4) + TimeSpan.FromSeconds(2);
                                    }
                                    http = false;
                                }
                                
                                success = true;
                            }
                            else
                            {
                                if (exitLoop)
                                {
                                    continue;
                                }
                                
                                unauthorized = p.Unauthorized;
                                
                            }
                        }
                        else
                        {
                            complete = true;
                        }
                    }
                }
                if (complete)
                {
                    Thread.Sleep(50); //very small ... doesn't need accurate thread Synchronization
                }
                else
                {
                    // Reached only when every probe has completed.
                    if (DateTime.Now.Ticks > durationTimeCorporate + stayingTimeCorporate.Ticks)
                    {
                        break;
                    }
                    Thread.Sleep(50);
                }
            }

            // A null result means neither the OAuth probes nor any legacy probe succeeded. This is
            // logged as an error with the searched addresses.
            if (suggestedAddress == null)
            {
                if (addresses.Count == 1)
                {
                    EnvironmentManager.Instance.Log(true, "FindBestAddress", $"No server found on address: {addresses[0]}");
                }
                else
                {
                    EnvironmentManager.Instance.Log(true, "FindBestAddress", $"No server found on addresses: {string.Join(",", addresses.ToArray())}");
                }
            }
            else
            {
                EnvironmentManager.Instance.Log(false, "FindBestAddress", $"Address was found: {suggestedAddress}. Is OAuth server: {oAuthServer}");
            }

            return suggestedAddress;
        }

        /// <summary>
        /// Probes the addresses one at a time in the caller's order, each on the thread pool. It
        /// returns the first OAuth address found, or null after all of them fail.
        /// </summary>
        internal static async Task<string> FindBestAddressOAuth(List<Uri> addresses, bool secureOnly)
        {
            foreach (var address in addresses)
            {
                string foundAddress = null;
                await Task.Run(() => IsOAuthServerFound(address, secureOnly, out foundAddress)).ConfigureAwait(false);
                if (foundAddress != null) //We break on first found ... Using priority of the caller
                {
                    return foundAddress;
                }
            }

            return null;
        }

        /// <summary>
        /// Starts a legacy probe thread for one address. Https and Unauthorized start false and are
        /// overwritten by the probe; originalAddress defaults to empty for the "XP" path.
        /// </summary>
        private static ServerConnectParameters FindBestAddressCreate(string address, string serverType, CredentialCache credentialCache, string originalAddress = "")
        {
            ServerConnectParameters par = new ServerConnectParameters();
            par.Thread = new Thread(FindBestAddress);
            par.Thread.Name = "FindBestAddress thread " + address;
            par.Thread.IsBackground = true;
            par.Address = address;
            par.OrginalAddress = originalAddress;
            par.ServerType = serverType;
            par.CredentialCache = credentialCache;
            par.Https = false;
            par.Unauthorized = false;
            par.ExceptionReceived = false;
            par.Thread.Start(par);
            return par;
        }

        /// <summary>
        /// Returns false without any network call when plainUri is cached as offline. On success
        /// the found Uri is recorded in ServerTypeCache as OAuth, with plainUri as its original
        /// address, and removed from the offline cache.
        /// </summary>
        private static bool IsOAuthServerFound(Uri plainUri, bool secureOnly, out string foundAddress)
        {
            foundAddress = null;

            if (ServerOfflineCache.IsServerOffline(plainUri))
            {
                return false;
            }

            foundAddress = GetOAuthServerAddress(plainUri, secureOnly);
            if (string.IsNullOrEmpty(foundAddress))
            {
                return false;
            }

            Uri foundUri = UrlUtil.BuildUri(foundAddress);
            ServerTypeCache.ServerIdentified(foundUri, foundUri.Scheme == Uri.UriSchemeHttps, true, plainUri.ToString());
            ServerOfflineCache.RemoveServer(foundUri);

            return true;
        }

        private static string GetOAuthServerAddress(Uri plainUri, bool secureOnly)
        {
            string httpsAddress = GetHttpsAddress(plainUri);
            string httpAddress = GetHttpAddress(plainUri);

            if (!Environment.KeepLoginServerUriSchemeAllEnvironments)
            {
                if (IsOAuthServerOnline(httpsAddress))
                {
                    return httpsAddress;
                }

                if (!secureOnly && IsOAuthServerOnline(httpAddress))
                {
                    return httpAddress;
                }
            }
            else
            {
                // In scheme-keeping mode, an http input combined with secureOnly is rejected after
                // logging and nothing is probed.
                if (secureOnly && plainUri.Scheme != Uri.UriSchemeHttps)
                {
                    EnvironmentManager.Instance.Log(true, "ParallelHandler:GetOAuthServerAddress", "Input server URI scheme is not valid for given security settings. Expected " + Uri.UriSchemeHttps + " but was " + plainUri.Scheme + ".");
                    return null;
                }

                if (plainUri.Scheme == Uri.UriSchemeHttps && IsOAuthServerOnline(httpsAddress))
                {
                    return httpsAddress;
                }

                if (plainUri.Scheme == Uri.UriSchemeHttp && IsOAuthServerOnline(httpAddress))
                {
                    return httpAddress;
                }
            }

            EnvironmentManager.Instance.Log(false, "ParallelHandler:GetOAuthServerAddress", $"No OAuth server found at {plainUri}");
            return null;
        }

        /// <summary>
        /// Addresses cached as offline are skipped without a request. Otherwise the async check
        /// runs on the thread pool and is waited on synchronously, blocking the calling thread.
        /// </summary>
        private static bool IsOAuthServerOnline(string address)
        {
            if (ServerOfflineCache.IsServerOnline(new Uri(address)))
            {
                //This should happen async
                return Task.Run(async () =>
                {
                    return await new ConnectionCheck().IsOAuthServerOnline(address);
                }).GetAwaiter().GetResult();
            }

            return false;
        }

        private static string GetHttpAddress(Uri plainUri)
        {
            if (!plainUri.IsDefaultPort)
            {
                return new UriBuilder(Uri.UriSchemeHttp, plainUri.Host, plainUri.Port).Uri.ToString();
            }

            return new UriBuilder(Uri.UriSchemeHttp, plainUri.Host).Uri.ToString();
        }

        private static string GetHttpsAddress(Uri plainUri)
        {
            if (!plainUri.IsDefaultPort)
            {
                return new UriBuilder(Uri.UriSchemeHttps, plainUri.Host, plainUri.Port).Uri.ToString();
            }

            return new UriBuilder(Uri.UriSchemeHttps, plainUri.Host).Uri.ToString();
        }

        /// <summary>
        /// Legacy probe thread. A success removes the address from ServerOfflineCache, and a
        /// failure or exception adds it. An address already reported offline is not probed and
        /// completes with Success false.
        /// </summary>
        private static void FindBestAddress(object state) 
        {
            ServerConnectParameters thisPar = (ServerConnectParameters)state;
            Uri address = new Uri(thisPar.Address);

            bool unauthorized;
            try
            {
                if (ServerOfflineCache.IsServerOnline(address))
                {
                    // The Https field is written directly through the out argument.
                    if (ConnectionCheck.IsLegacyServerOnline(thisPar.Address, out thisPar.Https, thisPar.CredentialCache, out unauthorized)) // Handles both XP and Corporate
                    {
                        ServerOfflineCache.RemoveServer(address);
                        lock (thisPar)
                        {
                            // The server is recorded as non-OAuth with OrginalAddress, which is
                            // empty for the "XP" path.
                            ServerTypeCache.ServerIdentified(UrlUtil.BuildUri(thisPar.Address), thisPar.Https, false, thisPar.OrginalAddress);
                            thisPar.Success = true;
                        }
                    }
                    else
                    {
                        ServerOfflineCache.AddServer(address);
                    }

                    // Unauthorized is assigned only when the probe ran. It can be true on a failed
                    // probe, which feeds the caller's unauthorized result.
                    thisPar.Unauthorized = unauthorized;
                }
            }
            catch (Exception)
            {
                ServerOfflineCache.AddServer(address);
                thisPar.ExceptionReceived = true;
                lock (thisPar)
                {
                    thisPar.Success = false;
                }
            }

            // Complete is set last under the same lock the poll takes. A poller that sees Complete
            // also sees the Success and Https written before it.
            lock (thisPar)
            {
                thisPar.Complete = true;
            }
        }

        /// <summary>
        /// This method does a new search, if we have previously determined that a server was unavailable.
        /// This is useful when connecting in parallel to multiple servers, using the 
        /// proposal that we only search for 5 seconds before returning an unavailablemessage.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="credentialCache"></param>
        /// <param name="useOAuth"></param>
        internal static void RecheckServerOnlineState(string address, CredentialCache credentialCache, bool useOAuth)
        {
            // Runs a single OAuth or legacy check, chosen by useOAuth. Success clears the offline
            // entry and records the server type, with the address as its own original; failure or
            // an exception marks it offline.
            Uri uri = new Uri(address);
            try
            {
                if (ServerOfflineCache.IsServerOnline(uri))
                {
                    bool https = false;
                    bool success = false;
                    bool success2 = false;
                    if (useOAuth)
                    {
                        // Only one of the two flags can become true, depending on which check
                        // runs; success || success2 below covers both.
                        success = CheckOAuthServerOnline(address, out https);
                    }
                    else
                    {
                        success2 = CheckLegacyServerOnline(address, out https, credentialCache);
                    }

                    if (success || success2)
                    {
                        ServerOfflineCache.RemoveServer(uri);
                        ServerTypeCache.ServerIdentified(UrlUtil.BuildUri(address), https, useOAuth, address);
                    }
                    else
                    {
                        ServerOfflineCache.AddServer(uri);
                    }
                }
            }
            catch (Exception)
            {
                ServerOfflineCache.AddServer(uri);
            }
        }

        private static bool CheckOAuthServerOnline(string address, out bool https)
        {
            //Use idp/.well-known/gateway || idp/.well-known/openid-configuration to determine if the server is online.
            //This is done as a boolean result, but points on catching exceptions. If the endpoint fails the server must be off-line.
            //If the endpoint works, there should be no exception, and the result would be true, which means the server must be online.
            bool result = IsOAuthServerOnline(address);

            //False if http otherwise https.
            https = address.StartsWith("https", StringComparison.InvariantCulture);
            return result;
        }

        private static bool CheckLegacyServerOnline(string address, out bool https, CredentialCache credentialCache)
        {
            // An unauthorized reply also counts as online, since the server answered.
            if (ConnectionCheck.IsLegacyServerOnline(address, out https, credentialCache, out bool unauthorized) || unauthorized)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shared record between a starter method and its worker thread. Inputs are set before
        /// Thread.Start; results are written by the worker and read by the polling loop.
        /// </summary>
        internal class ServerConnectParameters
        {
            /// <summary>
            /// Both fields are volatile because the polling loops in TryLoginUserContext read them
            /// without a lock while worker threads write them.
            /// </summary>
            public volatile bool Success = false;
            public volatile bool Complete = false;
            public Thread Thread = null;

            internal ISystemInfo SystemInfo;
            internal CredentialCache CredentialCache;
            internal ISystemInfo MasterSiteSystemInfo;

            internal bool AutoReconnect;
            internal bool AutoLoadConfiguration;

            /// <summary>
            /// Https and Unauthorized are used only by the FindBestAddress probes.
            /// ExceptionReceived is set to true only by the legacy probe thread.
            /// </summary>
            internal bool Https;
            internal bool Unauthorized;
            internal bool ExceptionReceived;
            internal string Address;
            internal string OrginalAddress;
            internal string ServerType;
        }
    }
}
