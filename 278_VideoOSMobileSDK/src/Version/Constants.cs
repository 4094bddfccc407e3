namespace VideoOS.Mobile.SDK.Version
{
    /// <summary>
    /// Version constants.
    /// </summary>
    public class Constants
    {
        // note: easier if static members are last, especially if constants are changed.

        /// <summary>
        /// Major version of the server.
        /// </summary>
        public const int ServerMajor = 2;

        /// <summary>
        /// Minor version of the server.
        /// </summary>
        public const int ServerMinor = 5;

        /// <summary>
        /// Build number of the server.
        /// </summary>
        public const int ServerBuild = 0;

        /// <summary>
        /// Revision number of the server.
        /// </summary>
        public const int ServerRevision = 11;

        /// <summary>
        /// String version of Client/Server design.
        /// </summary>
        public static readonly string ServerVersion = ServerMajor + "." + ServerMinor + "." + ServerBuild + "." + ServerRevision;
    }
}
