/*
 * Turns the flat strings and arrays of an LPR match list configuration into LPR data contracts:
 * plates, plates with custom field values, custom field definitions and triggered event FQIDs.
 * Splitting the separated-list strings is left to the string collection converter, and mapping
 * item paths to FQIDs to the FQID converter.
 */
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Management.Server.ConfigurationApi.Converters;
using VideoOS.Platform;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Builders
{
    internal class LicensePlateItemsBuilder : ILicensePlateItemsBuilder
    {
        private readonly IFQIDConverter _fqidConverter;
        private readonly IStringCollectionConverter _stringCollectionConverter;

        public LicensePlateItemsBuilder(
            IFQIDConverter fqidConverter,
            IStringCollectionConverter stringCollectionConverter
        )
        {
            _fqidConverter = fqidConverter;
            _stringCollectionConverter = stringCollectionConverter;
        }

        /// <summary>
        /// Each row from the two-dimensional split becomes one LicensePlateInfo through
        /// BuildLicensePlateInfo.
        /// </summary>
        public LicensePlateInfo[] BuildLicensePlateInfos(
            string registrationNumbersInfoSeparatedList
        )
        {
            return _stringCollectionConverter
                .StringTo2DimensionalArray(registrationNumbersInfoSeparatedList)
                .Select(BuildLicensePlateInfo)
                .ToArray();
        }

        /// <summary>
        /// Empty entries are dropped, so consecutive separators yield no blank plates.
        /// </summary>
        public LicensePlate[] BuildLicensePlates(string registrationNumbersSeparatedList)
        {
            return _stringCollectionConverter
                .StringToArray(registrationNumbersSeparatedList)
                .Where(s => !string.IsNullOrEmpty(s))
                .Select(
                    s =>
                        new LicensePlate
                        {
                            RegistrationNumber = s
                        }
                )
                .ToArray();
        }

        /// <summary>
        /// Column index and display order both follow input order. For example, ["Owner", "Color"]
        /// gives Owner at (0, 0) and Color at (1, 1).
        /// </summary>
        public LicensePlatePropertyDefinition[] BuildCustomFields(string[] customFields)
        {
            var displayOrder = 0;
            var columnIndex = 0;
            // The counters are captured by the lambda, and ToArray enumerates once, so numbering
            // always starts at zero.
            return customFields
                .Select(
                    s =>
                        new LicensePlatePropertyDefinition
                        {
                            ColumnIndex = columnIndex++,
                            DisplayOrder = displayOrder++,
                            Name = s
                        }
                )
                .ToArray();
        }

        /// <summary>
        /// Each string is parsed as a configuration item path before conversion.
        /// </summary>
        public FQID[] BuildTriggeredEventsIds(IGeminiRequestContext request, string[] triggeredEvents)
        {
            return _fqidConverter.ConvertPathsToFQIDs(
                request,
                triggeredEvents.Select(ConfigurationItemPath.CreatePath)
            );
        }

        /// <summary>
        /// The first cell is the registration number, and the rest become properties numbered from
        /// zero, so the row needs at least one cell. For example, ["AB123", "red", "sedan"] gives
        /// plate AB123 with properties (0, "red") and (1, "sedan").
        /// </summary>
        private static LicensePlateInfo BuildLicensePlateInfo(string[] licensePlateRow)
        {
            var columnIndex = 0;
            return new LicensePlateInfo
            {
                LicensePlate = new LicensePlate
                {
                    RegistrationNumber = licensePlateRow[0]
                },
                Properties = licensePlateRow
                    .Skip(1)
                    .Select(
                        s =>
                            new LicensePlateProperty
                            {
                                ColumnIndex = columnIndex++,
                                Value = s
                            }
                    )
                    .ToArray()
            };
        }
    }
}
