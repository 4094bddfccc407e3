using System;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Frontpage
{
  /// <summary>
  /// A help request from the front page or the login dialog: the help topic of the shown view, the window that asks and
  /// the language direction the help is shown in.
  /// </summary>
  public class HelpRequestedEventArgs : EventArgs
  {
    public HelpRequestedEventArgs(int tagID, Control requestingControl, string langDir)
    {
      TagID = tagID;
      RequestingControl = requestingControl;
      LangDir = langDir;
    }

    public int TagID { get; private set; }

    public Control RequestingControl { get; private set; }

    public string LangDir { get; private set; }
  }
}
