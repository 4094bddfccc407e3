/*
 * Holds the single shared state of the failover server: the recorder failover state, the
 * status-message state and the handler that publishes an error counter. Every property change on
 * State recomputes that counter from a fresh snapshot. Readers such as the status form lock
 * SyncRoot, which is the instance itself, while they read.
 */
using System;
using System.ComponentModel;
using System.Linq;

using VideoOS.Common.Integration.ServiceController;
using VideoOS.Management.Common;
using ServiceStatus = VideoOS.Common.Integration.ServiceController.ServiceStatus;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// A singleton object keeping track of the state of the failover server for external access
    /// </summary>
    internal sealed class FailoverServiceState : IServiceState
    {

        #region Singleton
        /// <summary>
        /// The singleton instance of this class.
        /// </summary>
        public static FailoverServiceState Instance { get; } = new FailoverServiceState();
        #endregion

        #region SyncRoot

        /// <summary>
        /// This is the SyncRoot object. This object is used to sync all access to the server state.
        /// </summary>
        public object SyncRoot { get { return this; } }
        #endregion SyncRoot

        /// <summary>
        /// Main Failover server state.
        /// </summary>
        public RecorderFailoverServiceState State { get; }

        /// <summary>
        /// Receives the combined error bitmask each time a State property changes.
        /// </summary>
        public IFailoverStateHandler FailoverStateHandler { get; }

        /// <summary>
        /// Status message state
        /// </summary>
        public StatusMessageState StatusMessageState { get; }


        /// <summary>
        /// When FailoverServer is started from tray controller config file contains SettingName and SettingValue.
        /// FailoverServer then have to call setting delegate to get the setting value.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public delegate string RelaySettingToTrayControllerCallback(string name);

        /// <summary>
        /// The initial states are set before the PropertyChanged handler is attached. So no counter
        /// update runs during construction, when Instance is not yet assigned.
        /// </summary>
        private FailoverServiceState()
        {
            State = new RecorderFailoverServiceState();
            FailoverStateHandler = new FailoverStateHandler();
            State.ConnectStatus = ConnectStatus.Disconnected;
            State.ServiceStatus = ServiceStatus.Stopped;
            State.WatchingState = WatchingState.Stopped;
            State.PropertyChanged += LocalState_PropertyChanged;

            StatusMessageState = new StatusMessageState(DateTime.UtcNow);
        }

        /// <summary>
        /// Function that returns the state of the passed type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="sequenceNumber"></param>
        /// <returns></returns>
        public StateObjectBase GetStateUpdate(Type type, int sequenceNumber)
        {
            // Only the two state types are served, and any other type yields null. The sequence
            // number is passed on unchanged to that state's own GetUpdates.
            if (type == typeof(RecorderFailoverServiceState))
            {
                return State.GetUpdates(sequenceNumber);
            }
            if (type == typeof(StatusMessageState))
            {
                return StatusMessageState.GetUpdates(sequenceNumber);
            }
            return null;
        }

        #region Private methods

        private void LocalState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateFailoverErrorCounters();
        }

        /// <summary>
        /// Packs all errors into one 32-bit value. The watched recorders' error flags are OR-ed
        /// into the low bits, and the local recorder's flags are shifted into the upper 16 bits.
        /// For example, watched items with errors 1 and 2 and local errors 1 give 0x00010003. The
        /// value is sent under this server's own Guid.
        /// </summary>
        private static void UpdateFailoverErrorCounters()
        {
            FailoverStatusDto status = Instance.State.ToDto();
            uint errors = 0;
            foreach (RecorderWatchItemDto recorderWatchItem in status.RecorderWatchItems.Where(rw => rw.Errors != CommunicationErrors.None))
            {
                errors |= (uint)recorderWatchItem.Errors;
            }
            if (status.LocalRecorderCommunicationErrors != CommunicationErrors.None)
            {
                errors |= (uint)status.LocalRecorderCommunicationErrors << 16;
            }
            Instance.FailoverStateHandler
                .AddFailoverErrorStatePerformanceCounter(FailoverConfig.Instance.Failover.Guid, errors);
        }

        #endregion Private methods

        /// <summary>
        /// Returns an empty string for every name.
        /// </summary>
        public string GetSetting(string name)
        {
            return string.Empty;
        }

    }
}
