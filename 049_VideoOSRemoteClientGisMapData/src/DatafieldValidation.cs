using System;
using System.Windows.Media;

namespace VideoOS.RemoteClient.GisMapData
{
    public static class DatafieldValidation
    {
        /// <summary>
        /// Validates and normalizes a color string.
        /// </summary>
        /// <param name="color">The color string to validate (e.g., "#FF0000", "Red").</param>
        /// <param name="defaultColor">Default color to return if validation fails.</param>
        /// <returns>Normalized color string or default if invalid.</returns>
        public static string ValidateColor(this string color, string defaultColor)
        {
            try
            {
                // Parse the color string
                Color parsedColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(color);

                // Return normalized hex representation
                return parsedColor.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return defaultColor;
            }
            catch (NullReferenceException)
            {
                return defaultColor;
            }
        }
    }
}
