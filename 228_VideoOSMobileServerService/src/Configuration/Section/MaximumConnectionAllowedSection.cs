/*
 * Holds the connection limit for the "MaximumConnectionAllowed" section, reading it from and
 * writing it to a name/value collection under "MaxConnections".
 */
using System;
using System.Collections.Specialized;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    public class MaximumConnectionAllowedSection : IConfigSection
    {
        /// <summary>Name for <see cref="MaxConnections"/></summary>
        public const string NameMaxConnections = "MaxConnections";
        /// <summary>
        /// A public field with no constructor, so it is 0 until read. Unlike the other numeric
        /// sections here, no range clamp is applied, so negative values are kept.
        /// </summary>
        public int MaxConnections;

        /// <inheritdoc />
        public string SectionName
        {
            get
            {
                return "MaximumConnectionAllowed";
            }
        }

        /// <inheritdoc />
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            try
            {
                serverSection[NameMaxConnections] = MaxConnections.ToString();
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public bool InitFromCollection(NameValueCollection section)
        {
            // Any exception returns false at once and leaves MaxConnections unchanged.
            try
            {
                this.MaxConnections = CharactersSanitizer.ToInt32(CharactersSanitizer.Sanitized(section[NameMaxConnections], null, '_'));
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
