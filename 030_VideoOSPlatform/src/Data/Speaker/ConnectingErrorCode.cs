namespace VideoOS.Platform.Data.Speaker
{
    /// <summary>
    /// Why the connection to the outgoing audio service of a recording server failed; passed as
    /// the error code of a client state event. 0 is no error.
    /// </summary>
    internal enum ConnectingErrorCode
    {
        CouldNotOpenConnection = 1,
        AuthenticationFailed = 2,
        UnexpectedResponse = 3,
        Exception = 4
    }
}
