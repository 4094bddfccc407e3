/*
 * The VirtualDirectory members that callers may read, set or commit; VirtualDirectoryWrapper
 * forwards each one.
 */
using VideoOS.Server.Admin.Utilities;

namespace VideoOS.GatewayService.Utilities
{
    public interface IVirtualDirectoryWrapper
    {
        AuthorizationTypes Authorization { get; set; }
        void CommitChanges();

        string VirtualLocation { get; }
    }
}
