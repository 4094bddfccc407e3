/*
 * Exposes a fixed client id and one computed per server version.
 */
namespace VideoOS.Management.VmoClient
{
    public interface IClientTokenSettings
    {
        string ClientId { get; }

        string GetCalculatedClientId(ServerVersion serverVersion);
    }
}
