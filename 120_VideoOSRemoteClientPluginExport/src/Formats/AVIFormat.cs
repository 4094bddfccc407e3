/*
 * Pairs a display name with a video clip Format value; ToString returns the name, so list controls
 * show that text.
 */
using VideoOS.RemoteClient.Application.Data.Export;

namespace VideoOS.RemoteClient.Plugin.Export.Formats
{
    internal class AVIFormat
    {
        public string DisplayName
        { set; get; }

        public VideoClipFormatData.Format Format
        { set; get; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
