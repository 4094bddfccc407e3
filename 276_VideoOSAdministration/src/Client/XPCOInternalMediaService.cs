using System;
using VideoOS.Platform;
using VideoOS.Platform.Common;
using VideoOS.Platform.Common.Util;
using VideoOS.Administration.AddIn;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// This class contains implementation to support internal media service functions required by Smart Map. 
    /// </summary>
    class XPCOInternalMediaService : InternalMediaServiceCommon, IDisposable
    {
        /// <summary>
        /// Gets the decoder to be used, for example: hardware, Intel QuickSync, etc.. as string. If no improved decoder can be found using OpenCL framework then Software decoding is returned.
        /// </summary>
        /// <returns>String to describe the decoder</returns>
        public override string GetDecoderImplementation()
        {
            return MediaCommonUtility.GetDecoderImplementation();
        }

        /// <summary>
        /// Can return the number of available decoders, depending on hardware and software support. The activeStreams parameter is the number of running decoders.
        /// </summary>
        /// <param name="activeStreams"></param>
        /// <returns></returns>
        public override string GetDecoderThreads(int activeStreams)
        {
            // The activeStreams argument is ignored; the count is always computed as if one stream
            // were active.
            return MediaCommonUtility.GetDecoderThreads(1);
        }

        /// <summary>
        /// If the specified fqid is a camera, this call returns whether removable privacy masks will be lifted or not for this camera.
        /// </summary>
        /// <param name="fqid">The fqid of the camera to check for removable privacy masks</param>
        /// <returns>"true" if removable privacy masks are lifted, "false" if they are applied</returns>
        public override string IsRemovableMasksLifted(FQID fqid)
        {
            // Removable privacy masks are always reported as applied for every device.
            return "false";
        }

        /// <summary>
        /// Invoked on Live Multicasting disconnect. Ability to change the tag that identifies the UniqueID that implements the Live Multicasting to separate streams or re-use the ones from the Management Client process.
        /// </summary>
        /// <param name="fqid"></param>
        /// <returns></returns>
        public override Guid OnLiveDisconnectMulticast(FQID fqid)
        {
            // A null fqid maps to Guid.Empty; otherwise the camera's own ObjectId is used as the
            // multicast tag.
            if (null == fqid)
                return Guid.Empty;
            return fqid.ObjectId;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path releases anything; the unmanaged path does nothing.
        /// </summary>
        protected virtual void Dispose(bool managed)
        {
            if (managed)
            {
                DisposeFactory();
            }
        }


    }
}
