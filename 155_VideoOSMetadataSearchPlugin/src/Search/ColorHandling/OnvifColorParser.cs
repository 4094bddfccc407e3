using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    internal class OnvifColorParser : IOnvifColorParser
    {
        public const string RGBColorspaceLowerCase = "rgb";
        public const string YCbCrColorspaceLowerCase = "ycbcr";

        public bool TryParseColor(string s, IEnumerable<string> colorspaceValues, out Color result)
        {
            result = default;

            // A leading '#' marks a hex color string, which is not ONVIF XML, so it is rejected
            // before the cost of an XML parse.
            if (s == null || s.StartsWith("#"))
            {
                return false;
            }

            int red;
            int green;
            int blue;
            double x;
            double y;
            double z;
            XElement color;

            try
            {
                // Attempt casting the s to an XElement and find a descendent 'Color' node
                color = XElement.Parse($"<ColorCluster>{s}</ColorCluster>").Descendants().FirstOrDefault(c => c.Name.LocalName == "Color");
            }
            catch (XmlException)
            {
                // Is not formatted as ONVIF color
                return false;
            }

            if (color == null)
            {
                return false;
            }

            // Parse each value to a double, specifying an invariant culture in order to get a decimal separator period (.). If one value fails to parse, return false.
            if (!double.TryParse(color.Attribute("X")?.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
            {
                return false;
            }
            if (!double.TryParse(color.Attribute("Y")?.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                return false;
            }
            if (!double.TryParse(color.Attribute("Z")?.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out z))
            {
                return false;
            }

            // Default colorspace is YCbCr
            string colorspace = YCbCrColorspaceLowerCase;

            // Colorspace supplied as an argument? It should be a fallback value: A colorspace value late in the collection takes precedence over one earlier (overrides it)
            if (colorspaceValues != null && colorspaceValues.Count() > 0)
            {
                // Only the last supplied colorspace counts, so an empty collection leaves the
                // YCbCr default in place.
                colorspace = colorspaceValues.Last();
            }

            // Color string also includes colorspace value? They're are the most specific, so they override the optional parameter (last in the collection) and the default YCbCr
            string colorspaceFromString = color.Attribute("Colorspace")?.Value;
            if (!string.IsNullOrEmpty(colorspaceFromString))
            {
                colorspace = colorspaceFromString;
            }

            // The match uses EndsWith, so a namespaced or URI-style colorspace value such as one
            // ending in "/rgb" still matches.
            if (colorspace.ToLowerInvariant().EndsWith(RGBColorspaceLowerCase))
            {
                // RGB colorspace: The values we read are the RGB values.
                red = (int)x;
                green = (int)y;
                blue = (int)z;
            }
            else if (colorspace.ToLowerInvariant().EndsWith(YCbCrColorspaceLowerCase))
            {
                // ONVIF states that A0-C9 is scaling for Y, and A0-AA is used for Cb and Cr; however, 16-235 and 16-240 was observed 
                // in RTSP streams. Other sources were observed to yield values between 0-255.
                //
                // If running into issues with colors, it may be related to this.

                // YCbCr colorspace: Manually calculate the RGB values.
                (red, green, blue) = ConvertToRGB(x, y, z);
            }
            else
            {
                // Failed to parse correct colorspace
                return false;
            }

            // FromArgb throws for components outside 0-255, which the YCbCr conversion can
            // produce, e.g. Y=255 with Cr=255 gives red of about 433.
            try
            {
                // In case the Cb/Cr/Y values are higher than RGB values allow, catch the exception. This will probably never happen, but is a final precaution.
                result = Color.FromArgb(red, green, blue);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Expects full-range 0-255 input with chroma centred on 128; e.g. (128,128,128) gives gray
        /// (128,128,128).
        /// </summary>
        private (int, int, int) ConvertToRGB(double y, double cb, double cr)
        {
            // The color page on Wikipedia, with correct parameter setups, is a trustworthy source for the information regarding the calculation: https://en.wikipedia.org/wiki/YCbCr

            // Y nominal final range: [16,235]
            // Cb nominal final range: [16,240]
            // Cr nominal final range: [16,240]

            // These calculations are from the JPEG ISO standard

            // The following JPEG equations apply to full swing (0–255) YCbCr signals for 8-bit Y’CbCr:
            // Y  =  0 + (0.299   * R) + (0.587    * G) + (0.114   * B)
            // Cb = 128 − (0.168736 * R) − (0.331264 * G) + (0.5     * B)
            // Cr = 128 + (0.5      * R) − (0.418688 * G) − (0.081312 * B)
            // -and-
            // R  =  Y +                      1.402 * (Cr-128)
            // G  =  Y − 0.344136 * (Cb-128)  − 0.714136 * (Cr-128)
            // B  =  Y + 1.772    * (CB-128)

            double red = y + 1.402 * (cr - 128);
            double green = y - 0.344136 * (cb - 128) - 0.714136 * (cr - 128);
            double blue = y + 1.772 * (cb - 128);
            // Results are truncated, not rounded or clamped; out-of-range values are left for the
            // caller to reject.
            return ((int)red, (int)green, (int)blue);
        }
    }
}
