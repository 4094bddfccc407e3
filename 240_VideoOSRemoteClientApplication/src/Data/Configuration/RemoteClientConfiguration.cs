using System;
using VideoOS.RemoteClient.Application.Data.Configuration.LocalSettings;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// Represents the configuration for the remote client application.
    /// </summary>
    public class RemoteClientConfiguration
    {
        /// <summary>
        /// Fields are protected so derived configurations can replace them; the public getters only
        /// read them.
        /// </summary>
        protected ViewGroupManager _viewGroupManager;
        protected LocalSettingManager _localSettingManager;
        protected string _userId;
        protected Uri _serverUri;

        /// <summary>
        /// Initializes a new instance of the RemoteClientConfiguration  class.
        /// </summary>
        /// <param name="userId">The user identifier associated with the remote client configuration.</param>
        /// <param name="serverUri">The URI of the server for the remote client connection.</param>
        /// <param name="viewGroupManager">The view group manager that handles the view groups.</param>
        /// <param name="localSettingManager">The local setting manager for handling the local settings.</param>
        public RemoteClientConfiguration(string userId, Uri serverUri, ViewGroupManager viewGroupManager, LocalSettingManager localSettingManager)
        {
            // Values are stored as given, without null checks; callers must supply a usable user
            // id, server URI and both managers.
            _userId = userId;
            _serverUri = serverUri;
            _viewGroupManager = viewGroupManager;
            _localSettingManager = localSettingManager;
        }

        /// <summary>
        /// Gets the user Id.
        /// </summary>
        public string UserId => _userId;

        /// <summary>
        /// Gets the server URI.
        /// </summary>
        public Uri ServerUri => _serverUri;

        /// <summary>
        /// Gets the view group manager.
        /// </summary>
        public ViewGroupManager ViewGroupManager => _viewGroupManager;

        /// <summary>
        /// Gets the local setting manager.
        /// </summary>
        public LocalSettingManager LocalSettingManager => _localSettingManager;
    }
}
