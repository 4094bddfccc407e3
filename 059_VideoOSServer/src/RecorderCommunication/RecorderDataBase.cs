using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// The recorder data base class.
    /// </summary>
    internal class RecorderDataBase : IRecorderData
    {
        #region Private Fields

        /// <summary>
        /// The ids and service type are fixed at construction. The three status fields can change
        /// through their setters.
        /// </summary>
        private Guid _recorderId;
        private Guid _serviceId;
        private RecordingServerServiceType _serviceType;
        private RecorderConnectionStatus _connectionStatus;
        private RecorderAttachStatus _attachStatus;
        private RecorderStatuses _recorderStatus;
        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderDataBase"/> class.
        /// </summary>
        /// <param name="recorderId">The unique identifier of the recorder.</param>
        /// <param name="serviceId">The unique identifier of the recording server service.</param>
        /// <param name="serviceType">Type of the service.</param>
        /// <param name="connectionStatus">The connection status.</param>
        /// <param name="attachStatus">The attach status.</param>
        /// <param name="recorderStatus">The recorder status.</param>
        public RecorderDataBase(Guid recorderId, Guid serviceId,
            RecordingServerServiceType serviceType,
            RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
        {
            _recorderId = recorderId;
            _serviceId = serviceId;
            _serviceType = serviceType;
            _connectionStatus = connectionStatus;
            _attachStatus = attachStatus;
            _recorderStatus = recorderStatus;
        }
        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Gets the unique identifier of the recorder.
        /// </summary>
        /// <value>The recorder id.</value>
        public Guid RecorderId
        {
            get
            {
                return _recorderId;
            }
        }

        /// <summary>
        /// Gets the unique identifier of the recording server service.
        /// </summary>
        public Guid ServiceId
        {
            get
            {
                return _serviceId;
            }
        }

        /// <summary>
        /// Gets service type
        /// </summary>
        public RecordingServerServiceType ServiceType
        {
            get
            {
                return _serviceType;
            }
        }

        /// <summary>
        /// Gets or sets the connection status.
        /// </summary>
        /// <value>The connection status.</value>
        public RecorderConnectionStatus ConnectionStatus
        {
            get
            {
                return _connectionStatus;
            }
            // These setters have no locking. Callers that share an instance across threads must
            // synchronize on their own.
            set
            {
                _connectionStatus = value;
            }
        }

        /// <summary>
        /// Gets or sets the attach status.
        /// </summary>
        /// <value>The attach status.</value>
        public RecorderAttachStatus AttachStatus
        {
            get
            {
                return _attachStatus;
            }
            set
            {
                _attachStatus = value;
            }
        }

        /// <summary>
        /// Gets or sets the recorder status.
        /// </summary>
        /// <value>The recorder status.</value>
        public RecorderStatuses RecorderStatus
        {
            get
            {
                return _recorderStatus;
            }
            set
            {
                _recorderStatus = value;
            }
        }
        #endregion Public Properties
    }
}
