using System;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Static helper class
    /// </summary>
    public static class ACUtil
    {
        /// <summary>
        /// Version of EventServer. Used for access control system integration support logic, since different
        /// plugin version significantly changes communication capabilities.
        /// </summary>
        public static Version EventServerVersion
        {
            // This reads through the static Instance, which must be assigned first. If it is null,
            // this getter throws NullReferenceException.
            get { return InternalAccessControlUtil.Instance.EventServerVersion; }
        }

        /// <summary>
        /// Method is thread safe and may be called multiple of times.
        /// Calling this method will create information entries in the Surveillance systems log files.
        /// </summary>
        /// <param name="error">Specify if this log entry is an error or not</param>
        /// <param name="where">Who/where is calling, for instance "MyAcsSystem.Init()"</param>
        /// <param name="text">The text describing what has been logged</param>
        public static void Log(bool error, string where, string text)
        {
            // All logging goes through Instance. Thread safety is whatever the assigned
            // implementation provides, and if Instance is null this call throws.
            InternalAccessControlUtil.Instance.Log(error, where, text);
        }
    }

    /// <summary>
    /// Do not implement this class yourself.
    /// Implementation is done within the Surveillance platform.
    /// This class ensures that ACUtil calls are forwarded to the Platform Core framework.
    /// </summary>
    public abstract class InternalAccessControlUtil
    {
        /// <summary>
        /// Should be initialized by the plugin.
        /// </summary>
        public static InternalAccessControlUtil Instance { get; set; }

        /// <summary>
        /// see ACUtil.Log
        /// </summary>
        public abstract void Log(bool error, string where, string text);

        /// <summary>
        /// see ACUtil.EventServerVersion
        /// </summary>
        public abstract Version EventServerVersion { get; }

        /// <summary>
        /// see ACSystem.ACAlarmRepository
        /// </summary>
        public abstract Alarms.IACAlarmRepository CreateACAlarmRepository();
    }
}
