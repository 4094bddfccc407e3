/*
 * Default ISDKWrapper that looks items up in the user's configuration and forwards messaging to
 * the shared EnvironmentManager. A lookup that finds nothing throws PathNotFoundDRARIVELException
 * instead of returning null. A blocking send that gets no replies throws as well.
 */
using System;
using System.Collections.ObjectModel;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK.Platform;

namespace VideoOS.GatewayService.Command
{
    internal class SDKWrapper : ISDKWrapper
    {
        public SDKWrapper()
        {
        }

        /// <summary>
        /// The error text names the kind from Kind.DefaultTypeToNameTable, not the requested id.
        /// </summary>
        public Item GetItem(Guid guid, Guid kind, UserContext userContext)
        {
            return userContext.Configuration.GetItem(guid, kind) ?? throw new PathNotFoundDRARIVELException(string.Format("{0} not found.", Kind.DefaultTypeToNameTable[kind]));
        }

        /// <summary>
        /// Tries camera, microphone, speaker and then metadata, returning the first match. The
        /// error text formats the guid with the invariant culture.
        /// </summary>
        public Item GetRecordingDeviceItem(Guid guid, UserContext userContext)
        {
            var sdkItem = userContext.Configuration.GetItem(guid, Kind.Camera);
            if (sdkItem != null)
                return sdkItem;

            sdkItem = userContext.Configuration.GetItem(guid, Kind.Microphone);
            if (sdkItem != null)
                return sdkItem;

            sdkItem = userContext.Configuration.GetItem(guid, Kind.Speaker);
            if (sdkItem != null)
                return sdkItem;

            sdkItem = userContext.Configuration.GetItem(guid, Kind.Metadata);
            if (sdkItem != null)
                return sdkItem;


            throw new PathNotFoundDRARIVELException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} not found.", guid));
        }

        public void PostMessage(Message message, FQID destination)
        {
            EnvironmentManager.Instance.PostMessage(message, destination);
        }

        public Collection<object> SendMessage(string messageId, FQID destination)
        {
            return SendMessage(new Message(messageId), destination);
        }

        /// <summary>
        /// Turns an empty reply set into an exception, so callers can safely read index 0.
        /// </summary>
        public Collection<object> SendMessage(Message message, FQID destination)
        {
            var data = EnvironmentManager.Instance.SendMessage(message, destination);
            
            if (data.Count == 0)
                throw new DRARIVELException("Command execution didn't return any data.");
            
            return data;
        }

        public object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
        {
            return EnvironmentManager.Instance.RegisterReceiver(messageReceiver, messageFilter);
        }

        public void UnregisterReceiver(object receiver)
        {
            EnvironmentManager.Instance.UnRegisterReceiver(receiver);
        }

        /// <summary>
        /// Expects the configuration to be an SDKConfiguration; any other type makes the cast
        /// throw.
        /// </summary>
        public Tuple<DateTime, string> GetLiveJpeg(VideoOS.Platform.FQID cameraFqid, UserContext userContext, int width, int height)
        {
            return ((VideoOS.Platform.SDK.Platform.SDKConfiguration)userContext.Configuration).GetliveJpeg(cameraFqid, width, height);
        }
    }
}
