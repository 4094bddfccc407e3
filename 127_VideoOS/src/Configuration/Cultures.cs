namespace VideoOS.Configuration
{
    /// <summary>
    /// Version information for this root folder
    /// </summary>
    public static class Cultures
    {
        /// <summary>
        /// Declared static readonly rather than const, so referencing assemblies read this value at
        /// run time instead of copying it at compile time.
        /// </summary>
        public static readonly string Version = "72C7BE25AB67BE1329040A0A5AB98302";
    }
}
