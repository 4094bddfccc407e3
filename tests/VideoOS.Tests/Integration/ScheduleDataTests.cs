/*
 * Writes a ScheduleData under a "schedule" element with ToXml and parses that text back with
 * FromXml. It checks that a default schedule's own output reads back with the same frequency type
 * and interval.
 */
using System.Text;
using System.Xml;
using VideoOS.Common.Integration;
using Xunit;

namespace VideoOS.Tests.Integration
{
    public class ScheduleDataTests
    {
        [Fact]
        public void ADefaultScheduleReadsBackFromItsOwnXml()
        {
            // The default weekly schedule has no subday type, so it writes an empty subday element.
            var schedule = new ScheduleData { FrequencyInterval = 65 };
            var text = new StringBuilder();
            // The XML declaration is omitted, so the string holds only the element that ToXml
            // writes.
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                // The writer is disposed before the text is read, which flushes everything into
                // the StringBuilder.
                schedule.ToXml(writer, "schedule");
            }

            ScheduleData read = ScheduleData.FromXml(text.ToString());

            Assert.Equal(schedule.FrequencyType, read.FrequencyType);
            Assert.Equal(65, read.FrequencyInterval);
        }
    }
}
