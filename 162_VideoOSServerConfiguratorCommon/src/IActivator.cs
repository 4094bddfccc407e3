/*
 * Activation contracts: IRegistrationActivator has only the overload that reports whether an
 * object was newly created, IActivator adds the short and fully configurable overloads, and
 * ICompatibilityProvider converts a created object to the requested type.
 */
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.Common;

public interface IActivator : IRegistrationActivator
{
    T CreateInstance<T>(string assemblyQualifiedName, string assemblyLocation, ILogger logger, bool useInstanceCache, out bool newInstance, string appDomainBase, bool createLocal, ICompatibilityProvider compatibilityProvider);

    T CreateInstance<T>(string assemblyQualifiedName, string assemblyLocation, ILogger logger);
}

public interface IRegistrationActivator
{
    T CreateInstance<T>(string assemblyQualifiedName, string assemblyLocation, ILogger logger, out bool newInstance, ICompatibilityProvider compatibilityProvider);
}

public interface ICompatibilityProvider
{
    T GetCompatibleType<T>(object value);
}
