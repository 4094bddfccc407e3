namespace VideoOS.Management.Server
{
    /// <summary>
    /// Values are implicit: All is 0, OnError 1, None 2 and DetailedLogging 3 (All with the WCF calls' SQL calls).
    /// Reordering the members changes them.
    /// </summary>
    internal enum GeminiWebRequestLoggingLevel
    {
        All,

        OnError,

        None,

        DetailedLogging
    }
}
