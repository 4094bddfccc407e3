/*
 * Protocol command names for the message client: publish, subscribe, unsubscribe, pulse, message,
 * hello and acknowledgement, each with a .v1 suffix.
 */
namespace VideoOS.Platform.Common.MessageClient;

internal static class Commands
{
    public const string PublishV1 = "pub.v1";

    public const string SubscribeV1 = "sub.v1";

    public const string UnsubscribeV1 = "unsub.v1";

    public const string PulseV1 = "pulse.v1";

    public const string MessageV1 = "msg.v1";

    public const string HelloV1 = "hello.v1";

    public const string AckV1 = "ack.v1";
}
