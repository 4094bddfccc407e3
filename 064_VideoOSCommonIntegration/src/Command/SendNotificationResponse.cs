namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The event response
    /// </summary>
    [System.Serializable]
    public class SendNotificationResponse : ResponseBase
    {
        /// <summary>
        /// The inner response for the request; it may be null.
        /// </summary>
        private ResponseBase _response;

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
        /// <param name="reponse">Response</param>
        public SendNotificationResponse(ResponseBase reponse)
        {
            // The reference is stored as given and is not copied.
            _response = reponse;
        }

        /// <summary>
        /// All class elements in readable format
        /// </summary>
        public override string ToString()
        {
            // The output takes the form "SendNotificationResponse -> inner", or the type name
            // alone when there is no inner response.
            string retString = GetType().Name;
            if (_response != null)
                retString += " -> " + _response.ToString();
            return retString;
        }
    }
}
