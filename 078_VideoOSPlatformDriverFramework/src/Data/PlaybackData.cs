using System;
using System.Collections.Generic;
namespace VideoOS.Platform.DriverFramework.Data
{
    /// <summary>
    ///     A read result entry
    /// </summary>
    public class PlaybackFrame
    {
        /// <summary>
        ///     The data sample header
        /// </summary>
        public BaseDataHeader Header { get; set; }

        /// <summary>
        ///     The data sample byte array
        /// </summary>
        public byte[] Data { get; set; }
        
        /// <summary>
        ///     When the playback frame contains video from a cameras configured with motion detection, this tells whether motion
        ///     occurred in this part of the video segment (true) or not (false).
        /// </summary>
        public bool? AnyMotion { get; set; }
    }

    /// <summary>
    ///     Result entry for a playback read request
    /// </summary>
    public class PlaybackReadResponse
    {
        /// <summary>
        ///     The actual frames
        /// </summary>
        public ICollection<PlaybackFrame> Frames { get; set; }

        /// <summary>
        ///     Timestamp of the previous sample, see PlaybackController.ReadSequences
        ///     remarks for more information.
        /// </summary>
        public DateTime Previous { get; set; }

        /// <summary>
        ///     Timestamp of the next sample, see PlaybackController.ReadSequences
        /// </summary>
        public DateTime Next { get; set; }

        /// <summary>
        ///     A sequence number that is incremented per new access (seek) for playback.
        /// </summary>
        public int SequenceNumber { get; set; }
    }

    /// <summary>
    ///     Used for aggregates that specifies the collection of sequences
    /// </summary>
     public class SequenceEntry
     {
        /// <summary>
        /// No check that startTime precedes endTime.
        /// </summary>
        public SequenceEntry(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        /// <summary>
        ///     Start of entry
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        ///     End of entry
        /// </summary>
        public DateTime EndTime { get; set; }
        
        public override string ToString()
        {
            return System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} - {1} => {2}", "SequenceEntry", StartTime.ToString("dd/MM/yyyy HH:mm:ss.fff", 
                System.Globalization.CultureInfo.InvariantCulture), EndTime.ToString("dd/MM/yyyy HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture));
        }
     }

}
