/*
 * Converts the reply to a set-search-filter request to and from XML text. It has no public
 * members, so serializing writes only an empty root element.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.LPRPlugin.Communication
{
    /// <summary>
    /// Response to set search filter request
    /// </summary>
    public class SetSearchFilterResponse
    {
        /// <summary>
        /// One serializer shared across all calls.
        /// </summary>
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(SetSearchFilterResponse));

        /// <summary>
        /// Serialize object
        /// </summary>
        /// <returns>Serialized string</returns>
        public string Serialize()
        {
            using (StringWriter textWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(textWriter, this);
                return textWriter.ToString();
            }
        }

        ///<summary>Deserialize </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static SetSearchFilterResponse Deserialize(string value)
        {
            // Stays null if reading fails, since every exception is swallowed.
            SetSearchFilterResponse result = null;
            try
            {
                using (StringReader textReader = new StringReader(value))
                {
                    result = (SetSearchFilterResponse)_xmlSerializer.Deserialize(textReader);
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
