namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// The state of an output device.
    /// </summary>
    public enum IOState
    {
        Unknown,
        Activated,
        Deactivated
    }
}
