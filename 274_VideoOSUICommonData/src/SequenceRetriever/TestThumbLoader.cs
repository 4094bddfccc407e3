/*
 * Produces thumbnails without any camera by drawing a JPEG that shows the camera id in red with
 * the request time below it. The returned ThumbData uses the request time as the image time and
 * has no error, so it always looks like an exact hit. A nested Settings object lazily creates and
 * caches the fonts, brushes and encoder parameters reused across calls, and a lock keeps two calls
 * from using them at once; Reset and Close have nothing to release.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    internal class TestThumbLoader : IThumbLoader
    {

        private ImageCodecInfo jpegEncoder;
        /// <summary>
        /// Searched by MIME type among the installed encoders and cached; if no JPEG encoder is
        /// found it stays null and the search repeats on the next call.
        /// </summary>
        private ImageCodecInfo JpegEncoder
        {
            get
            {
                if (jpegEncoder == null)
                {
                    var imageEncoders = ImageCodecInfo.GetImageEncoders();

                    var length = imageEncoders.GetLength(0);
                    for (int j = 0; j < length; j++)
                    {
                        if (string.Equals(imageEncoders[j].MimeType.Trim(), "image/jpeg", StringComparison.OrdinalIgnoreCase))
                        {
                            jpegEncoder = imageEncoders[j];
                            break;
                        }
                    }
                }
                return jpegEncoder;
            }
        }


        private Settings settings = new Settings();
        /// <summary>
        /// The maximum thumb size becomes the drawing resolution, replacing the 320x240 default
        /// before any font is sized from it.
        /// </summary>
        public TestThumbLoader(ThumbSize maxSize)
        {
            settings.Resolution = new Size(maxSize.Width, maxSize.Height);
        }

        private readonly object _getThumbLock = new object();
        public void Reset()
        {
        }

        /// <summary>
        /// Renders a fresh image on every call; only the drawing objects in Settings are reused.
        /// </summary>
        public ThumbData GetThumb(Guid cameraId, DateTime requestTime)
        {
            lock (_getThumbLock)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    var bitmapWidth = (int)settings.Resolution.Width;
                    var bitmapHeight = (int)settings.Resolution.Height;
    
    #region some image manipulation
                    using (Image img = new Bitmap(bitmapWidth, bitmapHeight))
                    // draw into a bitmap
                    {
                        Graphics gfx = Graphics.FromImage(img);
                        gfx.FillRectangle(settings.BackgroundBrush, 0, 0, bitmapWidth, bitmapHeight); // draw background

                        // The text tops sit at fixed fractions of the height: for a 120 pixel high
                        // thumb the id is drawn at y 16.8 and the time at y 48.
                        CenterDrawOnGraphics(gfx, cameraId.ToString(), settings.FontSmall, settings.RedBrush, 0.14f * bitmapHeight, ref bitmapWidth, ref bitmapHeight);
                        CenterDrawOnGraphics(gfx, requestTime.ToString(), settings.FontLarge, settings.ForegroundBrush, 0.40f * bitmapHeight, ref bitmapWidth, ref bitmapHeight);
                        // convert final bitmap to jpeg stream
                        img.Save(ms, JpegEncoder, settings.JpegParameters);
                        gfx.Dispose();
                    }
                #endregion // bitmap manipulation
                    // Image time equals request time, so ThumbFetcher's offset check sees a zero
                    // difference.
                    var thumbData = new ThumbData(cameraId, requestTime, requestTime, ms.ToArray(), ThumbData.ErrorFlagEnum.NoError);
                    return thumbData;
                }
            }
        }


        public void Close()
        {
        }

        #region Private static classes and methods

        /// <summary>
        /// Each drawing object is built on first read and then kept, so later changes to Resolution
        /// or the background color do not affect fonts or brushes already created.
        /// </summary>
        class Settings
        {
            public System.Drawing.Size Resolution = new System.Drawing.Size(320, 240);

            private EncoderParameters jpegParameters;

            private int jpegQuality = 90;
            /// <summary>
            /// Setting the quality drops the cached encoder parameters so the next read rebuilds
            /// them with the new value.
            /// </summary>
            public int JpegQuality
            {
                get
                {
                    return jpegQuality;
                }
                set
                {
                    jpegQuality = value;
                    jpegParameters = null;
                }
            }

            public EncoderParameters JpegParameters
            {
                get
                {
                    if (jpegParameters != null) return jpegParameters;
                    jpegParameters = new EncoderParameters(1);
                    jpegParameters.Param[0] = new EncoderParameter(Encoder.Quality, jpegQuality);
                    return jpegParameters;
                }
            }

            public Color BackgroundColor = Color.WhiteSmoke;
            private string backgroundColorString = "white";
            /// <summary>
            /// Maps a color name to BackgroundColor; any name other than blue, green or yellow,
            /// including white, gives WhiteSmoke.
            /// </summary>
            public string BackgroundColorString
            {
                get { return backgroundColorString; }
                set
                {
                    backgroundColorString = value;

                    switch (value)
                    {
                        case "white": BackgroundColor = Color.WhiteSmoke;
                            break;
                        case "blue": BackgroundColor = Color.Blue;
                            break;
                        case "green": BackgroundColor = Color.Green;
                            break;
                        case "yellow": BackgroundColor = Color.Yellow;
                            break;
                        default: BackgroundColor = Color.WhiteSmoke;
                            break;
                    }
                }
            }

            private Font fontSmall;

            public Font FontSmall
            {
                get
                {
                    if (fontSmall == null)
                    {
                        // Integer division happens before the float conversion: 160x120 gives 120
                        // / 25 = 4 points, and 320x240 gives 9.
                        float fontSize = Math.Min(Resolution.Height, Resolution.Width) / 25; // small text
                        fontSmall = new Font("Arial", fontSize);
                    }
                    return fontSmall;
                }
            }

            private Font fontLarge;

            public Font FontLarge
            {
                get
                {
                    if (fontLarge == null)
                    {
                        // Same rule with a divisor of 14: a shorter side of 120 gives 8 and 240
                        // gives 17.
                        float fontSize = Math.Min(Resolution.Height, Resolution.Width) / 14; // Large text
                        fontLarge = new Font("Arial", fontSize);
                    }
                    return fontLarge;
                }
            }

            private SolidBrush backgroundBrush;
            public SolidBrush BackgroundBrush
            {
                get
                {
                    if (backgroundBrush == null)
                    {
                        backgroundBrush = new SolidBrush(BackgroundColor);
                    }
                    return backgroundBrush;
                }
            }

            private SolidBrush foregroundBrush;
            public SolidBrush ForegroundBrush
            {
                get
                {
                    if (foregroundBrush == null)
                    {
                        // Yellow text on a blue background, blue text on any other.
                        foregroundBrush = new SolidBrush(BackgroundColor == Color.Blue ? Color.Yellow : Color.Blue);
                    }
                    return foregroundBrush;
                }
            }

            private SolidBrush redBrush;
            public SolidBrush RedBrush
            {
                get
                {
                    if (redBrush == null)
                    {
                        redBrush = new SolidBrush(Color.Red);
                    }
                    return redBrush;
                }
            }

            private Random random;
            public Random Random
            {
                get
                {
                    if (random == null)
                        random = new Random();
                    return random;
                }
            }
        }

        /// <summary>
        /// Centres horizontally only: x is half the width left over after measuring the text, y is
        /// used as given, and the width and height references are not changed.
        /// </summary>
        private static void CenterDrawOnGraphics(Graphics g, string text, Font font, SolidBrush brush, float y, ref int width, ref int height)
        {
            SizeF measuredSize = g.MeasureString(text, font);
            var x = ((width - measuredSize.Width) / 2); //  x and y just need to be coordinates on the canvas
            g.DrawString(text, font, brush, x, y);
        }

        #endregion // Private static classes and methods
    }
}
