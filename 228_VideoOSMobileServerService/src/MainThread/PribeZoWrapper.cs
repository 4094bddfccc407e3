/*
 * Wraps the platform SDK calls the mobile server needs: initializing the SDK with the login
 * server, logging in and out, and reading the site tree and plugin configurations. It also feeds
 * the multi-user environment with server addresses. GetSiteItem's result goes to GetServersUris,
 * which walks the site and its children collecting URIs from known address properties; that set
 * then goes to InitializeDrarivelMultiUser. Failures are logged and turned into null, false or
 * empty results instead of exceptions, except in UnnitializePribeZoMultiUser, which has no catch.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Management;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK;


namespace VideoOS.Mobile.Server.Service.MainThread
{
    //  PRIBEZO execution helper functions.
    internal class PribeZoWrapper
    {
        // Stores already included servers to avoid duplicates
        private readonly List<Uri> _servers = new List<Uri>();

        // Attribute keys for enumeration of all server addresses.
        private readonly string[] _addresses = {"Address", "Address0", "Address1", "URL_Server"};
        /// <summary>
        /// Set only after multi-user initialization succeeds and never reset in this class, so
        /// InitializeUsingUserContext runs at most once per instance.
        /// </summary>
        private bool _multiUserInited = false;

        //mobile server's login data
        public LoginData LoginData { get; private set; }

        public PribeZoWrapper(LoginData data)
        {
            LoginData = data;
        }

        public void InitializeDrarivelMultiUser(HashSet<Uri> uris)
        {
            try
            {
                if (!_multiUserInited)
                {
                    // Starts the multi-user environment with the login credentials and empties it,
                    // so its servers come only from URIs passed to this method. If either call
                    // throws, the flag stays false and the next call tries again.
                    MultiUserEnvironment.InitializeUsingUserContext(LoginData.ServerUri, LoginData.Username, LoginData.Password, LoginData.AdUser);

                    MultiUserEnvironment.RemoveAllServers();

                    _multiUserInited = true;
                }

                foreach (var uri in uris)
                {
                    // URIs added by earlier calls are skipped. If AddServer throws for one URI,
                    // the loop ends and the remaining URIs are not added.
                    if (null == _servers.Find(server => server.Equals(uri)))
                    {
                        MultiUserEnvironment.AddServer(uri);
                        _servers.Add(uri);

                        Log.Info("InitializeDrarivelMultiUser", "Added server: " + uri);
                    }
                }
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Log.Log.Error("PribeZoWrapper.InitializeDrarivelMultiUser - " + ex.GetType(), ex.Message);
            }
        }

        public void InitializePribeZo()
        {
            try
            {
                VideoOS.Platform.SDK.Environment.Initialize();
                VideoOS.Platform.SDK.Media.Environment.Initialize();
                VideoOS.Platform.SDK.Export.Environment.Initialize();
                // AD users get a Negotiate credential, others Basic. If any of the three
                // Initialize calls throws, the later steps, including adding the server, are
                // skipped and the error is only logged.
                VideoOS.Platform.SDK.Environment.AddServer(LoginData.ServerUri, Util.BuildCredentialCache(LoginData.ServerUri, LoginData.Username, LoginData.Password, LoginData.AdUser ? "Negotiate" : "Basic"), false);
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Log.Log.Error("PribeZoWrapper.InitializePribeZo - " + ex.GetType(), ex.Message);
            }
        }

        /// <summary>
        /// Clears the servers but leaves the initialized flag set, so a later
        /// InitializeDrarivelMultiUser only adds servers and does not initialize again.
        /// </summary>
        public void UnnitializePribeZoMultiUser()
        {
            MultiUserEnvironment.RemoveAllServers();
            _servers.Clear();
        }

        public bool ServerLogIn()
        {
            bool bRetVal = false;

            try
            {
                // Environment.Login does nothing when the user is already logged in
                bRetVal = VideoOS.Platform.SDK.Environment.IsLoggedIn(LoginData.ServerUri);

                if (!bRetVal)
                {
                    // The result comes from a second IsLoggedIn check after Login, not from Login
                    // itself.
                    VideoOS.Platform.SDK.Environment.Login(LoginData.ServerUri, true);
                    bRetVal = VideoOS.Platform.SDK.Environment.IsLoggedIn(LoginData.ServerUri);
                    if (bRetVal)
                    {
                        Log.Info("MainThread.ServerLogIn", "Server loged in successfully. " + LoginData.Username);
                    }
                }
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Log.Log.Error("PribeZoWrapper.ServerLogIn", "Unable to login into server. Invalid user credentials and/or wrong server address. " + LoginData.Username);
                VideoOS.Mobile.Log.Log.Error("PribeZoWrapper.ServerLogIn", ex.Message);
                bRetVal = false;
            }
            // This runs even when login failed or threw, so ServerFqid is overwritten with
            // whatever the configuration holds at that point.
            LoginData.ServerFqid = VideoOS.Platform.Configuration.Instance.ServerFQID;
            return (bRetVal);
        }

        public bool ServerLogOut()
        {
            try
            {
                VideoOS.Platform.SDK.Environment.Logout(LoginData.ServerUri);
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Log.Log.Error("MainThread.ServerLogOut", ex.Message);
            }
            // Always reports success; a failed logout is only logged.
            return (true);
        }

        public Item GetSiteItem()
        {
            Item site = null;
            try
            {
                // Loads the configuration items before MasterSite is read. Null is returned when
                // there is no master site or when an error occurs.
                VideoOS.Platform.Configuration.Instance.GetItems();
                if (EnvironmentManager.Instance.MasterSite != null)
                {
                    site = EnvironmentManager.Instance.GetSiteItem(EnvironmentManager.Instance.MasterSite);
                }
            }
            catch (Exception e)
            {
                VideoOS.Mobile.Log.Log.Error("DrarivelAskWrapper.GetSiteItem()", e.Message);
            }
            return site;
        }

        public HashSet<Uri> GetServersUris(Item site)
        {
            var uris = new HashSet<Uri>();

            if (site != null)
            {
                AddServer(site, uris);
            }
            else
            {
                // Without a site, the set holds only the login server's URI.
                uris.Add(LoginData.ServerUri);
            }
            return uris;
        }

        private void AddServer(Item server, HashSet<Uri> uris)
        {
            try
            {
                if (server != null)
                {
                    AddUri(server, uris);
                    // Recursion covers the whole subtree. Each child call catches its own errors,
                    // so a failure in one subtree does not stop its siblings.
                    foreach (Item child in server.GetChildren())
                    {
                        AddServer(child, uris);
                    }
                }
            }
            catch (Exception e)
            {
                VideoOS.Mobile.Log.Log.Error("DrarivelAskWrapper.AddServer", e.Message);
            }
        }

        private void AddUri(Item server, HashSet<Uri> uris)
        {
            try
            {
                Dictionary<string, string> attributes = server.Properties;
                foreach (string address in _addresses)
                {
                    try
                    {
                        // A missing key, or a null, empty or invalid value, throws and just skips
                        // that key. Duplicates across keys and servers collapse in the HashSet.
                        var uri = new Uri(attributes[address]);
                        uris.Add(uri);
                    }
                    catch (Exception)
                    {
                        /*No need to handle. Not all attributes has values.*/
                    }
                }
            }
            catch (Exception e)
            {
                VideoOS.Mobile.Log.Log.Error("DrarivelAskWrapper.AddServer", e.Message);
            }
        }

        public List<Item> GetConfigurations(Guid pluginId, Guid itemKind)
        {
            List<Item> config = null;
            try
            {
                // The plugin's configuration is refreshed before its items of the given kind are
                // read. On error the result is null, which ConfigManager's constructor accepts and
                // counts as zero.
                VideoOS.Platform.Configuration.Instance.RefreshConfiguration(pluginId);
                config = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(pluginId, null, itemKind);
            }
            catch (Exception e)
            {
                VideoOS.Mobile.Log.Log.Error("DrarivelAskWrapper.GetConfigurations()", e.Message);
            }
            return config;
        }

        public List<Item> GetConfigurations()
        {
            return GetConfigurations(Definitions.MobilePluginId, Definitions.MobileKind);
        }
    }
}
