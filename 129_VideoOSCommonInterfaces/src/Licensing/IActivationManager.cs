using System;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Interface used for handling all kinds of activation
    /// </summary>
    public interface IActivationManager : IDisposable
    {
        /// <summary>
        /// Checks if the licenses should be activated automatically.
        /// </summary>
        /// <returns>True if licenses should be activated automatically. False if not.</returns>
        bool QueryAutomaticLicenseActivationEnabled();

        /// <summary>
        /// Manually activates all licenses.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        void ActivateLicense(string userName, string password);

        /// <summary>
        /// Signals that the licenses should be activated automatically as soon as possible within the next 10 minutes.
        /// </summary>
        void QueueAutomaticActivation();

        /// <summary>
        /// EventHandler carries only EventArgs; the failure itself is exposed through
        /// LastAutomaticActivationError.
        /// </summary>
        event EventHandler AutomaticActivationFailedEventHandler;

        /// <summary>
        /// SystemActivation is the only settable member here.
        /// </summary>
        bool SystemActivation { get; set; }

        bool IsActivationQueued { get; }

        Exception LastAutomaticActivationError { get; }

        DateTime NextActivation { get; }
    }
}
