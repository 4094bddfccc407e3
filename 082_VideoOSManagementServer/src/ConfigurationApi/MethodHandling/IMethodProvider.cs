/*
 * Lists the supported method ids and returns the IMethod for an item and id.
 */
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi.MethodHandling
{
    internal interface IMethodProvider
    {
        string[] GetIds();
        
        IMethod Provide(ConfigurationItem item, string methodId);
    }
}
