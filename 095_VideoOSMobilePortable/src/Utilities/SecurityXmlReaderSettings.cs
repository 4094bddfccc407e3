/*
 * Builds fresh XML reader settings that reject any DTD, so one caller's edits never reach another
 * reader.
 */
using System.Xml;

namespace VideoOS.Mobile.Portable.Utilities
{
    public static class SecurityXmlReaderSettings
    {
        public static XmlReaderSettings Settings => new XmlReaderSettings
        {
            CheckCharacters = true,
            DtdProcessing = DtdProcessing.Prohibit,
            MaxCharactersFromEntities = 1024
        };
    }
}
