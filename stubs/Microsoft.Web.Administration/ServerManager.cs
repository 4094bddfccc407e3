// Stand-in for Microsoft.Web.Administration (ServerManager, ApplicationPool, ProcessModel): reads the
// application pools and their process identities from IIS's applicationHost.config. Without IIS the
// file is absent and there are no pools.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            var pools = File.Exists(ConfigPath)
                ? XDocument.Load(ConfigPath).Descendants("applicationPools").Elements("add").Select(ApplicationPool.FromElement)
                : Enumerable.Empty<ApplicationPool>();
            ApplicationPools = new ApplicationPoolCollection(pools);
        }

        public ApplicationPoolCollection ApplicationPools { get; }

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
}
