using System;
using Autofac;

namespace VideoOS.UI.Common.IoC.DoNotUse
{
    /// <summary>
    /// Service locator over <see cref="AutofacContainer"/> for code that cannot get its dependencies
    /// through its constructor. Not recommended: prefer constructor injection.
    /// </summary>
    public static class NotRecommendedIoCUtils
    {
        /// <summary>
        /// Resolves a registered service from the built container.
        /// </summary>
        /// <param name="readOnly">True when the caller only uses the shared service and does not own
        /// or dispose it. The service is resolved the same way either way.</param>
        /// <exception cref="InvalidOperationException">The container has not been built yet.</exception>
        public static T ResolveDependency<T>(bool readOnly = false)
        {
            var container = AutofacContainer.Container;
            if (container == null)
            {
                throw new InvalidOperationException("Cannot resolve " + typeof(T).FullName + ": the container has not been built yet.");
            }

            return container.Resolve<T>();
        }

        /// <summary>
        /// Resolves a service if the container is built and has it registered.
        /// </summary>
        /// <returns>False, with <paramref name="dependency"/> null, when the service cannot be had.</returns>
        public static bool TryResolveDependency<T>(out T dependency) where T : class
        {
            dependency = null;
            var container = AutofacContainer.Container;
            return container != null && container.TryResolve(out dependency);
        }
    }
}
