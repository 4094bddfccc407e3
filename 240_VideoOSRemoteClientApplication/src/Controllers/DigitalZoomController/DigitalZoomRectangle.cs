/*
 * Describes a digital zoom region as a rectangle measured against a reference size, and treats
 * every region covering the whole reference as one zoomed-out state for equality.
 */
using System.Drawing;

namespace VideoOS.RemoteClient.Application.Controllers.DigitalZoomController
{
    public class DigitalZoomRectangle
    {
        public DigitalZoomRectangle()
        {
            // The default is a 1000x1000 reference that is fully covered, so it counts as zoomed
            // all out.
            RefSize = new Size(1000, 1000);
            ZoomRectangle = new Rectangle(0, 0, 1000, 1000);
        }

        public DigitalZoomRectangle(Size refSize, Rectangle zoomRectangle)
        {
            RefSize = refSize;
            ZoomRectangle = zoomRectangle;
        }

        public Size RefSize { get; }

        public Rectangle ZoomRectangle { get; }

        public bool ZoomedAllOut
        {
            get
            {
                // Example: on a 1000x1000 reference, the rectangle 0,0,1000,1000 is true; moving
                // Left to 10 makes it false even if Width grows.
                if ((ZoomRectangle.Left <= 0) && (ZoomRectangle.Top <= 0) && (ZoomRectangle.Width >= RefSize.Width) && (ZoomRectangle.Height >= RefSize.Height))
                    return true;

                return false;
            }
        }

        public override bool Equals(object obj)
        {
            var p = obj as DigitalZoomRectangle;
            if (p == null)
                return false;

            // Two zoomed-out regions are equal whatever their sizes; otherwise all six numbers
            // must match.
            if (p == this)
                return true;
            else if (p.ZoomedAllOut && ZoomedAllOut)
                return true;

            if (RefSize.Height != p.RefSize.Height)
                return false;
            if ((RefSize.Width != p.RefSize.Width))
                return false;
            if ((ZoomRectangle.Left != p.ZoomRectangle.Left))
                return false;
            if ((ZoomRectangle.Top != p.ZoomRectangle.Top))
                return false;
            if ((ZoomRectangle.Width != p.ZoomRectangle.Width))
                return false;
            if ((ZoomRectangle.Height != p.ZoomRectangle.Height))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
