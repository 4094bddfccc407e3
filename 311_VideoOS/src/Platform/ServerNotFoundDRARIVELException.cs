/*
 * An exception whose message is just the server string given to its constructor.
 */
namespace VideoOS.Platform
{
    public class ServerNotFoundDRARIVELException : DRARIVELException
    {
        public ServerNotFoundDRARIVELException(string server) : base(server)
        {
        }
    }
}
