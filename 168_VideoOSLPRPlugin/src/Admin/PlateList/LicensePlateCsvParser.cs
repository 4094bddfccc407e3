/*
 * Parses delimited plate-list text into LicensePlateInfo records. The constructor keeps the custom
 * property definitions and builds a map from display order to column index. Unless RecordDelimiter
 * is already set, ReadAll first detects the delimiter from the first line. For each row, column 0
 * becomes the registration number and the following columns become custom property values. Those
 * values are reordered by column index before the record is yielded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using CsvHelper;

using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    internal class LicensePlateCsvParser
    {
        #region Private fields

        /// <summary>
        /// Used when no delimiter can be detected, for example when the reader is not a
        /// StreamReader or the first line contains neither ',' nor ';'.
        /// </summary>
        private const string _defaultRecordDelimiter = ",";

        private readonly IList<LicensePlatePropertyDefinition> _propertyDefinitions;
        /// <summary>
        /// Maps display order defined in PropertyDefinition to column index 
        /// </summary>
        private readonly IDictionary<int /*display order in definition*/, int /*column index*/> _displayOrderToIndexMap;

        #endregion

        #region Class constructors

        public LicensePlateCsvParser(IEnumerable<LicensePlatePropertyDefinition> propertyDefinitions)
        {
            if (propertyDefinitions == null)
                throw new ArgumentNullException("propertyDefinitions");

            _propertyDefinitions = propertyDefinitions.ToList();
            // ToDictionary throws an ArgumentException if two definitions share the same
            // DisplayOrder.
            _displayOrderToIndexMap = _propertyDefinitions.ToDictionary(pd => pd.DisplayOrder, pd => pd.ColumnIndex);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// When null or empty, ReadAll fills this from the input, and the detected value is then
        /// kept for later calls on the same parser.
        /// </summary>
        public string RecordDelimiter { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Reads all <see cref="LicensePlateInfo"/> records from the <paramref name="textReader"/>.
        /// </summary>
        /// <param name="textReader">Source of <see cref="LicensePlateInfo"/> records.</param>
        public IEnumerable<LicensePlateInfo> ReadAll(TextReader textReader)
        {
            // ReadAll is an iterator, so this check and all the work below run only when the
            // result is first enumerated, not when ReadAll is called.
            if (textReader == null)
                throw new ArgumentNullException("textReader");

            if (string.IsNullOrEmpty(RecordDelimiter))
                RecordDelimiter = DetermineRecordDelimiter(textReader);

            using (var csvReader = new CsvReader(textReader, System.Globalization.CultureInfo.CurrentCulture))
            {
                // Every line, including the first, is treated as a plate record; no header row is
                // skipped.
                csvReader.Configuration.HasHeaderRecord = false;
                csvReader.Configuration.Delimiter = RecordDelimiter;
                while (csvReader.Read())
                {
                    var registrationNumber = ReadRegistrationNumber(csvReader);

                    // Registration numbers longer then 20 chars are not supported
                    if (registrationNumber.Length > 20)
                        continue;

                    var customFields = ReadLicensePlateProperties(csvReader);

                    var result = CreateLicensePlateInfo(registrationNumber, customFields);

                    yield return result;
                }
            }
        }

        #endregion

        #region Private methods

        private static string DetermineRecordDelimiter(TextReader textReader)
        {
            var streamReader = textReader as StreamReader;
            if (streamReader != null)
            {
                var firstLine = streamReader.ReadLine();
                // Rewinds the underlying stream and drops the reader's buffered text, so the CSV
                // reader starts again at the first line instead of after it.
                streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
                streamReader.DiscardBufferedData();

                // Takes whichever of ',' or ';' appears first, so "AB123;red,blue" gives ";".
                var firstPossiblyDelimiter = (firstLine ?? string.Empty).FirstOrDefault(c => (c == ',' || c == ';'));
                if (firstPossiblyDelimiter != default(char))
                    return firstPossiblyDelimiter.ToString();
            }

            return _defaultRecordDelimiter;
        }

        private static string ReadRegistrationNumber(CsvReader csvReader)
        {
            var result = csvReader.GetField<string>(0);
            return result;
        }

        private LicensePlateProperty[] ReadLicensePlateProperties(CsvReader csvReader)
        {
            LicensePlateProperty[] result = new LicensePlateProperty[_propertyDefinitions.Count];
            for (int i = 0; i < result.Length; ++i)
            {
                result[i] = new LicensePlateProperty();
            }

            LicensePlateProperty property;
            string customFieldValue;

            foreach (var kv in _displayOrderToIndexMap)
            {
                // The array slot is chosen by display order, so display orders must lie in
                // 0..Count-1. The CSV column is display order + 1 because column 0 holds the
                // registration number.
                property = result[kv.Key];
                property.ColumnIndex = kv.Value;
                // If the row has no such column, Value stays unset and the row is still returned.
                if (csvReader.TryGetField<string>(kv.Key + 1, out customFieldValue))
                    property.Value = customFieldValue;
            }

            // Sorting by ColumnIndex puts each property at the array position the grid binds to.
            // Example: definitions (order 0, index 1) and (order 1, index 0) with row
            // "AB1,red,Ford" give [red@1, Ford@0], which sorts to [Ford@0, red@1].
            Array.Sort(result, (p1, p2) => p1.ColumnIndex.CompareTo(p2.ColumnIndex));

            return result;
        }

        private static LicensePlateInfo CreateLicensePlateInfo(string registrationNumber, LicensePlateProperty[] customFields)
        {
            var result = new LicensePlateInfo
            {
                LicensePlate = new LicensePlate
                {
                    RegistrationNumber = registrationNumber,
                },
                Properties = customFields,
            };

            return result;
        }

        #endregion
    }
}
