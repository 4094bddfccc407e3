namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Defines which kind of OpenProject dialog to open. Server type of the number of password areas will be altered based on which type of password to display.
    /// </summary>
    public enum OpenProjectPasswordMode
    {
        /// <summary>
        /// Add enterprise servers, select primary, no password support (no one knows where opening or saving takes place, but server should reject passwordless configuration changes). kept for backward compatibility also
        /// </summary>
        NoPassword,

        /// <summary>
        /// Add enterprise servers, project password text box, single server selected, open button 
        /// </summary>
        ProjectPassword,

        /// <summary>
        /// Add multiple servers, one password text box for each of those selected, open button   
        /// </summary>
        SourcePasswords,
    }
}
