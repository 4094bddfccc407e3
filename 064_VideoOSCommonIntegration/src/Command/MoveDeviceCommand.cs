using System;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Command to work on DB between the steps
    /// </summary>
    [Serializable]
    public class MoveDeviceCommand : CommandBase
    {
        /// <summary>
        /// The fields are set only in the constructor, so an instance is fixed for its whole life
        /// and is serialised as it is.
        /// </summary>
        private MoveDeviceSteps _currentStep;
        private Guid _deviceId;
        private Guid _srcDatabaseId;
        private Guid _newDatabaseId;

        /// <summary>
        /// The current step.
        /// </summary>
        public MoveDeviceSteps CurrentStep
        {
            get { return _currentStep; }
        }

        /// <summary>
        /// The id of the device
        /// </summary>
        public Guid DeviceId
        {
            get { return _deviceId; }
        }

        /// <summary>
        /// The id of the source database
        /// </summary>
        public Guid SrcDatabaseId
        {
            get { return _srcDatabaseId; }
        }

        /// <summary>
        /// The id of the new database
        /// </summary>
        public Guid NewDatabaseId
        {
            get { return _newDatabaseId; }
        }

        /// <summary>
        /// Initializes an instance of the <see cref="MoveDeviceCommand"/> class.
        /// </summary>
        public MoveDeviceCommand(Guid deviceId, Guid srcDatabaseId, Guid newDatabaseId, MoveDeviceSteps step)
        {
            // The ids are stored as given, with no check for Guid.Empty.
            _deviceId = deviceId;
            _srcDatabaseId = srcDatabaseId;
            _newDatabaseId = newDatabaseId;
            _currentStep = step;
        }
    }
}
