using System;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Interfaces;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Windows authentication which uses the login credentials of the logged in user. (No username or password needed)
    /// </summary>
    class AuthenticationWindowsDefault : AuthenticationInfo
    {
        /// <summary>
        /// Both labels are held only so the login window can show them; the password label is still
        /// kept although SupportPassword is false for this type.
        /// </summary>
        private string _userLabel;
        private string _passwordLabel;

        /// <summary>
        /// Labels arrive already localized from the server type that builds this entry; the
        /// constructor is internal so only the server types in this assembly create it.
        /// </summary>
        internal AuthenticationWindowsDefault(string userLabel, string passwordLabel)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
        }

        /// <summary>
        /// The name of the authentication type (ie: Windows, Basic or External)
        /// </summary>
        public override string Name
        {
            get { return LoginResources.ServerTypeNameWindowsDefault; }
        }
        /// <summary>
        /// The login provider Guid (applies to Basic and External login only, ie: should be null for Windows)
        /// </summary>
        public override string LoginProviderId { get; set; }
        /// <summary>
        /// Specifies if authentication of this type is possible in the server type.
        /// </summary>
        public override bool Enabled
        {
            // Always enabled, unlike AuthenticationExternal, whose Enabled can be switched off per
            // instance.
            get { return true; }
        }

        /// <summary>
        /// The connection authentication type (ie: Windows, Basic or External)
        /// </summary>
        public override ConnectionAuthenticationType ConnectionType
        {
            get { return ConnectionAuthenticationType.WindowsDefault; }
        }

        /// <summary>
        /// Label for the user name, needed because this is different between Windows and Basic authentication
        /// </summary>
        public override string UserLabel
        {
            get { return _userLabel; }
        }
        /// <summary>
        /// Label for the password, needed because this is different between Windows and Basic authentication
        /// </summary>
        public override string PasswordLabel
        {
            get { return _passwordLabel; }
        }
        /// <summary>
        /// Should a username be entered during login - used for basic authentication
        /// </summary>
        public override bool SupportUserName
        {
            // False because the credentials of the logged in Windows user are used, so the login
            // window must not ask for a user name.
            get { return false; }
        }
        /// <summary>
        /// Should a password be entered during login - used for basic authentication
        /// </summary>
        public override bool SupportPassword
        {
            // False for the same reason as SupportUserName: no password is typed for this type.
            get { return false; }
        }
    }

    /// <summary>
    /// Windows authentication which uses a specified Windows user name and password.
    /// </summary>
    class AuthenticationWindows : AuthenticationInfo
    {
        private string _userLabel;
        private string _passwordLabel;

        /// <summary>
        /// Takes the same Windows labels as AuthenticationWindowsDefault in every server type
        /// shown; only ConnectionType and the Support flags tell the two apart.
        /// </summary>
        internal AuthenticationWindows(string userLabel, string passwordLabel)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
        }

        /// <summary>
        /// The name of the authentication type (ie: Windows, Basic or External)
        /// </summary>
        public override string Name
        {
            get { return LoginResources.ServerTypeNameWindows; }
        }
        /// <summary>
        /// The login provider Guid (applies to Basic and External login only, ie: should be null for Windows)
        /// </summary>
        public override string LoginProviderId { get; set; }
        /// <summary>
        /// Specifies if authentication of this type is possible in the server type.
        /// </summary>
        public override bool Enabled
        {
            get { return true; }
        }

        /// <summary>
        /// The connection authentication type (ie: Windows, Basic or External)
        /// </summary>
        public override ConnectionAuthenticationType ConnectionType
        {
            get { return ConnectionAuthenticationType.Windows; }
        }

        /// <summary>
        /// Label for the user name, needed because this is different between Windows and Basic authentication
        /// </summary>
        public override string UserLabel
        {
            get { return _userLabel; }
        }
        /// <summary>
        /// Label for the password, needed because this is different between Windows and Basic authentication
        /// </summary>
        public override string PasswordLabel
        {
            get { return _passwordLabel; }
        }
        /// <summary>
        /// Should a username be entered during login - used for basic authentication
        /// </summary>
        public override bool SupportUserName
        {
            // True because a specified Windows account is given, unlike the default type that
            // reuses the logged in user.
            get { return true; }
        }
        /// <summary>
        /// Should a password be entered during login - used for basic authentication
        /// </summary>
        public override bool SupportPassword
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Basic authentication uses a user name and password to perform authentication. 
    /// </summary>
    class AuthenticationBasic : AuthenticationInfo
    {
        private string _userLabel;
        private string _passwordLabel;

        /// <summary>
        /// Server types pass the Basic labels here, which differ from the Windows labels shown for
        /// the other types.
        /// </summary>
        internal AuthenticationBasic(string userLabel, string passwordLabel)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
        }

        /// <summary>
        /// The name of the authentication type (ie: Windows, Basic or External)
        /// </summary>
        public override string Name
        {
            get { return LoginResources.ServerTypeNameBasic; }
        }
        /// <summary>
        /// The login provider Guid (applies to Basic and External login only, ie: should be null for Windows)
        /// </summary>
        public override string LoginProviderId { get; set; }
        /// <summary>
        /// Specifies if authentication of this type is possible in the server type.
        /// </summary>
        public override bool Enabled
        {
            get { return true; }
        }

        /// <summary>
        /// The connection authentication type (ie: Windows, Basic or External)
        /// </summary>
        public override ConnectionAuthenticationType ConnectionType
        {
            get { return ConnectionAuthenticationType.Basic; }
        }

        /// <summary>
        /// Label for the user name, needed because this is different between Windows and Basic authentication
        /// </summary>
        public override string UserLabel
        {
            get { return _userLabel; }
        }
        /// <summary>
        /// Label for the password, needed because this is different between Windows and Basic authentication
        /// </summary>
        public override string PasswordLabel
        {
            get { return _passwordLabel; }
        }
        /// <summary>
        /// Should a username be entered during login - used for basic authentication
        /// </summary>
        public override bool SupportUserName
        {
            get { return true; }
        }
        /// <summary>
        /// Should a password be entered during login - used for basic authentication
        /// </summary>
        public override bool SupportPassword
        {
            get { return true; }
        }
    }

    /// <summary>
    /// External authentication is used for third party authentication, where the actual authentication of the user is not made by the local Identity provider. 
    /// All instances of External Authentication are used only for external authentication that need to be supported by a specific third party authentication plugin
    /// which has to be selected under LoginProviderId such that the correct plugin is used to handle the logging in of users of that type.
    /// </summary>
    public class AuthenticationExternal : AuthenticationInfo
    {
        private string _name;
        private string _loginProviderId;
        /// <summary>
        /// Defaults to false, so an instance made by the internal constructor stays disabled until
        /// Enabled is set or the values are copied from an enabled instance.
        /// </summary>
        private bool _enabled;
        private string _userLabel;
        private string _passwordLabel;

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="authenticationExternal">AuthenticationExternal to copy from</param>
        public AuthenticationExternal(AuthenticationExternal authenticationExternal)
        {
            // Null is rejected here because every field below is read from the source instance.
            if (authenticationExternal == null)
                throw new ArgumentNullException("authenticationExternal");
            // Each value is read through the properties, so a copy made from a subclass picks up
            // any overridden values rather than the source fields.
            _name = authenticationExternal.Name;
            _loginProviderId = authenticationExternal.LoginProviderId;
            _enabled = authenticationExternal.Enabled;
            _userLabel = authenticationExternal.UserLabel;
            _passwordLabel = authenticationExternal.PasswordLabel;
        }

        /// <summary>
        /// The name of the authentication type (ie: Windows, Basic or External)
        /// </summary>
        public override string Name
        {
            // Name, LoginProviderId and Enabled are settable only on this type, because one
            // instance describes one third party login plugin selected by LoginProviderId.
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// The login provider Guid (applies to Basic and External login only, ie: should be null for Windows)
        /// </summary>
        public override string LoginProviderId
        {
            get { return _loginProviderId; }
            set { _loginProviderId = value; }
        }
        /// <summary>
        /// Specifies if authentication of this type is possible in the server type.
        /// </summary>
        public override bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// The connection authentication type (ie: Windows, Basic or External)
        /// </summary>
        public override ConnectionAuthenticationType ConnectionType
        {
            get { return ConnectionAuthenticationType.External; }
        }

        /// <summary>
        /// Label for the user name, needed because this is different between Windows, Basic and External authentication
        /// </summary>
        public override string UserLabel
        {
            get { return _userLabel; }
        }
        /// <summary>
        /// Label for the password, needed because this is different between Windows, Basic and External authentication
        /// </summary>
        public override string PasswordLabel
        {
            get { return _passwordLabel; }
        }
        /// <summary>
        /// Not used for External type Authentication
        /// </summary>
        public override bool SupportUserName
        {
            // False for both user name and password, so the login window asks for neither; the
            // third party plugin handles the login itself.
            get { return false; }
        }
        /// <summary>
        /// Not used for External type Authentication
        /// </summary>
        public override bool SupportPassword
        {
            get { return false; }
        }

        /// <summary>
        /// Leaves name, provider id and enabled unset: Name and LoginProviderId start as null and
        /// Enabled as false until they are assigned.
        /// </summary>
        internal AuthenticationExternal(string userLabel, string passwordLabel)
        {
            _userLabel = userLabel;
            _passwordLabel = passwordLabel;
        }
    }
}
