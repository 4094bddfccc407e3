/*
 * Supplies the JPEG production shared by transcoders. It picks the hardware decoder setting,
 * passes an already-JPEG frame through untouched, and otherwise resizes, privacy-masks and encodes
 * a decoded Image with one Encoder per instance. Subclasses decode frames and call these helpers.
 * Dispose locks on the instance and runs the virtual Dispose(bool) once, and subclasses extend
 * that method to release their own resources.
 */
using System;
using VideoOS.Common.Integration.Media;
using VideoOS.Management.Common;
using VideoOS.Platform.MediaProcessing;
using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Media
{
    internal abstract class TranscoderBase
    {
        private Encoder _encoder;
        /// <summary>
        /// Set by Dispose under the lock; subclasses check it to refuse work after disposal.
        /// </summary>
        protected bool disposed;

        protected TranscoderBase()
        {
            _encoder = new Encoder();
        }

        /// <summary>
        /// Figures configured hardware acceleration status (includes test).
        /// </summary>
        protected static VideoDecoderParameters.decoderImplementation_t ConfiguredHardwareAcceleration
        {
            get
            {
                // Unknown configuration values fall back to automatic acceleration, the same as
                // AutoNvidia.
                switch (HardwareAccelerationPriorityHelper.PriorityConfiguration)
                {
                    case HardwareAccelerationPriority.OnlyIntel:
                        return VideoDecoderParameters.decoderImplementation_t.onlyIntel;
                    case HardwareAccelerationPriority.OnlyNvidia:
                        return VideoDecoderParameters.decoderImplementation_t.onlyNvidia;
                    case HardwareAccelerationPriority.AutoNvidia:
                        return VideoDecoderParameters.decoderImplementation_t.autoNvidia;
                    default:
                        return VideoDecoderParameters.decoderImplementation_t.autoNvidia;
                }
            }
        }

        /// <summary>
        /// Returns the frame's stored JPEG body only when nothing would change it, otherwise null.
        /// For example, a one-frame JPEG GOP requested at quality 100 and factor 1.0 comes back as
        /// its stored bytes, while quality 90 or factor 0.5 returns null so that the caller decodes
        /// instead.
        /// </summary>
        protected static ReadOnlySharedBuffer GetJpegDataIfJpegFrame(GenericGop gop, int qualityLevel, double resizeFactor, VideoFrameJpegInfo frameJpegInfo)
        {
            if (gop is null)
            {
                throw new ArgumentNullException(nameof(gop));
            }

            if (frameJpegInfo is null)
            {
                throw new ArgumentNullException(nameof(frameJpegInfo));
            }

            // Check if frame is compatible with requested parameters
            ReadOnlySharedBuffer jpegData = null;
            if ((gop.FrameCount == 1) && (qualityLevel == 100) && (resizeFactor == 1.0))
            // * single frame available without need for frame reference chase
            // * no need to change jpeg quality level
            // * no need to change image size
            {
                var frame = gop.GetGenericFrame(0);
                {
                    if (frameJpegInfo.IsJpeg && !frameJpegInfo.TranscodingNeeded) // also frame is not flipped, mirrored or rotated
                    {
                        // this is a jpeg frame and jpeg does not need rotation, flip and mirroring
                        using (var genericByteData = new GenericByteData(frame.FrameBuffer))
                        {
                            jpegData = new ReadOnlySharedBuffer(genericByteData.BodyData);
                        }
                    }
                }
            }

            return jpegData;
        }

        /// <summary>
        /// The caller keeps ownership of image. When resizeFactor is 1.0 no copy is made, so the
        /// privacy mask is drawn onto the caller's own image. Otherwise the mask goes onto the
        /// resized copy, which is always disposed here. Returns null if encoding fails.
        /// </summary>
        protected ReadOnlySharedBuffer ConvertImageToJpegData(Image image, int qualityLevel, double resizeFactor, PrivacyMaskConfiguration privacyMask)
        {
            if (image is null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            Image currentImage = image;
            Image resized = null;
            ReadOnlySharedBuffer jpegData = null;
            try
            {
                if (resizeFactor != 1.0)
                {
                    resized = image.GetResized(resizeFactor);
                    currentImage = resized;
                }
                if (privacyMask != null)
                {
                    var maskSource = PrivacyMaskMediaProcessingConverter.Transform(privacyMask.IsMaskDefined, privacyMask.Mask);
                    if (maskSource != null)
                    {
                        currentImage.ApplyPrivacyMask(maskSource);
                    }
                }
                jpegData = ConvertToJpeg(currentImage, qualityLevel);
            }
            finally
            {
                // Make sure we don't leak images
                if (resized != null)
                {
                    resized.Dispose();
                }
            }
            return jpegData;
        }

        protected ReadOnlySharedBuffer ConvertImageToJpegData(Image image, int maxWidth, int maxHeight, bool keepAspectRatio, bool allowUpsizing, PrivacyMaskConfiguration privacyMask)
        {
            if (image is null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            ReadOnlySharedBuffer jpegData = null;
            // Always resizes to fit maxWidth by maxHeight and disposes that result at the end of
            // this block, so masking is applied to it rather than to image.
            using (Image currentImage = image.GetResized(maxWidth, maxHeight, keepAspectRatio, allowUpsizing))
            {
                if (privacyMask != null)
                {
                    var maskSource = PrivacyMaskMediaProcessingConverter.Transform(privacyMask.IsMaskDefined, privacyMask.Mask);
                    if (maskSource != null)
                    {
                        currentImage.ApplyPrivacyMask(maskSource);
                    }
                }

                // Quality is fixed at 75 for this overload.
                jpegData = ConvertToJpeg(currentImage, 75);

            }
            return jpegData;
        }

        // Convert the image into jpeg data
        private ReadOnlySharedBuffer ConvertToJpeg(Image image, int qualityLevel)
        {
            ReadOnlySharedBuffer result = null;
            GenericByteData genericByteData = null;
            // A false return from the encoder yields null rather than an exception. On success,
            // the encoder's output is disposed once its body data has been wrapped.
            if (_encoder.EncodeImageToJpeg(image, qualityLevel, false, ref genericByteData))
            {
                using (genericByteData)
                {
                    result = new ReadOnlySharedBuffer(genericByteData.BodyData);
                }
            }
            return result;
        }

        /// <summary>
        /// Calls after the first do nothing. The lock makes Dispose wait for any subclass work that
        /// locks on the same instance, such as a decode in progress.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (!disposed)
                {
                    Dispose(true);
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Subclasses override this and call the base. The encoder is disposed only when disposing
        /// is true, but its reference is cleared either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_encoder != null)
                {
                    _encoder.Dispose();
                }
            }
            _encoder = null;
        }
    }
}
