namespace VideoOS.RemoteClient.Application.UI.Export.Password
{
    /// <summary>
    /// A record representing password requirements.
    /// </summary>
    public class PasswordRequirements
    {
        /// <summary>
        /// Gets or sets the minimum passsword length.
        /// </summary>
        public int MinimumLength { get; set; }
    }
}
