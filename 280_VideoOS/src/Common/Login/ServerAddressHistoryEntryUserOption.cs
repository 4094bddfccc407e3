/*
 * Holds a user name together with a flag that allows unsecure connections; the constructor sets
 * both, and both remain publicly settable.
 */
namespace VideoOS.Common.Login
{
    public class ServerAddressHistoryEntryUserOption
    {
        public bool AllowUnsecureConnection { get; set; }
        public string Username { get; set; }

        public ServerAddressHistoryEntryUserOption(string username, bool allowUnsecureConnection)
        {
            Username = username;
            AllowUnsecureConnection = allowUnsecureConnection;
        }
    }
}
