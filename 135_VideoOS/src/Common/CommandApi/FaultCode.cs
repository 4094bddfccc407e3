namespace VideoOS.Common.CommandApi
{
    /// <summary>
    /// Unknown is 0, so an unset FaultCode reads as Unknown. Server and Client follow SOAP 1.1
    /// naming, with the SOAP 1.2 names in parentheses.
    /// </summary>
    public enum FaultCode
    {
        /// <summary>
        /// The cause of the fault was not specified.
        ///  </summary>
        Unknown,

        /// <summary>
        /// (Server,Receiver): An error occurred when processing the security token in the request message.
        /// </summary>
        Server,

        /// <summary>
        /// (Client,Sender): An identifiable problem with the message was encountered.
        /// </summary>
        Client,

        /// <summary>
        /// (VersionMismatch): An invalid namespace for the SOAP Envelope element was encountered. 
        /// </summary>
        VersionMismatch,

        /// <summary>
        /// (MustUnderstand): An immediate child element of the SOAP Header element, that was either not understood 
        /// or not obeyed by the SOAP node, contained a SOAP mustUnderstand attribute with a value of "1"
        /// </summary>
        MustUnderstand,
    }
}
