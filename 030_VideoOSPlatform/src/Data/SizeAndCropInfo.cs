/*
 * Holds requested output size, compression and crop settings; the FillCropInfo overloads copy the
 * crop fields whose names end in Set onto a CroppingInfo or a JPEGData, which receives the same
 * values either way.
 */
using Size = System.Drawing.Size;

namespace VideoOS.Platform.Data
{
    internal class SizeAndCropInfo
    {
        internal int Width;
        internal int Height;
        internal int Compression = 87;
        internal bool SetWidthHeight = false;
        internal bool ChangeCompression = false;

        internal double CropX;
        internal double CropY;
        internal double CropWidth = 1d;
        internal double CropHeight = 1d;
        internal bool SetCrop = false;
        internal double CropXSet = 0d;
        internal double CropYSet = 0d;
        internal double CropWidthSet = 1d;
        internal double CropHeightSet = 1d;
        /// <summary>
        /// True unless both set fractions are exactly 1, so CropWidthSet 0.5 gives true, while
        /// offsets alone (CropXSet 0.2, full width and height) give false.
        /// </summary>
        internal bool CropDefined { get { return !(CropWidthSet == 1d && CropHeightSet == 1d); } }
        internal bool KeepAspectRatio = false;
        internal bool FillWithBlack = true;
        internal bool AllowUpscaling = true;
        internal bool SuspendSettingsUpdate = false;

        /// <summary>
        /// A null argument is ignored; CropX, CropY, CropWidth and CropHeight are not copied.
        /// </summary>
        public void FillCropInfo(CroppingInfo croppingInfo)
        {
            if (croppingInfo != null)
            {
                croppingInfo.CropX = CropXSet;
                croppingInfo.CropY = CropYSet;
                croppingInfo.CropWidth = CropWidthSet;
                croppingInfo.CropHeight = CropHeightSet;
                croppingInfo.CroppingDefined = CropDefined;
            }
        }

        /// <summary>
        /// Mirrors the CroppingInfo overload field for field; null is ignored.
        /// </summary>
        public void FillCropInfo(JPEGData jpegData)
        {
            if (jpegData != null)
            {
                jpegData.CropX = CropXSet;
                jpegData.CropY = CropYSet;
                jpegData.CropWidth = CropWidthSet;
                jpegData.CropHeight = CropHeightSet;
                jpegData.CroppingDefined = CropDefined;
            }
        }
    }
}
