/*
 * Holds the process-wide audio options, the overlap correction mode and the compression level, in
 * a single instance that InitializeFromConfig fills from configuration values.
 */
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.AudioSource
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public interface IStreamSourceSettings
    {
        AudioCorrection AudioCorrection { get; }
        int AudioCompressionLevel { get; }
    }

    public enum AudioCorrection
    {
        Off = 0,
        Truncate = 1,
        CrossFade = 2,
    }

    public class StreamSourceSettings : IStreamSourceSettings
    {
        public static StreamSourceSettings Instance { get; private set; } = new StreamSourceSettings();
        private StreamSourceSettings()
        {
        }

        public void InitializeFromConfig(string correctionSetting, int compressionLevel)
        {
            AudioCorrection audioCorrection = AudioCorrection.Off;
            // A null or unparseable string leaves the mode at Off, because a failed TryParse
            // writes the enum's default, which is Off (0). Matching is case-sensitive, and numeric
            // strings also parse.
            System.Enum.TryParse(correctionSetting, out audioCorrection);
            AudioCorrection = audioCorrection;
            AudioCompressionLevel = compressionLevel;

            Log.Debug("MainThread.RunInitialize", $"Initialized audio settings: Correction {Instance.AudioCorrection};" + $" Compression Level {Instance.AudioCompressionLevel};");
        }

        public AudioCorrection AudioCorrection { get; set; }
        public int AudioCompressionLevel { get; set; }
    }
}
