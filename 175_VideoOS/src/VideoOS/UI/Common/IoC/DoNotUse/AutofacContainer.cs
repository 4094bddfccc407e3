using System.Collections.Generic;
using Autofac;
using Autofac.Core;

namespace VideoOS.UI.Common.IoC.DoNotUse
{
    /// <summary>
    /// The one Autofac container of the client. The application and the plug-ins add their modules
    /// first; the application then builds the container, and <see cref="NotRecommendedIoCUtils"/>
    /// resolves from it.
    /// </summary>
    public static class AutofacContainer
    {
        private static readonly object _lock = new object();
        private static readonly List<IModule> _modules = new List<IModule>();
        private static IContainer _container;

        /// <summary>
        /// Adds modules whose registrations go into the container at the next <see cref="BuildContainer"/>.
        /// </summary>
        public static void AddModules(params IModule[] modules)
        {
            lock (_lock)
            {
                _modules.AddRange(modules);
            }
        }

        /// <summary>
        /// Builds the container from every module added so far and makes it the one that
        /// <see cref="NotRecommendedIoCUtils"/> resolves from.
        /// </summary>
        public static IContainer BuildContainer()
        {
            lock (_lock)
            {
                var builder = new ContainerBuilder();
                foreach (var module in _modules)
                {
                    builder.RegisterModule(module);
                }

                _container = builder.Build();
                return _container;
            }
        }

        /// <summary>
        /// The last container built, or null before <see cref="BuildContainer"/> has run.
        /// </summary>
        internal static IContainer Container
        {
            get
            {
                lock (_lock)
                {
                    return _container;
                }
            }
        }
    }
}
