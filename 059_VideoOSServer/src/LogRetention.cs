/*
 * Holds retention limits, a maximum entry count and a number of days, for the system, audit and
 * rule log groups, and writes them as XML with one group element for each. The constructor copies
 * the 50000 and 30 defaults into each group object. GetLogRetentionAsXml reads only the group
 * objects, so the top-level MaxNumberOfLogEntries and DaysToKeepLogEntries reach the output only
 * through that first copy.
 */
using System.IO;
using System.Xml;
using System.Globalization;
using System.Text;

namespace VideoOS.Server
{
    /// <summary>
    /// This class holds the log maximum age and count per log group
    /// and creates the retention settings as Xml.
    /// </summary>
    internal sealed class LogRetention
    {
        private const string LogRetentionXmlRootName = "retentiontime";

        #region Public methods
        /// <summary>
        /// Initialize default LogRetention values. 
        /// </summary>
        public LogRetention()
        {
            // Set default retention time to 50K and 30 days.
            MaxNumberOfLogEntries = 50000;
            // The group objects get copies of these long values, so changing the top-level
            // properties later leaves the groups as they were.
            DaysToKeepLogEntries = 30;

            SystemLogRetention = new SystemLogRetentionData
            {
                MaxNumberOfLogEntries = MaxNumberOfLogEntries,
                DaysToKeepLogEntries = DaysToKeepLogEntries
            };

            AuditLogRetention = new AuditLogRetentionData
            {
                MaxNumberOfLogEntries = MaxNumberOfLogEntries,
                DaysToKeepLogEntries = DaysToKeepLogEntries
            };

            RuleLogRetention = new RuleLogRetentionData
            {
                MaxNumberOfLogEntries = MaxNumberOfLogEntries,
                DaysToKeepLogEntries = DaysToKeepLogEntries
            };
        }

        public long MaxNumberOfLogEntries { get; set; }
        public long DaysToKeepLogEntries { get; set; }
        public SystemLogRetentionData SystemLogRetention { get; set; }
        public AuditLogRetentionData AuditLogRetention { get; set; }
        public RuleLogRetentionData RuleLogRetention { get; set; }

        /// <summary>
        /// Writes one maxage element, for example days="30" count="50000" with the defaults.
        /// Numbers use the invariant culture so they never pick up culture-specific formatting.
        /// </summary>
        private static void WriteMaxageAsXml(XmlWriter wr, long MaxNumberOfLogEntries, long DaysToKeepLogEntries)
        {
            wr.WriteStartElement("maxage");
            wr.WriteAttributeString("days", DaysToKeepLogEntries.ToString(CultureInfo.InvariantCulture));
            wr.WriteAttributeString("count", MaxNumberOfLogEntries.ToString(CultureInfo.InvariantCulture));
            wr.WriteEndElement();
        }

        /// <summary>
        /// Wraps the maxage element in a group element whose name attribute is system, audit or
        /// rule.
        /// </summary>
        private static void WriteGroupAsXml(XmlWriter wr, string name, long MaxNumberOfLogEntries, long DaysToKeepLogEntries)
        {
            wr.WriteStartElement("group");
            wr.WriteAttributeString("name", name);
            WriteMaxageAsXml(wr, MaxNumberOfLogEntries, DaysToKeepLogEntries);
            wr.WriteEndElement();
        }

        /// <summary>
        /// Creates spcified Xml config data from values in memory.
        /// </summary>
        public string GetLogRetentionAsXml()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings {Indent = true};

            // The writer targets a StringWriter, so the default XML declaration names utf-16 as
            // the encoding. Each group property must be non-null here, and groups are written in
            // the fixed order system, audit, rule.
            using (XmlWriter writer = XmlWriter.Create(new StringWriter(sb, CultureInfo.InvariantCulture), settings))
            {
                writer.WriteStartElement(LogRetentionXmlRootName);
                WriteGroupAsXml(writer, "system", this.SystemLogRetention.MaxNumberOfLogEntries, this.SystemLogRetention.DaysToKeepLogEntries);
                WriteGroupAsXml(writer, "audit", this.AuditLogRetention.MaxNumberOfLogEntries, this.AuditLogRetention.DaysToKeepLogEntries);
                WriteGroupAsXml(writer, "rule", this.RuleLogRetention.MaxNumberOfLogEntries, this.RuleLogRetention.DaysToKeepLogEntries);
                writer.WriteEndElement();
                // Closing flushes buffered output into the StringBuilder before sb is read.
                writer.Close();
            }
            return sb.ToString();
        }

        #endregion
    }


    internal sealed class SystemLogRetentionData
    {
        public long MaxNumberOfLogEntries { get; set; }
        public long DaysToKeepLogEntries { get; set; }
    }

    internal sealed class AuditLogRetentionData
    {
        public long MaxNumberOfLogEntries { get; set; }
        public long DaysToKeepLogEntries { get; set; }
    }

    internal sealed class RuleLogRetentionData
    {
        public long MaxNumberOfLogEntries { get; set; }
        public long DaysToKeepLogEntries { get; set; }
    }
}
