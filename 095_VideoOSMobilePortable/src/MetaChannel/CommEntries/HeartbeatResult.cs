namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Outcome of a heartbeat as the client sees it; Unknown is the default when none is sent.
    /// </summary>
    public enum HeartbeatResult
    {
        Unknown = 0,
        Timeout,
        Invalid,
        UnexpectedError,
    }
}
