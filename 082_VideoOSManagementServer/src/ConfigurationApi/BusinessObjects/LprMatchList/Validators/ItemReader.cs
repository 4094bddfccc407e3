/*
 * Reads an LPR match list configuration item into typed values for the validator: the parsed Id,
 * Name, trigger event entries and custom fields, plus the full set of known match lists and the
 * one whose id matches the item.
 */
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationAPI;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Management.Server.ConfigurationApi.Converters;
using VideoOS.Platform.Util;
using VideoOS.Utilities.Validation;
using static VideoOS.Management.Server.Extensions.ArrayExtensions;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Validators
{
    internal class ItemReader : IItemReader
    {
        private readonly IStringCollectionConverter _collectionConverter = new StringCollectionConverter(new StringSplitter());

        public ItemReader(ConfigurationItem item, LicensePlateList[] licensePlateLists)
        {
            item.NullCheck();
            Item = item;
            if (item.Properties != null)
            {
                InitProperties(item.Properties);
            }
            LicensePlateLists = licensePlateLists;
            // This runs after InitProperties, so Id is already parsed. With no properties, an Id
            // that fails to parse, or a null lists array, this stays null.
            ItemLicensePlateList = licensePlateLists?.FirstOrDefault(s => s.Id == Id);
        }

        private void InitProperties(Property[] properties)
        {
            // An Id that is not valid GUID text leaves Id null instead of throwing, so the
            // validator reports it as not set.
            if (properties.TryGetPropertyValue("Id", out string id) && Guid.TryParse(id, out var result))
            {
                Id = result;
            }
            if (properties.TryGetPropertyValue("Name", out string text))
            {
                Name = text;
            }
            if (properties.TryGetPropertyValue("TriggerEventList", out string text2))
            {
                // Entries are split on commas, trimmed, and empty ones dropped, so "a, ,b" gives
                // ["a","b"]. An empty string gives an empty array, not null.
                TriggeredEvents = text2.Split(new[] { ','}).Select(s => s.Trim()).Where(s => !string.IsNullOrEmpty(s)).ToArray();
            }
            if (properties.TryGetPropertyValue("CustomFields", out string value))
            {
                CustomFields = _collectionConverter.StringToArray(value);
            }
        }

        public ConfigurationItem Item { get; }

        public LicensePlateList[] LicensePlateLists { get; }

        public LicensePlateList ItemLicensePlateList { get; }

        public Guid? Id { get; set; }
        public string Name { get; set; }

        public string[] TriggeredEvents { get; set; }

        public string[] CustomFields { get; set; }
    }
}
