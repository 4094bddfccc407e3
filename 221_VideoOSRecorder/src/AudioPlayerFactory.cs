/*
 * Creates a new AudioPlayerOnSpeaker for each request, so each playback gets its own reservation
 * id, device set and sequence counter.
 */
using VideoOS.Recorder.AudioMessage;

namespace VideoOS.Recorder
{
    internal sealed class AudioPlayerFactory : IAudioPlayerFactory
    {
        public IAudioPlayerOnSpeaker CreateNewPlayer(IRecorderEnvironment recorderEnvironment, PlayAudioMessageParameters playAudioMessageParameters, AudioSource audioSource)
        {
            return new AudioPlayerOnSpeaker(recorderEnvironment, playAudioMessageParameters, audioSource);
        }
    }
}
