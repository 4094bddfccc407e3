/*
 * Exposes evidence lock profiles through the configuration API, where each profile is a named list
 * of retention times kept in the single "RetentionOptions" system setting. Every public entry
 * point first confirms that the "EvidenceLock" feature is licensed and that the caller has the
 * overall management server permission: read for GetItem and GetChildItems, write for the rest.
 * Writes deserialize the whole setting, change the list in memory and serialize it back. SetItem,
 * ValidateItem and the add step all go through ValidateItemInternal. The property helper at the
 * end writes retention times as "Option;Unit" strings, which the validation parses back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Interfaces.Security;
using VideoOS.Management.Server.Interfaces.SystemSettings;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.Server.ServiceLoader;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The class carries two entity names, one for profiles and one for their folder; the methods
    /// below tell the two apart with path.IsFolder.
    /// </summary>
    [EntityName("ConfigAPIEvidenceLockProfile")]
    [EntityName("ConfigAPIEvidenceLockProfileFolder")]
    internal class EvidenceLockProfileConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// The profile with this id is the default one: validation sets its Default flag, the
        /// remove wizard hides it and RemoveEvidenceLockProfile refuses to delete it.
        /// </summary>
        internal static Guid DefaultEvidenceLockProfileId = new Guid("B665DDE9-1000-41FE-AF15-EF5946314DA7");

        #region Implementation of IConfigurationApiSupport

        /// <summary>
        /// Sets the configuration item.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Checks run in this order: arguments, Guid form of the path id, license, write
            // permission, then rejection of folder paths, since folders hold no settable values.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathGuidInvalid(path);
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EvidenceLock"))
            {
                throw new NotSupportedException();
            }

            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            securityManagerService.CheckOverallPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "GENERIC_WRITE");

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

// ReSharper disable TooWideLocalVariableScope
            string name;
            List<RetentionTime> options;
            bool isDefault;
// ReSharper restore TooWideLocalVariableScope

            ValidateResult validateResult = ValidateItemInternal(requestContext, item, path.Id, out name, out options, out isDefault);

            // A failed validation is returned as a result rather than thrown, so the caller
            // receives the per-property errors and nothing is written.
            if (!validateResult.ValidatedOk)
            {
                return validateResult;
            }

            try
            {
                // The whole profile list lives in one setting string; it is read, changed in
                // memory and written back whole.
                Guid id = new Guid(path.Id);
                RetentionOptionsXmlFormatter retentionOptions = RetentionOptionsXmlManager.Deserialize(SystemSetting.GetSystemSetting(requestContext, "RetentionOptions"));
                // SetItem only updates profiles that already exist; an unknown id falls through to
                // PathNotFoundException, and new profiles are created only through
                // AddEvidenceLockProfile.
                RetentionTimeOption retentionTimeOption = retentionOptions.RetentionOptions.FirstOrDefault(x => x.Id == id);
                if (retentionTimeOption != null)
                {
                    // The name, options and default flag are updated.
                    retentionTimeOption.Name = name;
                    retentionTimeOption.RetentionTimes = options;
                    // isDefault is derived from the id during validation, so a client cannot move
                    // the default flag to another profile.
                    retentionTimeOption.Default = isDefault;
                    string newRetentionOptions = RetentionOptionsXmlManager.Serialize(retentionOptions);
                    SystemSetting.SetSystemSetting(requestContext, "RetentionOptions", newRetentionOptions);

                    // The returned result carries the submitted item, not one read back from
                    // storage.
                    return validateResult;
                }

                throw new ConfigurationFaultException.PathNotFoundException(path.ToString());
            }
            catch (UnauthorizedAccessException)
            {
                // The rethrown exception carries the path text as its message.
                throw (new UnauthorizedAccessException(path.Text));
            }
        }

        /// <summary>
        /// Validates the configuration item.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Runs the same checks as SetItem, write permission included, but discards the parsed
            // values and stores nothing.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathGuidInvalid(path);
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EvidenceLock"))
            {
                throw new NotSupportedException();
            }

            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            securityManagerService.CheckOverallPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "GENERIC_WRITE");

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

// ReSharper disable TooWideLocalVariableScope
            string name;
            List<RetentionTime> options;
            bool isDefault;
// ReSharper restore TooWideLocalVariableScope

            return ValidateItemInternal(requestContext, item, path.Id, out name, out options, out isDefault);
        }

        /// <summary>
        /// Gets the child items.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // No Guid check here, because this method mainly serves folder paths.
            if (requestContext == null) { throw new ArgumentNullException(nameof(requestContext)); }
            if (path == null) { throw new ArgumentNullException(nameof(path)); }
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EvidenceLock"))
            {
                throw new NotSupportedException();
            }

            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            securityManagerService.CheckOverallPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "GENERIC_READ");

            // A folder yields one item per stored profile in stored order; a profile path yields
            // an empty array, since profiles have no children.
            if (path.IsFolder)
            {

                List<ConfigurationItem> items = new List<ConfigurationItem>();

                RetentionOptionsXmlFormatter retentionOptions = RetentionOptionsXmlManager.Deserialize(SystemSetting.GetSystemSetting(requestContext, "RetentionOptions"));
                foreach (RetentionTimeOption retentionTimeOption in retentionOptions.RetentionOptions)
                {
                    // Each child path is built from the stored profile's Id, so GetItem can later
                    // look it up by the same Guid.
                    ConfigurationItemPath profilePath = ConfigurationItemPath.CreateItemPath("EvidenceLockProfile", retentionTimeOption.Id.ToString());
                    items.Add(ConvertToConfigurationItem(retentionTimeOption, profilePath));
                }

                return items.ToArray();
            }

            return new ConfigurationItem[0];
        }

        /// <summary>
        /// Gets the configuration item.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null) { throw new ArgumentNullException(nameof(requestContext)); }
            if (path == null) { throw new ArgumentNullException(nameof(path)); }
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EvidenceLock"))
            {
                throw new NotSupportedException();
            }

            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            securityManagerService.CheckOverallPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "GENERIC_READ");

            if (path.IsFolder)
            {
                // The folder item is placed under the system path.
                return GroupConfigurationItemFactory.CreateFolderItem("EvidenceLockProfileFolder", ConfigurationItemPath.CreateSystemPath());
            }

            // Only profile paths need a Guid id; folder requests have already returned above.
            ThrowIfPathGuidInvalid(path);

            try
            {
                RetentionOptionsXmlFormatter retentionOptions = RetentionOptionsXmlManager.Deserialize(SystemSetting.GetSystemSetting(requestContext, "RetentionOptions"));
                Guid id = new Guid(path.Id);
                RetentionTimeOption retentionTimeOption = retentionOptions.RetentionOptions.FirstOrDefault(profile => profile.Id == id);
                if (retentionTimeOption != null)
                {
                    return ConvertToConfigurationItem(retentionTimeOption, path);
                }

                throw new ConfigurationFaultException.PathNotFoundException(path.ToString());
            }
            catch (UnauthorizedAccessException)
            {
                throw (new UnauthorizedAccessException(path.Text));
            }
        }

        /// <summary>
        /// Invokes the specified method.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            // parentPath is not checked here; only the add and remove steps use the path argument.
            if (requestContext == null) { throw new ArgumentNullException(nameof(requestContext)); }
            if (item == null) { throw new ArgumentNullException(nameof(item)); }
            if (path == null) { throw new ArgumentNullException(nameof(path)); }
            if (methodId == null) { throw new ArgumentNullException(nameof(methodId)); }
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EvidenceLock"))
            {
                throw new NotSupportedException();
            }

            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            securityManagerService.CheckOverallPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "GENERIC_WRITE");

            // Both methods are two-step: a call with an item that is not exactly "InvokeInfo"
            // (ordinal, case-sensitive) returns a form describing the inputs, and a second call
            // with the filled "InvokeInfo" item performs the action.
            bool isInvokeInfo = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);
            switch (methodId)
            {
                case "AddEvidenceLockProfile":
                    if (isInvokeInfo) return AddEvidenceLockProfile(requestContext, item, path);
                    return CreateInvokeInfoAddEvidenceLockProfile(item, methodId);
                case "RemoveEvidenceLockProfile":
                    if (isInvokeInfo) return RemoveEvidenceLockProfile(requestContext, item, path);
                    // The selectable members come from GetChildItems on the same path, so a folder
                    // path lists the stored profiles and a profile path lists none.
                    return CreateInvokeInfoRemoveEvidenceLockProfile(item, GetChildItems(requestContext, path), methodId);
                default:
                    throw new NotSupportedException();
            }
        }

        #endregion

        #region Add/remove

        /// <summary>
        /// The add form pre-fills a new random Guid, a default name and an empty retention list;
        /// the client must add at least one option, or validation fails with "Missing property".
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddEvidenceLockProfile(ConfigurationItem item, string methodId)
        {
            return new ConfigurationItem()
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddEvidenceLockProfile,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new List<Property>
                {
                    GeneralPropertyDefinitions.GetIdPropertyGuid(Guid.NewGuid().ToString()),
                    GeneralPropertyDefinitions.GetNameProperty(ConfigurationApiResources.EvidenceLockNameNewProfile),
                    EvidenceLockProfilePropertyDefinitions.GetRetentionTimeOptions(new List<RetentionTime>())
                }.ToArray()
            };
        }

        private static ConfigurationItem AddEvidenceLockProfile(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath folderPath)
        {
            ThrowIfArgumentsInvalid(requestContext, item, folderPath);

            // Profiles can only be added to a folder whose parent type is "System".
            if (!string.Equals(folderPath.ParentItemType, "System", StringComparison.Ordinal)) throw new PathInvalidException("Invalid parent. Path: " + folderPath.Text);

            // Validation runs against a freshly generated id, so the duplicate-name check compares
            // the name with every stored profile and isDefault comes out false for a new profile.
            string guidString = Guid.NewGuid().ToString();
            string name;
            List<RetentionTime> options;
            bool isDefault;

            ValidateResult validateResult = ValidateItemInternal(requestContext, item, guidString, out name, out options, out isDefault);
            // A validation failure becomes an exception here, carrying only the first error's text
            // and property, because invoke results have no slot for a ValidateResult.
            if (!validateResult.ValidatedOk)
            {
                if (validateResult.ErrorResults != null && validateResult.ErrorResults.Any())
                {
                    throw new PropertyInvalidException(validateResult.ErrorResults[0].ErrorText, validateResult.ErrorResults[0].ErrorProperty);
                }

                throw new PropertyInvalidException();
            }

            // An Id sent by the client, such as the one pre-filled by the add form, takes
            // priority; without one, the id generated above is used. A malformed Id string makes
            // the Guid constructor throw FormatException.
            string sentId = item.Properties.FirstOrDefault(p => p.Key == "Id")?.Value;

            RetentionOptionsXmlFormatter retentionOptions = RetentionOptionsXmlManager.Deserialize(SystemSetting.GetSystemSetting(requestContext, "RetentionOptions"));
            Guid id = new Guid(sentId ?? guidString);
            // A reused id is rejected, so ids stay unique within the stored list.
            if (retentionOptions.RetentionOptions.Any(profile => profile.Id == id))
            {
                throw new PropertyInvalidException("Duplicate Id");
            }

            RetentionTimeOption retentionTimeOption = new RetentionTimeOption { Default = isDefault, Id = id, Name = name, RetentionTimes = options };
            retentionOptions.RetentionOptions.Add(retentionTimeOption);
            string newRetentionOptions = RetentionOptionsXmlManager.Serialize(retentionOptions);
            SystemSetting.SetSystemSetting(requestContext, "RetentionOptions", newRetentionOptions);

            // The result item is built from the stored profile, so the client gets back the path
            // the new profile will be reached by.
            ConfigurationItemPath itemPath = ConfigurationItemPath.CreateItemPath("EvidenceLockProfile", id.ToString());
            ConfigurationItem newItem = ConvertToConfigurationItem(retentionTimeOption, itemPath);
            return MethodTypesHelper.CreateInvokeResult(newItem, newItem.Path, "Result", "Success", true);
        }

        private static ConfigurationItem CreateInvokeInfoRemoveEvidenceLockProfile(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            // The default profile is filtered out of the choices; the removal step still checks
            // for it on its own, since a caller can send its path directly.
            ConfigurationItem[] configurationItems = members.Where(m => !IsDefaultProfile(m.Path)).ToArray();
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveEvidenceLockProfile, "WizardRemoveEvidenceLockProfile", ConfigurationApiResources.PropertyRemoveEvidenceLockProfile, item, configurationItems.ToArray());
        }

        private static bool IsDefaultProfile(string path)
        {
            ConfigurationItemPath itemPath = ConfigurationItemPath.CreatePath(path);
            // The path must hold a Guid id, or the Guid constructor throws.
            return new Guid(itemPath.Id) == DefaultEvidenceLockProfileId;
        }

        private static ConfigurationItem RemoveEvidenceLockProfile(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            // As with adding, removal is only accepted on a folder whose parent type is "System".
            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal)) throw new PathInvalidException("Invalid parent. Path: " + path.Text);

            // The profile to delete comes from the member chosen in the form, not from the path
            // argument, which names the folder.
            ConfigurationItemPath configurationItemPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            Guid id = new Guid(configurationItemPath.Id);
            if (id == DefaultEvidenceLockProfileId)
            {
                throw new PathInvalidException("Cannot remove default profile");
            }

            RetentionOptionsXmlFormatter retentionOptions = RetentionOptionsXmlManager.Deserialize(SystemSetting.GetSystemSetting(requestContext, "RetentionOptions"));
            RetentionTimeOption retentionTimeOption = retentionOptions.RetentionOptions.FirstOrDefault(r => r.Id == id);
            if (retentionTimeOption != null)
            {
                retentionOptions.RetentionOptions.Remove(retentionTimeOption);
                string newRetentionOptions = RetentionOptionsXmlManager.Serialize(retentionOptions);
                SystemSetting.SetSystemSetting(requestContext, "RetentionOptions", newRetentionOptions);
            }
            else
            {
                // An unknown id throws without writing anything back to the setting.
                throw new ConfigurationFaultException.PathNotFoundException();
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        #endregion

        /// <summary>
        /// Reads the name and retention options from the item and checks them; it returns a
        /// successful result with the parsed values, or turns PropertyInvalidException and
        /// ArgumentException into a failed ValidateResult. On failure options is null and isDefault
        /// is false, and the original exception is rethrown if ErrorHelper produces no result.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, string id, out string name, out List<RetentionTime> options, out bool isDefault)
        {
// ReSharper disable NotAccessedVariable
            name = null;
// ReSharper restore NotAccessedVariable
            try
            {
                if (item.Properties == null)
                {
                    throw new PropertyInvalidException("No properties provided");
                }

                item.Properties.TryGetPropertyValue("Name", out name);

                Property retentionTimeOptionsProperty = item.Properties.FirstOrDefault(p => p.Key == EvidenceLockProfilePropertyDefinitions.RetentionTimeOptions);
                // At least one retention option is required; a missing property, a null array and
                // an empty array all fail the same way.
                if (retentionTimeOptionsProperty == null || retentionTimeOptionsProperty.ValueArray == null || retentionTimeOptionsProperty.ValueArray.Length == 0)
                {
                    throw new PropertyInvalidException("Missing property", EvidenceLockProfilePropertyDefinitions.RetentionTimeOptions);
                }

                // The name check runs before any option is parsed, so a duplicate name is reported
                // even when the options are also wrong.
                Guid guid = new Guid(id);
                ThrowIfDuplicateName(requestContext, name, guid);

                options = new List<RetentionTime>();
                foreach (string option in retentionTimeOptionsProperty.ValueArray)
                {
                    // Each entry must be "Type;Number": "UserDefined;-1" splits into two parts and
                    // becomes OptionType.UserDefined with Unit -1, while an entry with no
                    // semicolon or with two semicolons is rejected.
                    string[] split = option.Split(';');
                    if (split.Length != 2)
                    {
                        throw new PropertyInvalidException("Incorrect property format", EvidenceLockProfilePropertyDefinitions.RetentionTimeOptions);
                    }

                    if (!Enum.TryParse<OptionType>(split[0], out OptionType type))
                    {
                        throw new PropertyInvalidException("Unknown time unit, expected one of: Days, Weeks, Months, Years, Unlimited, UserDefined", EvidenceLockProfilePropertyDefinitions.RetentionTimeOptions);
                    }

                    // The number must be -1 or a positive integer; 0, values below -1 and
                    // non-numeric text are rejected.
                    if (!int.TryParse(split[1], out int number) || number < -1 || number == 0)
                    {
                        throw new PropertyInvalidException("Invalid number", EvidenceLockProfilePropertyDefinitions.RetentionTimeOptions);
                    }

                    RetentionTime retentionTime = new RetentionTime { Option = type, Unit = number };
                    options.Add(retentionTime);
                }

                // Every pair is compared once. The same type with the same unit is a duplicate,
                // and Indefinite or UserDefined may appear only once whatever their units, so
                // "UserDefined;-1" together with "UserDefined;3" fails.
                for (int i = 0; i < options.Count; i++)
                {
                    for (int j = i + 1; j < options.Count; j++)
                    {
                        if ((options[i].Option == options[j].Option && options[i].Unit == options[j].Unit) || (options[i].Option == OptionType.Indefinite && options[j].Option == OptionType.Indefinite) || (options[i].Option == OptionType.UserDefined && options[j].Option == OptionType.UserDefined))
                        {
                            throw new PropertyInvalidException("Duplicate options", EvidenceLockProfilePropertyDefinitions.RetentionTimeOptions);
                        }
                    }
                }

                // Only the profile whose id equals DefaultEvidenceLockProfileId is marked default.
                isDefault = guid == DefaultEvidenceLockProfileId;

                ValidateResult result = new ValidateResult {
                    ValidatedOk = true,
                    ResultItem = item
                };
                return result;
            }
            catch (PropertyInvalidException e)
            {
                // name may still hold the value read before the failure; options and isDefault are
                // reset so callers never see partly parsed values.
                ValidateResult result = ErrorHelper.CreateValidateResult(e, item.Properties);
                options = null;
                isDefault = false;
// ReSharper disable once RedundantIfElseBlock
                if (result != null) return result;
                else throw;
            }
            catch (ArgumentException e)
            {
                // Duplicate names arrive here, because ThrowIfDuplicateName signals them with
                // ArgumentException rather than PropertyInvalidException.
                ValidateResult result = ErrorHelper.CreateValidateResult(e, item.Properties);
                options = null;
                isDefault = false;
// ReSharper disable once RedundantIfElseBlock
                if (result != null) return result;
                else throw;
            }
        }

        /// <summary>
        /// Convert class to a ConfigurationItem
        /// </summary>
        /// <param name="retentionTimeOption">The retention time option to convert.</param>
        /// <param name="path">The path of the item.</param>
        /// <returns>A converted ConfigurationItem.</returns>
        protected static ConfigurationItem ConvertToConfigurationItem(RetentionTimeOption retentionTimeOption, ConfigurationItemPath path)
        {
            // The parent path is always the profile folder under the system path, whatever path is
            // passed; ItemType comes from the path.
            ConfigurationItemPath evidenceLockProfileFolderPath = ConfigurationItemPath.CreateSystemFolderPath("EvidenceLockProfileFolder");
            ConfigurationItem item = new ConfigurationItem
            {
                UIHint = "DirectionHorizontal",
                ItemType = path.ItemType,
                ItemCategory = ItemCategories.Item,
                DisplayName = retentionTimeOption.Name,
                ParentPath = evidenceLockProfileFolderPath.Text,
                Path = path.Text,
                ChildrenFilled = true,
            };

            List<Property> itemProperties = new List<Property>();
            // Properties are always emitted as Id, Name, then RetentionTimeOptions, in the same
            // "Option;Unit" form that validation parses, so a fetched item can be sent back
            // unchanged.
            itemProperties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(retentionTimeOption.Id));
            itemProperties.Add(GeneralPropertyDefinitions.GetNameProperty(retentionTimeOption.Name));
            itemProperties.Add(EvidenceLockProfilePropertyDefinitions.GetRetentionTimeOptions(retentionTimeOption.RetentionTimes));
            item.Properties = itemProperties.ToArray();

            // An empty method list means a single profile offers no invoke methods; adding and
            // removing go through the folder.
            item.MethodIds = new string[0];
            return item;
        }

        /// <summary>
        /// Re-reads the setting on its own, separately from the caller's read. Profiles with the
        /// given id are skipped so a profile can keep its own name, and names are compared exactly,
        /// so "A" and "a" count as different.
        /// </summary>
        private static void ThrowIfDuplicateName(IGeminiRequestContext requestContext, string name, Guid objectId)
        {
            Validation.CheckName(name, "Name", false);

            RetentionOptionsXmlFormatter retentionOptions = RetentionOptionsXmlManager.Deserialize(SystemSetting.GetSystemSetting(requestContext, "RetentionOptions"));
            if (retentionOptions.RetentionOptions.Any(r => r.Id != objectId && r.Name == name))
                throw new ArgumentException("Duplicate name");
        }
    }

    /// <summary>
    /// Builds the retention options property shared by the add form and by items returned from
    /// storage.
    /// </summary>
    internal static class EvidenceLockProfilePropertyDefinitions
    {
        internal const string RetentionTimeOptions = "RetentionTimeOptions";

        /// <summary>
        /// Gets an arrayed string property (case insensitive strings) containing retention times.
        /// </summary>
        /// <param name="retentionTimes">Array of retention times.</param>
        /// <returns>A retention time option property.</returns>
        internal static Property GetRetentionTimeOptions(List<RetentionTime> retentionTimes)
        {
            // The scalar value stays empty; the retention times are carried in ValueArray.
            Property property = new Property(RetentionTimeOptions, "")
            {
                ValueType = "Array",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.EvidenceLockPropertyRetentionTimeOptions,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "EvidenceLockPropertyRetentionTimeOptions",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };

            List<string> elements = new List<string>();
            foreach (RetentionTime retentionTime in retentionTimes)
            {
                // Each entry is written as the enum name, a semicolon and the unit;
                // OptionType.UserDefined with Unit -1 gives "UserDefined;-1", which
                // ValidateItemInternal splits back into the same two values.
                elements.Add(retentionTime.Option.ToString() + ";" + retentionTime.Unit.ToString());
            }

            property.ValueArray = elements.ToArray();
            // The value type info marks each array element as a string.
            property.ValueTypeInfos = new[]
            {
                new ValueTypeInfo
                {
                    Name = "ArrayValueType",
                    Value = "String"
                }
            };

            return property;
        }
    }
}
