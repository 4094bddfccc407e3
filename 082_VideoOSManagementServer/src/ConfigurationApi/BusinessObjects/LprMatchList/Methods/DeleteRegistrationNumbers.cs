/*
 * Removes registration numbers from a match list in two calls through Invoke. A first call with
 * any item that is not of type "InvokeInfo" returns an InvokeInfo that describes the method and
 * carries an empty RegistrationNumbers list property for the caller to fill. When that InvokeInfo
 * comes back, the filled value is parsed by the license plate builder, and the resulting plates
 * are deleted from the list whose GUID is the path id.
 */
using System;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Builders;
using VideoOS.Management.Server.ConfigurationApi.LprClient;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Methods;

/// <summary>
/// Method delete registration numbers from the list
/// </summary>
internal class DeleteRegistrationNumbers : IMethod
{
    private readonly ILPRMatchListClient _client;
    private readonly ILicensePlateItemsBuilder _builder;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeleteRegistrationNumbers"/> class.
    /// </summary>
    /// <param name="client">The client.</param>
    /// <param name="builder">The builder to build license plates</param>
    public DeleteRegistrationNumbers(ILPRMatchListClient client, ILicensePlateItemsBuilder builder)
    {
        client.NullCheck();
        builder.NullCheck();

        _client = client;
        _builder = builder;
    }

    /// <inheritdoc cref="IMethod.Id"/>
    public string Id => "MethodIdDeleteRegistrationNumbers";

    /// <inheritdoc cref="IMethod.Invoke"/>
    public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
    {
        // The comparison is ordinal and case-sensitive, so an item of type "invokeinfo" gets the
        // description again instead of running the deletion.
        if (!string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
        {
            return CreateInvokeInfo(item, Id);
        }

        return InvokeMethod(item, path);
    }

    private static ConfigurationItem CreateInvokeInfo(ConfigurationItem item, string methodId)
    {
        return MethodTypesHelper.CreateInvokeInfo(methodId,
            ConfigurationApiResources.MethodDeleteRegistrationNumbers,
            item,
            CreateRegistrationNumbersProperty());
    }

    private ConfigurationItem InvokeMethod(ConfigurationItem item, ConfigurationItemPath path)
    {
        // Either a null Properties array or a missing key leaves this null, so the check below
        // receives a null value in both cases.
        var registrationNumbers = item.Properties?.FirstOrDefault(s => s.Key == "RegistrationNumbers");

        Validation.CheckStringNotNullOrWhiteSpace(registrationNumbers?.Value, "PropertyNameRegistrationNumbers");

        // The raw list string is handed unchanged to the builder, which turns it into the plates
        // sent for deletion.
        var licensePlates = _builder.BuildLicensePlates(registrationNumbers.Value);
        // The path id must be GUID text, because the Guid constructor throws FormatException on
        // anything else.
        _client.DeleteLicensePlates(new Guid(path.Id), licensePlates);

        // Only a result without item properties and children is returned, so the caller gets no
        // updated list contents back.
        return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
    }

    private static Property CreateRegistrationNumbersProperty()
    {
        return GeneralPropertyDefinitions.GetListProperty(string.Empty,
            "RegistrationNumbers",
            ConfigurationApiResources.PropertyMatchListRegistrationNumbers,
            "PropertyMatchListRegistrationNumbers",
            true);
    }
}
