/*
 * Returns every plate of a match list, each with its custom field values, in a single call. Unlike
 * the other match list methods, Invoke has no describe phase: it builds an InvokeInfo with no
 * properties and runs it at once, so the content of the incoming item does not gate execution. The
 * plates are fetched with an empty filter, and each becomes one row: its registration number
 * first, then its values in ColumnIndex order. The rows are serialized into one
 * RegistrationNumbers list property.
 */
using System;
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
/// Method to get registration numbers info for the match list
/// </summary>
internal class GetRegistrationNumbersInfo : IMethod
{
    private readonly ILPRMatchListClient _client;
    private readonly IStringCollectionConverter _stringCollectionConverter;

    /// <summary>
    /// Initializes a new instance of the <see cref="GetRegistrationNumbersInfo"/> class.
    /// </summary>
    /// <param name="client">The client.</param>
    /// <param name="stringCollectionConverter">The string collection converter.</param>
    public GetRegistrationNumbersInfo(ILPRMatchListClient client, IStringCollectionConverter stringCollectionConverter)
    {
        client.NullCheck();

        _client = client;
        _stringCollectionConverter = stringCollectionConverter;
    }

    /// <inheritdoc cref="IMethod.Id"/>
    public string Id => "MethodIdGetRegistrationNumbersInfo";

    /// <inheritdoc cref="IMethod.Invoke"/>
    public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
    {
        // The InvokeInfo built here takes the place of the caller's item for the rest of the call,
        // so the result is always based on it.
        var start = MethodTypesHelper.CreateInvokeInfo(Id,
            ConfigurationApiResources.MethodGetRegistrationNumbersInfo,
            item,
            Array.Empty<Property>());
        return InvokeMethod(start, path);
    }

    private ConfigurationItem InvokeMethod(ConfigurationItem item, ConfigurationItemPath path)
    {
        // The empty filter, int.MaxValue and 0 are passed to fetch the list's plates without
        // narrowing by number.
        var licensePlates = _client.GetLicensePlates(new Guid(path.Id), string.Empty, int.MaxValue, 0);
        var collectionString = CreatePlatesDataListString(licensePlates);

        return MethodTypesHelper.CreateInvokeResult(
            item,
            null,
            resultType: "Result",
            resultValue: "Success",
            addChildren: true,
            CreateRegistrationNumbersProperty(collectionString));
    }

    private string CreatePlatesDataListString(LicensePlateInfo[] plates)
    {
        // Plate "AB123" with values at ColumnIndex 1 "red" and 0 "Alice" becomes the row ["AB123",
        // "Alice", "red"], so column 0 of every row is the number and later columns follow the
        // custom field order.
        var registrationValues = plates.Select(p => new[] { p.LicensePlate.RegistrationNumber }.Concat(p.Properties.OrderBy(s => s.ColumnIndex).Select(s => s.Value)).ToArray()).ToArray();

        // The array of rows goes to the converter whole, so how rows and cells are separated
        // depends on that converter.
        return _stringCollectionConverter.EnumerableToString(registrationValues);
    }

    private static Property CreateRegistrationNumbersProperty(string collectionString)
    {
        return GeneralPropertyDefinitions.GetListProperty(collectionString,
            "RegistrationNumbers",
            ConfigurationApiResources.PropertyMatchListRegistrationNumbersDataList,
            "PropertyMatchListRegistrationNumbersDataList",
            false);
    }
}
