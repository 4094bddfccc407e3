using System;

namespace VideoOS.UI.Common.WPF.Frontpage
{
  /// <summary>
  /// Type of message being passed.
  /// </summary>
  internal class MessageEventArgs : EventArgs
  {
    public DatabaseErrors DatabaseErrors { get; private set; }
    
    /// <summary>
    /// Stores the given DatabaseErrors unchecked, null included.
    /// </summary>
    internal MessageEventArgs(DatabaseErrors databaseErrors)
    {
      DatabaseErrors = databaseErrors;
    }
  }
}
