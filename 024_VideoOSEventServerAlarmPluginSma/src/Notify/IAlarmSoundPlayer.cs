namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    /// <summary>
    /// Plays one alarm sound, once or looping.
    /// </summary>
    public interface IAlarmSoundPlayer
    {
        bool IsSoundOngoing { get; }

        void PlayOnce();

        void PlayLooping();

        void Stop();
    }
}
