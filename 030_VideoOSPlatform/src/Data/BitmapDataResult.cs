using System;
using System.Linq;
using System.Security.Permissions;
using VideoOS.Platform.Live;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// The results data object returned from the GetBitmap.GetBitmap() method.
    /// If the failed to retrieve an image or there was no image available, 
    /// the respective flags are set so action can be taken accordingly.
    /// </summary>
    public class BitmapDataResult
    {
        /// <summary>
        /// Retrieve the status of the retrevial results - if succeeded BitmapData 
        /// is populated otherwise this flag is set and reason is stored in Exception.
        /// </summary>
        public bool FailedToRetrieveImage { get; }

        /// <summary>
        /// Retrieve the status of the retrevial results - if succeeded BitmapData 
        /// is populated otherwise this flag is set. Typically a result of Request 
        /// Sequence does not match existing sequence (out of date defined in MeltaLio server).
        /// </summary>
        public bool NoImageAvailable { get; }

        /// <summary>
        /// If FailedToRetrieveImage is true, this property will hold the
        /// reason for the retreival failure.
        /// </summary>
        public Exception Exception { get; }

        /// <summary>
        /// The retrieved image data. If successful this will hold the data
        /// returned, otherwise it will contain null.
        /// </summary>
        public BitmapData BitmapData { get; }

        /// <summary>
        /// Success path: both flags stay false and Exception stays null, so callers can tell
        /// success by FailedToRetrieveImage and NoImageAvailable both being false.
        /// </summary>
        internal BitmapDataResult(BitmapData bitmapData)
        {
            BitmapData = bitmapData;
        }

        /// <summary>
        /// Failure or no-image path without a cause; Exception stays null and BitmapData stays
        /// null. Both flags may be passed true at once, nothing here prevents it.
        /// </summary>
        internal BitmapDataResult(bool failedToRetrieveImage, bool noImageAvailable)
        {
            FailedToRetrieveImage = failedToRetrieveImage;
            NoImageAvailable = noImageAvailable;
        }

        /// <summary>
        /// Chains to the two-flag constructor first so the flags are set before the cause is
        /// attached.
        /// </summary>
        internal BitmapDataResult(bool failedToRetrieveImage, bool noImageAvailable, Exception exception)
            : this(failedToRetrieveImage, noImageAvailable)
        {
            Exception = exception;
        }
    }
}
