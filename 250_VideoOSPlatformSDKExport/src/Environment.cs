/*
 * Installs an SDKInternalCommandService as the shared InternalCommandService instance unless one
 * is already initialized, so repeated Initialize calls keep the existing service.
 */
namespace VideoOS.Platform.SDK.Export
{
    /// <summary>
    /// Environment
    /// </summary>
    public class Environment
    {
        /// <summary>
        /// Initialize this assembly
        /// </summary>
        public static void Initialize()
        {
            if (!VideoOS.Platform.Util.InternalCommandService.Instance.Initialized)
            {
                VideoOS.Platform.Util.InternalCommandService.Instance = new SDKInternalCommandService();
            }
        }
    }
}
