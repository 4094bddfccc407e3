/*
 * Specializes the generic transcoded source for JPEG. The public constructor creates one
 * SizeAndCropInfo shared by the base and the JPEG delegate set, so per-frame crop filling follows
 * the source's settings.
 */
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Specialization of GenericTranscodedVideoSource.
    /// </summary>
    internal class JPEGVideoSourceImplementer : GenericTranscodedVideoSource<JPEGData>
    {
        public JPEGVideoSourceImplementer(Item item) : this(item, new SizeAndCropInfo())
        {
        }

        private JPEGVideoSourceImplementer(Item item, SizeAndCropInfo sizeAndCropInfo) : base(item,
            new InternalCommandServiceImplementerJpegData()
            { SizeAndCropInfo = sizeAndCropInfo}, sizeAndCropInfo)
            
        {
        }

        public override void Init(int width, int height)
        {
            // The connect call carries the current aspect, fill and upscaling options and is
            // handed to InitInternal as a lambda rather than run here.
            InitInternal(width, height, () => VideoOS.Platform.Util.InternalCommandService.Instance.ImageExporterConnect(Item.FQID, width, height,
                KeepAspectRatio, FillWithBlack, AllowUpscaling));
        }
    }
}
