using System;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Provides data for the <see cref="ACConfigurationManager.FetchPersonalizedConfigurationStatusChanged"/> event.
    /// </summary>
    public sealed class ACFetchPersonalizedConfigurationStatusChangedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ACFetchPersonalizedConfigurationStatusChangedEventArgs"/> class,
        /// indicating progress in the fetch operation.
        /// </summary>
        /// <param name="progress">The progress - 0 to 1.</param>
        /// <param name="progressMessage">The progress message.</param>
        /// <param name="username">The username.</param>
        public ACFetchPersonalizedConfigurationStatusChangedEventArgs(double progress, string progressMessage, string username)
        {
            // Progress args leave ACConfiguration and ErrorMessage null; the username is present
            // in every variant.
            this.Progress = progress;
            this.ProgressMessage = progressMessage;
            this.Username = username;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ACFetchPersonalizedConfigurationStatusChangedEventArgs"/> class,
        /// indicating completition of the fetch operation.
        /// </summary>
        /// <param name="acConfiguration">The <see cref="ACConfiguration"/>.</param>
        /// <param name="username">The username.</param>
        /// <param name="configVersion">The current config version.</param>
        public ACFetchPersonalizedConfigurationStatusChangedEventArgs(
          ACConfiguration acConfiguration,
          string username,
          string configVersion = null
            )
        {
            // ConfigVersion is optional and stays null unless the plugin provides it.
            this.ACConfiguration = acConfiguration;
            this.Username = username;
            this.ConfigVersion = configVersion;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ACFetchPersonalizedConfigurationStatusChangedEventArgs"/> class,
        /// indicating an error in the fetch operation.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="username">The username.</param>
        public ACFetchPersonalizedConfigurationStatusChangedEventArgs(string errorMessage, string username)
        {
            // Error args leave Progress at 0 and ACConfiguration null.
            this.ErrorMessage = errorMessage;
            this.Username = username;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the progress (0 to 1, where 1 means complete).
        /// </summary>
        public double Progress { get; private set; }

        /// <summary>
        /// Gets the progress message.
        /// </summary>
        public string ProgressMessage { get; private set; }

        /// <summary>
        /// Gets the AC configuration.
        /// </summary>
        public ACConfiguration ACConfiguration { get; private set; }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Gets the username.
        /// </summary>
        public string Username { get; private set; }

        /// <summary>
        /// Gets the config version.
        /// </summary>
        public string ConfigVersion { get; private set; }

        #endregion
    }
}
