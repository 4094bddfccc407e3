namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    public delegate void OptionChangedReceivedEventHandler(object sender, OptionChangedReceivedEventArgs e);

    /// <summary>
    /// Plays the sound of the highest priority alarm for the alarm notify manager.
    /// </summary>
    public interface ISoundNotify
    {
        event OptionChangedReceivedEventHandler OnOptionChangedReceived;

        bool IsSoundOngoing { get; }

        void Init();

        void Close();

        bool TryPlay(AlarmView.ObservableAlarm alarm, bool looping);

        void Stop();
    }
}
