using System;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Provides data for the <see cref="ACConfigurationManager.FetchConfigurationStatusChanged"/> event.
    /// </summary>
    public sealed class ACFetchConfigurationStatusChangedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ACFetchConfigurationStatusChangedEventArgs"/> class,
        /// indicating progress in the fetch operation.
        /// </summary>
        /// <param name="progress">The progress - 0 to 1.</param>
        /// <param name="progressMessage">The progress message.</param>
        public ACFetchConfigurationStatusChangedEventArgs(double progress, string progressMessage)
        {
            // Progress is expected between 0 and 1, but the value is not range-checked.
            this.Progress = progress;
            this.ProgressMessage = progressMessage;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ACFetchConfigurationStatusChangedEventArgs"/> class,
        /// indicating completition of the fetch operation.
        /// </summary>
        /// <param name="acConfiguration">The <see cref="ACConfiguration"/>.</param>
        public ACFetchConfigurationStatusChangedEventArgs(ACConfiguration acConfiguration)
        {
            // Completion args carry only the configuration: Progress stays 0 and both messages
            // stay null.
            this.ACConfiguration = acConfiguration;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ACFetchConfigurationStatusChangedEventArgs"/> class,
        /// indicating an error in the fetch operation.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        public ACFetchConfigurationStatusChangedEventArgs(string errorMessage)
        {
            // Error args carry only the message. Consumers tell the three kinds apart by which
            // property is set.
            this.ErrorMessage = errorMessage;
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

        #endregion
    }
}
