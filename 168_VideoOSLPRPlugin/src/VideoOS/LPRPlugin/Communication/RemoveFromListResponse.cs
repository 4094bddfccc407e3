/*
 * Converts a reply to a remove-from-list request to and from XML text. The class declares no
 * public fields or properties, so its XML holds only an empty root element.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.LPRPlugin.Communication
{
    /// <summary>
    /// Response to RemoveFromListRequest
    /// </summary>
    public class RemoveFromListResponse
    {
        /// <summary>
        /// One serializer shared by every call of both methods.
        /// </summary>
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(RemoveFromListResponse));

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
        public static RemoveFromListResponse Deserialize(string value)
        {
            // Stays null when the input is null or cannot be parsed, because every exception is
            // caught below.
            RemoveFromListResponse result = null;
            try
            {
                using (StringReader textReader = new StringReader(value))
                {
                    result = (RemoveFromListResponse)_xmlSerializer.Deserialize(textReader);
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
