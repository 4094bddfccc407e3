/*
 * Holds the base folder for exports in the "Location" section. InitFromCollection passes the raw
 * value through the folder sanitizer, and ConvToCollection writes the stored path back unchanged
 * under "ExportsLocation".
 */
using System.Collections.Specialized;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    public class LocationSection : IConfigSection
    {
        /// <summary>Name for <see cref="ExportsLocation"/></summary>
        public const string NameExportsLocation = "ExportsLocation";

        /// <inheritdoc />
        public LocationSection()
        {
            // Starts as an empty string rather than null.
            ExportsLocation = string.Empty;
        }

        /// <summary>Base path location for export</summary>
        public string ExportsLocation { get; private set; }

        /// <inheritdoc />
        public string SectionName
        {
            get
            {
                return "Location";
            }
        }

        /// <inheritdoc />
        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // The value goes through SanitizeFolder instead of Sanitized. If that call throws,
                // the previous path stays and false is returned.
                ExportsLocation = CharactersSanitizer.SanitizeFolder(section[NameExportsLocation]);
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
                // The stored path is written as it is, with no further sanitizing.
                serverSection[NameExportsLocation] = ExportsLocation;
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
