/*
 * Request parameter naming one site by id, convertible to XML text and back. All calls share one
 * static serializer for the type, and output is written with invariant culture. Deserialize
 * prohibits DTDs, uses no resolver, and catches every exception, returning null for null,
 * malformed or mismatched input, so the caller must handle a null result.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.LPR.Common.Communication.VideoSources
{
    public class GetVideoSourcesParams
    {
        private static readonly XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetVideoSourcesParams));

        public Guid SiteId { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        public static GetVideoSourcesParams Deserialize(string value)
        {
            GetVideoSourcesParams getRulesParams = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    using (var xmlReader = new XmlTextReader(stringReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
                    {
                        getRulesParams = (GetVideoSourcesParams)_xmlSerializer.Deserialize(xmlReader);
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
