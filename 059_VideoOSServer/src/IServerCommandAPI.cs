using System;

using VideoOS.Common.Integration;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Server
{
    public interface IServerCommandAPI
    {
        /// <summary>
        /// Get information about user from a token
        /// </summary>
        /// <param name="token">Security token</param>
        /// <returns>Information about the user: Name, Id, HomeSiteName or null if token was not valid</returns>
        UserInfo GetUserInfo(string token);

        /// <summary>
        /// Get identity about user from a token
        /// </summary>
        /// <param name="token">Security token</param>
        /// <returns>Information about the user: Name, Id, HomeSiteName or null if token was not valid</returns>
        Management.Common.Identity GetUserIdentity(string token);

        /// <summary>
        /// Name and ports of the Vmo server, with separate plain and secure ports.
        /// </summary>
        string GetVmoServerName();
        int GetVmoServerPort();
        int GetVmoServerSecurePort();

        /// <summary>
        /// The token identifies the caller, and the key/value metadata is sent with the triggered
        /// event.
        /// </summary>
        void EventTriggerWithMetadata(string token, Guid eventId, KeyValue[] metadata, BasicCallContextInfo basicCallContextInfo);
        /// <summary>
        /// Sends the given device to the given matrix monitor.
        /// </summary>
        void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Returns all services registered 
        /// </summary>
        /// <returns>Keys are service description Values are ports on which they listen (Note: this is always local even for management server)</returns>
        System.Collections.DictionaryEntry[] GetVmoServicesList();
    }
}
