using System;
using Autofac;

namespace VideoOS.UI.Common.IoC.DoNotUse
{
    /// <summary>
    /// Child scopes of the client's one container, for a plug-in's content holder that registers its own module
    /// (the export and centralized search plug-ins build theirs this way).
    /// </summary>
    public static class IoCUtils
    {
        /// <summary>
        /// Begins a lifetime scope of the built container with the registrations that <paramref name="configurationAction"/> adds.
        /// </summary>
        /// <exception cref="InvalidOperationException">The container has not been built yet.</exception>
        public static ILifetimeScope CreateLifetimeScope(Action<ContainerBuilder> configurationAction)
        {
            var container = AutofacContainer.Container;
            if (container == null)
            {
                throw new InvalidOperationException("Cannot create a lifetime scope: the container has not been built yet.");
            }

            return container.BeginLifetimeScope(configurationAction);
        }
    }
}
