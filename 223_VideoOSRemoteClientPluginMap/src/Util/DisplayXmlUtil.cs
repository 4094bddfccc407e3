using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.EventServer.Communication.Map.Client;
using System.Globalization;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.Plugin.Map.Util
{
    /// <summary>
    /// Reads and derives how a map item is sized from its display XML. Values are parsed with en-US
    /// so a saved "12.5" means the same on every regional setting.
    /// </summary>
    internal class DisplayXmlUtil
    {
        static CultureInfo _cultureInfoEnglish = new CultureInfo("en-US", false);

        private DisplayXmlUtil()
        {
        }

        /// <summary>
        /// Returns the stored icon size index, or 0 when the element is missing or not an integer.
        /// Any thrown exception, including a null ve, falls back to 0, which IconSize maps to 64.
        /// </summary>
        internal static int GetIconSizeIndexFromDisplayXml(VisualElement ve)
        {
            int val = 0;
            try
            {
                val = Int32.Parse(XMLHandling.ReadSingleXMLElement(ve.DisplayXML, Constants.IconSizeIndexXMLElementName),
                    _cultureInfoEnglish);
            }
            catch (Exception)
            {
                //if parsing fails, just return default value
                val = 0;
            }

            return val;
        }

        /// <summary>
        /// Get the iconSize from the index.
        /// </summary>
        /// <param name="iconSizeIndex">One of the index values 0 <= n < 6 </param>
        /// <returns>¨One of the size values 64, 48, 32, 24, 16, 8</returns>
        internal static int IconSize(int iconSizeIndex)
        {
            int val = 64; //default value
            switch
                (iconSizeIndex)
            {
                case 0:
                    val = 64;
                    break;
                case 1:
                    val = 48;
                    break;
                case 2:
                    val = 32;
                    break;
                case 3:
                    val = 24;
                    break;
                case 4:
                    val = 16;
                    break;
                case 5:
                    val = 8;
                    break;
                default: break;
            }

            return val;
        }

        /// <summary>
        /// The control is always square: both sides come from the same index, so index 2 gives a 32
        /// by 32 size.
        /// </summary>
        internal static Size GetControlSize(VisualElement ve)
        {
            Size returnSize = new Size();
            int iconSizeIndex = GetIconSizeIndexFromDisplayXml(ve);
            returnSize.Width = IconSize(iconSizeIndex);
            returnSize.Height = IconSize(iconSizeIndex);
            return returnSize;
        }

        /// <summary>
        /// Returns true only when a stored width below the map's width was read. On false, result
        /// still holds the icon width, so callers can use it either way.
        /// </summary>
        internal static bool ConvertWidth(VisualElement ve, Image mapImage, out double result)
        {
            // Passing -1 as the height limit has no effect here, because only maxWidth is checked
            // when convertWidth is true.
            return ConvertWidthOrHeight(ve, true, MaxWidth(mapImage), -1, out result);
        }

        internal static bool ConvertHeight(VisualElement ve, Image mapImage, out double result)
        {
            return ConvertWidthOrHeight(ve, false, -1, MaxHeight(mapImage), out result);
        }

        /// <summary>
        /// Uses the laid-out width when it is set and not zero, otherwise the image source width.
        /// With no image or source, Double.MaxValue lets any parsed width pass the limit check.
        /// </summary>
        private static double MaxWidth(Image mapImage)
        {
            if (mapImage != null)
            {
                // ActualWidth is 0 before layout has run, so the source size stands in until the
                // image has been measured.
                if (!Double.IsNaN(mapImage.ActualWidth) &&
                    Math.Abs(mapImage.ActualWidth - 0.0d) > Double.Epsilon)
                {
                    return mapImage.ActualWidth;
                }
                else if (mapImage.Source != null)
                {
                    return mapImage.Source.Width;
                }
            }

            return Double.MaxValue;
        }

        private static double MaxHeight(Image mapImage)
        {
            if (mapImage != null)
            {
                if (!Double.IsNaN(mapImage.ActualHeight) &&
                    Math.Abs(mapImage.ActualHeight - 0.0d) > Double.Epsilon)
                {
                    return mapImage.ActualHeight;
                }
                else if (mapImage.Source != null)
                {
                    return mapImage.Source.Height;
                }
            }

            return Double.MaxValue;
        }


        /// <summary>
        /// Try to convert DisplayXML to Width element. If the value does not exist, or for some reason cannot be parsed, the Width of the icon size is returned. 
        /// </summary>
        /// <returns>Return true if sucessful, otherwise false.</returns>
        private static bool ConvertWidthOrHeight(VisualElement ve, bool convertWidth, double maxWidth, double maxHeight,
            out double result)
        {
            // The icon size is computed before the null check because it is the fallback result on
            // every failing path.
            Size iconSize = GetControlSize(ve);
            if (ve != null)
            {
                String displayXMLValue;
                if (convertWidth)
                {
                    displayXMLValue = XMLHandling.ReadSingleXMLElement(ve.DisplayXML, Constants.ControlWidthXMLElementName);
                }
                else
                {
                    displayXMLValue = XMLHandling.ReadSingleXMLElement(ve.DisplayXML, Constants.ControlHeightXMLElementName);
                }

                if (!String.IsNullOrWhiteSpace(displayXMLValue))
                {
                    double resultValue;

                    // Convert commas to decimal points
                    //The original admin specifed value in display xml could have used a "," instead of a ".",
                    // leading to an error when converting the read value into a double. Taking place on
                    // computers in a Sweden region.
                    int removePosition = displayXMLValue.IndexOf(',');
                    // A comma placed before a point, as in "1.234,5", is treated as the decimal
                    // mark. When the point comes first, as in "1,234.5", the string is left
                    // unchanged for the parse.
                    if (removePosition != -1)
                    {
                        // If the DisplayXMLValue have decimal commas instead of decimal points, they will be converted
                        int pointPosition = displayXMLValue.IndexOf('.');
                        if (pointPosition == -1 || removePosition >= pointPosition)
                        {
                            if (pointPosition != -1)
                            {
                                // Turns "1.234,5" into "1,234,5" and then into "1,234.5", which
                                // en-US parses as 1234.5. A lone comma, as in "12,5", becomes
                                // "12.5".
                                displayXMLValue = displayXMLValue.Replace('.', ',');
                            }
                            // If the DisplayXMLValue have decimal points instead of decimal commas AND /
                            // thousand separators instead of thousand separators, they will be switched 
                            // around as well, leading to the . being interpretted as a decimal sign
                            displayXMLValue = displayXMLValue.Remove(removePosition, 1);
                            displayXMLValue = displayXMLValue.Insert(removePosition, ".");
                        }
                    }

                    // NumberStyles.Any accepts thousands separators, currency signs and exponents,
                    // so "1,234.5" parses to 1234.5 under en-US.
                    if (Double.TryParse(displayXMLValue, NumberStyles.Any, _cultureInfoEnglish, out resultValue))
                    {
                        // The limit is exclusive, so a value equal to the map size is rejected and
                        // the icon size is used.
                        if (convertWidth && resultValue < maxWidth)
                        {
                            result = resultValue;
                            return true;
                        }
                        else if (!convertWidth && resultValue < maxHeight)
                        {
                            result = resultValue;
                            return true;
                        }
                        else
                        {
                            var constLogger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
                            constLogger.LogError("MAP: A saved width or height was larger then the map. Was width converted: {ConvertWidth}. This was saved xml string: {XmlValue} This was the converted value: {ConvertWidthOrHeight}", convertWidth, displayXMLValue, resultValue);
                        }
                    }
                    else
                    {
                        var constLogger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
                        constLogger.LogError("MAP: A saved width or height could not be converted correctly. Was width converted: {ConvertWidth}. This was the xml string: {XmlValue}", convertWidth, displayXMLValue);
                    }
                }
            }

            // If it was not possible to read the value from the displayXML, use default value.
            if (convertWidth)
            {
                result = iconSize.Width;
            }
            else
            {
                result = iconSize.Height;
            }

            return false;
        }
    }
}
