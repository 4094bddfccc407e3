namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Trigger custom event response
    /// </summary>
    [System.Serializable]
    public class TriggerCustomEventResponse : ResponseBase
    {
        /// <summary>
        /// The inner response; it may be null.
        /// </summary>
        private ResponseBase _response;

        #region Public properties

        /// <summary>
        /// Response of request 
        /// </summary>
        public ResponseBase Response
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return _response; }
        }
        #endregion

        /// <summary>
        /// Constructor with response
        /// </summary>
        /// <param name="reponse">Response</param>
        public TriggerCustomEventResponse(ResponseBase reponse)
        {
            _response = reponse;
        }

        /// <summary>
        /// All class elements in readable format
        /// </summary>
        /// <returns>Debug string</returns>
        public override string ToString()
        {
            // The output is the type name, followed by " -> " and the inner response when there is
            // one.
            string retString = GetType().Name;
            if (_response != null)
                retString += " -> " + _response.ToString();
            return retString;
        }

    }
}
