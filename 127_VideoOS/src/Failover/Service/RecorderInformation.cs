using System;
using System.Globalization;
using VideoOS.Management.VmoClient;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// Container for holding relevant information about a recorder
    /// 
    /// Used internally by Failover service for monitoring
    /// </summary>
    [Serializable]
    public class RecorderInformation
    {
        /// <summary>
        /// Fixed in the constructor and never reassigned afterwards.
        /// </summary>
        private Guid _recorderId;
        private string _hostName;
        private int _port;
        private bool _enabled;
        private Guid _primaryFailoverGroupId;
        private Guid _secondaryFailoverGroupId;
        private bool _inFailover;
        private bool _needsReset;
        private RecorderWatchState _state;
        /// <summary>
        /// MinValue marks "never assigned", so the first AssignRecorder call always copies the
        /// source instead of hitting the unchanged-timestamp shortcut.
        /// </summary>
        private DateTime _lastModified = DateTime.MinValue;
        private object _objlock = new object();

        /// <summary>
        /// Constructs new instance of the RecorderInformation using a recorder server as the source
        /// </summary>
        /// <param name="recordingServer">The recorder (RecordingServer)</param>
        public RecorderInformation(RecordingServer recordingServer)
        {
            if (recordingServer == null)
                throw new ArgumentNullException("recordingServer");

            // An empty id is rejected because the recorder is identified by this value for the
            // lifetime of the instance.
            if (recordingServer.Id == Guid.Empty)
                throw new ArgumentException("recordingServer has invalid id");

            _recorderId = recordingServer.Id;

            // On a new instance _hostName is null and _port is 0, so any real host name or nonzero
            // port sets NeedsReset during construction.
            AssignRecorder(recordingServer);
        }

        /// <summary>
        /// Gets the host name and port (EndPoint) for the monitored recording server for this recorder
        /// 
        /// The host name and port is what published for the monitored recording server
        /// and what is used for multicasting from the monitored recording server
        /// </summary>
        public string RecorderEndPointString
        {
            // For host "rs1" and port 8844 this gives "rs1:8844"; the port is formatted with the
            // invariant culture so the text does not depend on the service's locale.
            get { return HostName + ":" + FailoverPort.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets or sets the state of the recorder (of the monitored recording server)
        /// </summary>
        public RecorderWatchState State
        {
            get
            {
                // Fields are read and written under _objlock so a reader sees values set by a
                // single assignment.
                lock (_objlock)
                {
                    return _state;
                }
            }
            set
            {
                lock (_objlock)
                {
                    _state = value;
                }
            }
        }

        /// <summary>
        /// Gets the id of the recorder
        /// </summary>
        public Guid Id
        {
            get
            {
                lock (_objlock)
                {
                    return _recorderId;
                }
            }
        }

        /// <summary>
        /// Gets the host name of the recording server
        /// </summary>
        public string HostName
        {
            get
            {
                lock (_objlock)
                {
                    return _hostName;
                }
            }
        }

        /// <summary>
        /// Gets whether the recording server or and its failover packs are enabled
        /// </summary>
        public bool Enabled
        {
            get
            {
                lock (_objlock)
                {
                    return _enabled;
                }
            }
        }

        /// <summary>
        /// Gets the last time the recorder data was modified from Management Server
        /// </summary>
        public DateTime LastModified
        {
            get { return _lastModified; }
        }

        /// <summary>
        /// Gets the failover port (EndPoint) for the recording server
        /// </summary>
        public int FailoverPort
        {
            get
            {
                lock (_objlock)
                {
                    return _port;
                }
            }
        }

        /// <summary>
        /// Gets the primary failover group id for the recording server
        /// </summary>
        public Guid PrimaryFailoverGroupId
        {
            get
            {
                lock (_objlock)
                {
                    return _primaryFailoverGroupId;
                }
            }
        }

        /// <summary>
        /// Gets the secondary failover group id for the recording server
        /// </summary>
        public Guid SecondaryFailoverGroupId
        {
            get
            {
                lock (_objlock)
                {
                    return _secondaryFailoverGroupId;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the recorder has been reconfigured and marked as needs to be reset
        /// </summary>
        public bool NeedsReset
        {
            get
            {
                lock (_objlock)
                {
                    return _needsReset;
                }
            }
            set
            {
                lock (_objlock)
                {
                    _needsReset = value;
                }
            }
        }

        /// <summary>
        /// Gets whether the recorder has been switched to failover servers
        /// </summary>
        public bool InFailover { get { return _inFailover; } }

        /// <summary>
        /// Switches failover state for the monitored recording server for this recorder
        /// </summary>
        /// <param name="inFailover">Switch to failover state</param>
        public void SwitchFailoverState(bool inFailover)
        {
            _inFailover = inFailover;
        }

        /// <summary>
        /// Assign recording server information to this instance
        /// </summary>
        /// <param name="source">The recording server</param>
        public void AssignRecorder(RecordingServer source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // A matching nonzero timestamp means the Management Server data has not changed, so
            // nothing is copied and NeedsReset is left as it is.
            if (source.LastModified == LastModified && LastModified != DateTime.MinValue)
                return; // no need to update

            lock (_objlock)
            {
                // A null group maps to Guid.Empty, meaning no group; a malformed non-null string
                // makes new Guid throw and nothing is assigned.
                Guid? primaryGroupId = source.PrimaryFailoverGroup == null
                                           ? Guid.Empty
                                           : new Guid(source.PrimaryFailoverGroup);

                Guid? secondaryGroupId = source.SecondaryFailoverGroup == null
                                             ? Guid.Empty
                                             : new Guid(source.SecondaryFailoverGroup);

                // All fields are copied inside one lock so readers never see a mix of old and new
                // values.
                InternalAssign(source.OriginalHostName, source.FailoverPort, source.Enabled, primaryGroupId.Value, secondaryGroupId.Value, source.LastModified);
            }
        }

        /// <summary>
        /// Assign recording server information to this instance
        /// </summary>
        /// <param name="source">The recording server information</param>
        public void AssignRecorder(RecorderInformation source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Same shortcut as the RecordingServer overload: equal nonzero timestamps skip the
            // copy.
            if (source.LastModified == LastModified && LastModified != DateTime.MinValue)
                return; // no need to update

            lock (_objlock)
            {
                InternalAssign(source.HostName, source.FailoverPort, source.Enabled, source.PrimaryFailoverGroupId, source.SecondaryFailoverGroupId, source.LastModified);
            }
        }

        /// <summary>
        /// Callers hold _objlock. NeedsReset is only ever set here, never cleared; it is cleared
        /// through the NeedsReset setter.
        /// </summary>
        private void InternalAssign(string hostName, int port, bool enabled, Guid primaryFailoverGroupId, Guid secondaryFailoverGroupId, DateTime lastModified)
        {
            // Host names compare case-insensitively, so "RS1" replacing "rs1" does not force a
            // reset.
            if (String.Compare(_hostName, hostName, StringComparison.OrdinalIgnoreCase) != 0)
                _needsReset = true;
            _hostName = hostName;
           
            // A port change means the watched endpoint changed, so the watch must be reset.
            if (_port != port)
                _needsReset = true;
            _port = port;

            // Enabled and the failover groups are copied without setting NeedsReset; only endpoint
            // changes do.
            _enabled = enabled;
            
            _primaryFailoverGroupId = primaryFailoverGroupId;
            _secondaryFailoverGroupId = secondaryFailoverGroupId;

            // Stored last, so a later call with the same timestamp is skipped.
            _lastModified = lastModified;
        }
    }
}
