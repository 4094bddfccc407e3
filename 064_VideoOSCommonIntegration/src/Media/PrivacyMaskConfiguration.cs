using System;
using System.Linq;
using JetBrains.Annotations;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Contains configuration for privacy mask. Constructed by Media Pipeline for use by Media Plugins
    /// in microservices which can read GOPs from Manager.
    /// </summary>
    public class PrivacyMaskConfiguration
    {
        /// <summary>
        /// Volatile so the unlocked read in Mask sees a fully published instance from another
        /// thread.
        /// </summary>
        private volatile PrivacyMask _privacyMask;
        private object _lock = new object();

        /// <summary>
        /// Returns the time the configuration was fetched.
        /// </summary>
        public DateTime Time { get; private set; }

        /// <summary>
        /// Returns true if the privacy mask is enabled.
        /// </summary>
        public bool Enabled { get; private set; }

        /// <summary>
        /// Xml containing mask configuration.
        /// </summary>
        public string MaskXml { get; private set; }

        /// <summary>
        /// Privacy mask.
        /// </summary>
        public PrivacyMask Mask
        {
            get
            {
                // Double-checked lazy parse: the fast path skips the lock once the mask has been
                // built.
                if (_privacyMask != null)
                {
                    return _privacyMask;
                }

                lock (_lock)
                {
                    // Check agaoin inside lock to see if it changed here
                    if (_privacyMask == null)
                    {
                        // Parsed at most once per instance; MaskXml never changes after
                        // construction.
                        _privacyMask = PrivacyMask.FromXml(MaskXml);
                    }

                    return _privacyMask;
                }
            }
        }

        /// <summary>
        /// Returns true if privacy mask is enabled and has any area defined.
        /// </summary>
        /// <remarks>This is an efficient method to decide if free input (IFI) needs privacy check.</remarks>
        public bool IsMaskDefined => Enabled && Mask.Cells.Any();

        /// <summary>
        /// Create configuration.
        /// </summary>
        /// <param name="time">Time when configuration was fetched.</param>
        /// <param name="enabled">If privacy mask is enabled.</param>
        /// <param name="privacyMaskXml">Xml with configuration.</param>
        public PrivacyMaskConfiguration(DateTime time, bool enabled, [NotNull] string privacyMaskXml)
        {
            Time = time;
            Enabled = enabled;
            // A disabled configuration keeps no XML, so the stored value cannot depend on what the
            // caller passed in.
            MaskXml = enabled ? privacyMaskXml : string.Empty;
        }

        /// <summary>
        /// Shared single instance; safe to share because all of its state is set once in the
        /// constructor.
        /// </summary>
        static PrivacyMaskConfiguration _emptyMask = new PrivacyMaskConfiguration(DateTime.MinValue, false, string.Empty);

        /// <summary>
        /// Retrieve a configuration object for a disabled mask object.
        /// </summary>
        public static PrivacyMaskConfiguration EmptyMask
        {
            get
            {
                return _emptyMask;
            }
        }
    }
}
