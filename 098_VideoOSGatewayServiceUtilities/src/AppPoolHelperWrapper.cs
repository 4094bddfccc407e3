/*
 * Adapts the inherited app pool helper to IAppPoolHelperWrapper. IIS ApplicationPool objects are
 * wrapped in AppPoolWrapper on the way out and unwrapped on the way in.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Server.Admin.Utilities;

namespace VideoOS.GatewayService.Utilities
{
    public class AppPoolHelperWrapper : AppPoolHelper, IAppPoolHelperWrapper
    {
        public AppPoolHelperWrapper(ILogger logComponent) : base(logComponent)
        {
        }

        public void DeleteApplicationPool(AppPoolWrapper appPoolToDelete)
        {
            DeleteApplicationPool(appPoolToDelete.AppPool);
        }

        /// <summary>
        /// This is implemented explicitly, so the unqualified GetAppPool call below goes to the
        /// inherited member and does not recurse. The result is wrapped whatever the base call
        /// returns, null included.
        /// </summary>
        AppPoolWrapper IAppPoolHelperWrapper.GetAppPool(string appPoolName)
        {
            return new AppPoolWrapper(GetAppPool(appPoolName));
        }

        void IAppPoolHelperWrapper.CreateApplicationPool(string newApplicationPoolName, AccountInfo account, bool classicManagedPipelineMode, StartMode startMode, string managedRuntimeVersion)
        {
            CreateApplicationPool(newApplicationPoolName, account, classicManagedPipelineMode, startMode, managedRuntimeVersion);
        }
    }
}
