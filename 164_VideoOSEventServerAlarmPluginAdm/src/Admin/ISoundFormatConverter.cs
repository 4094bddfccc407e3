/*
 * Declares converting MP3 bytes into WAV bytes and checking whether bytes are valid WAV audio.
 */
namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public interface ISoundFormatConverter
    {
        byte[] MP3ToWavArray(byte[] mp3FileBytes);
        bool IsValidWavAudio(byte[] wavAudio);
    }
}
