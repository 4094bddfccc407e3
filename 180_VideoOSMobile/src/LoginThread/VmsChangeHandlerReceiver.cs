/*
 * Change handler that registers directly with EnvironmentManager using a message id filter; it has
 * no communication object, so the create delegate returns null and the other delegates ignore it.
 */
using VideoOS.Mobile.Utilities;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Mobile.LoginThread
{
    public class VmsChangeHandlerReceiver : VmsChangeHandler<object>
    {
        public VmsChangeHandlerReceiver(string messageId) :
            base(messageId,
                () =>
                {
                    return null;
                },
                (comm, handler, message) =>
                {
                    return EnvironmentManager.Instance.RegisterReceiver(handler, new MessageIdFilter(message));
                },
                (comm, receiver) =>
                {
                    EnvironmentManager.Instance.UnRegisterReceiver(receiver);
                })
        {

        }
    }
}
