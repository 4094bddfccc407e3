namespace VideoOS.EventServer.Shared.SessionHeader
{
    /// <summary>
    /// The header is matched by both name and namespace, so changing either on one side alone means
    /// the server never finds it.
    /// </summary>
    public static class SessionHeaderNames
    {
        // Used on both the client and the server side. 
		// This is the XML name used for the session header in the SOAP message.
        public const string ClientSessionIdHeaderName = @"client-session-id";

        // Used on both the client and the server side. Must match on client and server side.
		// This string will be interpreted by WCF and will become an XML namespace, meaning it should be on the form of a URL or similar, and should contain no special characters or spaces.		
        public const string ClientSessionIdHeaderNamespace = @"csid";
    }
}
