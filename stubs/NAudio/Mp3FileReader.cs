// Stand-in for NAudio (NAudio.Wave.Mp3FileReader): an MP3 stream reader whose frames are decoded by
// the ACM MP3 decoder of the served NAudio.WinMM, over the served NAudio.Core's Mp3FileReaderBase.
using System.IO;

namespace NAudio.Wave
{
    public class Mp3FileReader : Mp3FileReaderBase
    {
        public Mp3FileReader(Stream inputStream)
            : base(inputStream, mp3Format => new AcmMp3FrameDecompressor(mp3Format))
        {
        }
    }
}
