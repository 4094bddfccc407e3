/*
 * Request parameter holding a single site id, with round-tripping through XML text. Serialization
 * uses one static serializer for the type and an invariant-culture writer. Deserialization rejects
 * DTDs and has no resolver. Any exception, including one from a null or badly formed string, is
 * caught, and null is returned, so callers must check for null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.LPR.Common.Communication.Sites
{
    public class GetSitesParams
    {
        private static readonly XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetSitesParams));

        public Guid SiteId { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        public static GetSitesParams Deserialize(string value)
        {
            GetSitesParams getRulesParams = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    using (var xmlReader = new XmlTextReader(stringReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
                    {
                        getRulesParams = (GetSitesParams)_xmlSerializer.Deserialize(xmlReader);
                    }
                }
            }
            catch (Exception)
            {
                //Nothing
            }
            return getRulesParams;
        }
    }
}
