namespace VideoOS.Management.Server
{
    /// <summary>
    /// Values are implicit: All is 0, OnError 1 and None 2. Reordering the members changes them.
    /// </summary>
    internal enum GeminiWebRequestLoggingLevel
    {
        All,

        OnError,

        None
    }
}
