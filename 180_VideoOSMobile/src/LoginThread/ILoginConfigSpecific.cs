/*
 * Supplies server-specific login settings: type, plugin and item-type Guids, a communication
 * alias, and version and description text.
 */
using System;

namespace VideoOS.Mobile.LoginThread
{
    public interface ILoginConfigSpecific
    {
        Guid ServerTypeId { get; }
        Guid ServerPluginId { get; }
        Guid ServerItemType { get; }
        string CommunicationAlias { get; }
        string ServerVersion { get; }
        string ServerDescription { get; }
    }
}
