/*
 * Reads license plates from CSV text with no header row. Column 0 holds the registration number,
 * and each following column holds the custom field whose DisplayOrder is one less than the column
 * number. Rows whose plate is longer than 20 characters are skipped. The delimiter comes from
 * RecordDelimiter or is detected from the first line; a detected delimiter is stored and reused by
 * later calls. ReadAll is lazy, so nothing is read until enumeration starts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using CsvHelper;

using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.MatchLists
{
    public class LicensePlateCsvParser
    {
        private readonly List<LicensePlatePropertyDefinition> _propertyDefinitions;
        /// <summary>
        /// Maps DisplayOrder to ColumnIndex. Display orders are used as indexes into an array sized
        /// to the definition count, so they must run from 0 to count minus 1.
        /// </summary>
        private readonly IDictionary<int, int> _displayOrderToIndexMap;

        private const string _defaultRecordDelimiter = ",";

        public LicensePlateCsvParser(IEnumerable<LicensePlatePropertyDefinition> propertyDefinitions)
        {
            if (propertyDefinitions == null)
            {
                throw new ArgumentNullException(nameof(propertyDefinitions));
            }

            _propertyDefinitions = propertyDefinitions.ToList();
            // ToDictionary throws on a duplicate DisplayOrder.
            _displayOrderToIndexMap = _propertyDefinitions.ToDictionary(pd => pd.DisplayOrder, pd => pd.ColumnIndex);
        }

        /// <summary>
        /// When null or empty, ReadAll fills this in from detection and keeps the value.
        /// </summary>
        public string RecordDelimiter { get; set; }

        /// <summary>
        /// As an iterator, this runs nothing, including the null check, until the result is first
        /// enumerated.
        /// </summary>
        public IEnumerable<LicensePlateInfo> ReadAll(TextReader textReader)
        {
            if (textReader == null)
            {
                throw new ArgumentNullException(nameof(textReader));
            }

            if (string.IsNullOrEmpty(RecordDelimiter))
            {
                // Detection only peeks at readers that are StreamReaders; any other reader gets a
                // comma.
                RecordDelimiter = DetermineRecordDelimiter(textReader);
            }

            using (CsvReader csvReader = new CsvReader(textReader, CultureInfo.CurrentCulture))
            {
                // Without a header row, the first line is read as a plate record.
                csvReader.Configuration.HasHeaderRecord = false;
                csvReader.Configuration.Delimiter = RecordDelimiter;
                while (csvReader.Read())
                {
                    string registrationNumber = ReadRegistrationNumber(csvReader);

                    // A row with a plate longer than 20 characters, for example 21 characters, is
                    // silently skipped.
                    if (registrationNumber.Length <= 20)
                    {
                        LicensePlateProperty[] customFields = ReadLicensePlateProperties(csvReader);
                        LicensePlateInfo licensePlateInfo = CreateLicensePlateInfo(registrationNumber, customFields);

                        yield return licensePlateInfo;
                    }
                }
            }
        }

        /// <summary>
        /// Check the first line of the CSV and assume that the delimiter is determined by the first character 
        /// in the first line that is either a comma or semicolon.
        /// </summary>
        private static string DetermineRecordDelimiter(TextReader textReader)
        {
            if (textReader is StreamReader streamReader)
            {
                // After the first line is read, the base stream is rewound and the reader's buffer
                // is discarded so the CSV reader starts from the beginning. Seek throws on a
                // stream that cannot seek.
                string firstLine = streamReader.ReadLine();
                streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
                streamReader.DiscardBufferedData();

                // Check if the first character in the string that is either a comma or semicolon exists
                char delimiterFound = firstLine?.FirstOrDefault(c => c == ',' || c == ';') ?? default(char);

                if (delimiterFound != default(char))
                {
                    return delimiterFound.ToString();
                }
            }

            // Default is Comma
            return _defaultRecordDelimiter;
        }

        private static string ReadRegistrationNumber(CsvReader csvReader)
        {
            // Column 0 contains the license plate number.
            return csvReader.GetField<string>(0);
        }

        private LicensePlateProperty[] ReadLicensePlateProperties(CsvReader csvReader)
        {
            // Every slot is created up front, so a slot keeps its default values when the row
            // lacks that column.
            LicensePlateProperty[] customFields = new LicensePlateProperty[_propertyDefinitions.Count];

            for (int i = 0; i < customFields.Length; i++)
            {
                customFields[i] = new LicensePlateProperty();
            }

            foreach (KeyValuePair<int, int> displayOrderToIndex in _displayOrderToIndexMap)
            {
                // Display order starts after registration number (which is column 0).
                // Therefore it needs to be offset by 1.
                LicensePlateProperty licensePlateProperty = customFields[displayOrderToIndex.Key];

                licensePlateProperty.ColumnIndex = displayOrderToIndex.Value;

                // TryGetField fails for a row that is too short, leaving Value unset.
                if (csvReader.TryGetField(displayOrderToIndex.Key + 1, out string customValue))
                {
                    licensePlateProperty.Value = customValue;
                }
            }

            // Ensure license plate properties end up sorted by their column index, as per export format.
            Array.Sort(customFields, (p1, p2) => p1.ColumnIndex.CompareTo(p2.ColumnIndex));

            return customFields;
        }

        private static LicensePlateInfo CreateLicensePlateInfo(string registrationNumber, LicensePlateProperty[] customFields)
        {
            // Wraps the plate number and its ordered custom fields in a new LicensePlateInfo.
            return new LicensePlateInfo
            {
                LicensePlate = new LicensePlate { RegistrationNumber = registrationNumber },
                Properties = customFields
            };
        }
    }
}
