/*
 * Event data carrying one read-only message for database-repair notifications.
 */
using System;

namespace VideoOS.Recorder
{
  internal sealed class RepairingDatabaseEventArgs : EventArgs
  {
    public string Message { get; private set; }
    public RepairingDatabaseEventArgs(string message)
    {
      this.Message = message;
    }
  }
}
