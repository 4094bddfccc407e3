/*
 * Base for proxies that run a registration container in its own AppDomain. The constructor creates
 * a new domain rooted at the given assembly location, installs the assembly resolver there, and
 * creates the container implementation inside it. It gets back a remoting proxy typed as the
 * container interface. The container is then told which type to load from which location, and
 * derived classes only forward calls through Container.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;

using VideoOS.ServerConfigurator.RegistrationContainer;

namespace VideoOS.ServerConfigurator.RegistrationProxy
{
    public abstract class ProxyBase<TContainerInterface, TContainerImplementation> where TContainerImplementation : TContainerInterface
        where TContainerInterface : IRegistrationContainer
    {
        private readonly string _assemblyQualifiedName;
        private readonly string _assemblyLocation;
        private readonly ISponsor _sponsor;

        protected TContainerInterface Container { get; private set; }

        protected ProxyBase(string assemblyQualifiedName, string assemblyLocation, ISponsor sponsor)
        {
            _assemblyQualifiedName = assemblyQualifiedName;
            _assemblyLocation = assemblyLocation;
            _sponsor = sponsor;
            // The container's own assembly and type names come from the generic argument, while
            // the location supplied by the caller becomes the new domain's application base.
            Container = CreateInstance<TContainerInterface>(
                typeof(TContainerImplementation).Assembly.FullName,
                typeof(TContainerImplementation).FullName,
                assemblyLocation);
            // Note the argument order: the location comes first, then the qualified name this
            // constructor received.
            Container.CreateInstance(_assemblyLocation, _assemblyQualifiedName);
        }

        private T CreateInstance<T>(string assemblyName, string typeName, string appDomainBase)
        {
            AppDomainSetup domainInfo = new AppDomainSetup();
            domainInfo.ApplicationBase = appDomainBase;
            domainInfo.DisallowApplicationBaseProbing = false;
            domainInfo.DisallowCodeDownload = false;
            domainInfo.DisallowBindingRedirects = true;
            domainInfo.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            domainInfo.LoaderOptimization = LoaderOptimization.MultiDomainHost;
            // The domain is named after the container type, and each proxy construction creates a
            // separate domain.
            AppDomain appDomain = AppDomain.CreateDomain(typeName, null, domainInfo);
            var assemblyResolverLocation = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), @"VideoOS.ServerConfigurator.RegistrationProxy.dll");
            // The resolver is instantiated inside the new domain before the container is created,
            // so any resolve handling it sets up exists before the container's assemblies are
            // requested.
            appDomain.CreateInstanceFrom(assemblyResolverLocation, @"VideoOS.ServerConfigurator.RegistrationProxy.AssemblyResolver");
            var interfaceInstance = appDomain.CreateInstance(assemblyName, typeName)?.Unwrap();
            ((interfaceInstance as MarshalByRefObject)?.GetLifetimeService() as ILease)?.Register(_sponsor);
            return (T) interfaceInstance;
        }
    }
}
