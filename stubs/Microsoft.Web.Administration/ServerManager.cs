// Stand-in for Microsoft.Web.Administration (ServerManager, ApplicationPool, ProcessModel, Site,
// Binding, Application, Configuration): reads the application pools with their process identities,
// and the sites with their bindings and applications, from IIS's applicationHost.config; added or
// removed applications and changed configuration sections are written back by CommitChanges.
// Without IIS the file is absent and there are no pools and no sites. No web server runs here, so
// starting or stopping a site or a pool fails with a ServerManagerException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public enum ProcessModelIdentityType
    {
        LocalSystem = 0,
        LocalService = 1,
        NetworkService = 2,
        SpecificUser = 3,
        ApplicationPoolIdentity = 4
    }

    public sealed class ServerManager : IDisposable
    {
        private static readonly string ConfigPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.System), "inetsrv", "config", "applicationHost.config");

        private readonly XDocument _config;

        public ServerManager()
        {
            var config = _config = File.Exists(ConfigPath) ? XDocument.Load(ConfigPath) : null;
            var pools = config != null
                ? config.Descendants("applicationPools").Elements("add").Select(ApplicationPool.FromElement)
                : Enumerable.Empty<ApplicationPool>();
            ApplicationPools = new ApplicationPoolCollection(pools);
            Sites = new SiteCollection(config != null
                ? config.Descendants("sites").Elements("site").Select(Site.FromElement)
                : Enumerable.Empty<Site>());
        }

        public ApplicationPoolCollection ApplicationPools { get; }

        public SiteCollection Sites { get; }

        public Configuration GetApplicationHostConfiguration() => new Configuration(_config);

        /// <summary>Writes the changed configuration back to applicationHost.config.</summary>
        public void CommitChanges()
        {
            if (_config == null)
            {
                throw new ServerManagerException("IIS is not installed: " + ConfigPath + " does not exist.");
            }
            _config.Save(ConfigPath);
        }

        public void Dispose()
        {
        }
    }

    public sealed class ApplicationPoolCollection : IEnumerable<ApplicationPool>
    {
        private readonly List<ApplicationPool> _pools;

        internal ApplicationPoolCollection(IEnumerable<ApplicationPool> pools)
        {
            _pools = pools.ToList();
        }

        /// <summary>Null when no pool has that name.</summary>
        public ApplicationPool this[string name] =>
            _pools.FirstOrDefault(pool => string.Equals(pool.Name, name, StringComparison.OrdinalIgnoreCase));

        public IEnumerator<ApplicationPool> GetEnumerator() => _pools.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class ApplicationPool
    {
        public string Name { get; private set; }

        /// <summary>The configuration holds no run state; a pool that is not marked autoStart="false" counts as started.</summary>
        public ObjectState State { get; private set; }

        public ObjectState Start()
        {
            throw new ServerManagerException(string.Format("No web server runs here: the application pool '{0}' cannot be started.", Name));
        }

        public ObjectState Stop()
        {
            throw new ServerManagerException(string.Format("No web server runs here: the application pool '{0}' cannot be stopped.", Name));
        }

        public ApplicationPoolProcessModel ProcessModel { get; private set; }

        internal static ApplicationPool FromElement(XElement add)
        {
            var processModel = add.Element("processModel");
            // IIS's default identity is ApplicationPoolIdentity.
            var identity = (string)processModel?.Attribute("identityType");
            return new ApplicationPool
            {
                Name = (string)add.Attribute("name"),
                State = (string)add.Attribute("autoStart") == "false" ? ObjectState.Stopped : ObjectState.Started,
                ProcessModel = new ApplicationPoolProcessModel
                {
                    IdentityType = identity == null
                        ? ProcessModelIdentityType.ApplicationPoolIdentity
                        : (ProcessModelIdentityType)Enum.Parse(typeof(ProcessModelIdentityType), identity, true),
                    UserName = (string)processModel?.Attribute("userName")
                }
            };
        }
    }

    public sealed class ApplicationPoolProcessModel
    {
        public ProcessModelIdentityType IdentityType { get; internal set; }

        public string UserName { get; internal set; }
    }

    public enum ObjectState
    {
        Starting = 0,
        Started = 1,
        Stopping = 2,
        Stopped = 3,
        Unknown = 4
    }

    public sealed class SiteCollection : IEnumerable<Site>
    {
        private readonly List<Site> _sites;

        internal SiteCollection(IEnumerable<Site> sites)
        {
            _sites = sites.ToList();
        }

        public int Count => _sites.Count;

        /// <summary>Null when no site has that name.</summary>
        public Site this[string name] =>
            _sites.FirstOrDefault(site => string.Equals(site.Name, name, StringComparison.OrdinalIgnoreCase));

        public IEnumerator<Site> GetEnumerator() => _sites.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class Site
    {
        public long Id { get; private set; }

        public string Name { get; private set; }

        /// <summary>The configuration holds no run state; a site that is not marked serverAutoStart="false" counts as started.</summary>
        public ObjectState State { get; private set; }

        public List<Binding> Bindings { get; private set; }

        public ApplicationCollection Applications { get; private set; }

        public bool ServerAutoStart { get; set; }

        public void Start()
        {
            throw new ServerManagerException(string.Format("No web server runs here: the site '{0}' cannot be started.", Name));
        }

        internal static Site FromElement(XElement site)
        {
            return new Site
            {
                Id = (long?)site.Attribute("id") ?? 0,
                Name = (string)site.Attribute("name"),
                ServerAutoStart = (string)site.Attribute("serverAutoStart") != "false",
                State = (string)site.Attribute("serverAutoStart") == "false" ? ObjectState.Stopped : ObjectState.Started,
                Bindings = site.Descendants("binding").Select(Binding.FromElement).ToList(),
                Applications = new ApplicationCollection(site)
            };
        }
    }

    public sealed class Binding
    {
        public string Protocol { get; private set; }

        /// <summary>Null when the binding information is not "address:port:host".</summary>
        public IPEndPoint EndPoint { get; private set; }

        internal static Binding FromElement(XElement binding)
        {
            // bindingInformation is "address:port:host"; "*" is every address.
            var parts = ((string)binding.Attribute("bindingInformation") ?? string.Empty).Split(':');
            IPEndPoint endPoint = null;
            int port;
            if (parts.Length >= 2 && int.TryParse(parts[1], out port))
            {
                IPAddress address;
                endPoint = new IPEndPoint(parts[0] == "*" || !IPAddress.TryParse(parts[0], out address) ? IPAddress.Any : address, port);
            }
            return new Binding { Protocol = (string)binding.Attribute("protocol"), EndPoint = endPoint };
        }
    }

    public class ServerManagerException : Exception
    {
        public ServerManagerException(string message)
            : base(message)
        {
        }
    }

    /// <summary>The applications of a site, kept in its element of the configuration.</summary>
    public sealed class ApplicationCollection
    {
        private readonly XElement _site;

        internal ApplicationCollection(XElement site)
        {
            _site = site;
        }

        /// <summary>Null when the site has no application at that path.</summary>
        public Application this[string path]
        {
            get
            {
                var element = _site.Elements("application")
                    .FirstOrDefault(application => string.Equals((string)application.Attribute("path"), path, StringComparison.OrdinalIgnoreCase));
                return element == null ? null : new Application(element);
            }
        }

        public Application Add(string path, string physicalPath)
        {
            var element = new XElement("application", new XAttribute("path", path),
                new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath)));
            _site.Add(element);
            return new Application(element);
        }

        public void Remove(Application application)
        {
            application.Element.Remove();
        }
    }

    public sealed class Application
    {
        internal Application(XElement element)
        {
            Element = element;
        }

        internal XElement Element { get; }

        public string Path => (string)Element.Attribute("path");

        public string ApplicationPoolName
        {
            get => (string)Element.Attribute("applicationPool");
            set => Element.SetAttributeValue("applicationPool", value);
        }
    }

    /// <summary>applicationHost.config's sections, each at the root or in a location element.</summary>
    public sealed class Configuration
    {
        private readonly XDocument _config;

        internal Configuration(XDocument config)
        {
            _config = config;
        }

        /// <summary>The section at its path (such as "system.webServer/security/..."), made where it is missing.</summary>
        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            if (_config == null)
            {
                throw new ServerManagerException("IIS is not installed: there is no applicationHost.config.");
            }
            var location = _config.Root.Elements("location").FirstOrDefault(l => (string)l.Attribute("path") == locationPath);
            if (location == null)
            {
                location = new XElement("location", new XAttribute("path", locationPath));
                _config.Root.Add(location);
            }
            var element = location;
            foreach (var name in sectionPath.Split('/'))
            {
                var child = element.Element(name);
                if (child == null)
                {
                    child = new XElement(name);
                    element.Add(child);
                }
                element = child;
            }
            return new ConfigurationSection(element);
        }
    }

    public sealed class ConfigurationSection
    {
        private readonly XElement _element;

        internal ConfigurationSection(XElement element)
        {
            _element = element;
        }

        /// <summary>An attribute of the section; a bool is written as IIS writes it, "true" or "false".</summary>
        public object this[string attributeName]
        {
            get => (string)_element.Attribute(attributeName);
            set => _element.SetAttributeValue(attributeName, value is bool flag ? (flag ? "true" : "false") : value);
        }
    }
}
