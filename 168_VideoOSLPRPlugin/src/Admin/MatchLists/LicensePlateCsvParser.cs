using CsvHelper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    /// <summary>
    /// Parses a CSV header-less text format into <see cref="LicensePlateInfo"/> objects.
    /// The first column is always the license plate. Remaining columns follows the provided LicensePlatePropertyDefinition parameter.
    /// It reads all available records.
    /// It ignores records whose license plate is longer than 20 characters.
    /// If properties are longer than defined in the configuration they will not be read.
    /// </summary>
    internal class LicensePlateCsvParser
    {
        #region Private members

        private readonly IList<LicensePlatePropertyDefinition> _propertyDefinitions;
        private readonly IDictionary<int, int> _displayOrderToIndexMap;
        private const string _defaultRecordDelimiter = ",";

        #endregion //Private members

        #region Instance management

        public LicensePlateCsvParser(IEnumerable<LicensePlatePropertyDefinition> propertyDefinitions)
        {
            if (propertyDefinitions == null)
            {
                throw new ArgumentNullException("propertyDefinitions");
            }
            _propertyDefinitions = propertyDefinitions.ToList();
            // ToDictionary throws if two definitions share a DisplayOrder. The display order is
            // also used as an index into the property array, so the orders must run from 0 to
            // count - 1.
            _displayOrderToIndexMap = _propertyDefinitions.ToDictionary(pd => pd.DisplayOrder, pd => pd.ColumnIndex);
        }

        #endregion //Instance management

        #region Properties

        /// <summary>
        /// The record delimiter to use. If <c>Null</c> or an empty string, the delimiter will be automatically determined based on the first line of the supplied <see cref="TextReader"/>.
        /// Files with a single column will be indistinguishable from files with multiple columns and in both cases it defaults to comma. For files 
        /// with a single row the delimiter will also default to comma. In these cases, the underlying instance of <see cref="TextReader"/> is not modified.
        /// </summary>
        public string RecordDelimiter { get; set; }

        #endregion //Properties

        #region Public methods

        /// <summary>
        /// Reads the text in the provided <paramref name="textReader"/> and returns a sequence of <see cref="LicensePlateInfo"/> objects
        /// read from the CSV text.
        /// This method will read all available records in the provided stream beginning from the current position.
        /// </summary>
        /// <param name="textReader">The input stream to read from</param>
        /// <returns>A sequence of <see cref="LicensePlateInfo"/> objects read from the CSV text</returns>
        public IEnumerable<LicensePlateInfo> ReadAll(TextReader textReader)
        {
            if (textReader == null)
            {
                throw new ArgumentNullException("textReader");
            }

            if (string.IsNullOrEmpty(RecordDelimiter))
            {
                // The detected delimiter is stored in RecordDelimiter and reused by later calls on
                // the same instance.
                RecordDelimiter = DetermineRecordDelimiter(textReader);
            }

            // CsvHelper reads the rest of the reader. After detection rewinds a StreamReader, that
            // includes the first line again.
            using (var csvReader = new CsvReader(textReader, CultureInfo.CurrentCulture))
            {
                csvReader.Configuration.HasHeaderRecord = false;
                csvReader.Configuration.Delimiter = RecordDelimiter;

                while (csvReader.Read())
                {
                    var registrationNumber = ReadRegistrationNumber(csvReader);

                    //plate length as read from the file
                    if (registrationNumber.Length <= 20)
                    {
                        var properties = ReadLicensePlateProperties(csvReader);

                        var plateInfo = CreateLicensePlateInfo(registrationNumber, properties);

                        yield return plateInfo;
                    }
                }
            }
        }

        private static string DetermineRecordDelimiter(TextReader textReader)
        {
            var streamReader = textReader as StreamReader;
            // Only a StreamReader can be rewound through its BaseStream, and the seek throws if
            // that stream is not seekable. Any other TextReader gets the default comma without
            // being read.
            if (streamReader != null)//the textreader can be rewound
            {
                var text = streamReader.ReadLine();
                streamReader.BaseStream.Seek(0L, SeekOrigin.Begin);
                // After the seek the reader's buffered text no longer matches the stream position,
                // so it must be dropped before reading again.
                streamReader.DiscardBufferedData();

                // Whichever of comma or semicolon appears first on the line wins. A line with
                // neither falls through to comma.
                var delimiter = (text ?? string.Empty).FirstOrDefault(c => c == ',' || c == ';');
                if (delimiter != default(char))
                {
                    return delimiter.ToString();
                }
            }
            return _defaultRecordDelimiter;
        }

        #endregion //Public methods

        #region Helper methods

        private static string ReadRegistrationNumber(CsvReader csvReader)
        {
            return csvReader.GetField<string>(0);
        }

        private LicensePlateProperty[] ReadLicensePlateProperties(CsvReader csvReader)
        {
            var properties = new LicensePlateProperty[_propertyDefinitions.Count];
            for (var i = 0; i < properties.Length; i++)
            {
                properties[i] = new LicensePlateProperty();
            }

            // Reading from the CsvReader via Field<T> is based on the display order of the properties
            foreach (var displayOrderToIndexPair in _displayOrderToIndexMap)
            {
                // Display order N is read from CSV field N + 1, because field 0 holds the plate.
                // Missing trailing fields leave Value unset.
                var enumerateProperty = properties[displayOrderToIndexPair.Key];
                enumerateProperty.ColumnIndex = displayOrderToIndexPair.Value;
                string field;
                if (csvReader.TryGetField<string>(displayOrderToIndexPair.Key + 1, out field))
                {
                    enumerateProperty.Value = field;
                }
            }

            // Sorted based on index since the properties are not completely related to the display order of the property definition
            Array.Sort(properties, (p1, p2) => p1.ColumnIndex.CompareTo(p2.ColumnIndex));
            return properties;
        }

        private static LicensePlateInfo CreateLicensePlateInfo(string registrationNumber, LicensePlateProperty[] customFields)
        {
            return new LicensePlateInfo()
            {
                LicensePlate = new LicensePlate
                {
                    RegistrationNumber = registrationNumber,
                },
                Properties = customFields
            };
        }
        
        #endregion
    }
}
