using System;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    /// <summary>
    /// Tells a transient failure to reach the event server (retried) from a lasting one.
    /// </summary>
    public interface IEventServerCommunicationFailureClassifier
    {
        bool IsTransient(Exception exception);
    }
}
