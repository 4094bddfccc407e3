/*
 * Factory override that builds a MessageClient with the default unmanaged client and API gateway
 * lookup for the given login settings.
 */
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.Platform.Common.MessageClient
{
  class SdkMessagesClientFactory : InternalMessagesClientFactory
  {
    public override IManagedMessageClient Create(LoginSettings loginSettings)
    {
      return new Common.MessageClient.MessageClient(loginSettings);
    }
  }
}
