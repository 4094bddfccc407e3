/*
 * Declares a factory that builds a managed message client from login settings.
 */
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Messaging.Internal
{
    internal interface IInternalMessagesClientFactory
    {
        IManagedMessageClient Create(LoginSettings loginSettings);
    }
}
