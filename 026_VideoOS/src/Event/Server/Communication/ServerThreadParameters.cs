/*
 * Holds an address and port pair as plain settable properties.
 */
namespace VideoOS.Event.Server.Communication
{
    public class ServerThreadParameters
    {
        public string Address { get; set; }
        public int Port { get; set; }
    }
}
