namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Stop Hardware Response
    /// </summary>
    [System.Serializable]
    public class StopHardwareResponse : ResponseBase
    {
        /// <summary>
        /// The hardware the stop request was for; it is shown in ToString.
        /// </summary>
        private System.Guid _hardwareId;
        /// <summary>
        /// The inner response; it may be null.
        /// </summary>
        private ResponseBase _response;

        /// <summary>
        /// Hardware ID
        /// </summary>
        public System.Guid HardwareId
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return _hardwareId; }
        }

        /// <summary>
        /// Response of request
        /// </summary>
        public ResponseBase Response
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return _response; }
        }

        /// <summary>
        /// Constructor with response
        /// </summary>
        /// <param name="hardwareId">Hardware ID</param>
        /// <param name="response">The response</param>
        public StopHardwareResponse(System.Guid hardwareId, ResponseBase response)
        {
            _hardwareId = hardwareId;
            _response = response;
        }

        /// <summary>
        /// All class elements in readable format
        /// </summary>
        public override string ToString()
        {
            // For example "StopHardwareResponse (HardwareId: <guid>) -> inner", with the arrow
            // part left out when there is no inner response.
            string retString = string.Format("{0} (HardwareId: {1})", GetType().Name, _hardwareId);
            if (_response != null)
                retString += " -> " + _response.ToString();
            return retString;
        }
    }
}
