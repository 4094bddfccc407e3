/*
 * Serves the LPR match lists through the Configuration API by turning each call into calls on the
 * match list client. Every public entry first runs PrepareRequest; SetItem reaches it through
 * ValidateItem. Items are built from the client's lists by the injected builder. Method calls go
 * to one of two providers, depending on whether the path is the folder or a single match list.
 * SetItem validates, writes the list back through the client, and then reads it again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Builders;
using VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Validators;
using VideoOS.Management.Server.ConfigurationApi.LprClient;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.ConfigurationApi.Validators;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.LprMatchList
{
    /// <summary>
    /// The Configuration API of the LPR match lists, over the LPR plug-in's match list client: the
    /// folder (under System) lists the match lists and adds or removes them; a match list carries its
    /// name, triggered events and custom fields (SetItem) and the registration number methods.
    /// </summary>
    internal class ConfigurationApiService : ConfigurationApiBase, IConfigurationApiSupport
    {
        private readonly ILPRMatchListClient _client;
        private readonly IConfigurationItemBuilder _matchListBuilder;
        private readonly ILicensePlateItemsBuilder _registrationNumbersBuilder;
        /// <summary>
        /// _matchListMethods supplies the folder's methods and _registrationNumbersMethods the
        /// methods of a single match list. The latter's ids are also stamped on every match list
        /// item that is built.
        /// </summary>
        private readonly IMethodProvider _matchListMethods;
        private readonly IMethodProvider _registrationNumbersMethods;
        private readonly ICommonValidator _commonValidator;
        private readonly IItemValidator _itemValidator;
        /// <summary>
        /// Reads a submitted item against the current lists; validation and SetItem each build
        /// their own reader.
        /// </summary>
        private readonly ItemReaderFactory _itemReaderFactory;

        public ConfigurationApiService(
            ILPRMatchListClient client,
            IConfigurationItemBuilder matchListBuilder,
            ILicensePlateItemsBuilder registrationNumbersBuilder,
            IMethodProvider matchListMethods,
            IMethodProvider registrationNumbersMethods,
            ICommonValidator commonValidator,
            IItemValidator itemValidator,
            ItemReaderFactory itemReaderFactory)
        {
            _client = client;
            _matchListBuilder = matchListBuilder;
            _registrationNumbersBuilder = registrationNumbersBuilder;
            _matchListMethods = matchListMethods;
            _registrationNumbersMethods = registrationNumbersMethods;
            _commonValidator = commonValidator;
            _itemValidator = itemValidator;
            _itemReaderFactory = itemReaderFactory;
        }

        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            PrepareRequest(requestContext, path);

            // Under System the only child is the match list folder.
            if (path.ItemType == ConfigurationItemPath.ItemTypes.System)
                return new[] { CreateFolderItem() };
            if (path.IsFolder && path.ItemType == Constants.FolderType)
            {
                var folderPath = CreateFolderPath();
                // A null answer from the client is treated as no lists. Each list becomes an item
                // whose path id is the list's GUID text.
                return (_client.GetLicensePlateLists() ?? new LicensePlateList[0])
                    .Select(list => _matchListBuilder.Build(ConfigurationItemPath.CreateItemPath(Constants.ItemType, list.Id.ToString()), folderPath, list, _registrationNumbersMethods.GetIds()))
                    .ToArray();
            }
            // A match list has no child items.
            if (path.ItemType == Constants.ItemType)
                return new ConfigurationItem[0];

            throw new ConfigurationFaultException.PathNotFoundException(path.Text);
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            PrepareRequest(requestContext, path);

            if (path.IsFolder && path.ItemType == Constants.FolderType)
                return CreateFolderItem();
            if (path.ItemType == Constants.ItemType)
                return _matchListBuilder.Build(path, CreateFolderPath(), GetList(path), _registrationNumbersMethods.GetIds());

            // System itself is not served by GetItem, so it falls through to not found together
            // with any unknown path.
            throw new ConfigurationFaultException.PathNotFoundException(path.Text);
        }

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            item.NullCheck();
            PrepareRequest(requestContext, path);

            // The provider picks the handler from the item and the method id. The folder's methods
            // act on the collection, and a match list's methods act on its registration numbers.
            if (path.IsFolder && path.ItemType == Constants.FolderType)
                return _matchListMethods.Provide(item, method).Invoke(requestContext, item, path, parentPath);
            if (path.ItemType == Constants.ItemType)
                return _registrationNumbersMethods.Provide(item, method).Invoke(requestContext, item, path, parentPath);

            // Paths other than the folder or a match list end here as an unknown method argument.
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), nameof(method));
        }

        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Validation also runs the request checks and throws NotSupportedException for paths
            // that are not a match list, so nothing is written for them.
            var result = ValidateItem(requestContext, item, path, parentPath);
            if (!result.ValidatedOk)
                return result;

            // The lists are fetched again for this reader instead of reusing the ones read during
            // validation.
            var reader = _itemReaderFactory(item, _client.GetLicensePlateLists());
            _client.ModifyLicensePlateList(
                reader.Id.Value,
                reader.Name,
                _registrationNumbersBuilder.BuildTriggeredEventsIds(requestContext, reader.TriggeredEvents ?? new string[0]),
                _registrationNumbersBuilder.BuildCustomFields(reader.CustomFields ?? new string[0]));

            // The result wraps a fresh read of the list, so the caller sees what the client
            // stored.
            return _itemValidator.CreateOkResult(GetItem(requestContext, path));
        }

        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            item.NullCheck();
            PrepareRequest(requestContext, path);

            // Only a single match list can be validated or set here; the folder changes only
            // through its methods.
            if (path.ItemType != Constants.ItemType)
                throw new NotSupportedException();

            var lists = _client.GetLicensePlateLists();
            var reader = _itemReaderFactory(item, lists);
            var result = _itemValidator.Validate(reader, path);
            // The name is compared against the same list snapshot the reader used, and only after
            // the item itself has validated.
            if (result.ValidatedOk)
                _itemValidator.ValidateUniqueName(reader.Id.Value, reader.Name, lists);
            return result;
        }

        private LicensePlateList GetList(ConfigurationItemPath path)
        {
            Guid listId;
            // An id that is not a GUID is never sent to the client; like an unknown GUID, it ends
            // as path not found.
            var list = Guid.TryParse(path.Id, out listId) ? _client.GetLicensePlateList(listId) : null;
            if (list == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            return list;
        }

        private static ConfigurationItemPath CreateFolderPath()
        {
            return ConfigurationItemPath.CreateSystemFolderPath(Constants.FolderType);
        }

        private ConfigurationItem CreateFolderItem()
        {
            // The folder item sits under the System path and carries the ids of the folder
            // methods.
            var folder = GroupConfigurationItemFactory.CreateFolderItem(Constants.FolderType, ConfigurationItemPath.CreateSystemPath());
            folder.MethodIds = _matchListMethods.GetIds();
            return folder;
        }

        /// <summary>
        /// The order matters: the context is checked before it is handed to the client, and the
        /// path is validated before any client call is made.
        /// </summary>
        private void PrepareRequest(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck(nameof(requestContext));
            _commonValidator.ValidatePath(path);
            _client.CheckInit(requestContext);
        }
    }
}
