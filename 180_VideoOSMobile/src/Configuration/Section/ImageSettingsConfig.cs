/*
 * Holds the maximum image size, 1280 by 720 unless the section says otherwise, and copies it to
 * and from a name/value section. On both paths each dimension is handled in its own try block, so
 * a failure on one does not stop the other.
 */
using System.Collections.Specialized;
using System.Globalization;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Configuration.Section
{
    public class ImageSettingsConfig : IConfigSection
    {
        public int MaxWidth { get; private set; } = 1280;

        public int MaxHeight { get; private set; } = 720;

        public const string NameMaxWidth = "MaxWidth";

        public const string NameMaxHeight = "MaxHeight";

        #region IConfigSection Members

        public string SectionName
        {
            get { return "ImageSettings"; }
        }

        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // An exception from sanitizing or from CharactersSanitizer.ToInt32 returns false
                // and keeps this dimension's previous value, while height is still read.
                MaxWidth = CharactersSanitizer.ToInt32(CharactersSanitizer.Sanitized(section[NameMaxWidth]));
            }
            catch
            {
                result = false;
            }
            try
            {
                MaxHeight = CharactersSanitizer.ToInt32(CharactersSanitizer.Sanitized(section[NameMaxHeight]));
            }
            catch
            {
                result = false;
            }

            return result;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                // Invariant culture keeps the written digits free of culture-specific formatting.
                serverSection[NameMaxWidth] = MaxWidth.ToString(CultureInfo.InvariantCulture);
            }
            catch
            {
                result = false;
            }
            try
            {
                serverSection[NameMaxHeight] = MaxHeight.ToString(CultureInfo.InvariantCulture);
            }
            catch
            {
                result = false;
            }

            return result;
        }

        #endregion
    }
}
