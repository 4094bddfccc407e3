/*
 * Holds the result of parsing one legacy log message XML: its version and culture strings, its
 * category and source type lists, and its parsed entries.
 */
using System.Collections.Generic;
using VideoOS.LogServer.Communication.Legacy.Registration.Data.Serialization;

namespace VideoOS.LogServer.Communication.Legacy.Registration.Data
{
    public class LegacyMessageXml
    {
        public IEnumerable<Entry> Entries { get; set; }
        public string Version { get; set; }
        public string Culture { get; set; }
        public IEnumerable<LegacyLogMessageEnumEntry> Categories { get; set; }
        public IEnumerable<LegacyLogMessageEnumEntry> SourceTypes { get; set; }
    }
}
