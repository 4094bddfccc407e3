// Stand-in for Microsoft.Web.Administration (ServerManager, ApplicationPool, ProcessModel, Site,
// Binding): reads the application pools with their process identities, and the sites with their
// bindings, from IIS's applicationHost.config. Without IIS the file is absent and there are no pools
// and no sites. No web server runs here, so starting a site fails with a ServerManagerException.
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

        public ServerManager()
        {
            var config = File.Exists(ConfigPath) ? XDocument.Load(ConfigPath) : null;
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

        public void Dispose()
        {
        }
    }

    public sealed class ApplicationPoolCollection
    {
        private readonly List<ApplicationPool> _pools;

        internal ApplicationPoolCollection(IEnumerable<ApplicationPool> pools)
        {
            _pools = pools.ToList();
        }

        /// <summary>Null when no pool has that name.</summary>
        public ApplicationPool this[string name] =>
            _pools.FirstOrDefault(pool => string.Equals(pool.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public sealed class ApplicationPool
    {
        public string Name { get; private set; }

        public ApplicationPoolProcessModel ProcessModel { get; private set; }

        internal static ApplicationPool FromElement(XElement add)
        {
            var processModel = add.Element("processModel");
            // IIS's default identity is ApplicationPoolIdentity.
            var identity = (string)processModel?.Attribute("identityType");
            return new ApplicationPool
            {
                Name = (string)add.Attribute("name"),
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
                Bindings = site.Descendants("binding").Select(Binding.FromElement).ToList()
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
}
