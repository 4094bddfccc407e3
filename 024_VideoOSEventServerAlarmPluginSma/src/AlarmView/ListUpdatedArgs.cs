using System;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Events for an update of the cached list
    /// </summary>
    public class ListUpdatedArgs : EventArgs
    {
    }
}
