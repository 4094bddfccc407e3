/*
 * Defines an internal enum of interface versions, numbered by declaration order.
 */
namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    enum InterfaceVersion
    {
        /// <summary>
        /// Implicitly 0, then 1; reordering members changes their stored numbers.
        /// </summary>
        V2020R2,
        v2020R3
    }
}
