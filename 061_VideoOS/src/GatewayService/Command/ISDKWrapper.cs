/*
 * Narrow layer over item lookup, messaging and live frame capture in the platform SDK, so
 * CommandExecuter can be built against another implementation.
 */
using System;
using System.Collections.ObjectModel;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;

namespace VideoOS.GatewayService.Command
{
    internal interface ISDKWrapper
    {
        Item GetItem(Guid guid, Guid kind, UserContext userContext);
        Item GetRecordingDeviceItem(Guid guid, UserContext userContext);
        void PostMessage(Message command, FQID destination);
        /// <summary>
        /// Blocking send that returns the replies collected for the message.
        /// </summary>
        Collection<object> SendMessage(string messageId, FQID fQID);
        Collection<object> SendMessage(Message message, FQID fQID);
        /// <summary>
        /// Returns a handle that UnregisterReceiver takes back.
        /// </summary>
        object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter);
        void UnregisterReceiver(object receiver);
        Tuple<DateTime, string> GetLiveJpeg(VideoOS.Platform.FQID fqid, UserContext userContext, int width, int height);
    }
}
