/*
 * Carries one media lookup result (a GOP, neighbouring time slices, sequence number, per-frame
 * motion flags, optional signature) and exposes it read-only through explicit interface members.
 * Disposing releases the GOP reference and the signature buffer, then clears both.
 */
using System;
using VideoOS.Common.Integration.Media;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder.WebServer
{
    internal sealed class MediaDbResponse : IMediaResponse, IDisposable, ISignature
    {
        public GenericGop Gop { get; set; }

        public TimeSlice DtPrev { get; set; }

        public TimeSlice DtNext { get; set; }

        public long? RecordSeqNo { get; set; }

        public bool[] MotionPrFrame { get; set; }

        public DateTime SignatureTime { get; set; }

        public ReadOnlySharedBuffer SignatureData { get; set; }

        #region IMediaResponse Members
        GenericGop IMediaResponse.Gop => Gop;

        TimeSlice IMediaResponse.DtPrev => DtPrev;
        TimeSlice IMediaResponse.DtNext => DtNext;
        bool[] IMediaResponse.MotionPrFrame => MotionPrFrame;
        long? IMediaResponse.RecordSeqNo => RecordSeqNo;
        /// <summary>
        /// No motion level is ever reported by this response.
        /// </summary>
        int? IMediaResponse.MotionLevel => null;

        /// <summary>
        /// The response acts as its own signature, but only while signature data is set; otherwise
        /// callers see no signature.
        /// </summary>
        ISignature IMediaResponse.Signature => SignatureData == null ? null : this;

        #endregion IMediaResponse Members

        #region ISignature Members

        DateTime ISignature.SignatureTime => SignatureTime;

        IReadOnlyBuffer ISignature.SignatureData => SignatureData;

        #endregion ISignature Members

        void IDisposable.Dispose()
        {
            // Clearing the property after decrementing means a repeated Dispose will not release
            // the GOP twice.
            if (Gop != null)
            {
                Gop.DecrementReferenceCount();
                Gop = null;
            }

            SignatureData?.Dispose();
            SignatureData = null;
        }
    }
}
