using System;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Abstract base class used for managing connections towards the external access control system
    /// </summary>
    public abstract class ACConnectionManager
    {
        /// <summary>
        /// This method may be called multiple of times
        /// </summary>
        public abstract void Connect();

        /// <summary>
        /// This method may be called multiple of times
        /// </summary>
        public abstract void Disconnect();

        /// <summary>
        /// Validates a user's login-credentials towards the external access control system ("personalized login").
        /// Only called when <see cref="ACSystem.PersonalizedLoginSupported"/> is true; unless overridden, no credentials are valid.
        /// </summary>
        /// <param name="username">The user name in the access control system.</param>
        /// <param name="password">The password in the access control system.</param>
        /// <returns>The result of the validation.</returns>
        public virtual ACUserCredentialsValidationResult ValidateUserCredentials(string username, string password)
        {
            return new ACUserCredentialsValidationResult(false);
        }

        /// <summary>
        /// Event used for notifying the access control system about that the access control system connection state has been changed.
        /// This event may be raised multiple of times
        /// </summary>
        public event EventHandler<ACSystemConnectionStateChangedEventArgs> ACSystemConnectionStateChanged = (param0, param1) => { };

        /// <summary>
        /// Raises the ACSystemConnectionStateChanged event
        /// </summary>
        protected void FireACSystemConnectionStateChanged(bool connected)
        {
            // The event starts with an empty handler, so it is never null and can be raised with
            // no subscribers and no null check. Handlers run synchronously on the calling thread.
            // An exception thrown by one handler stops the later ones and reaches the caller of
            // this method.
            ACSystemConnectionStateChanged(this, new ACSystemConnectionStateChangedEventArgs(connected));
        }
    }

    /// <summary>
    /// Event args used by the ACConnectionManager.ACSystemConnectionStateChanged event
    /// </summary>
    public sealed class ACSystemConnectionStateChangedEventArgs : EventArgs
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connected">
        /// A value specifying if the connection towards the external access control system is online (=true) or offline (=false)
        /// </param>
        public ACSystemConnectionStateChangedEventArgs(bool connected)
        {
            // Connected is set only here; the private setter keeps the value fixed for every
            // handler that receives these args.
            Connected = connected;
        }

        /// <summary>
        /// A value specifying if the connection towards the external access control system is online (=true) or offline (=false)
        /// </summary>
        public bool Connected { get; private set; }
    }

    /// <summary>
    /// Value class containing the result of validating a users login-credentials
    /// </summary>
    public sealed class ACUserCredentialsValidationResult
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="valid">Value specifying if the validation of the users login-credentials where successfull or not</param>
        public ACUserCredentialsValidationResult(bool valid)
            : this(valid, string.Empty, -1)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="valid">Value specifying if the validation of the users login-credentials where successfull or not</param>
        /// <param name="errorMessage">A meaningfull and to the end-user understandable error-message explaining why the validation failed</param>
        /// <param name="errorCode">Error-code indicating the reason the validation failed</param>
        public ACUserCredentialsValidationResult(bool valid, string errorMessage, int errorCode)
        {
            // The one-argument constructor passes an empty message and error code -1, so -1 means
            // no specific code was given. Message and code are stored as given even when valid is
            // true, and null is accepted for the message.
            CredentialsValid = valid;
            ErrorMessage = errorMessage;
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Value specifying if the validation of the users login-credentials where successfull or not
        /// </summary>
        public bool CredentialsValid { get; private set; }

        /// <summary>
        /// A meaningfull and to the end-user understandable error-message explaining why the validation failed
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Error-code indicating the reason the validation failed
        /// </summary>
        public int ErrorCode { get; private set; }
    }
}
