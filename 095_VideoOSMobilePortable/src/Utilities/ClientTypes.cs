namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>
    /// Values of the ClientType login parameter: which kind of client logs in.
    /// </summary>
    public static class ClientTypes
    {
        public const string MobileClient = "MobileClient";
        public const string MobileServer = "MobileServer";
    }
}
