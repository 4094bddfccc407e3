/*
 * Creates a new, empty LPR match list from a name the caller supplies. Invoke follows the same
 * two-step pattern as the other match list methods: an item that is not an InvokeInfo gets back a
 * description with one Name property, and a filled InvokeInfo runs the creation. Creation picks a
 * fresh GUID, asks the match list client to add the list, reads the list back, and builds its
 * configuration item through the injected item builder.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.LPR.Common.WCF.DataContracts;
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
    internal class AddMatchList : IMethod
    {
        private readonly ILPRMatchListClient _client;
        private readonly IConfigurationItemBuilder _itemBuilder;

        public AddMatchList(ILPRMatchListClient client, IConfigurationItemBuilder itemBuilder)
        {
            client.NullCheck();
            itemBuilder.NullCheck();

            _client = client;
            _itemBuilder = itemBuilder;
        }

        public string Id => "MethodIdAddLprMatchList";

        public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (!string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
            {
                return CreateInvokeInfo(item, Id);
            }

            return InvokeMethod(item);
        }

        private static ConfigurationItem CreateInvokeInfo(ConfigurationItem item, string methodId)
        {
            return MethodTypesHelper.CreateInvokeInfo(methodId, ConfigurationApiResources.MethodAddLprMatchList, item,
                CreateNameProperty());
        }

        private ConfigurationItem InvokeMethod(ConfigurationItem item)
        {
            if (!item.Properties.TryGetPropertyValue("Name", out string name) || string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Property not found or value not specified: {0}", "Name"));
            }
            // The id is generated here, not by the client, so the same value can be used to read
            // the list back and to build its item path.
            var id = Guid.NewGuid();

            try
            {
                _client.AddLicensePlateList(id, name);
            }
            catch (Exception e)
            {
                // Any exception from the client is rethrown as an ArgumentException, and the
                // original is kept as the inner exception.
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Adding license plate list failed as another list with the same name already exists.", Array.Empty<object>()), e);
            }

            var list = _client.GetLicensePlateList(id);
            // A list that cannot be read back right after being added is reported as an invalid
            // property, instead of returning an item with no data.
            if (list == null)
            {
                throw new PropertyInvalidException("Adding license plate list failed");
            }
            // The new item is placed at LprMatchList/<id> under the caller's path and built with
            // empty plate and string arrays, since a list just created has no entries. The result
            // carries that path so the caller can address the new list.
            var configurationItem = _itemBuilder.BuildWithRegistrationProperty(
                ConfigurationItemPath.CreateItemPath("LprMatchList", id.ToString()),
                ConfigurationItemPath.CreatePath(item.Path), list, new LicensePlateInfo[0], new string[0]);
            return MethodTypesHelper.CreateInvokeResult(configurationItem, configurationItem.Path);
        }

        private static Property CreateNameProperty()
        {
            return GeneralPropertyDefinitions.GetNameProperty(string.Empty);
        }

    }
}
