/*
 * Interface over app pool creation, lookup and deletion that trades in AppPoolWrapper instead of
 * the IIS ApplicationPool type.
 */
using Microsoft.Extensions.Logging;
using System;
using VideoOS.Server.Admin.Utilities;

namespace VideoOS.GatewayService.Utilities
{
    /// <summary>
    /// Wrapper interface for <see cref="VideoOS.Server.Admin.Utilities.AppPoolHelper"/> to enable unit testing
    /// </summary>
    public interface IAppPoolHelperWrapper : IDisposable
    {
        /// <summary>
        /// AppPoolHelperWrapper passes these parameters unchanged to its inherited helper.
        /// </summary>
        void CreateApplicationPool(string newApplicationPoolName, AccountInfo account, bool classicManagedPipelineMode, AppPoolHelper.StartMode startMode, string managedRuntimeVersion);
        AppPoolWrapper GetAppPool(string appPoolName);
        void DeleteApplicationPool(AppPoolWrapper appPoolToDelete);
    }
}
