using VideoOS.Shared.CommandHandling;
using System;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// A response to a HardwareUpdate command
    /// </summary>
    [Serializable]
    public class UpdateHardwareResponse : Response
    {
        private Guid _hardwareId;
        /// <summary>
        /// Wraps the inner response for the hardware named by _hardwareId so a caller can tell
        /// which item the outcome belongs to.
        /// </summary>
        private Response _response;

        /// <summary>
        /// Create a new UpdateHardwareResponse instance.
        /// </summary>
        /// <param name="hardwareId">ID of changed hardware</param>
        /// <param name="response">The response</param>
        public UpdateHardwareResponse(Guid hardwareId, Response response)
        {
            _hardwareId = hardwareId;
            _response = response;
        }

        /// <summary>
        /// Gets ID of changed hardware
        /// </summary>
        public Guid HardwareId
        {
            get { return _hardwareId; }
        }

        /// <summary>
        /// Gets the response
        /// </summary>
        public Response Response
        {
            get { return _response; }
        }
    }


    /// <summary>
    /// A response to an UpdateDevice command.
    /// </summary>
    [Serializable]
    public class UpdateDeviceResponse : Response
    {
        private Guid _deviceId;
        /// <summary>
        /// Holds the inner response for one device; both fields are set only in the constructor, so
        /// the pair never changes afterwards.
        /// </summary>
        private Response _response;

        /// <summary>
        /// Create a new UpdateDeviceResponse instance.
        /// </summary>
        /// <param name="deviceId">ID of changed device</param>
        /// <param name="response">The response</param>
        public UpdateDeviceResponse(Guid deviceId, Response response)
        {
            _deviceId = deviceId;
            _response = response;
        }

        /// <summary>
        /// Gets the device ID of the changed device
        /// </summary>
        public Guid DeviceId
        {
            get { return _deviceId; }
        }

        /// <summary>
        /// Gets the response
        /// </summary>
        public Response Response
        {
            get { return _response; }
        }
    }
}
