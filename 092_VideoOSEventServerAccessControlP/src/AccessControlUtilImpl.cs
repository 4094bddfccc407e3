/*
 * Gives the access control platform layer its event-server services: a version built from the
 * AssemblyInfo parts, logging through EnvironmentManager, and alarm repositories that share the
 * injected logger.
 */
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Domain.Alarms;
using VideoOS.EventServer.AccessControl.Plugin.Properties;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Alarms;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    public class AccessControlUtilImpl : InternalAccessControlUtil
    {
        private readonly ILogger _logger;

        public AccessControlUtilImpl(ILogger logger)
        {
            _logger = logger;
        }

        public override System.Version EventServerVersion => new System.Version(AssemblyInfo.Major, AssemblyInfo.Minor, AssemblyInfo.Build, AssemblyInfo.Revision);

        /// <summary>
        /// Writes through EnvironmentManager.Instance; the injected ILogger is used only by the
        /// alarm repositories created below.
        /// </summary>
        public override void Log(bool error, string where, string text)
        {
            EnvironmentManager.Instance.Log(error, where, text);
        }

        public override IACAlarmRepository CreateACAlarmRepository()
        {
            return new AccessControlSystemAlarmRepository(_logger);
        }
    }
}
