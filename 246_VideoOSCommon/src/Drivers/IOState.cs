namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// State of an input or output device.
    /// </summary>
    public enum IOState
    {
        NotAvailable = 0,
        Activated = 1,
        Deactivated = 2
    }
}
