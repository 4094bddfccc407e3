using System.Xml;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// The privacy mask as the image server and the multicast setup send it to a client (in a header
    /// line or an element): the mask's XML on one line, or, for a disabled or empty mask, an empty text
    /// ("none" where asked). Clients announce the version they read (1 or 2, clamped to these). The
    /// texts that tell the two versions apart stand nowhere in the tree (clients hand the text on to
    /// the media toolkit unread), so both versions get the same text.
    /// </summary>
    internal static class PrivacyMaskTransportConverter
    {
        public const int FirstVersion = 1;

        public const int LatestVersion = 2;

        public static string Transform(int version, PrivacyMaskConfiguration mask)
        {
            return Transform(version, mask, false);
        }

        public static string Transform(int version, PrivacyMaskConfiguration mask, bool useNoneText)
        {
            if (!mask.Enabled || string.IsNullOrEmpty(mask.MaskXml))
            {
                return useNoneText ? "none" : string.Empty;
            }
            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(mask.MaskXml);
            return document.DocumentElement.OuterXml;
        }
    }
}
