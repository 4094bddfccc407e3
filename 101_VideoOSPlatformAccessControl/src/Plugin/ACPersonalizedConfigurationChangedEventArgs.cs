namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Provides data for the <see cref="ACConfigurationManager.PersonalizedConfigurationChanged"/> event.
    /// </summary>
    public sealed class ACPersonalizedConfigurationChangedEventArgs : System.EventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ACPersonalizedConfigurationChangedEventArgs"/> class,
        /// indicating that the personalized configuration changed for the user.
        /// </summary>
        /// <param name="username">The username.</param>
        public ACPersonalizedConfigurationChangedEventArgs(string username)
        {
            // The username is not validated; null is passed through unchanged.
            this.Username = username;
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        public string Username { get; private set; }
        #endregion
    }
}
