using System;

namespace VideoOS.Common.Integration.Command 
{
    /// <summary>
    /// Data object for request of UpdateHardwareDefinition execution
    /// </summary>
    [Serializable]
    public sealed class UpdateHardwareDefinitionCommand : CommandBase 
    {
        private Guid hardwareId;
        private string hardwareDefinition;
        private string updatedSettingsXml;

        /// <summary>
        /// Constructor for execution
        /// </summary>
        /// <param name="hardwareId">Id of hardware to be updated</param>
        /// <param name="hardwareDefinition">New hardware definition</param>
        /// <param name="updatedSettingsXml">Updated settings-xml for the hardware</param>
        public UpdateHardwareDefinitionCommand(Guid hardwareId, string hardwareDefinition, string updatedSettingsXml)
        {
            this.hardwareId = hardwareId;
            this.hardwareDefinition = hardwareDefinition;
            this.updatedSettingsXml = updatedSettingsXml;
        }

        /// <summary>Get the id for the hardware to be updated</summary>
        public Guid HardwareId { get { return hardwareId; } }

        /// <summary>Get the new hardware definition</summary>
        public string HardwareDefinition { get { return hardwareDefinition; } }

        /// <summary>Get the updated settings-xml for the hardware</summary>
        public string UpdatedSettingsXml { get { return updatedSettingsXml; } }

        /// <summary>Implement abstract method</summary>
        public override ResponseBase ResponseMapper(ResponseBase response) 
        {
            // Each server response is wrapped with the hardware ID from this command, so the
            // caller can match a reply to its request.
            return new UpdateHardwareDefinitionResponse(hardwareId, response);
        }
    }

    /// <summary>
    /// Data object for response of UpdateHardwareDefinition execution
    /// </summary>
    [Serializable]
    public class UpdateHardwareDefinitionResponse : ResponseBase 
    {
        private Guid _hardwareId;
        private ResponseBase _response;

        /// <summary>
        /// Get the id for the hardware that was updated
        /// </summary>
        public Guid HardwareId { get { return _hardwareId; } }
        /// <summary>
        /// Whether or not the hardware was found and updated succesfully
        /// </summary>
        public ResponseBase Response { get { return _response; } }

        /// <summary>
        /// Constructor for response
        /// </summary>
        /// <param name="hardwareId">Id of hardware that was updated</param>
        /// <param name="response">Whether or not the hardware was found and updated succesfully</param>
        public UpdateHardwareDefinitionResponse(Guid hardwareId, ResponseBase response) 
        {
            // The response is stored without copying, and it may be null.
            _hardwareId = hardwareId;
            _response = response;
        }

        /// <summary>Overridden ToString for diagnostics</summary>
        public override string ToString() 
        {
            // For example "UpdateHardwareDefinitionResponse (HardwareId: <guid>)"; the inner
            // response is appended only when present.
            string ret = String.Format("{0} (HardwareId: {1})", GetType().Name, _hardwareId);
            if (_response != null)
                ret += " -> " + _response.ToString();
            return ret;
        }
    }
}
