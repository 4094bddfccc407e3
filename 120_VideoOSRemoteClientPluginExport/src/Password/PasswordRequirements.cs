namespace VideoOS.RemoteClient.Plugin.Export.Password
{
    /// <summary>
    ///   The password requirements.
    /// </summary>
    public class PasswordRequirements
    {
        /// <summary>
        /// Zero or less means only an empty or null password fails.
        /// </summary>
        public int MinimumLength { get; set; }
    }
}
