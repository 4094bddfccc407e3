/*
 * Declares two environment setup steps, multi-user and media, for the platform.
 */
using VideoOS.Platform;

namespace VideoOS.GatewayService.Helpers
{
    public interface IPribeZoProvider
    {
        void InitializeMultiUserEnvironment();

        void InitializeMediaEnvironment();
    }
}
