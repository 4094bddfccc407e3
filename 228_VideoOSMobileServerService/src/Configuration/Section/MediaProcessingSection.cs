/*
 * Holds whether the MP4 muxer flag is on, for the "MediaProcessing" section. The key in the
 * collection is "MfMp4Muxer", not the property name.
 */
using System.Collections.Specialized;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    public class MediaProcessingSection : IConfigSection
    {
        /// <summary>Name for <see cref="MfMp4MuxerEnabled"/></summary>
        public const string NameMfMp4Muxer = "MfMp4Muxer";

        /// <inheritdoc />
        public MediaProcessingSection()
        {
            // Off until a value is read.
            this.MfMp4MuxerEnabled = false;
        }

        /// <summary>
        /// Unlike the other switches here, the setter is public, so code outside the class can
        /// change the flag after loading.
        /// </summary>
        public bool MfMp4MuxerEnabled { get; set; }

        /// <inheritdoc />
        public string SectionName
        {
            get
            {
                return "MediaProcessing";
            }
        }

        /// <inheritdoc />
        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // Read through IsTrue rather than ToBool. A failure keeps the old value and
                // returns false.
                MfMp4MuxerEnabled = CharactersSanitizer.IsTrue(CharactersSanitizer.Sanitized(section[NameMfMp4Muxer], null, '_'));
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <inheritdoc />
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                // Written as the literal "True" or "False".
                serverSection[NameMfMp4Muxer] = MfMp4MuxerEnabled ? "True" : "False";
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
