/*
 * Turns a license plate list into a configuration item of type "LprMatchList", and both public
 * builders feed the shared BuildConfigurationItem. Build attaches four properties: Id, Name,
 * TriggerEventList and CustomFields. BuildWithRegistrationProperty attaches the same four and then
 * a RegistrationNumbers list. Trigger event FQIDs become paths through the FQID converter, and the
 * validator's valid event item types limit what the event list may reference. Name lists, such as
 * custom field names and registration numbers, are turned into one string by the string collection
 * converter before being wrapped as list properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Validators;
using VideoOS.Management.Server.ConfigurationApi.Converters;
using VideoOS.Management.Server.Properties;
using VideoOS.Platform;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Builders;

/// <inheritdoc cref="IConfigurationItemBuilder"/>
internal class ConfigurationItemBuilder : IConfigurationItemBuilder
{
    /// <summary>
    /// Supplies ValidEventItemTypes, which become the allowed item types of the TriggerEventList
    /// property.
    /// </summary>
    private readonly IItemValidator _validator;
    private readonly IFQIDConverter _fqidConverter;
    /// <summary>
    /// Serializes name arrays into the single string value that list properties carry.
    /// </summary>
    private readonly IStringCollectionConverter _stringCollectionConverter;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationItemBuilder"/> class.
    /// </summary>
    /// <param name="validator">The validator</param>
    /// <param name="fqidConverter">The fqid converter</param>
    /// <param name="stringCollectionConverter">The string collection converter</param>
    public ConfigurationItemBuilder(IItemValidator validator, IFQIDConverter fqidConverter, IStringCollectionConverter stringCollectionConverter)
    {
        validator.NullCheck();
        fqidConverter.NullCheck();

        _validator = validator;
        _fqidConverter = fqidConverter;
        _stringCollectionConverter = stringCollectionConverter;
    }

    /// <inheritdoc cref="IConfigurationItemBuilder.Build"/>
    public ConfigurationItem Build(ConfigurationItemPath path, ConfigurationItemPath parentPath, LicensePlateList list, string[] methodIds)
    {
        // The properties are built first so that both public builders can pass them to the same
        // item factory.
        var properties = BuildItemProperties(list);

        return BuildConfigurationItem(path, parentPath, list, properties, methodIds);
    }

    /// <inheritdoc cref="IConfigurationItemBuilder.BuildWithRegistrationProperty"/>
    public ConfigurationItem BuildWithRegistrationProperty(ConfigurationItemPath path, ConfigurationItemPath parentPath, LicensePlateList list, LicensePlateInfo[] licensePlates, string[] methodIds)
    {
        var properties = BuildItemPropertiesWithRegistrationNumbers(list, licensePlates);

        return BuildConfigurationItem(path, parentPath, list, properties, methodIds);
    }

    /// <summary>
    /// Property order is fixed as Id, Name, TriggerEventList and CustomFields, and the variant with
    /// registration numbers keeps this prefix.
    /// </summary>
    private Property[] BuildItemProperties(LicensePlateList list)
    {
        return new[]
        {
            GeneralPropertyDefinitions.GetIdPropertyGuid(list.Id),
            GeneralPropertyDefinitions.GetNameProperty(list.Name, true),
            CreateEventListProperty(list.TriggerEvents),
            CreateCustomFieldsProperty(list.PropertyDefinitions)
        };
    }

    private Property[] BuildItemPropertiesWithRegistrationNumbers(LicensePlateList list, LicensePlateInfo[] licensePlates)
    {
        // The registration numbers property is appended after the four base properties, so it is
        // always the fifth and last entry.
        return BuildItemProperties(list).Concat(new[] { CreateRegistrationNumbersProperty(licensePlates) }).ToArray();
    }

    /// <summary>
    /// The type, hint and category are constants, so items from either builder differ only in
    /// paths, name, properties and method ids; both paths are stored through their Text form.
    /// </summary>
    private static ConfigurationItem BuildConfigurationItem(ConfigurationItemPath path, ConfigurationItemPath parentPath, LicensePlateList list, Property[] properties, string[] methodIds)
    {
        return new ConfigurationItem()
        {
            ItemType = "LprMatchList",
            UIHint = "DirectionHorizontal",
            ItemCategory = ItemCategories.Item,
            DisplayName = list.Name,
            ParentPath = parentPath.Text,
            Path = path.Text,
            Properties = properties,
            MethodIds = methodIds
        };
    }

    private Property CreateEventListProperty(IEnumerable<FQID> ids)
    {
        // The event FQIDs are stored as a path list, so clients see item paths rather than FQID
        // objects.
        return new Property("TriggerEventList", _fqidConverter.ConvertFQIDsToPaths(ids))
        {
            ValueType = "PathList",
            IsSettable = true,
            DisplayName = ConfigurationApiResources.PropertyTriggerEventList,
            ItemReference = true,
            ServerValidation = false,
            TranslationId = "PropertyTriggerEventList",
            ToolTipTranslationId = "PropertyMatchListTriggerEventListTip",
            UIImportance = UIImportance.Summary,
            SortKey = 100,
            ValueTypeInfos = _validator.ValidEventItemTypes.Select(s => new ValueTypeInfo() { Name = "PathItemType", Value = s }).ToArray()
        };
    }

    private Property CreateCustomFieldsProperty(LicensePlatePropertyDefinition[] customFields)
    {
        // Names are sorted by ColumnIndex, so fields at ColumnIndex 2 "Color" and 0 "Owner" give
        // ["Owner", "Color"]; GetCustomFieldsForRegistrationNumber sorts values the same way, so
        // names and values line up by position.
        var values = customFields.OrderBy(s => s.ColumnIndex).Select(s => s.Name).ToArray();

        return GeneralPropertyDefinitions.GetListProperty(_stringCollectionConverter.EnumerableToString(values),
            "CustomFields",
            ConfigurationApiResources.PropertyMatchListCustomFieldsList,
            "PropertyMatchListCustomFieldsList",
            true);
    }

    private Property CreateRegistrationNumbersProperty(LicensePlateInfo[] licensePlates)
    {
        // Registration numbers keep the order of the given array, and only the number of each
        // plate is taken, not its custom values.
        var values = licensePlates.Select(s => s.LicensePlate.RegistrationNumber).ToArray();

        return GeneralPropertyDefinitions.GetListProperty(_stringCollectionConverter.EnumerableToString(values),
            "RegistrationNumbers",
            ConfigurationApiResources.PropertyMatchListRegistrationNumbersList,
            "PropertyMatchListRegistrationNumbersList",
            false);
    }
}
