/*
 * Turns a metadata DisplayText into label settings for a bounding box: it transforms the center
 * coordinates and clamps them to [-1, 1], picks a color, font and relative size, and converts
 * these to pixel values for a paint area. Coordinates are normalized so that -1..1 spans the
 * surface, with Y pointing up.
 */
using System;
using System.Drawing;
using System.Linq;
using VideoOS.Platform.Metadata;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    internal class BoundingBoxText
    {
        public float? CenterX { get; private set; }
        public float? CenterY { get; private set; }
        public bool IsBold { get; private set; }
        public bool IsItalic { get; private set; }
        public Color TextColor { get; private set; }
        public string Value { get; private set; } = null!;
        public FontFamily FontFamily { get; private set; } = null!;
        // The font height divided by the height of the surface (e.g. video frame)
        public float Size { get; private set; }

        private const float DefaultFontSize = 0.05f;

        public BoundingBoxText(DisplayText description, params Transformation[] transformations)
        {
            // Each non-null transformation is applied in the order given, scale before translate.
            // For example, CenterX 0.5 with scale 2 and translate -0.2 gives 0.8.
            if (description.CenterX != null)
            {
                float centerX = (float)description.CenterX;
                foreach (Transformation t in transformations)
                {
                    if (t != null)
                    {
                        if (t.Scale != null)
                        {
                            centerX = centerX * t.Scale.X;
                        }
                        if (t.Translate != null)
                        {
                            centerX = centerX + t.Translate.X;
                        }
                    }
                }

                // Clamping keeps the label center on the surface even when transformations push it
                // outside.
                if (centerX < -1)
                    centerX = -1f;

                if (centerX > 1)
                    centerX = 1f;

                CenterX = centerX;
            }
            else
                CenterX = null;

            if (description.CenterY != null)
            {
                float centerY = (float)description.CenterY;
                foreach (Transformation t in transformations)
                {
                    if (t != null)
                    {
                        if (t.Scale != null)
                        {
                            centerY = centerY * t.Scale.Y;
                        }
                        if (t.Translate != null)
                        {
                            centerY = centerY + t.Translate.Y;
                        }
                    }
                }

                if (centerY < -1)
                    centerY = -1f;

                if (centerY > 1)
                    centerY = 1f;

                CenterY = centerY;
            }
            else
                CenterY = null;

            // With no color given, an opaque color of RGB 255, 231, 0 is used.
            TextColor = (description.Color != null) ? Color.FromArgb(description.Color.Argb) : Color.FromArgb(255, 231, 0);
            Value = description.Value ?? string.Empty;

            IsBold = description.IsBold;
            IsItalic = description.IsItalic;

            // Uses the named family only when it is installed. Otherwise it falls back to the
            // generic sans serif family, so a missing font does not throw.
            FontFamily =
                FontFamily.Families.Any(fam => fam.Name == description.FontFamily)
                ? new FontFamily(description.FontFamily) 
                : FontFamily.GenericSansSerif;

            Size = description.Size != null ? (float)description.Size : DefaultFontSize;
        }

        /// <summary>
        /// Used only by Clone, which fills the properties through object initializers.
        /// </summary>
        private BoundingBoxText()
        {
        }

        /// <summary>
        /// Copies every property. The FontFamily reference is shared with the original, not
        /// duplicated.
        /// </summary>
        public BoundingBoxText Clone()
        {
            return new BoundingBoxText()
            {
                CenterX = this.CenterX,
                CenterY = this.CenterY,
                IsBold = this.IsBold,
                IsItalic = this.IsItalic,
                TextColor = this.TextColor,
                Value = this.Value,
                FontFamily = this.FontFamily,
                Size = this.Size
            };
        }

        public int GetScaledTextSize(int paintHeight)
        {
            // Size is relative to the full surface height, so it is multiplied by the paint
            // height directly. For example, with the default 0.05 and a paint height of 720, the
            // result is ceil(36) = 36.
            return (int)Math.Ceiling(this.Size * paintHeight);
        }

        public int GetScaledCenterX(int paintWidth)
        {
            if (CenterX == null)
                throw new InvalidOperationException("Cannot get scaled text X center, when it is not set");

            // Maps -1..1 to 0..paintWidth. CenterX 0 at a width of 1280 gives 640, and CenterX 1
            // gives 1280.
            return (int)Math.Floor((((float)CenterX / 2f) + 0.5) * paintWidth);
        }

        public int GetScaledCenterY(int paintHeight)
        {
            if (CenterY == null)
                throw new InvalidOperationException("Cannot get scaled text Y center, when it is not set");

            // Y is flipped because the metadata Y axis points up. CenterY -0.5 at a height of 720
            // gives floor(0.25 × 720) = 180, so the result is 540, and CenterY 1 returns 0, the
            // top edge.
            int yAxis = (int)Math.Floor((((float)CenterY / 2f) + 0.5) * paintHeight);
            return paintHeight - yAxis;
        }
    }
}
