using System;
using System.Drawing;
using System.Windows;
using Size = System.Drawing.Size;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage
{
    /// <summary>
    /// Contains information about the image displayed by the ImageSurfaceSmoothStreaming control.
    /// To avoid allocations, this object should be cloned if there is any desire to store it for
    /// external use.
    /// </summary>
    public sealed class ImageRenderInformation
    {
        /// <summary>Tag unique to the current display render operation.</summary>
        public int ImageSynchronizationTag { get; set; }

        /// <summary>Video codec used to compress the image being displayed.</summary>
        public string VideoCodec { get; set; }

        /// <summary>Hardware acceleration type being used by the control displaying the image.</summary>
        public HardwareAcceleration HardwareAccelerationType { get; set; }

        /// <summary>Flag indicating if the image being displayed is live video.</summary>
        public bool IsLive { get; set; }

        /// <summary>Flag indicating if the image being displayed is in a flipped state horizontally.</summary>
        public bool IsFlippedHorizontally { get; set; }

        /// <summary>Flag indicating if the image being displayed is in a flipped state vertically.</summary>
        public bool IsFlippedVertically { get; set; }

        /// <summary>UTC time of the image stream sample.</summary>
        public DateTime ImageTime { get; set; }

        /// <summary>UTC time of the video in the next stream sample.</summary>
        public DateTime NextImageTime { get; set; }

        /// <summary>UTC time of the video in the previous stream sample.</summary>
        public DateTime PreviousImageTime { get; set; }

        /// <summary>Original image pixels (width, height).</summary>
        public Size OriginalImageSize { get; set; }

        /// <summary>Rendered image pixels (width, height).</summary>
        public Size RenderedImageSize { get; set; }

        /// <summary>Image availability status.</summary>
        public ImageAvailabilityStatus ImageAvailabilityStatus { get; set; }

        /// <summary>Current window size.</summary>
        public Size WindowSize { get; set; }

        /// <summary>Image origins and dimensions.</summary>
        public Int32Rect ImageViewport { get; set; }

        /// <summary>
        /// Image overlay/effect area.  This area is the maximum possible image area.  The origins (X,Y)
        /// are the distance from the left & top of the control to the image overlay/effect area
        /// origin.  The actual image has a padding area around it.
        /// </summary>
        public Rect VideoEffectArea { get; set; }

        #region equals, clone, etc.

        /// <summary>
        /// Determines if two objects are equal.
        /// </summary>
        /// <param name="lhs">Object on left side of the equal sign.</param>
        /// <param name="rhs">Object on right side of the equal sign.</param>
        /// <returns>True if left side is equal to right side, false otherwise.</returns>
        public static bool operator ==(ImageRenderInformation lhs, ImageRenderInformation rhs)
        {
            // Also covers both arguments being null, which counts as equal.
            if (ReferenceEquals(lhs, rhs))
            {
                return true;
            }

            // The casts to object keep these null checks from calling this operator again and
            // recursing.
            if ((object)lhs == null || (object)rhs == null)
            {
                return false;
            }

            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Determines if two objects are unequal.
        /// </summary>
        /// <param name="lhs">Object on left side of the unequal sign.</param>
        /// <param name="rhs">Object on right side of the unequal sign.</param>
        /// <returns>True if left side is not equal to right side, false otherwise.</returns>
        public static bool operator !=(ImageRenderInformation lhs, ImageRenderInformation rhs)
        {
            // Defined as the negation of ==, so the two operators always agree, including for
            // null.
            return !(lhs == rhs);
        }

        /// <summary>
        /// Determines if this object is equal to another object of any type.
        /// </summary>
        /// <param name="obj">Object used for comparison.</param>
        /// <returns>Returns true if the object types are equal and their contents are equal, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The class is sealed, so an exact type check and an is check give the same result.
            return obj is ImageRenderInformation && Equals((ImageRenderInformation)obj);
        }

        /// <summary>
        /// Determines if this object is equal to another object of this type.
        /// </summary>
        /// <param name="other">Object to be compared to this object.</param>
        /// <returns>True if objects are equal, false otherwise.</returns>
        private bool Equals(ImageRenderInformation other)
        {
            // Compares every property except VideoEffectArea; two instances that differ only in
            // that area count as equal.
            if (string.Equals(this.VideoCodec, other.VideoCodec))
            {
                if (this.HardwareAccelerationType.Equals(other.HardwareAccelerationType))
                {
                    if (this.ImageSynchronizationTag.Equals(other.ImageSynchronizationTag))
                    {
                        if (this.IsLive.Equals(other.IsLive))
                        {
                            if (this.IsFlippedHorizontally.Equals(other.IsFlippedHorizontally))
                            {
                                if (this.IsFlippedVertically.Equals(other.IsFlippedVertically))
                                {
                                    if (this.ImageTime.Equals(other.ImageTime))
                                    {
                                        if (this.NextImageTime.Equals(other.NextImageTime))
                                        {
                                            if (this.PreviousImageTime.Equals(other.PreviousImageTime))
                                            {
                                                if (this.OriginalImageSize.Equals(other.OriginalImageSize))
                                                {
                                                    // ImageAvailabilityStatus is compared with == here,
                                                    // whereas the other fields use Equals.
                                                    if (this.RenderedImageSize.Equals(other.RenderedImageSize) && this.ImageAvailabilityStatus == other.ImageAvailabilityStatus)
                                                    {
                                                        if (this.WindowSize.Equals(other.WindowSize))
                                                        {
                                                            if (this.ImageViewport.Equals(other.ImageViewport))
                                                            {
                                                                return true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a value that represents the hash code for this object.
        /// </summary>
        /// <returns>The hash code of values contained in this object.</returns>
        public override int GetHashCode()
        {
            // Combines the same fields that Equals compares, in a fixed order, multiplying by 397
            // before each XOR; VideoEffectArea is left out as it is in Equals, so equal objects
            // get equal hashes. A null VideoCodec contributes 0. The arithmetic wraps on overflow
            // in the default unchecked context.
            return (((((((((((((this.VideoCodec != null ? this.VideoCodec.GetHashCode() : 0) * 397 ^
                   this.ImageSynchronizationTag.GetHashCode()) * 397 ^
                   this.HardwareAccelerationType.GetHashCode()) * 397 ^
                   this.IsLive.GetHashCode()) * 397 ^
                   this.IsFlippedHorizontally.GetHashCode()) * 397 ^
                   this.IsFlippedVertically.GetHashCode()) * 397 ^
                   this.ImageTime.GetHashCode()) * 397 ^
                   this.NextImageTime.GetHashCode()) * 397 ^
                   this.PreviousImageTime.GetHashCode()) * 397 ^
                   this.OriginalImageSize.GetHashCode()) * 397 ^
                   this.RenderedImageSize.GetHashCode()) * 397 ^
                   (int)this.ImageAvailabilityStatus) * 397 ^
                   this.WindowSize.GetHashCode()) * 397 ^
                   this.ImageViewport.GetHashCode();
        }

        /// <summary>
        /// Clone this object.
        /// </summary>
        /// <returns>A deep copy of the object.</returns>
        public ImageRenderInformation Clone()
        {
            // All fields are value types except VideoCodec, and strings are immutable, so copying
            // each property gives a fully independent instance. The clone includes VideoEffectArea
            // even though equality and hashing ignore it.
            return new ImageRenderInformation
             {
                 ImageSynchronizationTag = this.ImageSynchronizationTag,
                 VideoCodec = this.VideoCodec,
                 HardwareAccelerationType = this.HardwareAccelerationType,
                 IsLive = this.IsLive,
                 IsFlippedHorizontally = this.IsFlippedHorizontally,
                 IsFlippedVertically = this.IsFlippedVertically,
                 ImageTime = this.ImageTime,
                 NextImageTime = this.NextImageTime,
                 PreviousImageTime = this.PreviousImageTime,
                 OriginalImageSize = this.OriginalImageSize,
                 RenderedImageSize = this.RenderedImageSize,
                 ImageAvailabilityStatus = this.ImageAvailabilityStatus,
                 WindowSize = this.WindowSize,
                 ImageViewport = this.ImageViewport,
                 VideoEffectArea = this.VideoEffectArea
             };
        }

        #endregion
    }
}
