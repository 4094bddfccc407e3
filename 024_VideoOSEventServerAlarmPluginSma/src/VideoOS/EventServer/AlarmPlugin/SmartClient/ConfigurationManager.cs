/*
 * Keeps one process-wide connection to the event server's configuration service for the current
 * site and tracks whether it is reachable. Connect probes the server by requesting its general
 * settings and sets IsConnected from the outcome. The query methods only contact the server while
 * IsConnected is true, and any exception they catch is logged and sets IsConnected to false. Each
 * change of the flag is logged and raises ConnectionStateChanged, so callers learn of both a
 * successful Connect and a later failure. After a failure, queries return null until Connect
 * succeeds again.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient
{
    /// <summary>
    /// Singleton class handling configuration connector
    /// </summary>
    public class ConfigurationManager
    {
        private const int _bindingValue = 500000000;
        private const int _maxItems = 1000000;

        private VideoOS.EventServer.Communication.Configuration.ConfigurationClientManager
            _clientManager = new VideoOS.EventServer.Communication.Configuration.ConfigurationClientManager();

        private static ConfigurationManager _instance = null;
        private static readonly object _instanceLock = new object();

        /// <summary>
        /// The constructor is private, so the only instance is the one created through Instance.
        /// </summary>
        private ConfigurationManager()
        {
        }
        /// <summary>
        /// Gets the ConfigurationManager Instance
        /// </summary>
        public static ConfigurationManager Instance
        {
            get
            {
                // Uses double-checked locking: the outer test skips the lock once the instance
                // exists, and the inner test stops two threads that both saw null from each
                // creating an instance.
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                            _instance = new ConfigurationManager();
                    }
                }
                return _instance;
            }
        }

        private bool _connected = false;
        private object _connectedLock = new object();
        /// <summary>
        /// Flag determine if communication with events server can be established or not
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return _connected;
            }
            private set
            {
                bool connectionStateChanged = false;

                lock (_connectedLock)
                {
                    // Only a real change is logged and raised, so repeated failures or repeated
                    // successful Connect calls do not fire the event again.
                    if (_connected != value)
                    {
                        _connected = value;
                        if (_connected)
                            VideoOS.Platform.EnvironmentManager.Instance.Log(false, "ServerStaus", "Connected to the event server.");
                        else
                            VideoOS.Platform.EnvironmentManager.Instance.Log(false, "ServerStaus", "Event server connection lost.");
                        connectionStateChanged = true;
                    }
                }

                // The event is raised after the lock is released, so handlers do not run while
                // holding it.
                if (connectionStateChanged)
                    ConnectionStateChanged?.Invoke(this, new EventArgs());
            }
        }

        internal event EventHandler ConnectionStateChanged;

        /// <summary>
        /// Only closes the client manager; IsConnected keeps its current value.
        /// </summary>
        internal void Close()
        {
            _clientManager.Close();
        }

        internal List<VideoOS.EventServer.Communication.Configuration.EventType> GetEventTypes()
        {

            // Returns null when not connected, when no client is returned for the site, or after a
            // failure. Returns an empty list when the server version is unknown or below 3.
            if (IsConnected)
            {
                try
                {
                    VideoOS.EventServer.Communication.Configuration.ConfigurationClient client = _clientManager.GetConfigurationClient(Platform.EnvironmentManager.Instance.CurrentSite.ServerId);
                    if (client != null)
                    {
                        int? version = VideoOS.EventServer.Communication.ServerReceiver.GetEventServerVersion(Platform.EnvironmentManager.Instance.CurrentSite.ServerId);
                        if (version != null && version >= 3)
                        {
                            return new List<VideoOS.EventServer.Communication.Configuration.EventType>(client.GetEventTypes());
                        }
                        return new List<VideoOS.EventServer.Communication.Configuration.EventType>();
                    }
                }
                catch (Exception ex)
                {
                    string exText = ex.Message;
                    if (ex.InnerException != null)
                        exText += Environment.NewLine + "InnerException: " + ex.InnerException.Message;
                    VideoOS.Platform.EnvironmentManager.Instance.Log(true, "ConfigurationManager", "Failed to get event types: " + exText);
                    // Marking the connection as lost means later calls return null without
                    // contacting the server until Connect is called again.
                    IsConnected = false;
                }
            }
            return null;
        }
        internal List<VideoOS.EventServer.Communication.Configuration.EventType> GetEventTypes(System.Globalization.CultureInfo culture)
        {

            // Follows the same flow as the overload above, but requests the event types for the
            // given culture.
            if (IsConnected)
            {
                try
                {
                    VideoOS.EventServer.Communication.Configuration.ConfigurationClient client = _clientManager.GetConfigurationClient(Platform.EnvironmentManager.Instance.CurrentSite.ServerId);
                    if (client != null)
                    {
                        int? version = VideoOS.EventServer.Communication.ServerReceiver.GetEventServerVersion(Platform.EnvironmentManager.Instance.CurrentSite.ServerId);
                        if (version != null && version >= 3)
                        {
                            return new List<VideoOS.EventServer.Communication.Configuration.EventType>(client.GetEventTypes(culture));
                        }
                        return new List<VideoOS.EventServer.Communication.Configuration.EventType>();
                    }
                }
                catch (Exception ex)
                {
                    string exText = ex.Message;
                    if (ex.InnerException != null)
                        exText += Environment.NewLine + "InnerException: " + ex.InnerException.Message;
                    VideoOS.Platform.EnvironmentManager.Instance.Log(true, "ConfigurationManager", "Failed to get event types: " + exText);
                    IsConnected = false;
                }
            }
            return null;
        }

        internal List<VideoOS.EventServer.Communication.Configuration.EventTypeGroup> GetEventTypeGroups()
        {
            if (IsConnected)
            {
                try
                {
                    // No version check is made here; any exception from fetching the groups,
                    // including when no client is returned, is logged and marks the connection as
                    // lost.
                    return new List<VideoOS.EventServer.Communication.Configuration.EventTypeGroup>(_clientManager.GetConfigurationClient(Platform.EnvironmentManager.Instance.CurrentSite.ServerId).GetEventTypeGroups());
                }
                catch (Exception ex)
                {
                    string exText = ex.Message;
                    if (ex.InnerException != null)
                        exText += Environment.NewLine + "InnerException: " + ex.InnerException.Message;
                    VideoOS.Platform.EnvironmentManager.Instance.Log(true, "ConfigurationManager", "Failed to get event type groups: " + exText);
                    IsConnected = false;
                }
            }
            return null;
        }

        internal bool Connect()
        {
            try
            {
                var client = _clientManager.GetConfigurationClient(Platform.EnvironmentManager.Instance.CurrentSite.ServerId);
                // The settings result is discarded because the call serves only as a probe; any
                // exception from it or from getting the client sets IsConnected to false.
                client.GetGeneralSettings();
                
                IsConnected = true;
            }
            catch (Exception)
            {
                IsConnected = false; 
            }
            return IsConnected;
        }
    }
}
