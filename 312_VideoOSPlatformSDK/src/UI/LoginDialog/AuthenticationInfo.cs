/*
 * Describes the login methods a login dialog can offer. Each one supplies a display name, an
 * AuthenticationType, labels for the user and password fields, and whether those fields apply. The
 * four subclasses differ only in these fixed answers. Windows default and external provider accept
 * neither user name nor password, while Windows and Simple accept both. Display names come from
 * localized resources, except for the external provider, whose name is passed in by the caller.
 * Labels are stored as given and are not checked or changed.
 */
namespace VideoOS.Platform.SDK.UI.LoginDialog
{
    /// <summary>
    /// Subclasses hold no behaviour of their own; each one only answers these properties with fixed
    /// or stored values.
    /// </summary>
    internal abstract class AuthenticationInfo
    {
        internal abstract string Name { get; }

        internal abstract AuthenticationType Type { get; }
        internal abstract string UserLabel { get; }
        internal abstract string PasswordLabel { get; } 

        /// <summary>
        /// When false, the dialog's user name field does not apply to this method; SupportPassword
        /// plays the same role for the password field.
        /// </summary>
        internal abstract bool SupportUserName { get; }

        internal abstract bool SupportPassword { get; }

        /// <summary>
        /// Returns Name so that a list or combo box holding these objects shows the localized
        /// method name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

    }

    /// <summary>
    /// Signs in with the current Windows identity, so neither credential field applies even though
    /// labels are still stored.
    /// </summary>
    internal class AuthenticationWindowsDefault : AuthenticationInfo
    {
        private string _userLabel;
        private string _passwordLabel;

        internal override string Name { get { return Properties.Resources.ServerTypeNameWindowsDefault; } }
        internal override AuthenticationType Type { get { return AuthenticationType.WindowsDefault; } }
        internal override string UserLabel { get { return _userLabel; } }
        internal override string PasswordLabel { get { return _passwordLabel; } }
        internal override bool SupportUserName { get { return false; } }
        internal override bool SupportPassword { get { return false; } }

        internal AuthenticationWindowsDefault(string userLabel, string passwordLabel)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
        }
    }

    /// <summary>
    /// Windows login with an explicitly entered account, which is why both user name and password
    /// are supported.
    /// </summary>
    internal class AuthenticationWindows : AuthenticationInfo
    {
        private string _userLabel;
        private string _passwordLabel;

        internal override string Name { get { return Properties.Resources.ServerTypeNameWindows; } }
        internal override AuthenticationType Type { get { return AuthenticationType.Windows; } }
        internal override string UserLabel { get { return _userLabel; } }
        internal override string PasswordLabel { get { return _passwordLabel; } }
        internal override bool SupportUserName { get { return true; } }
        internal override bool SupportPassword { get { return true; } }

        internal AuthenticationWindows(string userLabel, string passwordLabel)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
        }
    }

    /// <summary>
    /// Uses the localized Simple name, which reads as "Basic User", and accepts a user name and
    /// password.
    /// </summary>
    internal class AuthenticationSimple : AuthenticationInfo
    {
        private string _userLabel;
        private string _passwordLabel;

        internal override string Name { get { return Properties.Resources.ServerTypeNameSimple; } }
        internal override AuthenticationType Type { get { return AuthenticationType.Simple; } }
        internal override string UserLabel { get { return _userLabel; } }
        internal override string PasswordLabel { get { return _passwordLabel; } }
        internal override bool SupportUserName { get { return true; } }
        internal override bool SupportPassword { get { return true; } }

        internal AuthenticationSimple(string userLabel, string passwordLabel)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
        }
    }

    /// <summary>
    /// The only method whose display name is not a resource string; it can vary per provider.
    /// </summary>
    internal class AuthenticationExternalProvider : AuthenticationInfo
    {
        private string _name;
        private string _userLabel;
        private string _passwordLabel;

        internal override string Name { get { return _name; } }
        internal override AuthenticationType Type { get { return AuthenticationType.ExternalProvider; } }
        internal override string UserLabel { get { return _userLabel; } }
        internal override string PasswordLabel { get { return _passwordLabel; } }
        /// <summary>
        /// The credential fields are not used, because sign-in is left to the external provider.
        /// </summary>
        internal override bool SupportUserName { get { return false; } }
        internal override bool SupportPassword { get { return false; } }

        /// <summary>
        /// The provider name comes last, after the two labels, unlike the order in which the
        /// properties are declared.
        /// </summary>
        internal AuthenticationExternalProvider(string userLabel, string passwordLabel, string name)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
            _name = name;
        }
    }

}
