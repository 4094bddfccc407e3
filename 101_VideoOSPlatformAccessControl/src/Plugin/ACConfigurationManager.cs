using System;
using System.Collections.Generic;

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

        #region Virtual methods
        /// <summary>
        /// Starts the fetch of the personalized configuration for a user (only relevant for personalized login).
        /// The result is reported through <see cref="FetchPersonalizedConfigurationStatusChanged"/>.
        /// </summary>
        /// <param name="username">The user name in the access control system.</param>
        /// <param name="password">The password in the access control system.</param>
        /// <param name="configVersion">The version of the configuration the user already holds.</param>
        /// <returns>True if the fetch was started; false (the default) if the plugin has no personalized configuration.</returns>
        public virtual bool StartFetchPersonalizedConfiguration(string username, string password, string configVersion)
        {
            return false;
        }

        /// <summary>
        /// Cancels the fetch of the personalized configuration for a user.
        /// </summary>
        /// <param name="username">The user name in the access control system.</param>
        public virtual void CancelFetchPersonalizedConfiguration(string username)
        {
        }

        /// <summary>
        /// Tells the plugin that operationable instances were enabled or disabled in the surveillance system.
        /// </summary>
        /// <param name="acOperationableInstances">Pairs of operationable instance id and its new enabled state.</param>
        public virtual void OperationableInstanceEnabledStateChanged(IEnumerable<Tuple<string, bool>> acOperationableInstances)
        {
        }

        /// <summary>
        /// Tells the plugin that event types were enabled or disabled (ignored) in the surveillance system.
        /// </summary>
        /// <param name="acEventTypes">Pairs of event type id and its new enabled state.</param>
        public virtual void EventTypeEnabledStateChanged(IEnumerable<Tuple<string, bool>> acEventTypes)
        {
        }

        /// <summary>
        /// Tells the plugin that units were given a new position (latitude, longitude) in the surveillance system.
        /// </summary>
        /// <param name="acUnitPositions">Triples of unit id, latitude and longitude.</param>
        public virtual void AccessControlUnitPositionChanged(IEnumerable<Tuple<string, double, double>> acUnitPositions)
        {
        }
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
