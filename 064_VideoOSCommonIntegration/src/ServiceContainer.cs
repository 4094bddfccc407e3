using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.Common.Interfaces;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The process's service container: the program registers its services by type at start and
    /// sets Instance; the shared code resolves them from there.
    /// </summary>
    public class ServiceContainer : IServiceContainer
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        /// <summary>
        /// The container of the running program.
        /// </summary>
        public static IServiceContainer Instance { get; set; }

        private IServiceProvider _provider;

        /// <summary>
        /// A container over a service collection: a service added to the container itself comes
        /// first, any other is the one the collection's provider builds.
        /// </summary>
        public static ServiceContainer CreateInstance(IServiceCollection services)
        {
            return new ServiceContainer { _provider = services.BuildServiceProvider() };
        }

        /// <summary>
        /// Registers the service under the type its users ask for; a later registration replaces it.
        /// </summary>
        public ServiceContainer Add<TService>(TService service)
        {
            lock (_services)
            {
                _services[typeof(TService)] = service;
            }
            return this;
        }

        public object GetService(Type serviceType)
        {
            lock (_services)
            {
                return _services.TryGetValue(serviceType, out object service) ? service : _provider?.GetService(serviceType);
            }
        }

        public TService GetRequiredService<TService>()
        {
            object service = GetService(typeof(TService));
            if (service == null)
            {
                throw new InvalidOperationException("No service of type " + typeof(TService).FullName + " is registered.");
            }
            return (TService)service;
        }

        public TService GetService<TService>() where TService : class
        {
            return GetService(typeof(TService)) as TService;
        }

        public void Dispose()
        {
            lock (_services)
            {
                foreach (object service in _services.Values)
                {
                    (service as IDisposable)?.Dispose();
                }
                _services.Clear();
            }
            (_provider as IDisposable)?.Dispose();
        }
    }
}
