using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Messages.Domain
{
    /// <summary>
    /// The event server's message handling for its plug-ins: receivers registered by filter, or in
    /// order for one message id, and messages sent or posted to them and to the message broker.
    /// </summary>
    public interface IDrarivelMessageHandler
    {
        /// <summary>
        /// All message ids defined for the environment.
        /// </summary>
        List<string> MessageIdList { get; }

        object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter, EnvironmentManager.MessageReceiverHint hint);

        void UnRegisterReceiver(object registeredReceiver);

        object RegisterOrderedReceiver(MessageReceiver messageReceiver, string messageId, int order);

        void UnRegisterOrderedReceiver(object registeredReceiver);

        Collection<object> SendMessage(Message message, FQID destination, FQID sender);

        void PostMessage(Message message, FQID destination, FQID sender);
    }
}
