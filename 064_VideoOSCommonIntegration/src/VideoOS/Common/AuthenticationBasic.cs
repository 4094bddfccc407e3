/*
 * Describes a basic sign-in option for the platform's login handling: its name comes from the
 * assembly resources, its type is Basic, and it asks for both a user name and a password. The
 * captions shown for those two fields are set once at construction and returned unchanged.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Common;

namespace VideoOS.Common
{
    /// <summary>
    /// Basic authentication with username and password 
    /// </summary>
    internal class AuthenticationBasic: AuthenticationInfo
    {
        private string _userLabel;
        private string _passwordLabel;

        public override string Name
        {
            get
            {
                return Integration.Properties.Resources.ServerTypeNameBasic;
            }
        }

        public override AuthenticationType Type
        {
            get
            {
                return AuthenticationType.Basic;
            }
        }

        public override String UserLabel
        {
            get { return _userLabel; }
        }

        public override String PasswordLabel
        {
            get { return _passwordLabel; }
        }

        public override Boolean SupportUserName
        {
            get { return true; }
        }

        public override Boolean SupportPassword
        {
            get { return true; }
        }

        /// <summary>
        /// Labels are stored as given without checks, so null or empty captions pass straight
        /// through to UserLabel and PasswordLabel.
        /// </summary>
        internal AuthenticationBasic(string userLabel, string passwordLabel)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
        }
    }
}
