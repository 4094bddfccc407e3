using System;

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// State of the watchdog monitoring the managed service
    /// </summary>
    [Serializable]
    public enum WatchingState 
    {
        /// <summary>
        /// ManagedService had a fatal error, no recovery action was possible; watchdog is stopped
        /// </summary>
        FatalError = 0,

        /// <summary>
        /// ManagedService is starting?
        /// </summary>
        Starting = 1,

        Waiting = 2,

        /// <summary>
        /// ManagedService was found running
        /// </summary>
        Watching = 3,

        Failover = 4,

        /// <summary>
        /// ManagedService was stopped or is not being monitored
        /// </summary>
        Stopped = 5,

        /// <summary>
        /// Values 6 to 9 are the hot standby states. Each number is explicit, so inserting members
        /// keeps stored values.
        /// </summary>
        HotStandbyStarting = 6,

        HotStandbyWatching = 7,

        HotStandbyActive = 8,

        HotStandbyStopping = 9,

        /// <summary>
        /// Obsolete, so any reference draws a compiler warning.
        /// </summary>
        [Obsolete("Do not use this value")]
        Unknown = 255,
        // Values the management server (059) uses; appended so that the numbers above stay.
        ConfigurationChangeCalled = 10,
        NormalObservationCalled = 11,
        NormalMonitoringCalled = 12,
        // The states of a failover server that the admin client's failover group tree (260) shows.
        OkFailoverServerNotInUse = 13,
        FailoverServerInUse = 14,
        FailoverServerInUseBackInUse = 15,
        FailoverServerOkRecoveryServerStarting = 16,
        FailoverServerOkRecoveryServerIsStarted = 17,
        FailoverServerOkRecoveryServerStartedExternally = 18,
        FailoverServerOkRecoveryServerBackInUse = 19,
        FailoverStartUpError = 20,
        NoStatusFromFailoverServer = 21,
    }
}
