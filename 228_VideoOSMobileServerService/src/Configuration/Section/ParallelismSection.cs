/*
 * Holds the cap on how many sequence-fetching operations may run in parallel, for the
 * "Parallelism" section. Reading parses the sanitized value and clamps it into 1 to 100. Writing
 * stores it as text.
 */
using System;
using System.Collections.Specialized;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    public class ParallelismSection : IConfigSection
    {
        /// <summary>Name for <see cref="MaxParallelGetSequenceCallsToPribeZo"/></summary>
        public const string NameMaxParallelPribeZoCalls = "MaxParallelGetSequenceCallsToPribeZo";

        /// <inheritdoc />
        public ParallelismSection()
        {
            // Five parallel calls until a value is read.
            this.MaxParallelGetSequenceCallsToPribeZo = 5;
        }

        /// <summary>Max number of operations that fetches sequence data from PRIBEZO that can execute in parallel</summary>
        public int MaxParallelGetSequenceCallsToPribeZo { get; private set; }

        /// <inheritdoc />
        public string SectionName
        {
            get
            {
                return "Parallelism";
            }
        }

        /// <inheritdoc />
        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // If conversion throws, the clamps are skipped, the old value stays and false is
                // returned.
                MaxParallelGetSequenceCallsToPribeZo = CharactersSanitizer.ToInt32(CharactersSanitizer.Sanitized(section[NameMaxParallelPribeZoCalls], null, '_'));
                // The lower bound is 1, not 0 as in CommunicationSection, so the stored value is
                // never below 1. For example, "0" becomes 1, "500" becomes 100 and "12" stays 12.
                MaxParallelGetSequenceCallsToPribeZo = Math.Max(MaxParallelGetSequenceCallsToPribeZo, 1);
                MaxParallelGetSequenceCallsToPribeZo = Math.Min(MaxParallelGetSequenceCallsToPribeZo, 100);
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
                // Writes the clamped value, so a 500 read earlier is stored back as 100.
                settingsSection[NameMaxParallelPribeZoCalls] = MaxParallelGetSequenceCallsToPribeZo.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
