using System;
using System.Text;
using System.Globalization;

namespace VideoOS.EventServer.DB.Utils
{
    /// <summary>
    /// Class that converts from built in types to xml document representation.
    /// Current supported xml layout is pretty simple and one can easily construct such expression without putting 
    /// special considerations to how to conform any specific xml schemas. Future version of this class
    /// may however change the exact method in which that conversion is done to enable future more complex schemas.
    /// Please don't rely on the detailed outcome of the API, but only use the its purpose for Sql Server stored procedures,
    /// openxml parsing support.
    /// </summary>
    public static class ToXmlConverters
    {
        /// <summary>
        /// Converts a string of SIDs into a xml string
        /// </summary>
        /// <param name="sids">List of SIDs</param>
        /// <returns>XmlString</returns>
        public static string SidsToXml(this string[] sids)
        {
            // Null input is rejected, while an empty array yields "<SIDs></SIDs>".
            if (sids == null)
            {
                throw new ArgumentNullException("sids");
            }

            StringBuilder xmlString = new StringBuilder("<SIDs>");

            foreach (string sid in sids)
            {
                // Values are inserted as they are, with no XML escaping, so any SID containing
                // markup characters changes the document structure.
                xmlString.AppendFormat(CultureInfo.InvariantCulture, "<SID>{0}</SID>", sid);
            }

            xmlString.Append("</SIDs>");
            return xmlString.ToString();
        }

        /// <summary>
        /// Converts an Guid array into a xml string
        /// </summary>
        /// <param name="ids">Array of Guids</param>
        /// <returns>XmlString</returns>
        public static string IdsToXml(this Guid[] ids)
        {
            if (ids == null)
            {
                throw new ArgumentNullException("ids");
            }

            StringBuilder xmlString = new StringBuilder("<Ids>");

            foreach (Guid id in ids)
            {
                // Guid.ToString gives the lower case hyphenated form, for example
                // 00000000-0000-0000-0000-000000000000.
                xmlString.AppendFormat(CultureInfo.InvariantCulture, "<Id>{0}</Id>", id.ToString());
            }

            xmlString.Append("</Ids>");
            return xmlString.ToString();
        }

        /// <summary>
        /// Converts an array of Guid string representations, of which are assumed to be in normalized form. i.e. lower case, no "{}" parentheses.
        /// </summary>
        /// <param name="ids">String representation of guids</param>
        /// <returns>Xml string of the Guids</returns>
        public static string IdsToXml(this string[] ids)
        {
            // Null input is rejected, while an empty array yields "<Ids></Ids>".
            if (ids == null)
            {
                throw new ArgumentNullException("ids");
            }

            string xmlString = "<Ids>";

            foreach (string id in ids)
            {
                // Strings are concatenated without escaping or validation, so callers must pass
                // already normalized guid text.
                xmlString = xmlString + "<Id>" + id + "</Id>";
            }

            xmlString = xmlString + "</Ids>";
            return xmlString;
        }
    }
}
