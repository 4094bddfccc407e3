namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// The kind of server a system info and its login server talk to.
    /// </summary>
    public enum ServerTypes
    {
        UNKNOWN,
        ENTERPRISE,
        CORPORATE,
        SYVENEX,
        MOBILE,
        DATABASE
    }
}
