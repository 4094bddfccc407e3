using System;

using VideoOS.Common.Util;
using VideoOS.Common.Drivers;

namespace VideoOS.Common
{
    /// <summary>
    /// Describes a supported authentication method.
    /// </summary>
    /// <remarks>
    /// The type includes text that can be presented to the user when
    /// asking for user information.
    /// </remarks>
    public abstract class AuthenticationInfo
    {
        /// <summary>
        /// Gets the name (i.e. as configured in <see cref="AuthenticationRegistry"/>) of the authentication method.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the authentication type.
        /// </summary>
        public abstract AuthenticationType Type { get; }

        /// <summary>
        /// Gets the label to associate with the user's login name.
        /// </summary>
        public abstract string UserLabel { get; }

        /// <summary>
        /// Gets the label to associate with the user's password.
        /// </summary>
        public abstract string PasswordLabel { get; }

        /// <summary>
        /// Gets whether user name is supported.
        /// </summary>
        public abstract bool SupportUserName { get; }

        /// <summary>
        /// Gets whether password is supported.
        /// </summary>
        public abstract bool SupportPassword { get; }

        /// <summary>
        /// Returns a <see cref="String"/> that represents the current <see cref="AuthenticationInfo"/>.
        /// </summary>
        /// <returns>A <see cref="String"/> that represents the current <see cref="AuthenticationInfo"/>.</returns>
        public override string ToString()
        {
            // The name comes from resources, so list displays follow the current UI language.
            return Name;
        }
    }

    /// <summary>
    /// Describes the Windows with current user authentication method.
    /// </summary>
    internal class AuthenticationWindowsDefault : AuthenticationInfo
    {
        /// <summary>
        /// Gets the name (i.e. as configured in <see cref="AuthenticationRegistry"/>) of the authentication method.
        /// </summary>
        public override string Name { get { return VideoOS.Common.Properties.Resources.ServerTypeNameWindowsDefault; } }

        /// <summary>
        /// Gets the authentication type.
        /// </summary>
        public override AuthenticationType Type { get { return AuthenticationType.WindowsDefault; } }

        /// <summary>
        /// Gets the label to associate with the user's login name.
        /// </summary>
        public override string UserLabel { get { return _userLabel; } }

        /// <summary>
        /// Gets the label to associate with the user's password.
        /// </summary>
        public override string PasswordLabel { get { return _passwordLabel; } }

        /// <summary>
        /// Gets whether user name is supported.
        /// </summary>
        public override bool SupportUserName { get { return false; }}

        /// <summary>
        /// Gets whether password is supported.
        /// </summary>
        public override bool SupportPassword { get { return false; } }

        /// <summary>
        /// Labels are kept for display only; this method uses the current Windows user, so both
        /// Support flags are false.
        /// </summary>
        internal AuthenticationWindowsDefault(string userLabel, string passwordLabel)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
        }

        /// <summary>
        /// Member variables.
        /// </summary>
        private string _userLabel;
        private string _passwordLabel;
    }

    /// <summary>
    /// Describes the Windows authentication method.
    /// </summary>
    internal class AuthenticationWindows : AuthenticationInfo
    {
        /// <summary>
        /// Gets the name (i.e. as configured in <see cref="AuthenticationRegistry"/>) of the authentication method.
        /// </summary>
        public override string Name { get { return VideoOS.Common.Properties.Resources.ServerTypeNameWindows; } }

        /// <summary>
        /// Gets the authentication type.
        /// </summary>
        public override AuthenticationType Type { get { return AuthenticationType.Windows; } }

        /// <summary>
        /// Gets the label to associate with the user's login name.
        /// </summary>
        public override string UserLabel { get { return _userLabel; } }

        /// <summary>
        /// Gets the label to associate with the user's password.
        /// </summary>
        public override string PasswordLabel { get { return _passwordLabel; } }

        /// <summary>
        /// Gets whether user name is supported.
        /// </summary>
        public override bool SupportUserName { get { return true; } }

        /// <summary>
        /// Gets whether password is supported.
        /// </summary>
        public override bool SupportPassword { get { return true; } }

        /// <summary>
        /// Explicit Windows credentials, so both user name and password are asked for.
        /// </summary>
        internal AuthenticationWindows(string userLabel, string passwordLabel)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
        }

        /// <summary>
        /// Member variables.
        /// </summary>
        private string _userLabel;
        private string _passwordLabel;
    }

    /// <summary>
    /// Describes the simple authentication method.
    /// </summary>
    internal class AuthenticationSimple : AuthenticationInfo
    {
        /// <summary>
        /// Gets the name (i.e. as configured in <see cref="AuthenticationRegistry"/>) of the authentication method.
        /// </summary>
        public override string Name { get { return VideoOS.Common.Properties.Resources.ServerTypeNameSimple; } }

        /// <summary>
        /// Gets the authentication type.
        /// </summary>
        public override AuthenticationType Type { get { return AuthenticationType.Simple; } }

        /// <summary>
        /// Gets the label to associate with the user's login name.
        /// </summary>
        public override string UserLabel { get { return _userLabel; } }

        /// <summary>
        /// Gets the label to associate with the user's password.
        /// </summary>
        public override string PasswordLabel { get { return _passwordLabel; } }

        /// <summary>
        /// Gets whether user name is supported.
        /// </summary>
        public override bool SupportUserName { get { return true; } }

        /// <summary>
        /// Gets whether password is supported.
        /// </summary>
        public override bool SupportPassword { get { return true; } }

        /// <summary>
        /// Labels come from the caller so each server type can word its prompts.
        /// </summary>
        internal AuthenticationSimple(string userLabel, string passwordLabel)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
        }

        /// <summary>
        /// Member variables.
        /// </summary>
        private string _userLabel;
        private string _passwordLabel;
    }
}
