/*
 * Builds a configuration report with a section heading, a standard table and a key-value section
 * table, and saves it as a PDF. The test then searches the file's text-showing operators for the
 * expected strings. The file is read as ISO-8859-1, so each byte maps to one character and the
 * regex sees the raw content.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using VideoOS.Common.Controls.Reporting;
using Xunit;

namespace VideoOS.Tests.Controls
{
    public class ConfigurationReportTests
    {
        /// <summary>The strings that the PDF's content streams show, unescaped.</summary>
        private static List<string> ShownTexts(string path)
        {
            string pdf = File.ReadAllText(path, Encoding.GetEncoding("ISO-8859-1"));
            var texts = new List<string>();
            // The pattern matches a parenthesized PDF string followed by the Tj operator and
            // allows backslash escapes inside. The replace then drops each escaping backslash, so
            // "Archive \(local\)" reads as "Archive (local)". Text that is not written as literal
            // strings in the raw file is not found.
            foreach (Match match in Regex.Matches(pdf, @"\(((?:\\.|[^\\)])*)\) Tj"))
                texts.Add(Regex.Replace(match.Groups[1].Value, @"\\(.)", "$1"));
            return texts;
        }

        [Fact]
        public void Save_WritesTheSectionsAndTheRowsOfItsTables()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            try
            {
                var cameras = new StandardTable();
                cameras.SetHeaders("Name", "Address");
                cameras.AddRow("Camera 1", "10.0.0.1");
                cameras.AddRow("Camera 2", "10.0.0.2");
                var storage = new KeyValueSectionsTable();
                storage.AddSection("Archive (local)");
                storage.AddRow("Retention:", "7 days");

                using (var report = new ConfigurationReport(new PageSettings { FontFamily = "Helvetica" }))
                {
                    report.AddSection("Recording servers");
                    report.AddTable(cameras);
                    report.AddTable(storage);
                    report.Save(path);
                }

                List<string> texts = ShownTexts(path);
                Assert.Contains("Recording servers", texts);
                Assert.Contains("Address", texts);
                Assert.Contains("Camera 2", texts);
                Assert.Contains("10.0.0.2", texts);
                Assert.Contains("Archive (local)", texts);
                Assert.Contains("Retention:", texts);
                Assert.Contains("7 days", texts);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
