using System;
using System.Collections.Generic;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// Keeps login state and cached configuration for each server, keyed by server Uri.
    /// </summary>
    internal interface ISDKConfiguration
    {
        /// <summary>
        /// Login to the system. If another login session is already active it will be terminated.
        /// The login will provide all available sites in the VMS System.
        /// </summary>
        /// <param name="uri">Address of the Server (Primary SystemNode)</param>
        /// <param name="loadSubSitesAfterwards">Indicates whether sites should be loaded after the login</param>
        /// <returns>Returns true if login succeeds.</returns>
        bool Login(Uri uri, bool loadSubSitesAfterwards = true);

        /// <summary>
        /// Logout from a specific server
        /// </summary>
        /// <param name="serverUri">Server to log out from</param>
        /// <returns>false if the server id is unknown (i.e. has not succeeded login before)</returns>
        bool Logout(Uri serverUri);

        /// <summary>
        /// Close all current communication with VMS Servers
        /// </summary>
        void LogoutAllServers();

        /// <summary>
        /// Check if logged in to a specific server
        /// </summary>
        /// <param name="serverUri">Server to check</param>
        /// <returns>true if logged in</returns>
        bool IsLoggedIn(Uri serverUri);

        /// <summary>
        /// Check if logged in to at least one server
        /// </summary>
        bool IsLoggedInAny();

        /// <summary>
        /// Add to configuration
        /// </summary>
        /// <param name="loginSettings">contains needed parameters for a supported type of server
        /// that is not yet in configuration</param>
        /// <param name="loadSubSitesAfterwards">Indicates whether sites should be loaded afterwards</param>
        void AddConfiguration(LoginSettings loginSettings, bool loadSubSitesAfterwards);

        /// <summary>
        /// No impact on state
        /// </summary>
        bool CheckServerConnection(Uri uri);

        /// <summary>
        /// Last exception from a specific server
        /// </summary>
        Exception LastException(Uri serverUri);

        /// <summary>
        /// Load data from ManagementServer
        /// - if RequestConfigurationRefresh is received
        /// - if LoginSettings said so
        /// </summary>
        /// <param name="serverUri">Server uri to load from</param>
        /// <returns>true is successful</returns>
        bool TryLoadConfiguration(Uri serverUri);

        /// <summary>
        /// Reload SystemInfo for a single server
        /// </summary>
        /// <param name="serverFQID">not delayed up</param>
        void RefreshServer(FQID serverFQID);

        /// <summary>
        /// Devices of the given server that are disabled; the server must be logged in and its
        /// configuration loaded.
        /// </summary>
        List<Item> GetDisabledDevices(Guid serverId);

        /// <summary>
        /// Read from currently cached configuration
        /// </summary>
        VideoOS.Platform.SDK.Config.ISystemInfo GetSystemInfo(Uri serverUri);

        /// <summary>
        /// SystemInfoList
        /// </summary>
        Dictionary<string, VideoOS.Platform.SDK.Config.ISystemInfo> SystemInfoList { get; }

        /// <summary>
        /// Removes a server by its id; the Uri overload below returns the removed settings instead.
        /// </summary>
        void RemoveServer(Guid id);

        /// <summary>
        /// Remove configuration for a specific server
        /// </summary>
        /// <returns>Removed server if there was a server with that Uri</returns>
        LoginSettings RemoveServer(Uri uri);

        /// <summary>
        /// Remove all systems except primary system
        /// </summary>
        void RemoveAllServers();

        /// <summary>
        /// Registers this integration with the server so it is known there; call it after login to
        /// that server.
        /// </summary>
        void RegisterIntegration(Uri serverUri, Guid integrationId, string integrationName, string version, string manufacturerName);
    }
}
