/*
 * Holds a privacy mask setting with its time and enabled flag, keeping the mask XML and parsing it
 * into a mask object only when Mask is first read.
 */
using System;
using VideoOS.Platform.MediaProcessing;
using VideoOS.Platform;
using System.Linq;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// Holds information about the currently configured privacy mask.
    /// </summary>
    public class PrivacyMaskConfiguration
    {
        private volatile VideoOS.Management.Common.PrivacyMask _privacyMask;
        private object _lock = new object();

        public DateTime Time { get; private set; }
        public bool Enabled { get; private set; }
        public string MaskXml { get; private set; }
        public VideoOS.Management.Common.PrivacyMask Mask
        {
            get
            {
                if (_privacyMask != null)
                {
                    return _privacyMask;
                }

                // Double-checked locking: the volatile field lets later reads skip the lock, and
                // the second check inside it stops concurrent first readers from parsing twice.
                lock (_lock)
                {
                    if (_privacyMask == null)
                    {
                        _privacyMask = VideoOS.Management.Common.PrivacyMask.FromXml(MaskXml);
                    }

                    return _privacyMask;
                }
            }
        }

        public bool IsMaskDefined
        {
            get
            {
                // Short-circuits on Enabled, so a disabled setting never reads Mask; otherwise the
                // first call triggers the parse and needs at least one cell.
                return Enabled && Mask.Cells.Any();
            }
        }

        /// <summary>
        /// Create a new instance of the PrivacyMaskConfiguration
        /// </summary>
        public PrivacyMaskConfiguration( DateTime time, bool enabled, string privacyMaskXml )
        {
            Time = time;
            Enabled = enabled;
            // A disabled setting discards the given XML and stores an empty string.
            MaskXml = enabled ? privacyMaskXml : String.Empty;
        }
    }
}
