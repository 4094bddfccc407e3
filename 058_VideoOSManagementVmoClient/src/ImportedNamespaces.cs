// Files of this part import these namespaces (DeviceProxy, ProxyClientBase and
// ServerCommunicationGenericBase); none of the types that they use stands in them.
namespace VideoOS.Management.VmoCore
{
}

namespace VideoOS.Management.Proxy.FaultWrapper
{
}

namespace VideoOS.Management.VmoClient.Proxy.Exceptions
{
}

namespace VideoOS.Management.ManagedMetadata
{
}
