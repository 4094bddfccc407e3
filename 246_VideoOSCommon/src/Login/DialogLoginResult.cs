using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Definition;

namespace VideoOS.Common.Login
{
    /// <summary>
    /// Outcome of a login or open-project attempt, as the front page's login worker reads it.
    /// </summary>
    public enum LoginResults
    {
        Connected,
        Cancelled,
        Failed,
        /// <summary>
        /// An offline project that opened; the login worker reports it as Connected.
        /// </summary>
        Successful = Connected,
    }

    /// <summary>
    /// Outcome of a login attempt, plus whether a message should be shown for it and with which icon.
    /// </summary>
    public class DialogLoginResult
    {
        private readonly LoginResults _loginResult;
        private readonly string _message;
        private readonly WpfMessageBoxImage _icon;
        private readonly bool _showDialog;

        /// <summary>
        /// Without a message, ShowDialog is false and the icon keeps its default value.
        /// </summary>
        public DialogLoginResult(LoginResults loginResult)
        {
            _loginResult = loginResult;
        }

        /// <summary>
        /// A message alone is shown with the Information icon.
        /// </summary>
        public DialogLoginResult(LoginResults loginResult, string message)
            : this(loginResult, message, WpfMessageBoxImage.Information)
        {
        }

        public DialogLoginResult(LoginResults loginResult, string message, WpfMessageBoxImage icon, bool passwordChangeRequired = false)
        {
            _loginResult = loginResult;
            _message = message;
            _icon = icon;
            _showDialog = true;
            PasswordChangeRequired = passwordChangeRequired;
        }

        public virtual LoginResults LoginResult => _loginResult;

        public bool ShowDialog => _showDialog;

        public string Message => _message;

        public WpfMessageBoxImage MessageBoxIcon => _icon;

        /// <summary>
        /// True when the server refused the login until the user's password is changed.
        /// </summary>
        public bool PasswordChangeRequired { get; }

        /// <summary>
        /// Whether the failure asks the front page to empty the password box (nothing sets it: false).
        /// </summary>
        public bool ClearPassword { get; set; }

        /// <summary>
        /// The exception the login worker reports for a failed result: the front page shows its message.
        /// Each read builds a new one.
        /// </summary>
        public virtual Exception Exception => new Exception(Message);
    }

    /// <summary>
    /// The login that the front page's worker runs off the UI thread for the given connection information.
    /// </summary>
    public delegate Task<DialogLoginResult> AsyncLoginCallback<T>(T connectionInfo, CancellationToken cancellationToken) where T : IConnectionInfo;

    /// <summary>
    /// Sign-in details of a server login, as the login callback reads them.
    /// </summary>
    public interface IOnlineConnectionInfo : IConnectionInfo
    {
        Uri ServerAddress { get; }

        AuthenticationType AuthenticationType { get; }

        string LoginProviderId { get; }

        string DomainName { get; }

        string UserName { get; }

        string Password { get; }

        CredentialCache Credentials { get; }
    }

    /// <summary>
    /// An offline project to open, with its login callback.
    /// </summary>
    public interface IOfflineConnectionInfo : IConnectionInfo
    {
        AsyncLoginCallback<IOfflineConnectionInfo> AsyncLoginCallback { get; }

        string ProjectName { get; set; }

        string ProjectPassword { get; set; }

        IList<OfflinePasswordSourceInfo> PasswordSourceInfos { get; }
    }
}
