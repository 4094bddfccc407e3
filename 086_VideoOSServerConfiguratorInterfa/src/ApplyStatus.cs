namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// Success must stay 0, since an absent entry encodes as 0.
    /// </summary>
    public enum ApplyStatus
    {
        Success,
        UnspecifiedError,
        CouldNotStopServer,
        CouldNotStartServer
    }
}
