/*
 * Response carrying a list of site descriptions, converted to and from XML text. The static
 * serializer is built once and knows SiteInfo as an additional type for the list entries. Reading
 * prohibits DTDs and sets no resolver. Every exception is caught and turned into a null return, so
 * a null result means unreadable input, while an empty or missing list is a separate case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.LPR.Common.Communication.Info;

namespace VideoOS.LPR.Common.Communication.Sites
{
    public class GetSitesResponse
    {
        private static readonly XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetSitesResponse), new [] { typeof(SiteInfo) });

        public List<SiteInfo> SiteInfos { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        public static GetSitesResponse Deserialize(string value)
        {
            GetSitesResponse obj = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    using (var xmlReader = new XmlTextReader(stringReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
                    {
                        obj = (GetSitesResponse)_xmlSerializer.Deserialize(xmlReader);
                    }
                }
            }
            catch (Exception)
            {
                //Nothing
            }
            return obj;
        }
    }
}
