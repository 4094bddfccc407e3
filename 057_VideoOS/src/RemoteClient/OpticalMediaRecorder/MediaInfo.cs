using System.Linq;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
    /// <summary>
    /// Holds information about the media contained in a recorder's
    /// media drive.  Use <see cref="Recorder.GetMediaInfo"/> to populate
    /// a record.
    /// </summary>
    public class MediaInfo
    {
        /// <summary>
        /// Indicates the <see cref="Recorder"/> is not available and
        /// returned information could therefore be incomplete.
        /// </summary>
        public bool RecorderIsBusy
        {
            // Setters are internal so only this assembly fills in the record; callers only read
            // it.
            get;
            internal set;
        }

        /// <summary>
        /// The recorder is transitioning from one state to another.
        /// </summary>
        public bool RecorderIsBecomingReady
        {
            // This flag can be true while other values are still settling, so a later query may
            // report different media state.
            get;
            internal set;
        }

        /// <summary>
        /// State of the current media has been undetermined.
        /// </summary>
        public bool MediaStateIsUnknown
        {
            // When true, the presence, blank and supported flags below cannot be relied on.
            get;
            internal set;
        }

        /// <summary>
        /// Media is present in the recorder (contents may be blank).
        /// </summary>
        public bool MediaIsPresent
        {
            get;
            internal set;
        }

        /// <summary>
        /// Media is present and has no content.
        /// </summary>
        public bool MediaIsBlank
        {
            // Blank implies present; a blank flag is meaningful only together with MediaIsPresent.
            get;
            internal set;
        }

        /// <summary>
        /// The recorder supports the type of media that has been inserted.
        /// </summary>
        public bool MediaIsSupported
        {
            get;
            internal set;
        }

        /// <summary>
        /// The number of bytes available for writing on the media.
        /// </summary>
        public ulong FreeBytes
        {
            // The value is in bytes as an unsigned 64-bit value, so it is never negative and fits
            // media larger than 4 GB.
            get;
            internal set;
        }

        /// <summary>
        /// Total bytes on the media (independent of free bytes).
        /// </summary>
        public ulong TotalBytes
        {
            // This value is reported separately, so FreeBytes is not derived from it and the two
            // may not add up to used space.
            get;
            internal set;
        }
    }
}
