/*
 * Adds registration numbers to an existing LPR match list through a two-step method call. Invoke
 * first answers any item that is not an InvokeInfo with a description holding one
 * RegistrationNumbers list property. When the caller sends that InvokeInfo back filled in, the
 * injected builder parses the text, and the match list client sends the resulting plates to the
 * list whose id is in the path.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Builders;
using VideoOS.Management.Server.ConfigurationApi.LprClient;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;
using static VideoOS.Management.Server.Extensions.ArrayExtensions;
// ReSharper disable SuggestBaseTypeForParameter

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Methods
{
    [ExcludeFromCodeCoverage] // due to static
    internal class AddEditRegistrationNumbersInfo : IMethod
    {
        private readonly ILPRMatchListClient _client;
        private readonly ILicensePlateItemsBuilder _builder;

        public AddEditRegistrationNumbersInfo(ILPRMatchListClient client, ILicensePlateItemsBuilder builder)
        {
            client.NullCheck();
            builder.NullCheck();
            _client = client;
            _builder = builder;
        }

        public string Id => "MethodIdAddOrEditRegistrationNumbersInfo";

        public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
                    ConfigurationItemPath parentPath)
        {
            // The comparison is ordinal, so an item type that differs only in case counts as a
            // first call and gets the description back instead of running the method.
            if (!string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
            {
                return CreateInvokeInfo(item, Id);
            }

            return InvokeMethod(item, path);
        }

        private static ConfigurationItem CreateInvokeInfo(ConfigurationItem item, string methodId)
        {
            return MethodTypesHelper.CreateInvokeInfo(methodId, ConfigurationApiResources.MethodAddEditRegistrationNumbersInfo, item,
                CreateRegistrationNumbersProperty());
        }

        private ConfigurationItem InvokeMethod(ConfigurationItem item, ConfigurationItemPath path)
        {
            // A missing property and an empty string are rejected alike, before the builder or
            // client is touched, so nothing is sent for a blank request.
            if (!item.Properties.TryGetPropertyValue("RegistrationNumbers", out string value) || string.IsNullOrEmpty(value))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Property not found or value not specified: {0}",
                    "RegistrationNumbers"));
            }
            var licensePlateInfos = _builder.BuildLicensePlateInfos(value);
            // The path id must be GUID text; otherwise the Guid constructor throws a
            // FormatException after the plates have been built but before any are sent.
            _client.AddLicensePlates(new Guid(path.Id), licensePlateInfos);
            return MethodTypesHelper.CreateInvokeResult(item);
        }

        private static Property CreateRegistrationNumbersProperty()
        {
            return GeneralPropertyDefinitions.GetListProperty(string.Empty, "RegistrationNumbers", ConfigurationApiResources.PropertyMatchListRegistrationNumbersDataList,
                "PropertyMatchListRegistrationNumbersDataList", true);
        }
    }
}
