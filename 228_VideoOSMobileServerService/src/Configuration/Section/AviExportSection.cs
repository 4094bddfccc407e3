/*
 * Holds the AVI export settings: a frame rate and a list of codecs not to offer to clients.
 * InitFromCollection reads both from a name/value collection, sanitizing the raw strings first.
 * ConvToCollection writes them back under the same keys, with the codec list stored as one
 * ';'-joined string.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;
using System.Collections.Specialized;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    public class AviExportSection : IConfigSection
    {
        /// <summary>Name for <see cref="FrameRateFps"/></summary>
        public const string NameFrameRateFps = "FrameRateFps";
        /// <summary>Name for <see cref="DoNotOfferCodecs"/></summary>
        public const string NameDoNotOfferCodecs = "DoNotOfferCodecs";

        /// <inheritdoc />
        public AviExportSection()
        {
            // Zero is the frame rate until a value is read.
            FrameRateFps = 0;
            DoNotOfferCodecs = new List<string>();
        }

        /// <summary>Frame rate for AVI exports</summary>
        public int FrameRateFps { get; private set; }

        /// <summary>List of codecs that should not be offered to mobile clients</summary>
        public List<string> DoNotOfferCodecs { get; private set; }

        /// <inheritdoc />
        public string SectionName
        {
            get
            {
                return "AviExport";
            }
        }

        /// <inheritdoc />
        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // If conversion throws, FrameRateFps keeps its previous value and the method
                // reports false, but the codec list below is still read.
                FrameRateFps = CharactersSanitizer.ToInt32(CharactersSanitizer.Sanitized(section[NameFrameRateFps], null, '_'));
            }
            catch
            {
                result = false;
            }

            // This line sits outside the try, so an exception here reaches the caller. Split
            // always returns at least one element, so an empty value yields a list holding one
            // empty string.
            DoNotOfferCodecs = new List<string>(CharactersSanitizer.Sanitized(section[NameDoNotOfferCodecs], ";", '_').Split(new[] { ';' }));

            return result;
        }

        /// <inheritdoc />
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                serverSection[NameFrameRateFps] = FrameRateFps.ToString();
            }
            catch
            {
                result = false;
            }

            // Joining with ';' mirrors the split in InitFromCollection, so a list of "H264" and
            // "MJPEG" is stored as "H264;MJPEG".
            serverSection[NameDoNotOfferCodecs] = string.Join(";", DoNotOfferCodecs.ToArray());

            return result;
        }
    }
}
