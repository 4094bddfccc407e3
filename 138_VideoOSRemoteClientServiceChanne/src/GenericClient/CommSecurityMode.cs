/*
 * Lists three Windows-based security choices: plain, via the transport, or via the message.
 */
namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    public enum CommSecurityMode
    {
        Windows,
        WindowsViaTransport,
        WindowsViaMessage
    }
}
