/*
 * Exposes saved search templates, and stored find queries over them, through the configuration
 * API. Get, set, validate and child-listing requests are routed by path shape to repository calls,
 * and the results are mapped back to ConfigurationItem objects. Each public entry point checks its
 * arguments and the license before doing any work, and most also check the path shape. Method
 * invocation takes two rounds: an item that is not of type "InvokeInfo" gets back a blank form,
 * and sending that form back as "InvokeInfo" runs the action. Repository not-found and update
 * failures are rethrown as configuration faults such as PathNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Server.BusinessObjects.ManagementServer.SearchTemplate;
using VideoOS.Management.Server.Properties;
using VideoOS.ConfigurationAPI;
using static VideoOS.ConfigurationAPI.ConfigurationFaultException;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Shared;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.SearchTemplate
{
    /// <summary>
    /// One class serves all three item types handled below, each registered under its own entity
    /// name: single templates ("SaveSearches"), find queries ("FindSaveSearches") and their folder
    /// ("SaveSearchesFolder").
    /// </summary>
    [EntityName("ConfigAPISaveSearches")]
    [EntityName("ConfigAPIFindSaveSearches")]
    [EntityName("ConfigAPISaveSearchesFolder")]
    internal class SearchTemplateConfigurationApi : SearchTemplateConfigurationApiBase
    {
        internal SearchTemplateConfigurationApi(ISearchTemplateRepository repository)
            : base(repository)
        { }

        internal SearchTemplateConfigurationApi()
            : base(null)
        { }

        /// <summary>
        /// Folder paths list templates. A System parent uses the default find criteria, and a
        /// FindSaveSearches parent uses the criteria stored under that query's Guid. A non-folder
        /// find path lists the same matches as the folder beneath it.
        /// </summary>
        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // ThrowIfPathInvalid runs before the branches below, so only the path shapes it
            // accepts reach them.
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            ThrowIfNotFeatured(requestContext, path);

            if (path.IsFolder)
            {
                // The top-level folder under System is not tied to any stored query, so it is
                // filled using SearchTemplateFind.Default.
                if (string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                {
                    List<ISearchTemplateItem> searchTemplates = new List<ISearchTemplateItem>();
                    ISearchTemplateFind defaultSearchTemplateFind = SearchTemplateFind.Default;
                    // Every field of the default criteria is passed through unchanged: count,
                    // start index, keyword filter and the private-only flag.
                    searchTemplates.AddRange(Repository.FindSearchTemplates(requestContext, defaultSearchTemplateFind.Count, defaultSearchTemplateFind.StartIndex, defaultSearchTemplateFind.KeywordFilter, defaultSearchTemplateFind.PrivateOnly));
                    return searchTemplates.Select(x => ConvertToSearchTemplateConfigurationItem(x)).ToArray();
                }

                // Here path.Id is the Guid of a stored find query, which ThrowIfPathInvalid has
                // already checked is a Guid, and its saved criteria select the templates.
                if (string.Equals(path.ParentItemType, "FindSaveSearches", StringComparison.Ordinal))
                {
                    ISearchTemplateItem[] searchTemplates;
                    try
                    {
                        searchTemplates = Repository.FindSearchTemplates(requestContext, path.Id.ToGuid());
                    }
                    catch (SearchTemplateNotExistException ex)
                    {
                        // A missing find query is reported as an invalid property rather than a
                        // missing path, unlike GetItem, which uses PathNotFoundException for the
                        // same repository exception.
                        throw new PropertyInvalidException(ex.Message);
                    }

                    return searchTemplates.Select(x => ConvertToSearchTemplateConfigurationItem(x)).ToArray();
                }
            }
            else
            {
                // Listing a FindSaveSearches item directly gives the same result as listing the
                // SaveSearchesFolder folder under it.
                if (string.Equals(path.ItemType, "FindSaveSearches", StringComparison.Ordinal))
                {
                    ISearchTemplateItem[] searchTemplates;
                    try
                    {
                        searchTemplates = Repository.FindSearchTemplates(requestContext, path.Id.ToGuid());
                    }
                    catch (SearchTemplateNotExistException ex)
                    {
                        throw new PropertyInvalidException(ex.Message);
                    }

                    return searchTemplates.Select(x => ConvertToSearchTemplateConfigurationItem(x)).ToArray();
                }

                // A single "SaveSearches" template has no children, so an empty array is returned
                // instead of an error.
                return new ConfigurationItem[0];
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the other public entry points, this one does not call ThrowIfPathInvalid. The Add
        /// and Update handlers check the path themselves, while Remove, Get and Find do not check
        /// it.
        /// </summary>
        public override ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path, parentPath);
            method.NullCheck();
            ThrowIfNotFeatured(requestContext, path);
            // The item type chooses the round. For example, "AddSaveSearch" sent with an ordinary
            // item returns the add form with a fresh Guid. Sending that form back with ItemType
            // "InvokeInfo" creates the template.
            bool isInvokeInfo = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);
            switch (method)
            {
                case "AddSaveSearch":
                    return isInvokeInfo ? AddSearchTemplate(requestContext, item, path) : CreateInvokeInfoAddSearchTemplate(item, method);

                case "UpdateSaveSearch":
                    return isInvokeInfo ? UpdateSearchTemplate(requestContext, item, path) : CreateInvokeInfoUpdateSearchTempate(item, method);

                case "RemoveSaveSearch":
                    return isInvokeInfo ? RemoveSearchTemplate(requestContext, item, path) : CreateInvokeInfoRemoveSearchTemplate(item, method);

                case "GetSaveSearch":
                    return isInvokeInfo ? GetSearchTemplate(requestContext, item, path) : CreateInvokeInfoGetSearchTemplate(item, method);

                case "FindSaveSearches":
                    return isInvokeInfo ? AddSearchTemplateFind(requestContext, item, path) : CreateInvokeInfoSearchTemplateFind(item, method);
            }

            // Method names are matched with case-sensitive string comparison, so "addsavesearch"
            // falls through to this error.
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown method: {0}", method));
        }

        /// <summary>
        /// Any folder path that passes validation resolves to the same SaveSearchesFolder item
        /// under the system path, whatever its parent or id.
        /// </summary>
        public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            ThrowIfNotFeatured(requestContext, path);

            if (path.IsFolder)
            {
                return GroupConfigurationItemFactory.CreateFolderItem("SaveSearchesFolder", ConfigurationItemPath.CreateSystemPath());
            }

            if (string.Equals(path.ItemType, "FindSaveSearches", StringComparison.Ordinal))
            {
                ISearchTemplateFind searchTemplateFind = null;

                try
                {
                    // The Guid is the id of a stored find query. If the repository no longer has
                    // it, the request is reported as a missing path.
                    searchTemplateFind = Repository.QuerySearchTemplateFind(requestContext, path.Id.ToGuid());
                }
                catch (SearchTemplateNotExistException)
                {
                    throw new PathNotFoundException(path.Text);
                }

                return ConvertToSearchTemplateFindConfigurationItem(searchTemplateFind);
            }
            else
            {
                // ThrowIfPathInvalid leaves "SaveSearches" as the only other non-folder type, so
                // path.Id is treated as a template id.
                ISearchTemplateItem searchTemplate = null;

                try
                {
                    searchTemplate = Repository.QuerySearchTemplate(requestContext, path.Id.ToGuid());
                }
                catch (SearchTemplateNotExistException)
                {
                    throw new PathNotFoundException(path.Text);
                }

                return ConvertToSearchTemplateConfigurationItem(searchTemplate);
            }
        }

        /// <summary>
        /// Validation failures come back as a ValidateResult with ValidatedOk false, not as an
        /// exception, and nothing is written. The id to update comes from the path, not from the
        /// item's properties.
        /// </summary>
        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfNotFeatured(requestContext, path);

            if (string.Equals(path.ItemType, "FindSaveSearches", StringComparison.Ordinal))
            {
                // The validator first confirms that the find query exists, then parses the new
                // criteria into the out values used below.
                ValidateResult validateResult = ValidateSearchTemplateFindItemInternal(requestContext, item, path, out int count, out int startIndex, out string keywordFilter, out bool privateOnly);
                if (!validateResult.ValidatedOk)
                {
                    return validateResult;
                }

                Guid id = path.Id.ToGuid();
                ISearchTemplateFind updatedSearchTemplateFind;

                try
                {
                    // If the update fails in the repository, it is reported as a missing path, the
                    // same way a missing item is reported.
                    updatedSearchTemplateFind = Repository.UpdateSearchTemplateFind(requestContext, id, count, startIndex, keywordFilter, privateOnly);
                }
                catch (SearchTemplateUpdateException)
                {
                    throw new PathNotFoundException(path.Text);
                }

                return new ValidateResult { ValidatedOk = true, ResultItem = ConvertToSearchTemplateFindConfigurationItem(updatedSearchTemplateFind) };
            }
            else
            {
                // When this returns ValidatedOk, availability has a value: the validator returns
                // an error or throws whenever the HasValue check fails.
                ValidateResult validateResult = ValidateSearchTemplateItemInternal(requestContext, item, path, out string name, out string description, out string searchQuery, out SearchTemplateAvailability? availability, out bool includesScopeItems);
                if (!validateResult.ValidatedOk)
                {
                    return validateResult;
                }

                Guid id = path.Id.ToGuid();
                ISearchTemplateItem updatedSearchTemplate;

                try
                {
                    // The validated name, description, query and flags replace the stored ones for
                    // the template whose Guid is in the path.
                    updatedSearchTemplate = Repository.UpdateSearchTemplate(requestContext, id, name, description, searchQuery, availability.Value, includesScopeItems);
                }
                catch (SearchTemplateUpdateException)
                {
                    throw new PathNotFoundException(path.Text);
                }

                return new ValidateResult { ValidatedOk = true, ResultItem = ConvertToSearchTemplateConfigurationItem(updatedSearchTemplate) };
            }
        }

        /// <summary>
        /// Runs the same checks as SetItem, including the existence lookup, but discards the parsed
        /// values and never writes.
        /// </summary>
        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfNotFeatured(requestContext, path);

            if (string.Equals(path.ItemType, "FindSaveSearches", StringComparison.Ordinal))
            {
                return ValidateSearchTemplateFindItemInternal(requestContext, item, path, out _, out _, out _, out _);
            }

            return ValidateSearchTemplateItemInternal(requestContext, item, path, out _, out _, out _, out _, out _);
        }

        /// <summary>
        /// The new template's id is read from the "Id" property, which the add form fills with a
        /// fresh Guid, not from the path. The path is checked for shape and used in error text.
        /// </summary>
        private ConfigurationItem AddSearchTemplate(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            ThrowIfPathInvalid(path);

            if (item.Properties == null)
            {
                throw new ArgumentException("Invalid properties");
            }

            Guid id;
            string name;
            string description;
            string searchQuery;
            SearchTemplateAvailability? availability;
            bool includesScopeItems;
            item.Properties.TryGetPropertyValue("Id", out string idString);
            item.Properties.TryGetPropertyValue("Name", out name);
            item.Properties.TryGetPropertyValue("Description", out description);
            item.Properties.TryGetPropertyValue("SearchQuery", out searchQuery);
            item.Properties.TryGetPropertyValue("Availability", out availability);
            // IncludesScopeItems is read as a string and parsed below, so a missing property fails
            // the parse.
            item.Properties.TryGetPropertyValue("IncludesScopeItems", out string includesScopeItemsValue);

            // A property that is absent or not a Guid fails TryParse, and Guid.Empty is rejected
            // as well, so callers must send a real id.
            if (!Guid.TryParse(idString, out id) || id == Guid.Empty)
            {
                throw new ArgumentException("id incorrect");
            }

            // Any availability other than None or Public is coerced to Public. A missing
            // availability stays null at this point.
            if (availability.HasValue && availability.Value != SearchTemplateAvailability.None && availability.Value != SearchTemplateAvailability.Public)
            {
                availability = SearchTemplateAvailability.Public;
            }

            // bool.TryParse accepts "true" or "False" in any letter case, but rejects "1", "yes"
            // and an empty value.
            if (!bool.TryParse(includesScopeItemsValue, out includesScopeItems))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid includesScopeItems, Path: {0}", path.Text));
            }

            // The repository creates the template under the caller's Guid. The stored copy it
            // returns is what gets converted, so the result shows the values as saved.
            ConfigurationItem resultItem = ConvertToSearchTemplateConfigurationItem(Repository.CreateSearchTemplate(requestContext, id, name, description, searchQuery, availability.Value, includesScopeItems));
            // The result wraps the new item together with its own "SaveSearches" path.
            return MethodTypesHelper.CreateInvokeResult(resultItem, resultItem.Path, "Result", "Success", true);
        }

        /// <summary>
        /// Parses the form the same way as AddSearchTemplate. The template to change is picked by
        /// the "Id" property, and the path is used only for checks and error text.
        /// </summary>
        private ConfigurationItem UpdateSearchTemplate(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            ThrowIfPathInvalid(path);

            if (item.Properties == null)
            {
                throw new ArgumentException("Invalid properties");
            }

            Guid id;
            string name;
            string description;
            string searchQuery;
            SearchTemplateAvailability? availability;
            bool includesScopeItems;
            item.Properties.TryGetPropertyValue("Id", out string idString);
            item.Properties.TryGetPropertyValue("Name", out name);
            item.Properties.TryGetPropertyValue("Description", out description);
            item.Properties.TryGetPropertyValue("SearchQuery", out searchQuery);
            item.Properties.TryGetPropertyValue("Availability", out availability);
            item.Properties.TryGetPropertyValue("IncludesScopeItems", out string includesScopeItemsValue);

            if (!Guid.TryParse(idString, out id) || id == Guid.Empty)
            {
                throw new ArgumentException("id incorrect");
            }

            if (availability.HasValue && availability.Value != SearchTemplateAvailability.None && availability.Value != SearchTemplateAvailability.Public)
            {
                availability = SearchTemplateAvailability.Public;
            }

            if (!bool.TryParse(includesScopeItemsValue, out includesScopeItems))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid includesScopeItems, Path: {0}", path.Text));
            }

            ISearchTemplateItem updatedSearchTemplate;

            try
            {
                // An update failure is reported as a missing path, using the request's path text.
                updatedSearchTemplate = Repository.UpdateSearchTemplate(requestContext, id, name, description, searchQuery, availability.Value, includesScopeItems);
            }
            catch (SearchTemplateUpdateException)
            {
                throw new PathNotFoundException(path.Text);
            }

            ConfigurationItem resultItem = ConvertToSearchTemplateConfigurationItem(updatedSearchTemplate);
            return MethodTypesHelper.CreateInvokeResult(resultItem, resultItem.Path, "Result", "Success", true);
        }

        /// <summary>
        /// Only the "Id" property matters for removal. The path is not checked here, and is used
        /// only in the error text.
        /// </summary>
        private ConfigurationItem RemoveSearchTemplate(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (item.Properties == null)
            {
                throw new ArgumentException("Invalid properties");
            }

            Guid id = Guid.Empty;
            item.Properties.TryGetPropertyValue("Id", out string idString);

            if (!Guid.TryParse(idString, out id) || id == Guid.Empty)
            {
                throw new ArgumentException("id incorrect");
            }

            try
            {
                Repository.DeleteSearchTemplate(requestContext, id);
            }
            catch (SearchTemplateDeleteException)
            {
                // A delete failure is reported as a missing path, as in the update and get
                // handlers.
                throw new PathNotFoundException(path.Text);
            }

            // The result has no path, and it echoes the removed Guid as an extra "Id" property so
            // the caller can tell which template went away.
            return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", false, new Property("Id", id.ToString()));
        }

        /// <summary>
        /// Unlike the other handlers, this returns the converted template itself rather than
        /// wrapping it in an invoke result.
        /// </summary>
        private ConfigurationItem GetSearchTemplate(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (item.Properties == null)
            {
                throw new ArgumentException("Invalid properties");
            }

            Guid id = Guid.Empty;
            item.Properties.TryGetPropertyValue("Id", out string idString);

            if (!Guid.TryParse(idString, out id) || id == Guid.Empty)
            {
                throw new ArgumentException("id incorrect");
            }

            ISearchTemplateItem searchTemplate;

            try
            {
                searchTemplate = Repository.QuerySearchTemplate(requestContext, id);
            }
            catch (SearchTemplateNotExistException)
            {
                throw new PathNotFoundException(path.Text);
            }

            return ConvertToSearchTemplateConfigurationItem(searchTemplate);
        }

        /// <summary>
        /// Creates a stored find query from the form's criteria. The result's path is
        /// "FindSaveSearches" plus the query's Guid, which can then be listed through GetChildItems
        /// to get the matching templates.
        /// </summary>
        private ConfigurationItem AddSearchTemplateFind(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (item.Properties == null)
            {
                throw new ArgumentException("Invalid properties");
            }

            int count;
            int startIndex;
            string keywordFilter;
            bool privateOnly;
            item.Properties.TryGetPropertyValue("Count", out string countString);
            item.Properties.TryGetPropertyValue("StartIndex", out string startIndexString);
            item.Properties.TryGetPropertyValue("KeywordFilter", out keywordFilter);
            item.Properties.TryGetPropertyValue("PrivateOnly", out string privateOnlyValue);


            // Count must parse as a non-negative integer: "1000" and "0" pass, while "-1", "abc"
            // and a missing value throw.
            if (!int.TryParse(countString, out count) || count < 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid count, Path: {0}", path.Text));
            }

            // StartIndex follows the same rule as Count, so paging begins at zero or later.
            if (!int.TryParse(startIndexString, out startIndex) || startIndex < 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid startIndex, Path: {0}", path.Text));
            }

            // PrivateOnly must be an explicit "true" or "false". An empty or missing value fails
            // the parse and throws.
            if (!bool.TryParse(privateOnlyValue, out privateOnly))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid privateOnly, Path: {0}", path.Text));
            }

            ConfigurationItem resultItem =
                ConvertToSearchTemplateFindConfigurationItem(Repository.CreateSearchTemplateFind(requestContext, count,
                    startIndex, keywordFilter, privateOnly));
            return MethodTypesHelper.CreateInvokeResult(resultItem, resultItem.Path, "Result", "Success", true);
        }

        /// <summary>
        /// Builds the add form. Its defaults are an empty name, description and query, Public
        /// availability and IncludesScopeItems false.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddSearchTemplate(ConfigurationItem item, string method)
        {
            // A new Guid is made on each form request and placed in the "Id" property, so the id a
            // caller sees is the one AddSearchTemplate will create.
            Guid id = Guid.NewGuid();
            return new ConfigurationItem
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddSearchTemplate,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new string[] { method },
                Properties =
                    new Property[]
                    {
                        GeneralPropertyDefinitions.GetIdPropertyGuid(id),
                        GeneralPropertyDefinitions.GetNameProperty(""),
                        GeneralPropertyDefinitions.GetDescriptionProperty(""),
                        SearchTemplatePropertyDefinition.SearchQueryProperty(string.Empty),
                        SearchTemplatePropertyDefinition.AvailabilityProperty(SearchTemplateAvailability.Public, isSettable: true),
                        SearchTemplatePropertyDefinition.IncludesScopeItemsProperty(false, true)
                    }
            };
        }

        /// <summary>
        /// Builds the update form with the same fields as the add form, except that no Guid is
        /// generated, so the caller supplies which template to change.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoUpdateSearchTempate(ConfigurationItem item, string method)
        {
            return new ConfigurationItem
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardUpdateSearchTemplate,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new string[] { method },
                Properties =
                    new Property[]
                    {
                        SearchTemplatePropertyDefinition.StringProperty(string.Empty, isSettable: true),
                        GeneralPropertyDefinitions.GetNameProperty(""),
                        GeneralPropertyDefinitions.GetDescriptionProperty(""),
                        SearchTemplatePropertyDefinition.SearchQueryProperty(string.Empty),
                        SearchTemplatePropertyDefinition.AvailabilityProperty(SearchTemplateAvailability.Public, isSettable: true),
                        SearchTemplatePropertyDefinition.IncludesScopeItemsProperty(false, false)
                    }
            };
        }

        /// <summary>
        /// The remove form holds one settable string property and nothing else.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemoveSearchTemplate(ConfigurationItem item, string method)
        {
            return new ConfigurationItem
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardRemoveSearchTemplate,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new string[] { method },
                Properties =
                    new Property[]
                    {
                        SearchTemplatePropertyDefinition.StringProperty(string.Empty, isSettable: true),
                    }
            };
        }

        /// <summary>
        /// The get form has the same single-property shape as the remove form.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoGetSearchTemplate(ConfigurationItem item, string method)
        {
            return new ConfigurationItem
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardGetSearchTemplate,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new string[] { method },
                Properties =
                    new Property[]
                    {
                        SearchTemplatePropertyDefinition.StringProperty(string.Empty, isSettable: true),
                    }
            };
        }

        /// <summary>
        /// The find form's defaults are count 1000, start index 0, an empty keyword filter and
        /// privateOnly false, so an unchanged form asks for the first 1000 matches.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoSearchTemplateFind(ConfigurationItem item, string method)
        {
            return new ConfigurationItem
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardFindSearchTemplates,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new string[] { method },
                Properties =
                    new Property[]
                    {
                        SearchTemplatePropertyDefinition.CountProperty(1000),
                        SearchTemplatePropertyDefinition.StartIndexProperty(0),
                        SearchTemplatePropertyDefinition.KeywordFilterProperty(string.Empty),
                        SearchTemplatePropertyDefinition.PrivateOnlyProperty(false),
                    }
            };
        }

        /// <summary>
        /// The checks run in a fixed order: arguments, path shape, not a folder, then the template
        /// must exist, then its properties must parse. A missing template is thrown as
        /// PathNotFoundException before any property is checked.
        /// </summary>
        private ValidateResult ValidateSearchTemplateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, out string name, out string description, out string searchQuery, out SearchTemplateAvailability? availability, out bool includesScopeItems)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            // Check that it exists
            Guid id = path.Id.ToGuid();

            try
            {
                Repository.QuerySearchTemplate(requestContext, id);
            }
            catch (SearchTemplateNotExistException)
            {
                throw new PathNotFoundException(path.Text);
            }

            if (item.Properties == null)
            {
                throw new ArgumentException("Invalid properties");
            }

            // The out values are assigned before the try block because C# requires them to be set
            // on every path, including the error returns below.
            name = null;
            description = null;
            searchQuery = null;
            availability = null;
            includesScopeItems = false;

            try
            {
                item.Properties.TryGetPropertyValue("Name", out name);
                item.Properties.TryGetPropertyValue("Description", out description);
                item.Properties.TryGetPropertyValue("SearchQuery", out searchQuery);
                item.Properties.TryGetPropertyValue("Availability", out availability);
                item.Properties.TryGetPropertyValue("IncludesScopeItems", out string includesScopeItemsValue);

                // This is the same coercion as in AddSearchTemplate: any value other than None or
                // Public becomes Public.
                if (availability.HasValue && availability.Value != SearchTemplateAvailability.None && availability.Value != SearchTemplateAvailability.Public)
                {
                    availability = SearchTemplateAvailability.Public;
                }

                // Unlike the add handler, validation treats a missing availability as an error.
                // This is what lets SetItem read availability.Value afterwards.
                if (!availability.HasValue)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid availability, Path: {0}", path.Text));
                }

                if (!bool.TryParse(includesScopeItemsValue, out includesScopeItems))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid includesScopeItems, Path: {0}", path.Text));
                }
            }
            catch (ArgumentException ex)
            {
                // The argument error is turned into a per-property validation result. If
                // ErrorHelper gives back null, the original exception is rethrown unchanged.
                ValidateResult validateResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }

                throw;
            }

            return new ValidateResult { ValidatedOk = true, ResultItem = item };
        }

        /// <summary>
        /// Checks a find-query item before SetItem or ValidateItem uses it. The stored query must
        /// exist, or PathNotFoundException is thrown.
        /// </summary>
        private ValidateResult ValidateSearchTemplateFindItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, out int count, out int startIndex, out string keywordFilter, out bool privateOnly)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            // Check that it exists
            Guid id = path.Id.ToGuid();

            try
            {
                Repository.QuerySearchTemplateFind(requestContext, id);
            }
            catch (SearchTemplateNotExistException)
            {
                throw new PathNotFoundException(path.Text);
            }

            // These defaults are what the caller receives when the item has no properties: count
            // 0, start index 0, an empty filter and privateOnly false.
            count = 0;
            startIndex = 0;
            keywordFilter = string.Empty;
            privateOnly = false;

            try
            {
                // Unlike the template validator, a null property list is not an error here. It
                // passes validation with the defaults above.
                if (item.Properties != null)
                {
                    item.Properties.TryGetPropertyValue("Count", out string countString);
                    item.Properties.TryGetPropertyValue("StartIndex", out string startIndexString);
                    item.Properties.TryGetPropertyValue("KeywordFilter", out keywordFilter);
                    item.Properties.TryGetPropertyValue("PrivateOnly", out string privateOnlyValue);


                    // Count must be a non-negative integer. For example, "25" passes, while "-5"
                    // produces an invalid count result.
                    if (!int.TryParse(countString, out count) || count < 0)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid count, Path: {0}", path.Text));
                    }

                    if (!int.TryParse(startIndexString, out startIndex) || startIndex < 0)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid startIndex, Path: {0}", path.Text));
                    }

                    if (!bool.TryParse(privateOnlyValue, out privateOnly))
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid privateOnly, Path: {0}", path.Text));
                    }
                }
            }
            catch (ArgumentException ex)
            {
                // Parse errors go back to the caller as a validation result where ErrorHelper can
                // build one. Otherwise the exception propagates.
                ValidateResult validateResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }

                throw;
            }

            return new ValidateResult { ValidatedOk = true, ResultItem = item };
        }

        /// <summary>
        /// Three path shapes are accepted. The first is a folder under System, with any item type.
        /// The second is a "SaveSearchesFolder" folder under FindSaveSearches with a Guid id. The
        /// third is a non-folder "SaveSearches" or "FindSaveSearches" item with a Guid id. Anything
        /// else throws PathInvalidException.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                // Only a folder under System or under a find query is meaningful, so any other
                // parent type is rejected.
                if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal)
                    && !string.Equals(path.ParentItemType, "FindSaveSearches", StringComparison.Ordinal))
                {
                    throw new PathInvalidException(string.Format(CultureInfo.InvariantCulture, "Invalid parent. Path: {0}", path.Text));
                }

                // A folder under a find query must name that query by Guid, because GetChildItems
                // looks up its stored criteria by that id.
                if (string.Equals(path.ParentItemType, "FindSaveSearches", StringComparison.Ordinal))
                {
                    if (!string.Equals(path.ItemType, "SaveSearchesFolder", StringComparison.Ordinal))
                    {
                        throw new PathInvalidException(string.Format(CultureInfo.InvariantCulture, "Invalid path. Path: {0}", path.Text));
                    }

                    if (!path.Id.IsGuid())
                    {
                        throw new PathInvalidException(string.Format(CultureInfo.InvariantCulture, "Invalid id. Path: {0}", path.Text));
                    }
                }
            }
            else
            {
                // Item names and types are compared ordinally, so they must match in letter case
                // exactly.
                if (!string.Equals(path.ItemType, "SaveSearches", StringComparison.Ordinal)
                    && !string.Equals(path.ItemType, "FindSaveSearches", StringComparison.Ordinal))
                {
                    throw new PathInvalidException(string.Format(CultureInfo.InvariantCulture, "Invalid path. Path: {0}", path.Text));
                }

                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException(string.Format(CultureInfo.InvariantCulture, "Invalid id. Path: {0}", path.Text));
                }
            }
        }

        /// <summary>
        /// Adds a null check on parentPath to the three-argument argument check.
        /// </summary>
        private static void ThrowIfArgumentsInvalid(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            parentPath.NullCheck();
        }

        /// <summary>
        /// Unlicensed requests are rejected with PathInvalidException and an "Invalid parent"
        /// message, not a licensing error, so to the caller the path looks invalid.
        /// </summary>
        private void ThrowIfNotFeatured(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (!Repository.IsLicensed(requestContext))
            {
                throw new PathInvalidException(string.Format(CultureInfo.InvariantCulture, "Invalid parent. Path: {0}", path.Text));
            }
        }

        /// <summary>
        /// Every template maps to the "SaveSearches" path with its Guid, under the system
        /// SaveSearchesFolder. No method ids are offered on the item itself.
        /// </summary>
        private static ConfigurationItem ConvertToSearchTemplateConfigurationItem(ISearchTemplateItem searchTemplate)
        {
            return new ConfigurationItem
            {
                ItemType = "SaveSearches",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = searchTemplate.Name,
                ParentPath = ConfigurationItemPath.CreateSystemFolderPath("SaveSearchesFolder").Text,
                Path = ConfigurationItemPath.CreateItemPath("SaveSearches", searchTemplate.Id.ToString()).Text,
                MethodIds = new string[0],
                Properties =
                    new Property[]
                    {
                        GeneralPropertyDefinitions.GetIdPropertyGuid(searchTemplate.Id),
                        GeneralPropertyDefinitions.GetNameProperty(searchTemplate.Name),
                        GeneralPropertyDefinitions.GetDescriptionProperty(searchTemplate.Description),
                        SearchTemplatePropertyDefinition.SearchQueryProperty(searchTemplate.SearchQuery),
                        SearchTemplatePropertyDefinition.AvailabilityProperty(searchTemplate.Availability, isSettable: true),
                        SearchTemplatePropertyDefinition.IncludesScopeItemsProperty(searchTemplate.IncludesScopeItems, false),
                    }
            };
        }

        private static ConfigurationItem ConvertToSearchTemplateFindConfigurationItem(ISearchTemplateFind searchTemplateFind)
        {
            // The display name sums up the criteria, for example filter "door", count 50 and start
            // 0 give ["door",50,0].
            string displayName = string.Format(CultureInfo.InvariantCulture, "[\"{0}\",{1},{2}]", searchTemplateFind.KeywordFilter, searchTemplateFind.Count, searchTemplateFind.StartIndex);
            return new ConfigurationItem
            {
                ItemType = "FindSaveSearches",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = displayName,
                ParentPath = ConfigurationItemPath.CreateSystemFolderPath("SaveSearchesFolder").Text,
                Path = ConfigurationItemPath.CreateItemPath("FindSaveSearches", searchTemplateFind.Id.ToString()).Text,
                MethodIds = new string[0],
                Properties =
                    new Property[]
                    {
                        SearchTemplatePropertyDefinition.CountProperty(searchTemplateFind.Count),
                        SearchTemplatePropertyDefinition.StartIndexProperty(searchTemplateFind.StartIndex),
                        SearchTemplatePropertyDefinition.KeywordFilterProperty(searchTemplateFind.KeywordFilter),
                        SearchTemplatePropertyDefinition.PrivateOnlyProperty(searchTemplateFind.PrivateOnly),
                    }
            };
        }
    }
}
