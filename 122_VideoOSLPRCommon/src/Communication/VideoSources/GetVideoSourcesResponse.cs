/*
 * Response carrying a list of video source descriptions plus a flag named RetrievalInProgress,
 * converted to and from XML text. The static serializer is created once with VideoSourceInfo
 * registered as an extra known type for the list items. Deserialize prohibits DTDs, sets no
 * resolver, and swallows every exception, so null means the text could not be read; a readable
 * response may still have a null list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.LPR.Common.Communication.Info;

namespace VideoOS.LPR.Common.Communication.VideoSources
{
    public class GetVideoSourcesResponse
    {
        private static readonly XmlSerializer _xmlSerializer = new XmlSerializer(typeof(GetVideoSourcesResponse), new[] { typeof(VideoSourceInfo) });

        public List<VideoSourceInfo> VideoSourceInfos { get; set; }
        public bool RetrievalInProgress { get; set; }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
            {
                _xmlSerializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }

        public static GetVideoSourcesResponse Deserialize(string value)
        {
            GetVideoSourcesResponse obj = null;
            try
            {
                using (var stringReader = new StringReader(value))
                {
                    using (var xmlReader = new XmlTextReader(stringReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
                    {
                        obj = (GetVideoSourcesResponse)_xmlSerializer.Deserialize(xmlReader);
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
