namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class contains names for properties of the ClientProfile 
    /// </summary>
    /// <example>Use this name when filtering. The name is used when this
    /// <see cref="VideoOS.Management.Configuration.ClientProfile"/>
    /// is used with the
    /// <see cref="VideoOS.Management.Configuration.ConfigurationItems.FillChildren"/>. Example:
    /// <code>FilterType filter = new FilterType(ClientProfilePropertyName.IsDefault, Operators.IsSet);</code>
    /// </example>
    public static class ClientProfilePropertyName
    {
        public const string IsDefault = "IsDefault";
        public const string Settings = "Settings";
    }
}
