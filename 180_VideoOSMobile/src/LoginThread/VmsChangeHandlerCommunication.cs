/*
 * Change handler that listens through a MessageCommunication for the master site. Creating it
 * starts communication for that server and fetches it, and registration filters messages by
 * communication id and returns the object later used to unregister.
 */
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Mobile.LoginThread
{
    public class VmsChangeHandlerCommunication : VmsChangeHandler<MessageCommunication>
    {
        public VmsChangeHandlerCommunication(string messageId) :
            base(messageId,

                () =>
                {
                    MessageCommunicationManager.Start(EnvironmentManager.Instance.MasterSite.ServerId);
                    return MessageCommunicationManager.Get(EnvironmentManager.Instance.MasterSite.ServerId);
                },
                (comm, handler, message) =>
                {
                    return comm.RegisterCommunicationFilter(handler, new CommunicationIdFilter(message));
                },
                (comm, receiver) =>
                {
                    comm.UnRegisterCommunicationFilter(receiver);
                })
        {

        }
    }
}
