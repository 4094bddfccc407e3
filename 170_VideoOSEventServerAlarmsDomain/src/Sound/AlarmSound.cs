/*
 * Holds a named alarm sound as XML and returns the text of its base64 payload.
 */
using System;
using System.IO;
using System.Xml;

namespace VideoOS.EventServer.Alarms.Domain.Sound
{
    public class AlarmSound
    {
        public string Name { get; set; }
        public Guid Id { get; set; }
        public string SoundXml { get; set; }
        public string ReadBase64Sound()
        {
            if (SoundXml == null)
                return null;
            // External resolution is turned off on both the document and the reader. The result is
            // null when SoundXml is null or when no base64 element lies under a sound element.
            var doc = new XmlDocument() { XmlResolver = null };
            var reader = XmlReader.Create(new StringReader(SoundXml), new XmlReaderSettings() { XmlResolver = null });
            doc.Load(reader);
            return doc.SelectSingleNode(@"//sound//base64")?.InnerXml;
        }
    }
}
