/*
 * Holds the per-user limit on commands processed asynchronously, for the "Communication" section.
 * Reading parses the sanitized value and clamps it into 0 to 100. Writing stores the current
 * number as text under the same key.
 */
using System;
using System.Collections.Specialized;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    public class CommunicationSection : IConfigSection
    {
        /// <summary>Name for <see cref="MaxAsyncProcessedCommandsPerUser"/></summary>
        public const string NameMaxAsyncProcessedCommandsPerUser = "MaxAsyncProcessedCommandsPerUser";

        /// <inheritdoc />
        public CommunicationSection()
        {
            // The default of five applies until a value is read.
            MaxAsyncProcessedCommandsPerUser = 5;
        }

        /// <summary>
        /// Max number of asynchronously processed commands per user.
        /// The commands are picked one by one from the queue, but the whole processing of them is done asynchronously.
        /// </summary>
        public int MaxAsyncProcessedCommandsPerUser { get; private set; }

        /// <inheritdoc />
        public string SectionName
        {
            get
            {
                return "Communication";
            }
        }

        /// <inheritdoc />
        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // If conversion throws, the two clamps are skipped, the previous value stays and
                // the method returns false.
                MaxAsyncProcessedCommandsPerUser = CharactersSanitizer.ToInt32(CharactersSanitizer.Sanitized(section[NameMaxAsyncProcessedCommandsPerUser], null, '_'));
                // The value is clamped into 0..100 in two steps: "-3" becomes 0, "250" becomes 100
                // and "7" stays 7. Zero is allowed.
                MaxAsyncProcessedCommandsPerUser = Math.Max(MaxAsyncProcessedCommandsPerUser, 0);
                MaxAsyncProcessedCommandsPerUser = Math.Min(MaxAsyncProcessedCommandsPerUser, 100);
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <inheritdoc />
        public bool ConvToCollection(NameValueCollection settingsSection)
        {
            bool result = true;
            try
            {
                // Writes the clamped value, so a 250 read earlier is stored back as 100.
                settingsSection[NameMaxAsyncProcessedCommandsPerUser] = MaxAsyncProcessedCommandsPerUser.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
