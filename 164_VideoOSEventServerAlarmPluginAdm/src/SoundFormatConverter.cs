/*
 * Implements ISoundFormatConverter with NAudio. It decodes MP3 bytes into an in-memory WAV file
 * and checks whether a byte array parses as WAV. Any conversion error is rethrown as
 * Mp3ConversionException with the original exception as the inner one.
 */
using NAudio.Wave;
using VideoOS.EventServer.AlarmPlugin.Admin.Admin;
using System;
using System.IO;

namespace VideoOS.EventServer.AlarmPlugin.Admin
{
    public class SoundFormatConverter : ISoundFormatConverter
    {
        public byte[] MP3ToWavArray(byte[] mp3FileBytes)
        {
            try
            {
                using (var mp3 = new MemoryStream(mp3FileBytes))
                using (var reader = new Mp3FileReader(mp3))
                using (var wav = new MemoryStream())
                using (var writer = new WaveFileWriter(wav, reader.WaveFormat))
                {
                    // The decoded PCM stream is read into one buffer sized by reader.Length. It is
                    // then written after a WAV header in the reader's format.
                    var wavBytes = new byte[reader.Length];
                    reader.Position = 0;
                    reader.Read(wavBytes, 0, (int)reader.Length);
                    writer.Write(wavBytes, 0, wavBytes.Length);
                    // Flushing first makes the writer put the final data sizes into the header
                    // before the bytes are copied out.
                    writer.Flush();
                    return wav.ToArray();
                }
            }
            catch (Exception e)
            {
                throw new Mp3ConversionException(e.Message, e);
            }
        }

        /// <summary>
        /// Valid means WaveFileReader's constructor accepts the data. Any exception, including one
        /// from a null array, gives false.
        /// </summary>
        public bool IsValidWavAudio(byte[] wavAudio)
        {
            bool isValid = true;
            try
            {
                using (var audio = new MemoryStream(wavAudio))
                using (var reader = new WaveFileReader(audio))
                {
                }
            }
            catch
            {
                isValid = false;
            }

            return isValid;
        }

    }
}
