// Stand-in for NAudio.WinForms (NAudio.Wave.WaveOut): only the number of wave output devices,
// which the waveOut API of NAudio.WinMM reports.
namespace NAudio.Wave
{
    public class WaveOut
    {
        /// <summary>
        /// The number of wave output devices of the system.
        /// </summary>
        public static int DeviceCount => WaveInterop.waveOutGetNumDevs();
    }
}
