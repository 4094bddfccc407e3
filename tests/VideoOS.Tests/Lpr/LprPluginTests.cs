/*
 * Tests the LPR match list CSV round trip, a video source's list setting and the search filters.
 * Import parses a temporary file with LicensePlateCsvParser and keys the plates by registration
 * number. Export writes each plate followed by its field values in display order. This makes each
 * export readable by Import again. The search tests build filters and read back the groups of
 * conditions they produce.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using System.Text;
using CsvHelper;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.PlateList;
using VideoOS.SearchAgents.LPR.SearchAgent;
using LogicalOperator = VideoOS.EventServer.Communication.AlarmClient.LogicalOperator;
using SearchOperator = VideoOS.EventServer.Communication.AlarmClient.SearchOperator;
using Xunit;

namespace VideoOS.Tests.Lpr
{
    /// <summary>
    /// The admin client's match list import (168): the wizard's preview and import pages read the
    /// chosen file with LicensePlateCsvParser and hand its plates, by registration number, to the
    /// list manager. The export page writes each plate as its registration number and its fields
    /// in display order, the form that is read here.
    /// </summary>
    public class LprPluginTests
    {
        /// <summary>
        /// Column index and display order are crossed: Make is column 1 but shown first, and Colour
        /// is column 0 but shown second.
        /// </summary>
        private static readonly LicensePlatePropertyDefinition[] Fields =
        {
            new LicensePlatePropertyDefinition { Name = "Colour", ColumnIndex = 0, DisplayOrder = 1 },
            new LicensePlatePropertyDefinition { Name = "Make", ColumnIndex = 1, DisplayOrder = 0 },
        };

        /// <summary>
        /// Keying by registration number means a later line with the same number replaces the
        /// earlier plate.
        /// </summary>
        private static List<LicensePlateInfo> Import(string text)
        {
            var file = new FileInfo(Path.GetTempFileName());
            File.WriteAllText(file.FullName, text);
            try
            {
                using (var reader = file.OpenText())
                {
                    var plates = new Dictionary<string, LicensePlateInfo>();
                    foreach (var plate in new LicensePlateCsvParser(Fields).ReadAll(reader))
                        plates[plate.LicensePlate.RegistrationNumber] = plate;
                    return plates.Values.ToList();
                }
            }
            finally
            {
                // The temporary file is deleted even when parsing throws.
                file.Delete();
            }
        }

        private static string Export(IEnumerable<LicensePlateInfo> plates)
        {
            // The export page's record: the plate, then each field's value in display order.
            return string.Concat(plates.Select(p => p.LicensePlate.RegistrationNumber + ";" + string.Join(";",
                Fields.OrderBy(f => f.DisplayOrder).Select(f => p.Properties.Single(x => x.ColumnIndex == f.ColumnIndex).Value)) + "\n"));
        }

        [Fact]
        public void MatchListImportedFromAFileGivesItsPlatesWithTheirFieldsAndReadsBackTheSame()
        {
            // Three lines, where the third repeats AB 123 with another colour.
            const string file = "AB 123;Ford;Red\nCD 456;Fiat;Blue\nAB 123;Ford;Black\n";

            var plates = Import(file);

            Assert.Equal(new[] { "AB 123", "CD 456" }, plates.Select(p => p.LicensePlate.RegistrationNumber));
            // Properties come by column index, Colour then Make. Black comes from the last AB 123
            // line, which replaced Red.
            Assert.Equal(new[] { "Black", "Ford" }, plates[0].Properties.Select(p => p.Value));
            Assert.Equal("AB 123;Ford;Black\nCD 456;Fiat;Blue\n", Export(plates));
            // Exporting, importing and exporting again gives the same text, so the round trip is
            // stable.
            Assert.Equal(Export(plates), Export(Import(Export(plates))));
        }

        /// <summary>
        /// In the first case the comma comes before the semicolon, so "Ford;Red" stays one field
        /// and becomes Make. In the second case the first line has neither sign, so the delimiter
        /// is a comma and there is no Make.
        /// </summary>
        [Theory]
        [InlineData("AB 123,Ford;Red\n", ",", "Ford;Red")]
        [InlineData("AB 123\nCD 456\n", ",", null)]
        public void MatchListFileDelimiterIsTheFirstCommaOrSemicolonOfItsFirstLine(string text, string delimiter, string make)
        {
            var parser = new LicensePlateCsvParser(Fields);

            var plates = parser.ReadAll(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(text)))).ToList();

            Assert.Equal(delimiter, parser.RecordDelimiter);
            Assert.Equal(make, plates[0].Properties.Single(p => p.ColumnIndex == 1).Value);
        }

        [Fact]
        public void MatchListFileWithABadLineStopsTheImportAtThatLine()
        {
            // The quote inside the unquoted field of the second line makes the reader throw.
            var error = Assert.Throws<BadDataException>(() => Import("AB 123,Ford,Red\nCD \"45\"6,Fiat,Blue\nEF 789,Opel,Grey\n"));

            // The exception carries the failing row number and its raw text.
            Assert.Equal(2, error.ReadingContext.Row);
            Assert.StartsWith("CD \"45\"6", error.ReadingContext.RawRecord);
        }

        [Fact]
        public void AVideoSourceSavedWithoutMatchListsReadsBackWithoutAny()
        {
            var properties = new Dictionary<string, string>();
            // The empty list is written into the properties dictionary, so a second config over
            // the same dictionary reads it back empty.
            new VideoSourceItemConfig(null, "Entrance", properties).LicensePlateLists = new Guid[0];

            Assert.Empty(new VideoSourceItemConfig(null, "Entrance", properties).LicensePlateLists);
        }

        [Fact]
        public void LprSearchTextGivesEveryWordAsPartOfThePlateAndQuotedTextAsTheWholePlate()
        {
            // Comma-separated words become Contains conditions, quoted text becomes an Equals
            // condition, and all of them are joined with And.
            var group = new ValueFilter("AB, \"CD 12\"").Group;

            Assert.Equal(LogicalOperator.And, group.GroupOperator);
            Assert.Equal(new[] { "ObjectValue Contains AB", "ObjectValue Equals CD 12" },
                group.SearchElements.Select(e => e.SearchTarget + " " + e.SearchOperator + " " + e.SearchValue));
            // Text with only whitespace gives no group at all.
            Assert.Null(new ValueFilter(" ").Group);
        }

        [Fact]
        public void LprSearchAsksTheEventServerForLprEventsInTheTimeSpanUnderItsSearchTargetNames()
        {
            var from = new DateTime(2024, 1, 1);
            var to = new DateTime(2024, 1, 2);
            var filter = new CompositeFilter();
            filter.Add(new LPREventFilter());
            filter.Add(new TimeFilter(from, to));
            // Without a country, a search term or a time span, no condition is added.
            filter.Add(new CountryCodesFilter(new string[0]));
            filter.Add(new ValueFilter(""));
            filter.Add(new TimeFilter(DateTime.MinValue, DateTime.MaxValue));

            // Only the event type group and the bounded time span group remain.
            var groups = filter.Group.SearchGroups;

            Assert.Equal(2, groups.Length);
            Assert.Equal(new object[] { "Type", SearchOperator.Equals, "LPR Event" },
                new[] { groups[0].SearchElements[0].SearchTarget, groups[0].SearchElements[0].SearchOperator, groups[0].SearchElements[0].SearchValue });
            // The span is compared strictly on both ends, using the DateTime values' string form.
            Assert.Equal(new[] { "Timestamp GreaterThan " + from, "Timestamp LessThan " + to },
                groups[1].SearchElements.Select(e => e.SearchTarget + " " + e.SearchOperator + " " + e.SearchValue));
        }
    }
}
