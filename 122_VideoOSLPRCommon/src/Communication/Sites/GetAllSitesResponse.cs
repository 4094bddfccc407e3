/*
 * Carries a list of site descriptions as a response and turns it into XML text and back. The
 * shared static serializer is created once, with SiteInfo registered as an extra known type for
 * the list items. Deserialize reads with DTD processing prohibited and no resolver, and swallows
 * every exception, so a null result means the input could not be read. The list property itself
 * may also be null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.LPR.Common.Communication.Info;

namespace VideoOS.LPR.Common.Communication.Sites
{
    public class GetAllSitesResponse
    {
        private static readonly XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetAllSitesResponse), new [] { typeof(SiteInfo) });

        public List<SiteInfo> SiteInfos { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        public static GetAllSitesResponse Deserialize(string value)
        {
            GetAllSitesResponse obj = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    using (var xmlReader = new XmlTextReader(stringReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
                    {
                        obj = (GetAllSitesResponse)_xmlSerializer.Deserialize(xmlReader);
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
