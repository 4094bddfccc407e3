/*
 * An invokable method, known by its id, that runs against a configuration item at a path. IMethod2
 * adds Invoke2, which also receives an IConfigurationApiSupport.
 */
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi.MethodHandling
{
    internal interface IMethod
    {
        string Id { get; }
        ConfigurationItem Invoke(
            IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path,
            ConfigurationItemPath parentPath);
    }

    internal interface IMethod2 : IMethod
    {
        ConfigurationItem Invoke2(
            IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path,
            ConfigurationItemPath parentPath,
            IConfigurationApiSupport service);
    }
}
