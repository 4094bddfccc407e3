using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Alarms;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Event.Server.AccessControl
{
    internal class AccessControlUtilImpl : InternalAccessControlUtil
    {
        /// <summary>
        /// Version of the Event Server in which the plugin will be running.
        /// </summary>
        public override System.Version EventServerVersion 
        { 
            // The parts are parsed from string literals, and any part that fails to parse becomes
            // 0. With these literals the result is 21.2.1414.1.
            get 
            { 
                int versionMajor;
                if(!int.TryParse("21", out versionMajor))
                {
                    versionMajor = 0;
                }
                int versionMinor;
                if(!int.TryParse("2", out versionMinor))
                {
                    versionMinor = 0;
                }
                int versionBuild;
                if(!int.TryParse("1414", out versionBuild))
                {
                    versionBuild = 0;
                }
                int versionRevision;
                if(!int.TryParse("1", out versionRevision))
                {
                    versionRevision = 0;
                }

                return new System.Version(versionMajor, versionMinor, versionBuild, versionRevision);
            } 
        }
        /// <summary>
        /// Logs a message.
        /// </summary>
        /// <param name="error">if set to <c>true</c> [error].</param>
        /// <param name="where">Where.</param>
        /// <param name="text">The text.</param>
        public override void Log(bool error, string where, string text)
        {
            // Plugin log calls go to the platform environment log.
            EnvironmentManager.Instance.Log(error, where, text);
        }
        /// <summary>
        /// Create a AccessControlAlarmRepository.
        /// </summary>
        public override IACAlarmRepository CreateACAlarmRepository()
        {
            // A new repository is created on every call, and none is shared.
            return new AccessControlAlarmRepository();
        }
    }
}
