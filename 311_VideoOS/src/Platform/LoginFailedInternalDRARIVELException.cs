/*
 * A login failure exception whose message is just the server string passed in.
 */
namespace VideoOS.Platform
{
    public class LoginFailedInternalDRARIVELException : DRARIVELException
    {
        public LoginFailedInternalDRARIVELException(string server) : base(server)
        {
        }
    }
}
