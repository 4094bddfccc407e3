/*
 * Request parameters for a license plate list lookup, sent as XML text. Serialize writes them with
 * the shared serializer, and Deserialize reads them back. MessageCommunication deserializes them
 * from message.Data and passes site, plate and list ID to the server lookup.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.LPRPlugin.Communication
{
    /// <summary>
    /// Parameters for license plate list properties request
    /// </summary>
    public class GetLicensePlateListPropertiesParams
    {
        /// <summary>
        /// Built once per type and shared by all instances and both methods, so the XmlSerializer
        /// is not created on every call.
        /// </summary>
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetLicensePlateListPropertiesParams));

        #region Public properties

        /// <summary>LicensePlate</summary>
        public string LicensePlate { get; set; }

        /// <summary> ListId</summary>
        public Guid ListId { get; set; }

        /// <summary>SiteId</summary>
        public Guid SiteId { get; set; }

        #endregion

        /// <summary>
        /// Serialize object
        /// </summary>
        /// <returns>Serialized string</returns>
        public string Serialize()
        {
            // The invariant culture keeps the writer's formatting independent of the user's
            // locale.
            using (StringWriter textWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(textWriter, this);
                return textWriter.ToString();
            }
        }

        ///<summary>Deserialize </summary>
        ///<param name="value">Value to deserialize</param>
        ///<returns>The deserialized object</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static GetLicensePlateListPropertiesParams Deserialize(string value)
        {
            // A null string makes StringReader throw, and malformed XML makes Deserialize throw.
            // Both are caught, so the caller gets null in either case.
            GetLicensePlateListPropertiesParams result = null;
            try
            {
                using (StringReader textReader = new StringReader(value))
                {
                    result = (GetLicensePlateListPropertiesParams)_xmlSerializer.Deserialize(textReader);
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
