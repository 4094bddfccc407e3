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
        /// Gets or sets whether the method is offered: the front page lists only enabled methods.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Gets or sets the external login provider that the method signs in with (External methods only).
        /// </summary>
        public string LoginProviderId { get; set; }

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

    /// <summary>
    /// An authentication method whose name is given to it (Name is read-only in AuthenticationInfo).
    /// </summary>
    public abstract class AuthenticationNamed : AuthenticationInfo
    {
        /// <summary>
        /// The name that Name returns.
        /// </summary>
        protected string DisplayName;

        /// <summary>
        /// Gets the name of the authentication method.
        /// </summary>
        public override string Name { get { return DisplayName; } }
    }

    /// <summary>
    /// Describes sign-in through an external login provider: the front page makes a copy for each provider that the
    /// server's identity service lists, with the provider's display name and id (the provider asks for the credentials).
    /// </summary>
    public class AuthenticationExternal : AuthenticationNamed
    {
        /// <summary>
        /// Gets or sets the name of the authentication method (the provider's display name).
        /// </summary>
        public new string Name { get { return DisplayName; } set { DisplayName = value; } }

        /// <summary>
        /// Gets the authentication type.
        /// </summary>
        public override AuthenticationType Type { get { return AuthenticationType.External; } }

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
        public override bool SupportUserName { get { return false; } }

        /// <summary>
        /// Gets whether password is supported.
        /// </summary>
        public override bool SupportPassword { get { return false; } }

        /// <summary>
        /// A copy of another external method (its labels, name, provider and whether it is offered).
        /// </summary>
        public AuthenticationExternal(AuthenticationExternal other)
        {
            _userLabel = other._userLabel;
            _passwordLabel = other._passwordLabel;
            DisplayName = other.DisplayName;
            LoginProviderId = other.LoginProviderId;
            Enabled = other.Enabled;
        }

        /// <summary>
        /// Member variables.
        /// </summary>
        private string _userLabel;
        private string _passwordLabel;
    }
}
