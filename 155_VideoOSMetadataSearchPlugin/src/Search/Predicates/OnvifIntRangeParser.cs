/*
 * Parses an ONVIF IntRange XML fragment holding optional Min and Max elements into an (int, int)
 * tuple.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
    class OnvifIntRangeParser : IOnvifIntRangeParser
    {
        public bool TryParseIntRange(string xmlString, out (int, int) result)
        {
            // Missing bounds stay open: without Min the low end is int.MinValue, and without Max
            // the high end is int.MaxValue.
            result = (int.MinValue, int.MaxValue);

            if (string.IsNullOrEmpty(xmlString))
            {
                return false;
            }

            XElement xml;

            try
            {
                // Wrapping in a Range root lets sibling Min and Max elements form valid XML;
                // malformed input returns false.
                xml = XElement.Parse("<Range>" + xmlString + "</Range>");
            }
            catch (XmlException)
            {
                return false;
            }

            // Elements are matched at any depth by local name; for example
            // <Min>3</Min><Max>7</Max> gives (3, 7), and a non-integer bound returns false.
            foreach (var xe in xml.Descendants())
            {
                if (xe.Name.LocalName == "Min")
                {
                    if (int.TryParse(xe.Value, out result.Item1))
                    {
                        continue;
                    }

                    return false;
                }

                if (xe.Name.LocalName == "Max" && !int.TryParse(xe.Value, out result.Item2))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
