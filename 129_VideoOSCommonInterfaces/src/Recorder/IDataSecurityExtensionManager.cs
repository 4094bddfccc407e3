using System;

namespace VideoOS.Common.Interfaces.Recorder
{
    /// <summary>
    /// Callback manager interface as part of App-aware security
    /// </summary>
    public interface IDataSecurityExtensionManager
    {
        /// <summary>
        /// Call: Initialize plugin (at startup of server)
        /// </summary>
        /// <param name="serverAddress">Server address</param>
        /// <param name="serverPort">Server port</param>
        void Initialize(string serverAddress, int serverPort);

        /// <summary>
        /// Call: Uninitialize plugin (at shutdown of server)
        /// </summary>
        void Uninitialize();

        /// <summary>
        /// Call: to get an implementation of IDataSecurityExtension, if implemented.
        /// </summary>
        /// <param name="deviceId">ID of device (camera, microphone, speaker)</param>
        /// <returns>Mechanism to handle app-aware security. Null if this manager is not implementing retrieval of app-aware security.</returns>
        IDataSecurityExtension GetDataSecurityExtension(Guid deviceId);
    }
}
