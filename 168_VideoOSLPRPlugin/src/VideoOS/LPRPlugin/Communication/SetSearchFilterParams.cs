/*
 * Carries a license plate and country code as XML text to set a search filter.
 * MessageCommunication deserializes it from message.Data and passes both values to the workspace
 * control's SetSearchFilter. Serialize and Deserialize share one static serializer.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.LPRPlugin.Communication
{
    /// <summary>
    /// Request to set a search filter on the LPR Search tab.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Lpr", Justification = "LPR is the name by which this product is known")]
    public class SetSearchFilterParams
    {
        /// <summary>
        /// Created once and reused by Serialize and Deserialize.
        /// </summary>
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(SetSearchFilterParams));

        #region Public properties

        /// <summary>License plate</summary>
        public string LicensePlate { get; set; }

        /// <summary>Country code of this license plate</summary>
        public string CountryCode { get; set; }

        #endregion

        /// <summary>
        /// Serialize object
        /// </summary>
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
        public static SetSearchFilterParams Deserialize(string value)
        {
            // Returns null for null or malformed input, since all exceptions are caught. A caller
            // reading LicensePlate must handle that null.
            SetSearchFilterParams searchFilterParams = null;
            try
            {
                using (StringReader textReader = new StringReader(value))
                {
                    searchFilterParams = (SetSearchFilterParams)_xmlSerializer.Deserialize(textReader);
                }
            }
            catch (Exception)
            {
            }
            return searchFilterParams;
        }
    }
}
