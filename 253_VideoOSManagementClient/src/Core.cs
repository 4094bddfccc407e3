// The server task files import this namespace; none of the types that they use stands in it.
namespace VideoOS.Management.Client.Core
{
}
