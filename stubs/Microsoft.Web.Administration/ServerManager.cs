// Stand-in for Microsoft.Web.Administration (ServerManager, ApplicationPool, ProcessModel, Site,
// Binding, Application, Configuration and its elements and collections): reads the application pools
// with their process identities, and the sites with their bindings and applications, from IIS's
// applicationHost.config; added or removed pools, bindings and applications and changed settings
// are written back by CommitChanges. Without IIS the file is absent and there are no pools and no
// sites. No web server runs here, so every site and pool is Stopped, and starting, stopping or
// recycling one fails with a ServerManagerException.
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
            ApplicationPools = new ApplicationPoolCollection(config?.Descendants("applicationPools").FirstOrDefault());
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

    /// <summary>The pools, kept in the applicationPools element of the configuration.</summary>
    public sealed class ApplicationPoolCollection : IEnumerable<ApplicationPool>
    {
        private readonly XElement _pools;

        internal ApplicationPoolCollection(XElement pools)
        {
            _pools = pools;
        }

        private IEnumerable<ApplicationPool> Pools =>
            _pools?.Elements("add").Select(add => new ApplicationPool(add)) ?? Enumerable.Empty<ApplicationPool>();

        /// <summary>Null when no pool has that name.</summary>
        public ApplicationPool this[string name] =>
            Pools.FirstOrDefault(pool => string.Equals(pool.Name, name, StringComparison.OrdinalIgnoreCase));

        public ApplicationPool Add(string name)
        {
            if (_pools == null)
            {
                throw new ServerManagerException("IIS is not installed: there is no applicationHost.config.");
            }
            var add = new XElement("add", new XAttribute("name", name));
            _pools.Add(add);
            return new ApplicationPool(add);
        }

        public void Remove(ApplicationPool pool)
        {
            pool.Element.Remove();
        }

        public IEnumerator<ApplicationPool> GetEnumerator() => Pools.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum ManagedPipelineMode
    {
        Integrated = 0,
        Classic = 1
    }

    public sealed class ApplicationPool
    {
        internal ApplicationPool(XElement element)
        {
            Element = element;
        }

        internal XElement Element { get; }

        public string Name => (string)Element.Attribute("name");

        /// <summary>No web server runs here and <see cref="Start"/> fails, so a pool is always stopped.</summary>
        public ObjectState State => ObjectState.Stopped;

        public ObjectState Start()
        {
            throw new ServerManagerException(string.Format("No web server runs here: the application pool '{0}' cannot be started.", Name));
        }

        public ObjectState Stop()
        {
            throw new ServerManagerException(string.Format("No web server runs here: the application pool '{0}' cannot be stopped.", Name));
        }

        public ObjectState Recycle()
        {
            throw new ServerManagerException(string.Format("No web server runs here: the application pool '{0}' cannot be recycled.", Name));
        }

        public ApplicationPoolProcessModel ProcessModel => new ApplicationPoolProcessModel(Element);

        public ApplicationPoolFailure Failure => new ApplicationPoolFailure(Element);

        public string ManagedRuntimeVersion
        {
            get => (string)Element.Attribute("managedRuntimeVersion");
            set => Element.SetAttributeValue("managedRuntimeVersion", value);
        }

        public ManagedPipelineMode ManagedPipelineMode
        {
            get => (string)Element.Attribute("managedPipelineMode") == "Classic" ? ManagedPipelineMode.Classic : ManagedPipelineMode.Integrated;
            set => Element.SetAttributeValue("managedPipelineMode", value.ToString());
        }

        /// <summary>The child element of that name, made where it is missing.</summary>
        internal static XElement Child(XElement parent, string name)
        {
            var child = parent.Element(name);
            if (child == null)
            {
                child = new XElement(name);
                parent.Add(child);
            }
            return child;
        }
    }

    /// <summary>The processModel element of a pool.</summary>
    public sealed class ApplicationPoolProcessModel
    {
        private readonly XElement _pool;

        internal ApplicationPoolProcessModel(XElement pool)
        {
            _pool = pool;
        }

        private string Get(string name) => (string)_pool.Element("processModel")?.Attribute(name);

        private void Set(string name, object value) => ApplicationPool.Child(_pool, "processModel").SetAttributeValue(name, value);

        /// <summary>IIS's default identity is ApplicationPoolIdentity.</summary>
        public ProcessModelIdentityType IdentityType
        {
            get => Get("identityType") == null
                ? ProcessModelIdentityType.ApplicationPoolIdentity
                : (ProcessModelIdentityType)Enum.Parse(typeof(ProcessModelIdentityType), Get("identityType"), true);
            set => Set("identityType", value.ToString());
        }

        public string UserName
        {
            get => Get("userName");
            set => Set("userName", value);
        }

        public string Password
        {
            get => Get("password");
            set => Set("password", value);
        }

        public bool LoadUserProfile
        {
            get => Get("loadUserProfile") == "true";
            set => Set("loadUserProfile", value ? "true" : "false");
        }
    }

    /// <summary>The failure element of a pool.</summary>
    public sealed class ApplicationPoolFailure
    {
        private readonly XElement _pool;

        internal ApplicationPoolFailure(XElement pool)
        {
            _pool = pool;
        }

        /// <summary>On unless the configuration turns it off.</summary>
        public bool RapidFailProtection
        {
            get => (string)_pool.Element("failure")?.Attribute("rapidFailProtection") != "false";
            set => ApplicationPool.Child(_pool, "failure").SetAttributeValue("rapidFailProtection", value ? "true" : "false");
        }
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

        /// <summary>No web server runs here and <see cref="Start"/> fails, so a site is always stopped.</summary>
        public ObjectState State => ObjectState.Stopped;

        public BindingCollection Bindings { get; private set; }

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
                Bindings = new BindingCollection(site),
                Applications = new ApplicationCollection(site)
            };
        }
    }

    /// <summary>The bindings of a site, kept in its bindings element.</summary>
    public sealed class BindingCollection : IEnumerable<Binding>
    {
        private readonly XElement _site;

        internal BindingCollection(XElement site)
        {
            _site = site;
        }

        private IEnumerable<Binding> Bindings =>
            _site.Element("bindings")?.Elements("binding").Select(binding => new Binding(binding)) ?? Enumerable.Empty<Binding>();

        public int Count => Bindings.Count();

        /// <summary>A new binding, kept in the site once it is added.</summary>
        public Binding CreateElement(string elementTagName) => new Binding(new XElement(elementTagName));

        public void Add(Binding binding)
        {
            ApplicationPool.Child(_site, "bindings").Add(binding.Element);
        }

        public void Remove(Binding binding)
        {
            binding.Element.Remove();
        }

        public IEnumerator<Binding> GetEnumerator() => Bindings.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class Binding
    {
        internal Binding(XElement element)
        {
            Element = element;
        }

        internal XElement Element { get; }

        public string Protocol
        {
            get => (string)Element.Attribute("protocol");
            set => Element.SetAttributeValue("protocol", value);
        }

        /// <summary>"address:port:host"; "*" is every address.</summary>
        public string BindingInformation
        {
            get => (string)Element.Attribute("bindingInformation");
            set => Element.SetAttributeValue("bindingInformation", value);
        }

        /// <summary>Null when the binding information is not "address:port:host".</summary>
        public IPEndPoint EndPoint
        {
            get
            {
                var parts = (BindingInformation ?? string.Empty).Split(':');
                int port;
                if (parts.Length < 2 || !int.TryParse(parts[1], out port))
                {
                    return null;
                }
                IPAddress address;
                return new IPEndPoint(parts[0] == "*" || !IPAddress.TryParse(parts[0], out address) ? IPAddress.Any : address, port);
            }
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
    public sealed class ApplicationCollection : IEnumerable<Application>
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

        public IEnumerator<Application> GetEnumerator() =>
            _site.Elements("application").Select(element => new Application(element)).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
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

        public IReadOnlyList<ApplicationVirtualDirectory> VirtualDirectories =>
            Element.Elements("virtualDirectory").Select(element => new ApplicationVirtualDirectory((string)element.Attribute("physicalPath"))).ToList();
    }

    /// <summary>A virtual directory of an application (named apart from the callers' own VirtualDirectory classes).</summary>
    public sealed class ApplicationVirtualDirectory
    {
        internal ApplicationVirtualDirectory(string physicalPath)
        {
            PhysicalPath = physicalPath;
        }

        public string PhysicalPath { get; }
    }

    /// <summary>applicationHost.config's sections, each at the root or in a location element.</summary>
    public sealed class Configuration
    {
        private readonly XDocument _config;

        internal Configuration(XDocument config)
        {
            _config = config;
        }

        public ConfigurationSection GetSection(string sectionPath) => GetSection(sectionPath, null);

        /// <summary>The section at its path (such as "system.webServer/security/..."), made where it is missing;
        /// a null location path is the root of the configuration.</summary>
        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            if (_config == null)
            {
                throw new ServerManagerException("IIS is not installed: there is no applicationHost.config.");
            }
            var location = locationPath == null ? _config.Root
                : _config.Root.Elements("location").FirstOrDefault(l => (string)l.Attribute("path") == locationPath);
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

        /// <summary>Removes the location element of that path, with all the settings it holds.</summary>
        public void RemoveLocationPath(string locationPath)
        {
            _config?.Root.Elements("location").Where(l => (string)l.Attribute("path") == locationPath).Remove();
        }
    }

    public sealed class ConfigurationSection : ConfigurationElement
    {
        internal ConfigurationSection(XElement element)
            : base(element)
        {
        }
    }

    /// <summary>An element of the configuration: its attributes, and the collections of its entries.</summary>
    public class ConfigurationElement
    {
        internal ConfigurationElement(XElement element)
        {
            Element = element;
        }

        internal XElement Element { get; }

        public string ElementTagName => Element.Name.LocalName;

        public IReadOnlyList<ConfigurationAttribute> Attributes =>
            Element.Attributes().Select(a => new ConfigurationAttribute(a.Name.LocalName, a.Value)).ToList();

        public object this[string attributeName]
        {
            get => GetAttributeValue(attributeName);
            set => SetAttributeValue(attributeName, value);
        }

        /// <summary>"true" and "false" are read as a bool and a whole number as an int; a missing attribute is null.</summary>
        public object GetAttributeValue(string attributeName)
        {
            var value = (string)Element.Attribute(attributeName);
            int number;
            return value == "true" || value == "false" ? value == "true"
                : int.TryParse(value, out number) ? number : (object)value;
        }

        /// <summary>A bool is written as IIS writes it, "true" or "false"; an enum as its number.</summary>
        public void SetAttributeValue(string attributeName, object value)
        {
            Element.SetAttributeValue(attributeName, value is bool flag ? (flag ? "true" : "false") : value is Enum ? Convert.ToInt32(value) : value);
        }

        /// <summary>The entries kept directly in this element (the sites of "sites", the applications of a site, ...).</summary>
        public ConfigurationElementCollection GetCollection() => new ConfigurationElementCollection(Element);

        /// <summary>The entries of the child element of that name, made where it is missing.</summary>
        public ConfigurationElementCollection GetCollection(string collectionName)
        {
            var child = Element.Element(collectionName);
            if (child == null)
            {
                child = new XElement(collectionName);
                Element.Add(child);
            }
            return new ConfigurationElementCollection(child);
        }
    }

    public sealed class ConfigurationAttribute
    {
        internal ConfigurationAttribute(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }

    /// <summary>The entries of a collection element: "site" in sites, "application" in a site,
    /// "virtualDirectory" in an application and "add" in any other.</summary>
    public sealed class ConfigurationElementCollection : ConfigurationElement, IEnumerable<ConfigurationElement>
    {
        internal ConfigurationElementCollection(XElement element)
            : base(element)
        {
        }

        private string ItemTagName =>
            ElementTagName == "sites" ? "site" : ElementTagName == "site" ? "application" : ElementTagName == "application" ? "virtualDirectory" : "add";

        private List<XElement> Items => Element.Elements(ItemTagName).ToList();

        public int Count => Items.Count;

        public ConfigurationElement this[int index] => new ConfigurationElement(Items[index]);

        /// <summary>A new entry, kept in the collection once it is added.</summary>
        public ConfigurationElement CreateElement(string elementTagName) => new ConfigurationElement(new XElement(elementTagName));

        public ConfigurationElement Add(ConfigurationElement element)
        {
            Element.Add(element.Element);
            return element;
        }

        public ConfigurationElement AddAt(int index, ConfigurationElement element)
        {
            var items = Items;
            if (index < items.Count)
            {
                items[index].AddBeforeSelf(element.Element);
            }
            else
            {
                Element.Add(element.Element);
            }
            return element;
        }

        public void Clear() => Items.ForEach(item => item.Remove());

        public void RemoveAt(int index) => Items[index].Remove();

        public void Remove(ConfigurationElement element) => element.Element.Remove();

        public IEnumerator<ConfigurationElement> GetEnumerator() =>
            Items.Select(item => new ConfigurationElement(item)).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
