/*
 * Holds the web server's root folder for the "WebServer" section. The value is read through the
 * folder sanitizer and written back as it is.
 */
using System.Collections.Specialized;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    public class WebServerSection : IConfigSection
    {
        /// <summary>Name for <see cref="RootFolder"/></summary>
        public const string NameRootFolder = "RootFolder";

        /// <inheritdoc />
        public WebServerSection()
        {
            // Starts as null, so a section that is never read holds no folder.
            this.RootFolder = null;
        }

        /// <summary>RootFolder</summary>
        public string RootFolder { get; private set; }

        /// <inheritdoc />
        public string SectionName
        {
            get
            {
                return "WebServer";
            }
        }

        /// <inheritdoc />
        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            // There is no try here, so an exception from SanitizeFolder reaches the caller. The
            // value is assigned before the check, so a null result replaces any earlier folder.
            this.RootFolder = CharactersSanitizer.SanitizeFolder(section[NameRootFolder]);
            if (this.RootFolder == null)
            {
                // A null folder is the only case reported as false.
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
                // Writes the folder as stored, which may be null.
                serverSection[NameRootFolder] = RootFolder;
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
