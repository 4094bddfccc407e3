/*
 * Pairs a bitmap with the position where it is drawn. Both values are fixed at construction, and
 * the bitmap is held by reference, never disposed here.
 */
using System.Drawing;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    internal class BoundingBoxImage
    {
        private PointF _location;
        private Bitmap _bitmap;

        public PointF Location
        {
            get { return _location; } 
        }

        public Bitmap Bitmap
        {
            get { return _bitmap; }
        }

        public BoundingBoxImage(PointF location, Bitmap bitmap)
        {
            _location = location;
            _bitmap = bitmap;
        }
    }
}
