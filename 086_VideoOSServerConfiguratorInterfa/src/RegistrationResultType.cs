namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// Order is severity. The aggregate picks the worst value present.
    /// </summary>
    public enum RegistrationResultType
    {
        Success,
        Warning,
        Error,
        // Another name of Success.
        OK = Success
    }
}
