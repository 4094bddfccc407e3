/*
 * Holds a privacy mask converted to its transport string for a given version, with a null mask
 * giving a null string; None is one shared empty instance.
 */
using VideoOS.Common.Integration.Media;
using VideoOS.Recorder.WebServer;

namespace VideoOS.Recorder
{
    internal sealed class PrivacyMaskInfo
    {
        /// <summary>
        /// Shared instance with a null mask and version 0, returned for every failed multicast
        /// result.
        /// </summary>
        private static PrivacyMaskInfo _none = new PrivacyMaskInfo(null, 0, false);

        public PrivacyMaskInfo(PrivacyMaskConfiguration mask, int version, bool useNoneText)
        {
            // Conversion happens once, at construction; later changes to the configuration are not
            // reflected in Mask.
            Mask = mask == null ? null : PrivacyMaskTransportConverter.Transform(version, mask, useNoneText);
            Version = version;
        }

        public string Mask { get; set; }
        public int Version { get; set; }

        public static PrivacyMaskInfo None
        {
            get { return _none; }
        }
    }
}
