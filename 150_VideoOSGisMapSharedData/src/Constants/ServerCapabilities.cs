namespace VideoOS.GisMapSharedData.Constants
{
    /// <summary>
    /// Server SharedData capabilities, used by clients to find out what a given downlevel or uplevel server can handle
    /// when converting information from version specific UP1S.
    /// </summary>
    public static class ServerCapabilities
    {
        #region Private members

        /// <summary>
        /// These strings are compared against the names a server reports. Changing the text breaks
        /// matching with servers already deployed.
        /// </summary>
        private static string _buildings = @"Buildings";
        private static string _drarivelItems = @"DrarivelItems";
        #endregion

        /// <summary>
        /// Capability if Building Layers and Data is supported
        /// </summary>
        public static string Buildings {get { return _buildings; }}

        /// <summary>
        /// Capability if Item names can be changed
        /// </summary>
        public static string DrarivelItems { get { return _drarivelItems; } }
    }
}
