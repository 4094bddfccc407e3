using System;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// The SDK environment's side of the message communication with the servers, and the ids of the built-in
    /// events that the SDK triggers (start and stop recording) or keeps out of the user-defined events.
    /// </summary>
    internal class MessageManager
    {
        internal static readonly Guid StartRecordingGuid = new Guid("85867627-B287-4439-9E55-A63701E1715B");
        internal static readonly Guid StopRecordingGuid = new Guid("77B1E70D-BA8D-4bb8-9EE8-43B09746D82A");

        /// <summary>
        /// The built-in event that asks for an audio message to be played. Its id is not in the tree, so no
        /// event is taken for it.
        /// </summary>
        internal static readonly Guid RequestPlayAudioGuid = Guid.Empty;

        /// <summary>
        /// Closes the message communication with a server that is logged out of.
        /// </summary>
        internal void Logout(ServerId serverId)
        {
            if (serverId != null && MessageCommunicationManager.Get(serverId) != null)
            {
                MessageCommunicationManager.Stop(serverId);
            }
        }

        /// <summary>
        /// Closes the message communication with every server that is logged in to.
        /// </summary>
        internal void LogoutAll()
        {
            foreach (LoginSettings loginSettings in LoginSettingsCache.LoginSettings.ToArray())
            {
                if (loginSettings.Uri != null)
                {
                    Logout(new ServerId(loginSettings.ServerType, loginSettings.Uri.Scheme, loginSettings.Uri.Host, loginSettings.Uri.Port, loginSettings.Guid));
                }
            }
        }
    }
}
