/*
 * Turns one metadata bounding box into a drawable rectangle. The constructor applies the stream's
 * scale and translate steps to the four edges, clips them to the normalized range -1 to 1, and
 * stores the enclosing rectangle; it then copies the colors and line thickness. Later calls map
 * that stored rectangle to pixels for a given paint size, flipping y from bottom-up to top-down,
 * and check whether it has area or fits the paint area. Clone copies the stored rectangle and the
 * properties without running the transforms again.
 */
using VideoOS.Platform.Metadata;
using System;
using System.Collections.Generic;
using System.Drawing;
using Rectangle = System.Drawing.Rectangle;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    /// <summary>
    /// Represents a bounding box for 2D objects.
    /// </summary>
    internal class BoundingBox
    {
        /// <summary>
        /// Enclosing rectangle in normalized coordinates where y grows upward, so its Y is the
        /// lower edge; it is set once, in a constructor.
        /// </summary>
        private readonly RectangleF _surroundingRectangle;

        public BoundingBox(Guid deviceId, int objectId, VideoOS.Platform.Metadata.Rectangle boundingBox, DateTime timeOfFrame, params Transformation[] transformations)
        {
            DeviceId = deviceId;
            ObjectId = objectId;
            UtcTime = timeOfFrame;

            var left = boundingBox.Left;
            var top = boundingBox.Top;
            var right = boundingBox.Right;
            var bottom = boundingBox.Bottom;
            // Transformations apply in array order, and each one scales before it translates. For
            // example, left 0.5 with scale 2 and translate -1 becomes 0.
            foreach (var transformation in transformations)
            {
                // Null entries are skipped, so a missing step leaves the edges unchanged.
                if (transformation == null)
                    continue;

                if (transformation.Scale != null)
                {
                    left *= transformation.Scale.X;
                    right *= transformation.Scale.X;
                    top *= transformation.Scale.Y;
                    bottom *= transformation.Scale.Y;
                }
                if (transformation.Translate != null)
                {
                    left += transformation.Translate.X;
                    right += transformation.Translate.X;
                    top += transformation.Translate.Y;
                    bottom += transformation.Translate.Y;
                }
            }

            // clip to [-1...1]
            if (left < -1)
                left = -1;
            if (left > 1)
                left = 1;
            if (right < -1)
                right = -1;
            if (right > 1)
                right = 1;
            if (top < -1)
                top = -1;
            if (top > 1)
                top = 1;
            if (bottom < -1)
                bottom = -1;
            if (bottom > 1)
                bottom = 1;

            // The four corners go through ComputeSurroundingRectangle, so edges given in either
            // order still yield a positive width and height.
            var polygon = new List<PointF>();
            polygon.Add(new PointF(left, top));
            polygon.Add(new PointF(right, top));
            polygon.Add(new PointF(right, bottom));
            polygon.Add(new PointF(left, bottom));
            _surroundingRectangle = ComputeSurroundingRectangle(polygon);
            // A missing fill color stays null, meaning no fill. A missing line color falls back to
            // a fixed default color.
            FillColor = boundingBox.FillColor == null ? (Color?)null : Color.FromArgb(boundingBox.FillColor.Argb);
            LineColor = boundingBox.LineColor != null ? Color.FromArgb(boundingBox.LineColor.Argb) : Color.FromArgb(255, 231, 0);
            // A thickness of 0 is one the stream does not give: the viewer then draws its default.
            LineThickness = boundingBox.LineDisplayPixelThickness > 0 ? (uint?)Math.Round(boundingBox.LineDisplayPixelThickness) : null;
        }

        /// <summary>
        /// Used only by Clone, so the copied rectangle skips the transform and clipping steps.
        /// </summary>
        private BoundingBox(RectangleF surroundingRectangle)
        {
            _surroundingRectangle = surroundingRectangle;
        }

        public Guid DeviceId { get; private set; }

        public int ObjectId { get; private set; }

        /// <summary>
        /// The time for this bounding box.
        /// </summary>
        public DateTime UtcTime { get; private set; }

        public Color? FillColor { get; private set; }

        public Color LineColor { get; private set; }

        public uint? LineThickness { get; private set; }

        public BoundingBoxText BoundingBoxText { get; set; }

        /// <summary>
        /// True only when both width and height are nonzero. After clipping, a box fully outside
        /// the range collapses onto an edge: left 1.2 and right 1.5 both become 1, which gives zero
        /// width.
        /// </summary>
        public bool HasArea()
        {
            return Math.Abs(_surroundingRectangle.Top - _surroundingRectangle.Bottom) > 0 &&
                   Math.Abs(_surroundingRectangle.Left - _surroundingRectangle.Right) > 0;
        }

        /// <summary>
        /// Maps -1..1 to 0..size by (v/2+0.5)*size, flooring the start and ceiling the size so a
        /// thin box still covers a pixel. Example at 640x480 for x 0..0.5 and y 0..0.5: left is
        /// floor(0.5*640)=320 and width is ceil(0.25*640)=160. The bottom-up top is
        /// floor(0.5*480)=240 and height is 120, which flips to 480-240-120=120.
        /// </summary>
        public Rectangle GetScaledRectangle(int paintWidth, int paintHeight)
        {
            // calculate pixel positions, cannot use GDI+, since we need the precise rule
            // to ensure at least width/height of 1 in non .5 corners
            int left = (int)Math.Floor((_surroundingRectangle.Left / 2 + 0.5) * paintWidth);
            int top = (int)Math.Floor((_surroundingRectangle.Top / 2 + 0.5) * paintHeight);
            var width = (int)Math.Ceiling(_surroundingRectangle.Width / 2 * paintWidth);
            var height = (int)Math.Ceiling(_surroundingRectangle.Height / 2 * paintHeight);

            //translate bottom-left to top-left
            top = paintHeight - top - height;
            var targetBoxRectangleF = new Rectangle(left, top, width, height);
            return targetBoxRectangleF;
        }

        /// <summary>
        /// True only when the pixel rectangle from GetScaledRectangle has no negative size and lies
        /// fully inside 0..paintWidth by 0..paintHeight.
        /// </summary>
        public bool DimensionsAreValid(int paintWidth, int paintHeight)
        {
            var targetBoxRectangleF = GetScaledRectangle(paintWidth, paintHeight);
            if ((targetBoxRectangleF.Left >= 0) && (targetBoxRectangleF.Top >= 0)
                                                 && (targetBoxRectangleF.Width >= 0) &&
                                                 (targetBoxRectangleF.Height >= 0) &&
                                                 (targetBoxRectangleF.Width + targetBoxRectangleF.Left <=
                                                  paintWidth) &&
                                                 (targetBoxRectangleF.Height + targetBoxRectangleF.Top <=
                                                  paintHeight))
                return true;

            return false;
        }


        /// <summary>
        /// Takes the minimum and maximum of X and Y over the points; the constructor always passes
        /// exactly four corners.
        /// </summary>
        private static RectangleF ComputeSurroundingRectangle(IList<PointF> polygon)
        {
            var minX = float.MaxValue;
            var minY = float.MaxValue;
            var maxX = float.MinValue;
            var maxY = float.MinValue;

            foreach (var point in polygon)
            {
                minX = Math.Min(minX, point.X);
                minY = Math.Min(minY, point.Y);
                maxX = Math.Max(maxX, point.X);
                maxY = Math.Max(maxY, point.Y);
            }

            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }


        /// <summary>
        /// Copies the stored rectangle and every property value into a new instance; the text is
        /// assigned as is, not rebuilt.
        /// </summary>
        public BoundingBox Clone()
        {
            var boundingBoxClone = new BoundingBox(_surroundingRectangle);
            boundingBoxClone.DeviceId = DeviceId;
            boundingBoxClone.ObjectId = ObjectId;
            boundingBoxClone.UtcTime = UtcTime;
            boundingBoxClone.FillColor = FillColor;
            boundingBoxClone.LineColor = LineColor;
            boundingBoxClone.LineThickness = LineThickness;

            boundingBoxClone.BoundingBoxText = BoundingBoxText;

            return boundingBoxClone;
        }
    }
}
