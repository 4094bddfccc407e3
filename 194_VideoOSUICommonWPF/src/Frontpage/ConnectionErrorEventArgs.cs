using System;
using VideoOS.Common.Login;

namespace VideoOS.UI.Common.WPF.Frontpage
{
  /// <summary>
  /// Contains information about an event where a connection could not be established.
  /// </summary>
  public sealed class ConnectionErrorEventArgs : EventArgs
  {
    #region Private data members

    private readonly Exception _exception;

    #endregion Private data members

    #region Public properties

    /// <summary>
    /// Gets the exception that caused the connection to fail.
    /// </summary>
    public Exception Exception => _exception;

    /// <summary>
    /// Gets the login result as returned from <see cref="IWindowsUserInterface.Connect"/>.
    /// </summary>
    public DialogLoginResult DialogLoginResult { get; private set; }

    #endregion Public properties

    #region Constructors

    /// <summary>
    /// Both values are stored unchecked and may be null. Nothing in this class writes
    /// DialogLoginResult after construction.
    /// </summary>
    internal ConnectionErrorEventArgs(Exception ex, DialogLoginResult dialogResult)
    {
      _exception = ex;
      DialogLoginResult = dialogResult;
    }

    #endregion Constructors

  }
}
