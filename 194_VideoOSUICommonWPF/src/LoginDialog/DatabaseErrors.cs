namespace VideoOS.UI.Common.WPF.LoginDialog
{
    /// <summary>
    /// Database errors container.
    /// </summary>
    public class DatabaseErrors
    {
        /// <summary>
        /// Gets or sets Message property.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets Devices property.
        /// </summary>
        public string Devices { get; set; }
    }
}
