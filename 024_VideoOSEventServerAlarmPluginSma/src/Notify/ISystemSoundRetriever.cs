using System;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    /// <summary>
    /// Gives the registry key path of a Windows system sound.
    /// </summary>
    public interface ISystemSoundRetriever
    {
        string Retrieve(Guid systemSoundGuid);
    }
}
