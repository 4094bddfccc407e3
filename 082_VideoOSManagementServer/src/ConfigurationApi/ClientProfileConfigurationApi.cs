/*
 * Exposes Smart Client profiles to the configuration API as one folder of profile items, each
 * carrying one child item per licensed client section plus a child for view layouts. Reads flow
 * from GetItem or GetChildItems into ConvertToClientProfileConfigurationItem, then
 * GenerateChildItems and GenerateSectionProperties, which merge the specification's defaults with
 * the profile's stored settings XML. Writes flow from SetItem through ValidateItemInternal, which
 * checks the name and every child property and collects changed values by setting ID; SetItem then
 * applies those values to the stored settings and saves them. InvokeMethod runs add, remove and
 * priority moves in two phases: a non-InvokeInfo item gets back a descriptor of the inputs, and an
 * InvokeInfo item performs the action. The default profile cannot be removed or reprioritized.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Diagnostics;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.ConfigurationAPI;
using static VideoOS.ConfigurationAPI.ConfigurationFaultException;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.Properties;
using GeminiApplicationCore;
using VideoOS.Common.SharedComponent.ClientProfile;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent;

namespace VideoOS.Management.Server.ConfigurationApi
{
    using static VideoOS.Management.Server.GeminiApplicationCore;
    /// <summary>
    /// Both entity names map to this one handler, so folder paths and profile paths reach the same
    /// methods, which branch on path.IsFolder.
    /// </summary>
    [EntityName("ConfigAPIClientProfile")]
    [EntityName("ConfigAPIClientProfileFolder")]
    internal class ClientProfileConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        #region IConfigurationApiSupport Members

        /// <summary>
        /// Validates first and returns a failing result unchanged, so nothing is saved when any
        /// property is invalid. Only then does it load the stored settings, overwrite the values
        /// and lock flags that validation collected, and save the profile. For example, child
        /// properties "Foo" = "5" and "FooLocked" = "true" set the stored value of setting Foo to
        /// "5" and lock it.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            string name;
            string description;
            Dictionary<string, string> changedSettings;
            string disabledLayoutGuids;

            // Duplicate-name and property checks run here, before the profile's existence is
            // checked, so a bad name on a missing profile reports the name problem rather than
            // PathNotFound.
            var result = ValidateItemInternal(requestContext, item, path, out name, out description, out changedSettings,
                                              out disabledLayoutGuids);

            if (!result.ValidatedOk)
                return result;

            try
            {
                // A missing id raises ClientProfileNotExistException, which the catch below turns
                // into PathNotFoundException carrying the request path.
                var profile = ClientProfile.QueryClientProfileById(requestContext, path.Id);

                var settings = ClientProfileSettings.GetFromXml(profile.SettingsXml);

                var profileSpecification = new ClientProfileSpecification();

                // Uses the same filters as GenerateChildItems and GenerateSectionProperties:
                // client or shared sections only, licensed features only, no separators. A changed
                // key for a setting filtered out here is ignored rather than written.
                foreach (var section in profileSpecification.Sections)
                {
                    // only handle sections for Client
                    if (section.App != "MC" && section.App != "All")
                        continue;
                    if (!String.IsNullOrEmpty(section.Feature) && !FeatureCacheManager.IsFeatureLicensed(requestContext, section.Feature))
                        continue;

                    foreach (var setting in section.Settings)
                    {
                        if (!String.IsNullOrEmpty(setting.Feature) && !FeatureCacheManager.IsFeatureLicensed(requestContext, setting.Feature))
                            continue;
                        if (setting.IsSeperator)
                            continue;

                        if (changedSettings.ContainsKey(setting.ID))
                        {
                            // The text is stored as received; ValidateProperty has already checked
                            // it for the Int, Tick and Enum value types.
                            settings[setting.ID].Value = changedSettings[setting.ID];
                        }

                        // Lock flags arrive as separate properties whose key is the setting ID
                        // followed by "Locked".
                        var key = setting.ID + "Locked";
                        if (changedSettings.ContainsKey(key))
                        {
                            // bool.Parse accepts only "true" or "false", ignoring case and
                            // surrounding whitespace; other text throws FormatException, which
                            // this method does not catch.
                            bool b = bool.Parse(changedSettings[key]);
                            settings[setting.ID].Locked = b;
                        }
                    }
                }

                // The view-layout setting is keyed by the enum member's name, the same key
                // GenerateChildItems reads when it builds the layout child.
                var clientProfileViewLayoutProfileSettingName = Enum.GetName(typeof(OptionId), OptionId.ClientProfileViewLayoutProfile);
                // This is only written when the request carried a PathList property; otherwise the
                // stored disabled layouts are kept.
                if (disabledLayoutGuids != null)
                    settings[clientProfileViewLayoutProfileSettingName].Value = disabledLayoutGuids;

                // Settings are serialized back to XML, and the profile type is always
                // SmartClientProfile.
                var dbClientProfile = ClientProfile.UpdateClientProfile(requestContext, path.Id, name, description,
                                                                      ClientProfileSettings.GetAsXml(settings),
                                                                      ClientProfileType.SmartClientProfile);

                // The result is rebuilt from the saved record, so the caller sees the persisted
                // state rather than echoed input.
                var resultItem = ConvertToClientProfileConfigurationItem(requestContext, parentPath, dbClientProfile);


                result = new ValidateResult();
                result.ValidatedOk = true;
                result.ResultItem = resultItem;
                return result;
            }
            catch (ClientProfileNotExistException)
            {
                throw new PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// Confirms the profile exists before validating, then returns the validation outcome
        /// without saving; the collected name, description and settings are discarded.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            // This item does not allow validation of folders
            if (path.IsFolder)
            {
                throw new System.NotSupportedException();
            }

            try
            {
                ClientProfile.QueryClientProfileById(requestContext, path.Id);
                string name;
                string description;
                Dictionary<string, string> changedSettings;
                string disabledLayoutGuids;
                return ValidateItemInternal(requestContext, item, path, out name, out description, out changedSettings, out disabledLayoutGuids);
            }
            catch (ClientProfileNotExistException)
            {
                throw new PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// Reads the name and description and checks every property of every child, gathering all
        /// errors rather than stopping at the first. changedSettings starts as an empty dictionary
        /// rather than null, so SetItem can call ContainsKey on it even when no children were sent.
        /// disabledLayoutGuids stays null unless a PathList property validated.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
            out string name, out string description, out Dictionary<string, string> changedSettings, out string disabledLayoutGuids)
        {
            name = null;
            description = null;
            changedSettings = new Dictionary<string, string>();
            disabledLayoutGuids = null;

            // This item does not allow validation of folders
            if (path.IsFolder)
            {
                throw new System.NotSupportedException();
            }

            try
            {
                if (item.Properties != null)
                {
                    // If the item has no properties, or no Name property, name stays null and is
                    // handed to the name checks as is.
                    item.Properties.TryGetPropertyValue("Name", out name);
                    item.Properties.TryGetPropertyValue("Description", out description);
                }

                // Passes the profile's own id so that keeping its current name does not count as a
                // duplicate. A duplicate raises PropertyInvalidException, which the catch below
                // converts.
                ThrowIfDuplicateName(requestContext, name, path.Id);

                var errorResults = new List<ErrorResult>();

                if (item.Children != null)
                {
                    var profileSpecification = new ClientProfileSpecification();
                    foreach (var child in item.Children)
                    {
                        if (child.Properties != null)
                        {
                            // Child item types are built as "ClientProfile" plus the section ID in
                            // GenerateClientProfileChild, so removing the prefix recovers the
                            // section ID; "ClientProfileX" gives "X". A type shorter than the
                            // prefix makes Substring throw ArgumentOutOfRangeException, which is
                            // an ArgumentException and is handled by the catch below.
                            var groupdId = child.ItemType.Substring("ClientProfile".Length);
                            foreach (var property in child.Properties)
                            {
                                string guids;
                                // guids is set only for a valid PathList property. That list
                                // replaces the disabled-layout value instead of going into
                                // changedSettings, and if several such properties arrive, the last
                                // one wins.
                                var propertyResult = ValidateProperty(requestContext, profileSpecification, property, groupdId, out guids);
                                if (propertyResult == null)
                                {
                                    if (guids == null)
                                        changedSettings[property.Key] = property.Value;
                                    else
                                        disabledLayoutGuids = guids;
                                }
                                else
                                    errorResults.Add(propertyResult);
                            }
                        }
                    }
                }

                ValidateResult result = new ValidateResult();
                // ValidatedOk is true only when no property produced an error; the item is
                // returned as received.
                result.ValidatedOk = !errorResults.Any();
                result.ErrorResults = errorResults.ToArray();
                result.ResultItem = item;
                return result;
            }
            catch (PropertyInvalidException pipe)
            {
                // ErrorHelper may return null for an exception it cannot map, in which case the
                // original exception is rethrown with its stack intact.
                ValidateResult vr = ErrorHelper.CreateValidateResult(pipe, item.Properties);
                if (vr != null)
                    return vr;
                throw;
            }
            catch (System.ArgumentException ae)
            {
                // Also catches ArgumentException subclasses such as ArgumentOutOfRangeException
                // from the item-type prefix removal above.
                ValidateResult vr = ErrorHelper.CreateValidateResult(ae, item.Properties);
                if (vr != null)
                    return vr;
                throw;
            }
        }

        /// <summary>
        /// Only the folder has children here; a profile path returns an empty array, because
        /// profile items already embed their section children.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                var items = new List<ConfigurationItem>();

                string[] clientProfileIds = ClientProfile.QueryClientProfileIds(requestContext, ClientProfileType.SmartClientProfile);
                ClientProfile[] clientProfiles = ClientProfile.QueryClientProfilesByIds(requestContext, clientProfileIds);

                // Walks the ids from last to first, so the items come back in reverse of the query
                // order; for ids A, B, C the result is C, B, A.
                for (int i = clientProfileIds.Length - 1; i >= 0; i--)
                {
                    // Each id scans the whole profile array. An id with no loaded profile is
                    // skipped instead of failing the listing.
                    var profile = clientProfiles.FirstOrDefault(p => p.Id == clientProfileIds[i]);
                    if (profile == null)
                        continue;
                    items.Add(ConvertToClientProfileConfigurationItem(requestContext, path, profile));
                }

                return items.ToArray();
            }

            return new ConfigurationItem[] { };
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            // Without the SmartClientProfiles feature, every GetItem call, whether for the folder
            // or a profile, fails with LicenseException before the path is examined.
            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientProfiles"))
                throw new LicenseException();

            if (path.IsFolder)
            {
                // The folder is always rooted directly under the system path, which
                // ThrowIfPathInvalid has already required.
                return GroupConfigurationItemFactory.CreateFolderItem("ClientProfileFolder", ConfigurationItemPath.CreateSystemPath());
            }

            try
            {
                ClientProfile clientProfile = ClientProfile.QueryClientProfileById(requestContext, path.Id);

                // The parent path is rebuilt as the profile folder under the system path, so a
                // profile's ParentPath does not depend on how the caller reached it.
                var clientProfileFolderPathBuilder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), "ClientProfileFolder");
                var parentPath = clientProfileFolderPathBuilder.CreatePath();
                return ConvertToClientProfileConfigurationItem(requestContext, parentPath, clientProfile);
            }
            catch (ClientProfileNotExistException)
            {
                throw new PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// The item type chooses the phase: "InvokeInfo", compared ordinally, performs the action,
        /// and anything else returns a descriptor of the inputs. For add and remove the path is the
        /// folder; for priority moves it is the profile itself.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            bool itemIsInvokeInfo = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);

            switch (method)
            {
                case "AddClientProfile":
                    return itemIsInvokeInfo
                        ? AddClientProfile(requestContext, item, path)
                        : CreateInvokeInfoAddClientProfile(item, method);
                case "RemoveClientProfile":
                    return itemIsInvokeInfo
                        ? RemoveClientProfile(requestContext, item, path)
                        : CreateInvokeInfoRemoveClientProfile(item, GetChildItems(requestContext, path), method);
                case "ClientProfileUpPriority":
                    return itemIsInvokeInfo
                        ? ClientProfileMovePriority(requestContext, item, path, true)
                        : CreateInvokeInfoMovePriority(requestContext, item, path, method);
                case "ClientProfileDownPriority":
                    return itemIsInvokeInfo
                        ? ClientProfileMovePriority(requestContext, item, path, false)
                        : CreateInvokeInfoMovePriority(requestContext, item, path, method);
                default:
                    // The method name is passed as the parameter name of the ArgumentException.
                    throw new ArgumentException(
                        $"Unknown methodId: {method}",
                        method);
            }
        }

        #endregion IConfigurationApiSupport Members

        #region Invoke-Create

        /// <summary>
        /// Applies the same path and default-profile checks as ClientProfileMovePriority, so the
        /// descriptor is refused exactly where the action would be. Only the not-found exception is
        /// caught, so the default-profile ArgumentException reaches the caller.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoMovePriority(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            if (path.IsFolder)
                throw new PathInvalidException();
            if (path.ItemType != "ClientProfile")
                throw new PathInvalidException();

            try
            {
                ClientProfile clientProfile = ClientProfile.QueryClientProfileById(requestContext, path.Id);
                if (clientProfile.IsDefaultProfile)
                    throw new ArgumentException("Cannot prioritize default profile");
            }
            catch (ClientProfileNotExistException)
            {
                throw new PathNotFoundException("Profile not found");
            }

            var resultItem = new ConfigurationItem();
            resultItem.ItemType = "InvokeInfo";
            resultItem.UIHint = "DirectionVertical";
            resultItem.ItemCategory = ItemCategories.Item;
            // Any method id other than the up id gets the down label; only the two priority cases
            // route here.
            resultItem.DisplayName = methodId == "ClientProfileUpPriority" ? ConfigurationApiResources.MethodClientProfileUpPriority: ConfigurationApiResources.MethodClientProfileDownPriority;
            resultItem.ParentPath = item.ParentPath;
            resultItem.Path = item.Path;
            resultItem.MethodIds = new[] { methodId };
            // An empty property array means the move needs no further input from the caller.
            resultItem.Properties = new Property[] { };

            return resultItem;
        }

        /// <summary>
        /// The descriptor asks for a required name and a description, both initially empty;
        /// AddClientProfile reads them back by the same property names.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddClientProfile(ConfigurationItem item, string methodId)
        {
            var result = new ConfigurationItem();
            result.ItemType = "InvokeInfo";
            result.UIHint = "DirectionVertical";
            result.ItemCategory = ItemCategories.Item;
            result.DisplayName = ConfigurationApiResources.WizardAddClientProfile;
            result.ParentPath = item.ParentPath;
            result.Path = item.Path;
            result.MethodIds = new[] { methodId };
            result.Properties = new[]
            {
                GeneralPropertyDefinitions.GetNameProperty("", true),
                GeneralPropertyDefinitions.GetDescriptionProperty("")
            };
            return result;
        }

        #endregion

        #region Invoke - Worker functions

        /// <summary>
        /// Creates a profile under the folder path. The id is a fresh GUID generated here, so the
        /// duplicate check compares the requested name against every existing profile. The new
        /// profile's settings are copied from the default profile's XML, so it starts as a copy of
        /// the default.
        /// </summary>
        private static ConfigurationItem AddClientProfile(IGeminiRequestContext requestContext, ConfigurationItem configurationItem, ConfigurationItemPath parentPath)
        {
            if (!string.Equals(parentPath.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent folder path: " + parentPath.Text);
            }

            string name;
            string description;

            string pathId = Guid.NewGuid().ToString();

            // Properties is dereferenced without a null check here, unlike in
            // ValidateItemInternal.
            configurationItem.Properties.TryGetPropertyValue("Name", out name);
            configurationItem.Properties.TryGetPropertyValue("Description", out description);

            ThrowIfDuplicateName(requestContext, name, pathId);

            try
            {
                // pathId and description are passed by ref, so the values used for creation are
                // whatever this call leaves in them.
                ClientProfile.UpdateClientProfileValidation(requestContext, ref pathId, name, ref description);

                // LookupDefaultProfile throws InvalidOperationException when no default profile
                // exists; that is not one of the exceptions caught below.
                var defaultClientProfile = LookupDefaultProfile(requestContext);

                var clientProfile = ClientProfile.CreateClientProfile(requestContext, pathId, name, description, defaultClientProfile.SettingsXml, ClientProfileType.SmartClientProfile);

                var clientProfilePath = ConvertToClientProfileConfigurationItem(requestContext, parentPath, clientProfile);

                // The result carries the new item and its path, so the caller can address the
                // created profile directly.
                return MethodTypesHelper.CreateInvokeResult(clientProfilePath, clientProfilePath.Path, "Result", "Success", true);
            }
            catch (ArgumentException)
            {
                // Validation errors propagate unchanged instead of being mapped to a path error.
                throw;
            }
            catch (ClientProfileNotExistException)
            {
                throw new PathNotFoundException(parentPath.Text);
            }
        }

        /// <summary>
        /// The caller picks one member from this list; RemoveClientProfile reads the chosen path
        /// back through MethodTypesHelper.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemoveClientProfile(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveClientProfile, "PropertyRemoveClientProfile", ConfigurationApiResources.PropertyRemoveClientProfile, item, members);
        }

        /// <summary>
        /// The path must be the folder. The profile to delete comes from the member selection in
        /// the item, not from the path.
        /// </summary>
        private static ConfigurationItem RemoveClientProfile(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            ConfigurationItemPath memberPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);

            try
            {
                // The default profile is refused before anything is deleted, so it can never be
                // removed this way.
                if (ClientProfile.QueryClientProfileById(requestContext, memberPath.Id).IsDefaultProfile)
                    throw new ArgumentException("Cannot remove default profile");

                ClientProfile.DeleteClientProfile(requestContext, memberPath.Id);
            }
            catch (ClientProfileNotExistException)
            {
                throw new PathNotFoundException("Profile not found");
            }
            catch (ClientProfileDeleteException)
            {
                // A failed delete is reported the same way as a missing profile.
                throw new PathNotFoundException("Profile not found");
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// up set to true moves the profile up and false moves it down; the default profile is
        /// refused, as in the descriptor phase.
        /// </summary>
        private static ConfigurationItem ClientProfileMovePriority(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, bool up)
        {
            if (path.IsFolder)
                throw new PathInvalidException();
            if (path.ItemType != "ClientProfile")
                throw new PathInvalidException();

            try
            {
                ClientProfile clientProfile = ClientProfile.QueryClientProfileById(requestContext, path.Id);
                if (clientProfile.IsDefaultProfile)
                    throw new ArgumentException("Cannot prioritize default profile");

                if (up)
                    ClientProfile.UpdateClientProfileMoveUp(requestContext, path.Id);
                else
                    ClientProfile.UpdateClientProfileMoveDown(requestContext, path.Id);
            }
            catch (ClientProfileNotExistException)
            {
                throw new PathNotFoundException("Profile not found");
            }

            // The success result carries no path, since the profile's path does not change when it
            // moves.
            return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
        }


        #endregion

        #region Private - Auxilliary methods

        /// <summary>
        /// Loads every Smart Client profile and returns the flagged default; First throws
        /// InvalidOperationException when none is flagged.
        /// </summary>
        private static ClientProfile LookupDefaultProfile(IGeminiRequestContext requestContext)
        {
            var ids = ClientProfile.QueryClientProfileIds(requestContext, ClientProfileType.SmartClientProfile);
            var all = ClientProfile.QueryClientProfilesByIds(requestContext, ids);
            return all.First(p => p.IsDefaultProfile);
        }

        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            // Path is only allowed as folder or (valid) guid based items
            if (path.IsFolder)
            {
                // When folder the parent is required to be the system
                // Otherwise the path is invalid
                if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else
            {
                // Every non-folder path must carry a GUID id, which is why AddClientProfile
                // generates ids with Guid.NewGuid.
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
        }

        /// <summary>
        /// Runs the general name check before looking for clashes. Ids are compared ignoring case,
        /// but names are compared with ordinal ==, so "Lobby" and "lobby" can coexist while a
        /// second "Lobby" is rejected.
        /// </summary>
        private static void ThrowIfDuplicateName(IGeminiRequestContext requestContext, string name, string objectId)
        {
            Validation.CheckName(name, "Name", false);

            string[] ids = ClientProfile.QueryClientProfileIds(requestContext, ClientProfileType.SmartClientProfile);
            ClientProfile[] clientProfiles = ClientProfile.QueryClientProfilesByIds(requestContext, ids);
            foreach (var clientProfile in clientProfiles)
            {
                if (string.Equals(clientProfile.Id, objectId, StringComparison.OrdinalIgnoreCase))
                    continue;

                if (clientProfile.Name == name)
                {
                    throw new PropertyInvalidException("Duplicate name", "Name");
                }
            }
        }

        /// <summary>
        /// Returns null when the value is acceptable and an ErrorResult otherwise. Value types
        /// other than Int, Tick, Enum and PathList pass unchecked. guidList is non-null only after
        /// a PathList converts without error.
        /// </summary>
        private static ErrorResult ValidateProperty(IGeminiRequestContext requestContext, ClientProfileSpecification clientProfileSpecification, Property property, string groupdId, out string guidList)
        {
            guidList = null;
            int intValue;
            if (property.ValueType == "Int")
            {
                // Only checks that the value parses as an int.
                if (!int.TryParse(property.Value, out intValue))
                    return new ErrorResult { ErrorProperty = property.Key, ErrorText = "Not an integer" };
            }

            bool boolValue;
            if (property.ValueType == "Tick")
            {
                // bool.TryParse accepts "true" and "false" in any casing.
                if (!bool.TryParse(property.Value, out boolValue))
                    return new ErrorResult { ErrorProperty = property.Key, ErrorText = "Not true or false" };
            }

            if (property.ValueType == "Enum")
            {
                // Find the specification translated property
                var group = clientProfileSpecification.Sections.FirstOrDefault(s => s.ID == groupdId);
                if (group == null)
                    return new ErrorResult { ErrorProperty = property.Key, ErrorText = "Unknown parent" };
                var prop = group.Settings.FirstOrDefault(s => s.ID == property.Key);
                if (prop == null)
                    return new ErrorResult { ErrorProperty = property.Key, ErrorText = "Unknown property" };

                // Time-zone combo boxes are checked against the machine's time zone ids instead of
                // specification elements, matching the list GenerateSectionProperties offers. An
                // empty value is accepted.
                if (prop.Control.ComboBoxPluginClassName != null &&
                    prop.Control.ComboBoxPluginClassName.EndsWith("ComboBoxPluginTimeZone", StringComparison.OrdinalIgnoreCase))
                {
                    if (String.IsNullOrEmpty(property.Value))
                        return null;
                    var timeZones = TimeZoneInfo.GetSystemTimeZones();
                    if (timeZones.FirstOrDefault(z => z.Id == property.Value) == null)
                        return new ErrorResult { ErrorProperty = property.Key, ErrorText = "Enum timezone value invalid" };
                    return null;
                }
                if (prop.Control.Elements == null)
                    return new ErrorResult {ErrorProperty = property.Key, ErrorText = "No defined enum values"};
                // The value must equal an element ID exactly; comparison is ordinal and
                // case-sensitive.
                var value = prop.Control.Elements.FirstOrDefault(e => e.ID == property.Value);
                if (value == null)
                    return new ErrorResult { ErrorProperty = property.Key, ErrorText = "Enum value invalid" };
            }

            if (property.ValueType == "PathList")
            {
                try
                {
                    // Both exceptions that converting the list can raise, a missing layout or a
                    // path that is not a layout, become the same "Path invalid" error.
                    guidList = ConvertPathListToGuids(requestContext, property.Value);
                }
                catch (ViewLayoutNotFoundException)
                {
                    return new ErrorResult {ErrorProperty = property.Key, ErrorText = "Path invalid"};
                }
                catch (ArgumentException)
                {
                    return new ErrorResult { ErrorProperty = property.Key, ErrorText = "Path invalid" };
                }
            }

            return null;
        }

        /// <summary>
        /// Turns a semicolon-separated list of layout item paths into a semicolon-separated list of
        /// layout ids; "p1;;p2" yields "id1;id2", since empty segments are dropped and separators
        /// go only between kept entries. An empty input yields an empty string, not null, so
        /// SetItem then clears the stored layout list.
        /// </summary>
        private static string ConvertPathListToGuids(IGeminiRequestContext requestContext, string pathList)
        {
            var paths = pathList.Split(';');
            var sb = new StringBuilder();
            bool first = true;
            foreach (var p in paths)
            {
                if (string.IsNullOrEmpty(p))
                    continue;
                if (first)
                    first = false;
                else
                    sb.Append(";");
                var layoutPath = ConfigurationItemPath.CreatePath(p);
                // A path of any other item type is rejected with ArgumentException, which
                // ValidateProperty reports as "Path invalid".
                if (layoutPath.ItemType != "Layout")
                    throw new ArgumentException("Invalid itemtype");
                // The query is made for its effect: ValidateProperty catches
                // ViewLayoutNotFoundException around this method, so a layout that is missing
                // fails validation.
                ViewLayout viewLayout = ViewLayout.QueryViewLayoutById(requestContext, layoutPath.Id);
                sb.Append(layoutPath.Id);
            }
            return sb.ToString();
        }

        #endregion

        #region ConfigurationItem converter

        /// <summary>
        /// Builds the profile item and embeds its section children. The default profile shows a
        /// localized label built from the client name, its name and description are read-only, and
        /// it offers no priority methods.
        /// </summary>
        private static ConfigurationItem ConvertToClientProfileConfigurationItem(IGeminiRequestContext requestContext, ConfigurationItemPath parentPath, ClientProfile clientProfile)
        {
            var configurationItem = new ConfigurationItem();
            configurationItem.ItemType = "ClientProfile";
            configurationItem.UIHint = "DirectionHorizontal";
            configurationItem.ItemCategory = ItemCategories.Item;
            if (clientProfile.IsDefaultProfile)
                configurationItem.DisplayName = string.Format(CultureInfo.CurrentCulture, ConfigurationApiResources.DefaultNodeInTreeClientProfile, OemResources.Instance.SmartClient.ClientName);
            else
                configurationItem.DisplayName = clientProfile.Name;
            configurationItem.ParentPath = parentPath.Text;
            // The item path is built from the "ClientProfile" type and the profile id;
            // ValidateItemInternal relies on that prefix when it reads the section children back.
            var path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, clientProfile.Id);
            configurationItem.Path = path.Text;

            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(clientProfile.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(clientProfile.Name, !clientProfile.IsDefaultProfile));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(clientProfile.Description, !clientProfile.IsDefaultProfile));
            properties.Add(ClientProfilePropertyDefinitions.IsDefaultProfileProperty(clientProfile.IsDefaultProfile));

            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(clientProfile.LastModified));

            // Children are filled in right away, so callers never need a separate child query for
            // a profile.
            configurationItem.Children = GenerateChildItems(requestContext, clientProfile, path);
            configurationItem.ChildrenFilled = true;

            configurationItem.Properties = properties.ToArray();

            var methodIds = new List<string>();
            if (!clientProfile.IsDefaultProfile)
            {
                methodIds.Add("ClientProfileUpPriority");
                methodIds.Add("ClientProfileDownPriority");
            }

            configurationItem.MethodIds = methodIds.ToArray();

            return configurationItem;
        }

        /// <summary>
        /// Builds one child per client section that passes the licence filter, plus one view-layout
        /// child. Dictionary.Add throws ArgumentException if two sections share an ID or a section
        /// uses the view-layout key.
        /// </summary>
        private static ConfigurationItem[] GenerateChildItems(IGeminiRequestContext requestContext, ClientProfile clientProfile, ConfigurationItemPath parentPath)
        {
            var result = new Dictionary<string, ConfigurationItem>();

            // Seting properties classified from it's placement in the client profile specification.
            var settings = ClientProfileSettings.GetFromXml(clientProfile.SettingsXml);
            var profileSpecification = new ClientProfileSpecification();

            foreach (var section in profileSpecification.Sections)
            {
                // only handle sections for Client
                if (section.App != "MC" && section.App != "All")
                    continue;
                if (!String.IsNullOrEmpty(section.Feature) && !FeatureCacheManager.IsFeatureLicensed(requestContext, section.Feature))
                    continue;
                var properties = GenerateSectionProperties(requestContext, section, settings);

                result.Add(section.ID, GenerateClientProfileChild(section, parentPath, properties));
            }

            // Special handling for ViewLayout
            var clientProfileViewLayoutProfileSettingName = Enum.GetName(typeof(OptionId), OptionId.ClientProfileViewLayoutProfile);
            ClientProfileSetting viewLayoutSetting;
            // If the profile stores no layout setting, TryGetValue leaves null, and
            // CreateViewLayoutItem then produces an empty layout list.
            settings.TryGetValue(clientProfileViewLayoutProfileSettingName, out viewLayoutSetting);
            result.Add("ClientProfileViewLayout", CreateViewLayoutItem(parentPath, viewLayoutSetting));

            return result.Values.ToArray();
        }

        /// <summary>
        /// The child's type is "ClientProfile" plus the section ID, and ValidateItemInternal strips
        /// that prefix to find the section again. Its properties are the list built by
        /// GenerateSectionProperties.
        /// </summary>
        private static ConfigurationItem GenerateClientProfileChild(ClientProfileSectionSpecification section, ConfigurationItemPath parentPath, List<Property> properties)
        {
            var configurationItem = new ConfigurationItem();
            configurationItem.ItemType = "ClientProfile" + section.ID;
            configurationItem.UIHint = "DirectionHorizontal";
            configurationItem.ItemCategory = ItemCategories.ChildItem;
            configurationItem.DisplayName = section.LocalizedName;

            configurationItem.ParentPath = parentPath.Text;
            // Children reuse the profile's id in their path, so a child is told apart from its
            // siblings only by its item type.
            var path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, parentPath.Id);
            configurationItem.Path = path.Text;

            var configurationProperties = new List<Property>();
            configurationProperties.Add(GeneralPropertyDefinitions.GetNameProperty(section.LocalizedName, false));

            configurationItem.Children = null;
            configurationItem.ChildrenFilled = true;

            configurationItem.Properties = properties.ToArray();

            configurationItem.MethodIds = new string[] { };

            return configurationItem;
        }

        /// <summary>
        /// Maps each licensed, non-separator setting to a typed property according to its control
        /// type; any control type not handled below is left out. Each value starts from the
        /// specification's default and is replaced by the stored value when one exists. A lock
        /// property follows the value property when locking is offered, and SetItem reads it back
        /// under the setting ID plus "Locked".
        /// </summary>
        private static List<Property> GenerateSectionProperties(IGeminiRequestContext requestContext,
            ClientProfileSectionSpecification section, ClientProfileSettings settings)
        {
            var properties = new List<Property>();
            foreach (var setting in section.Settings)
            {
                if (!String.IsNullOrEmpty(setting.Feature) && !FeatureCacheManager.IsFeatureLicensed(requestContext, setting.Feature))
                    continue;
                if (setting.IsSeperator)
                    continue;

                bool skipSetting = false;
                Property property = null;
                string propertyValueType;
                string displayValue;
                switch (setting.Control.ControlType)
                {
                    case "ComboBox":
                        property = ClientProfilePropertyDefinitions.GenericEnumProperty(setting, setting.DefaultValue);
                        break;
                    case "CustomComboBox":
                        propertyValueType = "Enum";
                        ValueTypeInfo[] valueTypeInfos = null;

                        if (string.IsNullOrEmpty(setting.Control.ComboBoxPluginClassName))
                        {
                            // A custom combo box without a plugin class becomes a plain enum
                            // property with an empty default.
                            property = ClientProfilePropertyDefinitions.GenericEnumProperty(setting, "");
                            break;
                        }

                        // Only the last dotted segment is matched, so "A.B.ComboBoxPluginTimeZone"
                        // selects the time-zone case.
                        var name = setting.Control.ComboBoxPluginClassName.Split('.');
                        var pluginName = name[name.Length - 1];

                        switch (pluginName)
                        {
                            case "ComboBoxPluginTimeZone":
                                var list = new List<ValueTypeInfo>();
                                // Offers each system time zone, with its display name as the label
                                // and its Id as the value; ValidateProperty checks values against
                                // these same ids.
                                var timeZones = TimeZoneInfo.GetSystemTimeZones();
                                foreach (var tz in timeZones)
                                {
                                    list.Add(new ValueTypeInfo { Name = tz.DisplayName, Value = tz.Id });
                                }
                                valueTypeInfos = list.ToArray();
                                break;
                            default:
                                // Other plugins still yield an Enum property, but with no value
                                // list; the case is only written to the trace.
                                Trace.WriteLine("ConfigurationAPI.ClientProfile missing handling of ComboBoxPluginClass type: " + pluginName);
                                break;
                        }
                        property = ClientProfilePropertyDefinitions.GenericProperty(setting, propertyValueType, valueTypeInfos, setting.DefaultValue);
                        break;
                    case "Button":
                        // Buttons become image or string properties with an empty default,
                        // depending on how the control reports its display value.
                        if (setting.Control.ReportDisplayValueAsPicture)
                            property = ClientProfilePropertyDefinitions.GenericImageProperty(setting, "");
                        else
                            property = ClientProfilePropertyDefinitions.GenericStringProperty(setting, "");
                        break;
                    case "TextBox":
                        propertyValueType = "String";
                        ValueTypeInfo[] valueTypeInfos2 = null;
                        if (!string.IsNullOrEmpty(setting.Control.ValidationPluginClassName))
                        {
                            var name2 = setting.Control.ValidationPluginClassName.Split('.');
                            var validationPluginName = name2[name2.Length - 1];
                            switch (validationPluginName)
                            {
                                case "ValidationPluginInactiveTimeout":
                                    // The timeout is exposed as an Int with 0 and 10080 attached
                                    // as min and max metadata.
                                    propertyValueType = "Int";
                                    valueTypeInfos2 = new[]
                                    {
                                        new ValueTypeInfo {Name = "MinValue", Value = "0"},
                                        new ValueTypeInfo {Name = "MaxValue", Value = "10080"},
                                    };
                                    break;
                                case "ValidationPluginExportDefaultFilePath":
                                    // No special handling needed starndard string
                                    break;
                                default:
                                    Trace.WriteLine("ConfigurationAPI.ClientProfile missing handling of validation type: " + validationPluginName);
                                    break;
                            }
                        }
                        // The default may be a resource key; when the lookup returns null, the raw
                        // default text is shown.
                        displayValue = ResourcesUtility.GetResourceString(setting.DefaultValue);
                        if (displayValue == null)
                            displayValue = setting.DefaultValue;
                        property = ClientProfilePropertyDefinitions.GenericProperty(setting, propertyValueType, valueTypeInfos2, displayValue);
                        break;
                    case "TextBoxButton":
                        // Unlike the TextBox case, there is no fallback to the raw default here; a
                        // stored value still replaces the result below.
                        displayValue = ResourcesUtility.GetResourceString(setting.DefaultValue);
                        property = ClientProfilePropertyDefinitions.GenericStringProperty(setting, displayValue);
                        break;
                    default:
                        skipSetting = true;
                        break;
                }

                // skipSetting guards the unhandled control types, for which property is still
                // null.
                if (!skipSetting)
                {
                    // Use database value instead of default
                    if (settings.Contains(setting.ID))
                        property.Value = settings[setting.ID].Value;
                    properties.Add(property);

                    if (setting.LockedAvailable)
                    {
                        // The lock state comes from the specification unless the stored settings
                        // hold an entry for this setting.
                        bool locked = setting.DefaultLocked;
                        if (settings.Contains(setting.ID))
                            locked = settings[setting.ID].Locked;

                        properties.Add(ClientProfilePropertyDefinitions.LockedProperty(setting, locked));
                    }
                }
            }

            return properties;
        }

        /// <summary>
        /// Does the reverse of ConvertPathListToGuids: a stored value "id1;id2" becomes two Layout
        /// item paths joined by ";". Blank entries are skipped and ids are trimmed. A null setting
        /// yields an empty string value.
        /// </summary>
        private static ConfigurationItem CreateViewLayoutItem(ConfigurationItemPath parentPath, ClientProfileSetting setting)
        {
            const string childType = "ClientProfileViewLayouts";

            var configurationItem = new ConfigurationItem
            {
                ItemType = childType,
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.ChildItem,
                DisplayName = ConfigurationApiResources.ClientProfileViewLayouts,
                ParentPath = parentPath.Text,
                Path = ConfigurationItemPath.CreateItemPath(childType, parentPath.Id).Text,
                ChildrenFilled = true,
                Children = new ConfigurationItem[] { },
            };

            var properties = new List<Property>();
            // Splitting keeps empty and blank segments, so the loop below skips them rather than
            // emitting empty paths.
            var values = setting == null ? new string[0] : setting.Value.Split(';');
            var sb = new StringBuilder();
            var start = true;
            foreach (var guid in values)
            {
                if (string.IsNullOrWhiteSpace(guid))
                    continue;
                if (start)
                    start = false;
                else
                    sb.Append(";");
                // Each id is wrapped as a Layout item path, the form that ConvertPathListToGuids
                // expects when the list is sent back through SetItem.
                sb.Append(ConfigurationItemPath.CreateItemPath("Layout", guid.Trim()).Text);

            }
            var value = sb.ToString();
            properties.Add(ClientProfilePropertyDefinitions.ViewLayoutProperty(value));

            configurationItem.Properties = properties.ToArray();

            return configurationItem;
        }

        #endregion
    }
}
