/*
 * Reads and writes one XML file that holds user records under /configuration/users and server
 * records under /configuration/servers. Loading picks the user by its userid attribute and the
 * server by its serveruri and userid attributes, and builds new objects for whatever is missing.
 * Saving loads the file, or builds an empty skeleton, then replaces or appends the matching user
 * and server elements and writes the whole file back. Lookups put values into XPath through
 * XPathLiteral.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;

namespace VideoOS.Central.Shared.Config
{
    public class ConfigurationManager
    {
        protected string _configurationsFilename;

        public ConfigurationManager(string configurationsFilename)
        {
            _configurationsFilename = configurationsFilename;
        }

        public Configuration LoadConfiguration(string userId, string userPassword, Uri serverUri)
        {
            Configuration config = LoadConfigurationFromFile(userId, userPassword, serverUri);
            return config;
         }

        public bool SaveConfiguration(Configuration configuration)
        {
            return SaveConfigurationToFile(configuration);
        }

        // Quotes a value as an XPath string literal, whatever quotes it contains.
        private static string XPathLiteral(string value)
        {
            // A null value is treated as "", giving the literal "".
            if (value == null) value = "";
            if (!value.Contains("\"")) return "\"" + value + "\"";
            if (!value.Contains("'")) return "'" + value + "'";
            // With both quote kinds present, each double quote is split out. For example a"b'c
            // becomes concat("a", '"', "b'c").
            return "concat(\"" + value.Replace("\"", "\", '\"', \"") + "\")";
        }

        protected Configuration LoadConfigurationFromFile(string userId, string userPassword, Uri serverUri)
        {
            User user = null;
            Server server = null;

            XmlDocument xmlDocConfiguration = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file refers
            // to.
            xmlDocConfiguration.XmlResolver = null;

            try
            {
                // Any failure, such as a missing or malformed file, skips the file and returns a
                // fresh user and server.
                xmlDocConfiguration.Load(_configurationsFilename);
            }
            catch (Exception)
            {
                // Create new user/server.
                user = new User(userId, userPassword);
                server = new Server(serverUri, user.Id);
                return new Configuration(user, server);
            }

            // Check if user exists. Then read from file...
            XmlNode nodeUser = xmlDocConfiguration.SelectSingleNode("/configuration/users/user[@userid=" + XPathLiteral(userId) + "]");

            if (nodeUser != null)
            {
                user = new User(nodeUser, userPassword);
            }
            else
            {
                // Create new user.
                user = new User(userId, userPassword);
            }

            // Check if server exists. Then read from file...
            XmlNode nodeServer = xmlDocConfiguration.SelectSingleNode("/configuration/servers/server[@serveruri=" + XPathLiteral(serverUri.ToString()) + " and @userid=" + XPathLiteral(user.Id.ToString()) + "]");

            if (nodeServer != null)
            {
                // If several server elements match, only the first is used, and the same goes for
                // the user lookup.
                server = new Server(nodeServer);
            }
            else
            {
                // Create new server.
                server = new Server(serverUri, user.Id);
            }
            return new Configuration(user, server);
        }

        protected bool SaveConfigurationToFile(Configuration configuration)
        {
            XmlDocument xmlDocConfiguration = new XmlDocument();
            xmlDocConfiguration.XmlResolver = null;

            try
            {
                xmlDocConfiguration.Load(_configurationsFilename);
            }
            catch (Exception e)
            {
                e.ToString();
                // Create new configuration file
                try
                {
                    // Builds the skeleton <configuration><users/><servers/></configuration> in
                    // memory, so the appends below always find their parent nodes.
                    MemoryStream ns = new MemoryStream();
                    XmlTextWriter xwr = new XmlTextWriter(ns, Encoding.UTF8);
                    xwr.WriteStartDocument(true);
                    xwr.WriteStartElement("configuration");
                    xwr.WriteStartElement("users");
                    xwr.WriteEndElement();     // "users"
                    xwr.WriteStartElement("servers");
                    xwr.WriteEndElement();     // "servers"
                    xwr.WriteEndElement();     // "configuration"
                    xwr.WriteEndDocument();
                    xwr.Flush();
                    // The writer leaves the stream at its end, so it must be rewound before Load
                    // can read it.
                    ns.Position = 0;

                    xmlDocConfiguration.Load(ns);
                    xwr.Close();
                    ns.Close();
                }
                catch (Exception e2)
                {
                    Console.Out.WriteLine("Exception: " + e2.Message);
                    Console.Out.WriteLine(e2.StackTrace);
                    return false;
                }


            }

            XmlDocument xmlDocUser = configuration.SerializeUser();
            // The user is looked up by UserId here, while the server below is matched by User.Id.
            XmlNode nodeExistingUser = xmlDocConfiguration.SelectSingleNode("/configuration/users/user[@userid=" + XPathLiteral("" + configuration.User.UserId) + "]");
            if (nodeExistingUser != null)
            {
                XmlDocumentFragment xmlDocfragUser = xmlDocConfiguration.CreateDocumentFragment();
                // The element is copied as XML text into a fragment owned by this document,
                // because a node from another XmlDocument cannot be inserted directly.
                xmlDocfragUser.InnerXml = xmlDocUser.DocumentElement.OuterXml;
                XmlNode nodeUsers = xmlDocConfiguration.SelectSingleNode("/configuration/users");
                // ReplaceChild keeps the old record's position in the file.
                nodeUsers.ReplaceChild(xmlDocfragUser, nodeExistingUser);
            }
            else
            {
                XmlDocumentFragment frag = xmlDocConfiguration.CreateDocumentFragment();
                frag.InnerXml = xmlDocUser.DocumentElement.OuterXml;
                XmlNode nodeUsers = xmlDocConfiguration.SelectSingleNode("/configuration/users");
                // An existing file must contain /configuration/users, and likewise
                // /configuration/servers, or this call throws. Only the Load and Save failures are
                // caught and turned into false.
                nodeUsers.AppendChild(frag);
            }

            XmlDocument xmlDocServer = configuration.SerializeServer();
            XmlNode nodeExistingServer = xmlDocConfiguration.SelectSingleNode("/configuration/servers/server[@serveruri=" + XPathLiteral(configuration.Server.ServerUri.ToString()) + " and @userid=" + XPathLiteral(configuration.User.Id.ToString()) + "]");
            if (nodeExistingServer != null)
            {
                XmlDocumentFragment xmlDocfragServer = xmlDocConfiguration.CreateDocumentFragment();
                xmlDocfragServer.InnerXml = xmlDocServer.DocumentElement.OuterXml;
                XmlNode nodeServers = xmlDocConfiguration.SelectSingleNode("/configuration/servers");
                nodeServers.ReplaceChild(xmlDocfragServer, nodeExistingServer);
            }
            else
            {
                XmlDocumentFragment frag = xmlDocConfiguration.CreateDocumentFragment();
                frag.InnerXml = xmlDocServer.DocumentElement.OuterXml;
                XmlNode nodeServers = xmlDocConfiguration.SelectSingleNode("/configuration/servers");
                nodeServers.AppendChild(frag);
            }

            try
            {
                xmlDocConfiguration.Save(_configurationsFilename);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("Exception: " + e.Message);
                Console.Out.WriteLine(e.StackTrace);
                return false;
            }
            return true;
        }
    }
}
