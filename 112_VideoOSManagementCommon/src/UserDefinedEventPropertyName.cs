namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="UserDefinedEventConfiguration"/>.
    /// </summary>
    public static class UserDefinedEventPropertyName
    {
        /// <summary>
        /// The "Subtype" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Subtype = "Subtype";
    }
}
