/*
 * Holds one on/off switch for the "SharedLocation" section of the export settings, kept under
 * "Enabled" in a name/value collection.
 */
using System.Collections.Specialized;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    public class SharedLocationSection : IConfigSection
    {
        /// <summary>Name for <see cref="Enabled"/></summary>
        public const string NameEnabled = "Enabled";

        /// <inheritdoc />
        public SharedLocationSection()
        {
            // Off until a value is read.
            this.Enabled = false;
        }

        public bool Enabled { get; private set; }

        /// <inheritdoc />
        public string SectionName
        {
            get
            {
                return "SharedLocation";
            }
        }

        /// <inheritdoc />
        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // Read with IsTrue rather than ToBool. A conversion failure keeps the old value
                // and returns false.
                Enabled = CharactersSanitizer.IsTrue(CharactersSanitizer.Sanitized(section[NameEnabled], null, '_'));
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
                // Written as "True" or "False" by bool.ToString.
                serverSection[NameEnabled] = Enabled.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
