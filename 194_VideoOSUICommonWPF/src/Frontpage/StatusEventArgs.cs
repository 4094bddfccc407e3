/*
 * Carry a status message, its type and a flag for clearing the password; the login variant adds an
 * optional progress value.
 */
using System;

namespace VideoOS.UI.Common.WPF.Frontpage
{
  public class StatusEventArgs : EventArgs
  {
      public StatusMessageType StatusMessageType { get; set; }
      public string Message { get; set; }
      public bool ClearPassword { get; set; }
  }

  public class LoginStatusEventArgs : StatusEventArgs
  {
      public double? Progress { get; set; }
  }
}
