/*
 * Pairs a display name with a video clip output type value; ToString returns the name, so list
 * controls show that text.
 */
using VideoOS.RemoteClient.Application.Data.Export;

namespace VideoOS.RemoteClient.Plugin.Export.Formats
{
    internal class OutputType
    {
        public string DisplayName
        { set; get; }

        public VideoClipFormatData.OutputTypes Type
        { set; get; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
