namespace VideoOS.Configuration {
    /// <summary>
    /// Version changes whenever the generated culture data changes.
    /// </summary>
    public static class Cultures {
        /// <summary>
        /// Version (hash calculated at generation time) 
        /// </summary>
        public static readonly string Version = "72C7BE25AB67BE1329040A0A5AB98302";
    }
}
