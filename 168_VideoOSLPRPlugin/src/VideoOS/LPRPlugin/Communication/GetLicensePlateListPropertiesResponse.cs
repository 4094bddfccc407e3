/*
 * The reply to a plate list property lookup: a list of key/value pairs carried as XML.
 * MessageCommunication fills PropertyInfos from the lookup result and returns Serialize's text.
 * Deserialize turns such text back into an object, or into null when it cannot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;

namespace VideoOS.LPRPlugin.Communication
{
    /// <summary>
    /// Information about the license plate.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Name is hard to change")]
    public class GetLicensePlateListPropertiesResponse
    {
        /// <summary> Property Infos</summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Xml Serializer requirement")]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public List<PropertyInfo> PropertyInfos { get; set; }

        /// <summary>
        /// PropertyInfo is passed as an extra type so that this one shared serializer handles the
        /// items of PropertyInfos.
        /// </summary>
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetLicensePlateListPropertiesResponse), new [] { typeof(PropertyInfo)});

        /// <summary>
        /// Serialize object
        /// </summary>
        /// <returns>Serialized string</returns>
        public string Serialize()
        {
            // Written with the invariant culture so the XML does not vary with the machine's
            // locale.
            using (StringWriter textWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(textWriter, this);
                return textWriter.ToString();
            }
        }

        ///<summary>Deserialize </summary>
        ///<param name="value">Value to deserialize</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetLicensePlateListPropertiesResponse Deserialize(string value)
        {
            // Any exception, including the one StringReader throws for a null string, is
            // swallowed, and the method returns null.
            GetLicensePlateListPropertiesResponse result = null;
            try
            {
                using (StringReader textReader = new StringReader(value))
                {
                    result = (GetLicensePlateListPropertiesResponse)_xmlSerializer.Deserialize(textReader);
                    textReader.Close();
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
