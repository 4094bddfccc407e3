using System;
using VideoOS.Common.Definition;
using VideoOS.Common.Login;

namespace VideoOS.UI.Common.WPF.Frontpage
{
  /// <summary>
  /// Contains information about an event when <see cref="IWindowsUserInterface.Connect"/> has completed successfully.
  /// </summary>
  public sealed class ConnectEventArgs : EventArgs
  {
    #region Private data members

    /// <summary>
    /// The result-only constructor leaves _message null and _icon at its default, so ShowMessage is
    /// false.
    /// </summary>
    private readonly string _message;
    private readonly WpfMessageBoxImage _icon;
    private readonly DialogLoginResult _result;

    #endregion Private data members

    #region Public properties

    /// <summary>
    /// Gets whether a message should be shown to the user.
    /// </summary>
    public bool ShowMessage => !String.IsNullOrEmpty(_message);

    /// <summary>
    /// Gets the text to show to the user. May be empty.
    /// </summary>
    public string Message => _message;

    /// <summary>
    /// Gets the icon to show to the user. This may belong to System.Windows.MessageBoxImage if using WPF. Typically used together with <see cref="Message"/>.
    /// </summary>
    public WpfMessageBoxImage MessageBoxIcon => _icon;

    /// <summary>
    /// Gets the result of the login procedure. Identical to <see cref="IWindowsUserInterface.DialogLoginResult"/>.
    /// </summary>
    public DialogLoginResult DialogLoginResult => _result;

    #endregion Public properties

    #region Constructors

    internal ConnectEventArgs(DialogLoginResult dialogLoginResult)
    {
      _result = dialogLoginResult;
    }

    /// <summary>
    /// ShowMessage is false for a null or empty message even when an icon is passed.
    /// </summary>
    internal ConnectEventArgs(DialogLoginResult dialogLoginResult, string message, WpfMessageBoxImage icon)
    {
      _result = dialogLoginResult;
      _message = message;
      _icon = icon;
    }

    #endregion Constructors
  }
}
