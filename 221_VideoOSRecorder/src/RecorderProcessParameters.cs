using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.ServerLog;
using Microsoft.Win32;

#pragma warning disable 1591

namespace VideoOS.Recorder
{
    /// <summary>
    /// Parameters for the recorder process.
    /// </summary>
    public sealed class RecorderProcessParameters
    {
        private bool runAsWindow = false;
        private int instanceId = 0;
        /// <summary>
        /// Should only the logs be cleaned (true)
        /// </summary>
        public bool CleanLogs
        {
            get;
            set;
        }
        /// <summary>
        /// Should the Recorder start as a window or as a service (default)
        /// </summary>
        public bool RunAsWindow
        {
            get { return runAsWindow; }
            set { runAsWindow = value; }
        }

        /// <summary>
        /// Service instance ID. Values greater than 0 will create a named service
        /// Valid values are 0-2147483647 (GetHashCode() of a string calculated as positiv integer, using default algorithm). 
        /// 
        /// </summary>
        public int InstanceId
        {
            get { return instanceId; }
            set
            {
                // Zero means the default unnamed instance, and negative values are rejected.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value", "Value must be greater or equal to zero.");
                instanceId = value;
            }
        }

        #region Singleton handling
        private static RecorderProcessParameters instance;

        private RecorderProcessParameters()
        { }

        /// <summary>
        /// The single instance
        /// </summary>
        public static RecorderProcessParameters Instance
        {
            get
            {
                // Double-checked locking: the lock is taken only until the instance exists.
                // Locking on the type object is visible to any code that can see the type.
                if (instance != null)
                    return instance;

                lock (typeof(RecorderProcessParameters))
                {
                    if (instance == null)
                        instance = new RecorderProcessParameters();
                }
                return instance;
            }
        }
        #endregion
    }
}
