using System;
using JetBrains.Annotations;
using VideoOS.Management.Common;
using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// This is the class used by a media database reader to produce the frames to be delivered to the playback application.
    /// </summary>
    internal class MediaDrvResponse : IMediaResponse, IDisposable, ISignature
    {
        /// <summary>
        /// Gop contains the media data.
        /// </summary>
        public GenericGop Gop { get; set; }

        /// <summary>
        /// Time interval for motion search before the delivered data.
        /// </summary>
        [CanBeNull]
        public TimeSlice DtPrev { get; set; }

        /// <summary>
        /// Time interval for motion search after the delivered data.
        /// </summary>
        [CanBeNull]
        public TimeSlice DtNext { get; set; }

        /// <summary>
        /// Sequence number for the sequence entry containing the delivered data.
        /// This is used to make decisions on the next data to read.
        /// </summary>
        [CanBeNull]
        public long? RecordSeqNo { get; set; }

        /// <summary>
        /// Motion data for each frame of the delivered GOP.
        /// </summary>
        [CanBeNull ]
        public bool[] MotionPrFrame { get; set; }

        /// <summary>
        /// Signature. Return null for no signature.
        /// </summary>
        [CanBeNull ]
        public ReadOnlySharedBuffer Signature { get; set; }

        #region Interface IMediaResponse
        GenericGop IMediaResponse.Gop
        {
            get { return Gop; }
        }

        TimeSlice IMediaResponse.DtPrev
        {
            get { return DtPrev; }
        }

        TimeSlice IMediaResponse.DtNext
        {
            get { return DtNext; }
        }

        bool[] IMediaResponse.MotionPrFrame
        {
            get { return MotionPrFrame; }
        }

        long? IMediaResponse.RecordSeqNo
        {
            get { return RecordSeqNo; }
        }

        int? IMediaResponse.MotionLevel
        {
            // This reader never reports a motion level, only per-frame motion flags.
            get { return null; }
        }

        ISignature IMediaResponse.Signature
        {
            // Returns this object as the ISignature only when a signature buffer is present, so
            // callers can test the result for null.
            get { return (Signature != null) ? this : null; }
        }
        #endregion

        #region Interface ISignature Implementation
        DateTime ISignature.SignatureTime
        {
            // The signature is timestamped with the start of the delivered GOP, so Gop must be set
            // whenever Signature is.
            get { return Gop.BeginTimestamp; }
        }

        IReadOnlyBuffer ISignature.SignatureData
        {
            get { return Signature; }
        }
        #endregion

        #region IDisposable implementation
        void IDisposable.Dispose()
        {
            if (Gop != null)
            {
                // Releases this response's reference rather than disposing the GOP, since other
                // holders may still reference it; clearing the field keeps a second Dispose from
                // decrementing twice.
                Gop.DecrementReferenceCount();
                Gop = null;
            }
            if (Signature != null)
            {
                Signature.Dispose();
                Signature = null;
            }
        }
        #endregion
    }
}
