using System.Drawing;
using VideoOS.Mobile.Portable.Utilities.Rects;

namespace VideoOS.Mobile.VideoSource
{
    public static class IntRectExtensions
    {
        /// <summary>The same rectangle as System.Drawing's, for cropping a bitmap.</summary>
        public static RectangleF ToRectnagleF(this IntRect rect)
        {
            return new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
