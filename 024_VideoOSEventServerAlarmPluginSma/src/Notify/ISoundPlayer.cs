/*
 * Sound player contract: play once, play in a loop, stop, and report looping.
 */
namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    public interface ISoundPlayer
    {
        void Play();

        void PlayLoop();

        bool IsLooping { get; }

        void Stop();
    }
}
