/*
 * Holds mutable per-user validation bookkeeping: last access and last check times, the outcome
 * (ValidationType), the progress state (ValidationState), the user, and its management identity.
 * The class has no logic.
 */
using System;

namespace VideoOS.EventServer.Authentication.Data
{
    /// <summary>
    /// Each setter stores the value as given, with no checks, no defaults beyond the field
    /// defaults, and no locking.
    /// </summary>
    public class ValidationData
    {
        private DateTime _lastAccess;
        private DateTime _lastCheck;
        private ValidationType _validationType;
        private ValidationState _validationState;
        private UserId _userID;
        private VideoOS.Management.Common.Identity _identity;

        #region Public properties

        public DateTime LastAccess
        {
            get { return _lastAccess; }
            set { _lastAccess = value; }
        }

        public DateTime LastCheck
        {
            get { return _lastCheck; }
            set { _lastCheck = value; }
        }

        public ValidationType ValidationType
        {
            get { return _validationType; }
            set { _validationType = value; }
        }

        public ValidationState ValidationState
        {
            get { return _validationState; }
            set { _validationState = value; }
        }

        public UserId UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        public VideoOS.Management.Common.Identity Identity
        {
            get { return _identity; }
            set { _identity = value; }
        }
        #endregion
    }
}
