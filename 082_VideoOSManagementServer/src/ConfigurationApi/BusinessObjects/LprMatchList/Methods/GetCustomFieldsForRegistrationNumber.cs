/*
 * Looks up one registration number in a match list and returns that plate's custom field values.
 * Invoke works in two phases: an item not of type "InvokeInfo" gets back a description with an
 * empty RegistrationNumber string property. A filled InvokeInfo queries the client with the list
 * GUID from the path and the number, then keeps only the plate whose number matches exactly. The
 * plate's values are sorted by ColumnIndex and serialized into a CustomFields list, in the same
 * column order that ConfigurationItemBuilder uses for the custom field names. A missing, empty or
 * unmatched number ends in ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Management.Server.ConfigurationApi.Converters;
using VideoOS.Management.Server.ConfigurationApi.LprClient;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Methods;

/// <summary>
/// Method to get custom fields values for registration number.
/// </summary>
internal class GetCustomFieldsForRegistrationNumber : IMethod
{
    private readonly ILPRMatchListClient _client;
    private readonly IStringCollectionConverter _stringCollectionConverter;

    /// <summary>
    /// Initializes a new instance of the <see cref="GetCustomFieldsForRegistrationNumber"/> class.
    /// </summary>
    /// <param name="client">The client.</param>
    /// <param name="stringCollectionConverter">The string collection converter.</param>
    public GetCustomFieldsForRegistrationNumber(ILPRMatchListClient client, IStringCollectionConverter stringCollectionConverter)
    {
        client.NullCheck();

        _client = client;
        _stringCollectionConverter = stringCollectionConverter;
    }

    /// <inheritdoc cref="IMethod.Id"/>
    public string Id => "MethodIdGetCustomFieldsForRegistrationNumber";

    /// <inheritdoc cref="IMethod.Invoke"/>
    public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
    {
        // The comparison is ordinal, so only the exact type "InvokeInfo" runs the lookup.
        if (!string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
        {
            return CreateInvokeInfo(item, Id);
        }

        return InvokeMethod(item, path);
    }

    private static ConfigurationItem CreateInvokeInfo(ConfigurationItem item, string methodId)
    {
        return MethodTypesHelper.CreateInvokeInfo(methodId,
            ConfigurationApiResources.MethodGetCustomFieldsForRegistrationNumber,
            item,
            CreateRegistrationNumberProperty());
    }

    private ConfigurationItem InvokeMethod(ConfigurationItem item, ConfigurationItemPath path)
    {
        // Only null or empty values are rejected here, so a number made of spaces goes on to the
        // query.
        if (item.Properties.TryGetPropertyValue("RegistrationNumber", out string number) && !string.IsNullOrEmpty(number))
        {
            // The client is called with the number as filter, int.MaxValue and 0, and the result
            // is then narrowed to a plate whose RegistrationNumber equals the input under
            // case-sensitive string equality; any other plates returned are ignored.
            var licensePlateInfo = _client.GetLicensePlates(new Guid(path.Id), number, int.MaxValue, 0).FirstOrDefault(s => s.LicensePlate.RegistrationNumber == number);

            // No exact match leads to an ArgumentException naming the number, rather than to an
            // empty result.
            if (licensePlateInfo == null)
            {
                throw new ArgumentException($"License plate cannot be found: {number}");
            }

            return MethodTypesHelper.CreateInvokeResult(
                item,
                null,
                resultType: "Result",
                resultValue: "Success",
                addChildren: true,
                CreateCustomFieldsProperty(licensePlateInfo.Properties.OrderBy(s => s.ColumnIndex).Select(s => s.Value)));
        }

        // The interpolated constant makes the message end in "RegistrationNumber".
        throw new ArgumentException($"Property not found or value not specified: {"RegistrationNumber"}");
    }

    private static Property CreateRegistrationNumberProperty()
    {
        return GeneralPropertyDefinitions.GetStringProperty("RegistrationNumber",
            string.Empty,
            ConfigurationApiResources.PropertyMatchListRegistrationNumber,
            "PropertyMatchListRegistrationNumber",
            true);
    }

    /// <summary>
    /// The values are serialized by the injected converter, which is the same kind used for the
    /// custom field names.
    /// </summary>
    private Property CreateCustomFieldsProperty(IEnumerable<string> values)
    {
        return GeneralPropertyDefinitions.GetListProperty(_stringCollectionConverter.EnumerableToString(values),
            "CustomFields",
            ConfigurationApiResources.PropertyMatchListCustomFieldValuesList,
            "PropertyMatchListCustomFieldValuesList",
            false);
    }
}
