using System;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Base class through which a plugin delivers its configuration. Results are reported through
    /// the events, not returned.
    /// </summary>
    public abstract class ACConfigurationManager
    {
        #region Abstract methods
        /// <summary>
        /// Starts the fetch configuration.
        /// </summary>
        public abstract void StartFetchConfiguration();

        /// <summary>
        /// Cancels the fetch configuration.
        /// </summary>
        public abstract void CancelFetchConfiguration();

        /// <summary>
        /// Applies the configuration to the plugin.
        /// </summary>
        public abstract void ApplyConfiguration(ACConfiguration acConfiguration);
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the status of a fetch of the configuration for the system has changed,
        /// either due to progress during the fetch operation, or the fetch operation completes or is canceled.
        /// </summary>
        public event EventHandler<ACFetchConfigurationStatusChangedEventArgs> FetchConfigurationStatusChanged = delegate { };

        /// <summary>
        /// Occurs when the status of a fetch of the personalized configuration for a user has changed,
        /// either due to progress during the fetch operation, or the fetch operation completes or is canceled.
        /// </summary>
        public event EventHandler<ACFetchPersonalizedConfigurationStatusChangedEventArgs> FetchPersonalizedConfigurationStatusChanged = delegate { };

        /// <summary>
        /// Occurs when the personalized configuration for a user has changed.
        /// </summary>
        public event EventHandler<ACPersonalizedConfigurationChangedEventArgs> PersonalizedConfigurationChanged = delegate { };
        #endregion

        #region Protected methods
        /// <summary>
        /// Fires the fetch configuration status changed.
        /// </summary>
        /// <param name="acFetchConfigurationStatusChangedEventArgs">The <see cref="ACFetchConfigurationStatusChangedEventArgs"/> instance containing the event data.</param>
        protected void FireFetchConfigurationStatusChanged(
            ACFetchConfigurationStatusChangedEventArgs acFetchConfigurationStatusChangedEventArgs)
        {
            // Each event starts with an empty delegate, so raising it without subscribers needs no
            // null check.
            FetchConfigurationStatusChanged(this, acFetchConfigurationStatusChangedEventArgs);
        }

        /// <summary>
        /// Fires the fetch personalized configuration status changed.
        /// </summary>
        /// <param name="acFetchPersonalizedConfigurationStatusChangedEventArgs">The <see cref="ACFetchPersonalizedConfigurationStatusChangedEventArgs"/> instance containing the event data.</param>
        protected void FireFetchPersonalizedConfigurationStatusChanged(
            ACFetchPersonalizedConfigurationStatusChangedEventArgs acFetchPersonalizedConfigurationStatusChangedEventArgs)
        {
            FetchPersonalizedConfigurationStatusChanged(this, acFetchPersonalizedConfigurationStatusChangedEventArgs);
        }

        /// <summary>
        /// Fires the personalized configuration changed.
        /// </summary>
        /// <param name="username">The username.</param>
        protected void FirePersonalizedConfigurationChanged(string username)
        {
            // A new args object is built for every call, carrying only the username.
            PersonalizedConfigurationChanged(this, new ACPersonalizedConfigurationChangedEventArgs(username));
        }
        #endregion
    }
}
