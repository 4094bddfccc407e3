/*
 * Pairs one User with one Server and passes XML serialization to each of them.
 * ConfigurationManager calls SerializeUser and SerializeServer when it writes them into the
 * configuration file.
 */
using System.Xml;

namespace VideoOS.Central.Shared.Config
{
    public class Configuration
    {
        protected User _user;
        protected Server _server;

        public Configuration(User user, Server server)
        {
            _user = user;
            _server = server;
        }


        public XmlDocument SerializeUser()
        {
            return _user.Serialize();
        }

        public XmlDocument SerializeServer()
        {
            return _server.Serialize();
        }

        public User User { get { return _user; } set { _user = value; } }
        public Server Server { get { return _server; } set { _server = value; } } 
    }
}
