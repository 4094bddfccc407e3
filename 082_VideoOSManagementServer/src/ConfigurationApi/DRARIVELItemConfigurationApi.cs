/*
 * Exposes kinds and the items that belong to them as nodes in a configuration tree. Kinds sit in a
 * kind folder under the system root, and every kind or item has one virtual item folder that holds
 * items. The public entry points check the path shape first and then dispatch on the path's
 * ItemType. Two internal validators turn string properties into typed out values, which are then
 * read from or written to the DRARIVELKind, DRARIVELItem and CustomSetting stores and converted
 * back into ConfigurationItems. Kinds that carry a security action list get a security namespace,
 * and their items are registered and unregistered as they are added or removed. Option data is
 * stored as custom-setting XML, either globally or per user, and the data version it is saved with
 * is copied onto the matching kind.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.ConfigurationAPI;
using VideoOS.Common.Crypto;
using VideoOS.Platform;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.Server.Security;
using VideoOS.Management.Common;
using VideoOS.Utilities.Xml;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Serves the kind folder, kind, item folder and item nodes. Security-permission invocations
    /// and role-only security settings come through the SecurityConfigurationApi base class that
    /// this class overrides.
    /// </summary>
    [EntityName("ConfigAPIMIPKind")]
    [EntityName("ConfigAPIMIPKindFolder")]
    [EntityName("ConfigAPIMIPItem")]
    [EntityName("ConfigAPIMIPItemFolder")]
    internal class DRARIVELItemConfigurationApi : SecurityConfigurationApi, IConfigurationApiSupport
    {
        /// <summary>
        /// Set an item according to the supplied item in each of the two supported item types: 'DRARIVELItem' and 'DRARIVELKind'
        /// </summary>
        /// <param name="requestContext">RequestContext</param>
        /// <param name="item">The item to be saved</param>
        /// <param name="path">The path to where the item should be saved.</param>
        /// <param name="parentPath">The parent ItemPath</param>
        /// <returns></returns>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // The steps run in a fixed order: null checks, then path shape, then store
            // initialization. For a non-folder path, ThrowIfPathInvalid has already proved that
            // path.Id is a GUID, so the new Guid(path.Id) below cannot throw a FormatException.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            DRARIVELFactory.CheckAndInitialize(requestContext);
            // Folders are virtual nodes built on request, so they have nothing to save.
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            // The licenses object is rejected before any type dispatch, so it cannot be
            // overwritten through SetItem under either item type.
            if (new Guid(path.Id) == LicensesObjectId)
                throw new NotSupportedException("Cannot save license object item");

            // Dispatch is by exact ItemType string. Any other type falls through to
            // NotSupportedException at the end.
            if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELItem)
            {
                return SetDrarivelItem(requestContext, item, path);
            }

            if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELKind)
            {
                return SetDrarivelKind(requestContext, item, path, parentPath);
            }

            throw new NotSupportedException();
        }

        private static ValidateResult SetDrarivelItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            // Unlike SetDrarivelKind, a failed validation here is turned into an exception. Only
            // the first collected error reaches the caller, even when the validator found several.
            ValidateResult result = ValidateDRARIVELItemInternal(item, out string name, out string serverScheme, out string serverHostName, out int serverPort, out string serverType, out Guid serverId, out Guid parentId, out Guid kind, out Guid objectId, out bool enabled, out string gisPoint, out bool encrypt);
            if (!result.ValidatedOk)
            {
                if (result.ErrorResults != null && result.ErrorResults.Length > 0)
                {
                    throw new PropertyInvalidException(result.ErrorResults[0].ErrorText, result.ErrorResults[0].ErrorProperty);
                }

                throw new PropertyInvalidException();
            }

            // The stored item is located by the Id property of the submitted item, not by path.Id.
            // The two are expected to match, but only the property is used.
            Item drarivelItem = DRARIVELItem.GetItem(requestContext, objectId);
            // Special case for the registrations object of the license kind. When the encrypt flag
            // and every license field equal the stored values, nothing is saved and the stored
            // item is returned unchanged. The kind lookup and the rest of the update are skipped.
            if (drarivelItem != null && kind == LicenseKindId && objectId == RegistrationsObjectId &&
                IsLicenseRegistrationUnchanged(drarivelItem, item))
            {
                try
                {
                    // hasPermissions is passed as false here, so the returned item never offers
                    // ChangeSecurityPermissions on this path.
                    ConfigurationItem resultItem = ConvertToDRARIVELItemConfigurationItem(path, drarivelItem, false, false);
                    result = new ValidateResult
                    {
                        ValidatedOk = true,
                        ResultItem = resultItem
                    };
                    return result;
                }
                catch (Exception e)
                {
                    throw new PropertyInvalidException(e.Message);
                }
            }

            // The kind named by FQID.Kind must exist, even though the item's own FQID.Kind is
            // never changed below. The value is used only for this check and for choosing
            // hasPermissions.
            DRARIVELKind drarivelKind = DRARIVELKind.GetKind(requestContext, kind);
            if (drarivelKind == null)
            {
                throw new ArgumentException("Kind does not exist: " + kind);
            }

            // SetItem only updates items. New items are created through the AddDRARIVELItem invoke
            // method.
            if (drarivelItem == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException("Path not found: " + item.Path);
            }

            // Prunes stored properties that the request no longer sends, except those in
            // PropertiesToKeep. ToArray takes a snapshot of the keys first, because removing
            // entries while enumerating the dictionary would throw. Example: stored {A, B, Name},
            // sent {A, C}; B is removed, Name is kept, and C is added by the copy loop below.
            foreach (var existingProperty in drarivelItem.Properties
                                                    .Where(p => !PropertiesToKeep.Contains(p.Key) &&
                                                                !item.Properties.Any(ip => ip.Key == p.Key))
                                                    .Select(p => p.Key).ToArray())
            {
                drarivelItem.Properties.Remove(existingProperty);
            }
            // The typed fields come from the validated values, not from the raw property bag. The
            // GIS point string is wrapped with zero values for the other positioning arguments.
            drarivelItem.Enabled = enabled;
            drarivelItem.PositioningInformation = new PositioningInformation(gisPoint, 0, 0, 0);
            drarivelItem.Name = name;
            drarivelItem.Encrypt = encrypt;
            // Copies every other submitted property into the bag. Enabled, the GIS point, every
            // FQID.* key (matched case-insensitively), Name and Id are skipped because they are
            // carried by typed fields.
            foreach (Property property in item.Properties)
            {
                if (property.Key != DRARIVELItemConfigurationProperties.Enabled &&
                    property.Key != DRARIVELItemConfigurationProperties.GisPointKey &&
                    !property.Key.StartsWith("FQID.", StringComparison.OrdinalIgnoreCase) &&
                    property.Key != DRARIVELItemConfigurationProperties.Name &&
                    property.Key != DRARIVELItemConfigurationProperties.Id)
                {
                    drarivelItem.Properties[property.Key] = property.Value;
                }
            }

            // Name and Id survive the pruning step because they are in PropertiesToKeep. They are
            // removed here so that the stored bag never duplicates the typed Name and the object
            // id.
            if (drarivelItem.Properties.ContainsKey(DRARIVELItemConfigurationProperties.Name))
            {
                drarivelItem.Properties.Remove(DRARIVELItemConfigurationProperties.Name);
            }

            if (drarivelItem.Properties.ContainsKey(DRARIVELItemConfigurationProperties.Id))
            {
                drarivelItem.Properties.Remove(DRARIVELItemConfigurationProperties.Id);
            }

            // Only the server identity and ParentId of the FQID are rewritten. ObjectId and Kind
            // keep their stored values.
            drarivelItem.FQID.ServerId.Id = serverId;
            drarivelItem.FQID.ServerId.ServerScheme = serverScheme;
            drarivelItem.FQID.ServerId.ServerHostname = serverHostName;
            drarivelItem.FQID.ServerId.Serverport = serverPort;
            drarivelItem.FQID.ServerId.ServerType = serverType;
            drarivelItem.FQID.ParentId = parentId;
            try
            {
                // After saving, the item is read back so that the result shows what the store
                // actually holds. Permissions come from the kind found earlier: any non-empty
                // SecurityAction string enables the security method.
                DRARIVELItem.SaveItem(requestContext, drarivelItem);
                ConfigurationItem resultItem = ConvertToDRARIVELItemConfigurationItem(path,
                                                                                 DRARIVELItem.GetItem(requestContext, drarivelItem.FQID.ObjectId),
                                                                                 false, drarivelKind.SecurityAction != null && drarivelKind.SecurityAction.Any());
                result = new ValidateResult
                    {
                        ValidatedOk = true,
                        ResultItem = resultItem
                    };
                return result;
            }
            catch (UnauthorizedAccessException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new PropertyInvalidException(e.Message);
            }
        }

        /// <summary>
        /// Returns true only if the encrypt flag and all seven license-related properties match the
        /// stored item exactly. A single difference means the full update path must run.
        /// </summary>
        private static bool IsLicenseRegistrationUnchanged(Item existingItem, ConfigurationItem newItem)
        {
            var keysToCheck = new[]
            {
                "SLC", "Features", "Expire", "ProductCode", DRARIVELItemConfigurationProperties.Registrations, "CudaPublicKey", "ExpirationDates"
            };

            // The flag is compared as text against the __Encrypt property. A stored true becomes
            // "True", so a submitted "true" counts as changed. A missing property gives null,
            // which never equals "True" or "False".
            var existingEncrypt = existingItem.Encrypt.ToString();
            var newEncrypt = newItem.Properties.FirstOrDefault(x => x.Key == "__Encrypt")?.Value;
            if (existingEncrypt != newEncrypt)
            {
                return false;
            }

            // Check the opaque/encrypted B64 string.
            foreach (var key in keysToCheck)
            {
                // Stops at the first differing key. The order of keysToCheck affects speed only,
                // not the result.
                if (!IsPropertyUnchanged(key, existingItem, newItem))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Key present in the stored item: the request must send the key with an ordinally equal
        /// value, or null on both sides. Key absent in the stored item: unchanged only if the
        /// request omits it too. Example: stored lacks CudaPublicKey while the request sends it
        /// with an empty value, so the result is changed.
        /// </summary>
        private static bool IsPropertyUnchanged(string propertyKey, Item existingItem, ConfigurationItem newItem)
        {
            if (existingItem.Properties.ContainsKey(propertyKey))
            {
                var newItemPropertyValue = newItem.Properties.FirstOrDefault(p => p.Key == propertyKey);
                // FirstOrDefault returns the Property object itself, so null here means the key
                // was not sent at all, not that its value is null.
                if (newItemPropertyValue == null)
                {
                    return false;
                }

                if (newItemPropertyValue.Value == null)
                {
                    return existingItem.Properties[propertyKey] == null;
                }

                return newItemPropertyValue.Value.Equals(existingItem.Properties[propertyKey], StringComparison.Ordinal);
            }

            return !newItem.Properties.Any(p => p.Key == propertyKey);
        }

        /// <summary>
        /// Validation and rule failures are returned as a ValidateResult, not thrown, so the caller
        /// gets back the submitted item flagged as invalid. Only a missing kind is thrown.
        /// </summary>
        private static ValidateResult SetDrarivelKind(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // if there is a validationerror, the wizard or other external application expects the same object returned, but with a failed validation state (and propert ErrorName/ErrorText filled)
            ValidateResult result =
                ValidateDRARIVELKindInternal(item, out var drarivelKindName, out var kindId, out var pluginId, out string pluginName, out string kindType,
                                        out string securityActions, out var securityActionNames, out string securityActionNamesString, out var securityActionNamesNames,
                                        out bool? displayOnGisMap, out Guid parentKindId);
            if (!result.ValidatedOk)
            {
                return result;
            }

            // The kind to update is identified by the Id property. Kinds are only created through
            // AddDRARIVELKind.
            DRARIVELKind drarivelKind = DRARIVELKind.GetKind(requestContext, kindId);
            if (drarivelKind == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException("path: " + path.Text);
            }

            // An empty parent kind id means no parent and always passes. Any other id must name an
            // existing kind.
            result = ValidateParentKindId(requestContext, parentKindId);
            if (!result.ValidatedOk)
            {
                return result;
            }

            // The prefix rule compares the stored list with the raw SecurityAction string as it
            // was sent, before the validator appended ADMIN_SECURITY.
            result = ValidateSecurityModifications(requestContext, drarivelKind, securityActions);
            if (!result.ValidatedOk)
            {
                return result;
            }

            // PluginId is parsed and validated but not assigned, so an update keeps the stored
            // plugin id.
            drarivelKind.PluginName = pluginName;
            drarivelKind.Name = drarivelKindName;
            drarivelKind.KindType = kindType;
            // The normalized lists are stored joined with commas. When no names were sent, the
            // names list is the action list itself, so both columns hold the same text.
            drarivelKind.SecurityAction = string.Join(",", securityActionNames);
            drarivelKind.SecurityActionNames = string.Join(",", securityActionNamesNames);
            // A null DisplayOnGisMap means the value was absent, and it is stored as true.
            drarivelKind.DisplayOnGisMap = displayOnGisMap ?? true;
            drarivelKind.ParentKindId = parentKindId;
            // Only ModifiedUser is stamped here. LastModified and DataVersion are left for
            // SaveKind or for option updates to change.
            drarivelKind.ModifiedUser = requestContext.UserDomainAccountName;

            DRARIVELKind.SaveKind(requestContext, drarivelKind);

            // The namespace is registered again on every save of a secured kind, so actions
            // appended to the list become known to security.
            if (!string.IsNullOrEmpty(drarivelKind.SecurityAction))
            {
                DRARIVELItemConfigurationApiSecurity.RegisterKindNamespace(requestContext, kindId, kindId.ToString(), securityActionNames, securityActionNamesNames);
            }

            // Reads the kind back so that the result reflects the saved state. It is returned as
            // settable, with the given parentPath as its parent.
            result = new ValidateResult
            {
                ValidatedOk = true,
                ResultItem = ConvertToDRARIVELKindConfigurationItem(parentPath, DRARIVELKind.GetKind(requestContext, kindId), true)
            };
            return result;
        }

        /// <summary>
        /// Validate an item according to the supplied item in each of the two supported item types: 'DRARIVELItem' and 'DRARIVELKind'
        /// </summary>
        /// <param name="requestContext">RequestContext</param>
        /// <param name="item">The item to be validated</param>
        /// <param name="path">The path to where the item should be validated.</param>
        /// <param name="parentPath">The parent ItemPath</param>
        /// <returns></returns>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Runs the same argument and path checks as SetItem but changes nothing. There is no
            // store initialization and no guard on the licenses object.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELItem)
            {
                // An item validates only if it passes property validation and already exists. A
                // brand-new object id therefore fails here with a Path error, even though
                // AddDRARIVELItem would accept it.
                ValidateResult result = ValidateDRARIVELItemInternal(item, out string name, out string serverScheme, out string serverHostName, out int serverPort, out string serverType, out Guid serverId, out Guid parentId, out Guid kind, out Guid objectId, out bool enabled, out string gisPoint, out bool encrypt);
                if (!result.ValidatedOk)
                {
                    return result;
                }

                if (DRARIVELItem.GetItem(requestContext, objectId) != null)
                {
                    return new ValidateResult
                    {
                        ValidatedOk = true
                    };

                }

                return new ValidateResult
                {
                    ValidatedOk = false, ErrorResults = new[] { new ErrorResult { ErrorProperty = "Path", ErrorText = "Path not found: " + item.Path }
                    }
                };
            }

            if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELKind)
            {
                // Repeats the checks of SetDrarivelKind (properties, kind existence, parent kind,
                // security prefix) in the same order, without saving. Success carries no
                // ResultItem.
                ValidateResult result = ValidateDRARIVELKindInternal(item, out string drarivelKindName, out Guid kindId, out Guid pluginId, out string pluginName, out string kindType,
                                                                out string securityActions, out List<string> securityActionNames, out string securityActionNamesString, out List<string> securityActionNamesNames,
                                                                out bool? displayOnGisMap, out Guid parentKindId);
                if (!result.ValidatedOk)
                {
                    return result;
                }

                DRARIVELKind drarivelKind = DRARIVELKind.GetKind(requestContext, kindId);
                if (drarivelKind == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException("path: " + path.Text);
                }

                result = ValidateParentKindId(requestContext, parentKindId);
                if (!result.ValidatedOk)
                {
                    return result;
                }

                result = ValidateSecurityModifications(requestContext, drarivelKind, securityActions);
                if (!result.ValidatedOk)
                {
                    return result;
                }

                return new ValidateResult
                {
                    ValidatedOk = true,
                    ResultItem = null
                };
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Every out value gets a default first, so each return path leaves them assigned. When
        /// item.Properties is null, none of the checks below run and the result is ValidatedOk with
        /// these defaults, including an empty kind id.
        /// </summary>
        private static ValidateResult ValidateDRARIVELKindInternal(ConfigurationItem item, out string name, out Guid kind, out Guid pluginId, out string pluginName, out string kindType,
                                                              out string securityAction, out List<string> securityActionList, out string securityActionNames, out List<string> securityActionNamesList,
                                                              out bool? displayOnGisMap, out Guid parentKindId)
        {
            name = null;
            kind = Guid.Empty;
            pluginId = Guid.Empty;
            pluginName = null;
            kindType = "";
            securityAction = "";
            securityActionNames = "";
            securityActionList = new List<string>();
            securityActionNamesList = new List<string>();
            displayOnGisMap = true;
            parentKindId = Guid.Empty;

            try
            {
                // if there is a validationerror, the wizard or other external application expects the same object returned, but with a failed validation state (and propert ErrorName/ErrorText filled)
                ValidateResult result = new ValidateResult
                {
                    ValidatedOk = true,
                    ResultItem = item
                };

                if (item.Properties != null)
                {
                    item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.Name, out name);
                    item.Properties.TryGetPropertyValue(Management.Server.Properties.ConfigurationApiResources.PropertyGeneralId, out string id);
                    item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.PluginIdKey, out string pluginIdString);
                    item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.PluginNameKey, out pluginName);
                    item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.KindTypeKey, out kindType);
                    item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.SecurityActionKey, out securityAction);
                    item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.SecurityActionNamesKey, out securityActionNames);
                    item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.DisplayOnGisMapKey, out displayOnGisMap);
                    item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.ParentKindKey, out string parentKindIdString);

                    // Checks stop at the first failure, so a kind request reports one error at a
                    // time. The item validator instead collects all of its errors.
                    if (!Guid.TryParse(id, out kind))
                    {
                        result.ValidatedOk = false;
                        result.ErrorResults = new[]
                        {
                            new ErrorResult
                            {
                                ErrorProperty = ConfigurationApiResources.PropertyGeneralId,
                                ErrorText = "Not a GUID"
                            }
                        };
                        return result;
                    }

                    // A parsable but all-zero id is rejected with the same text as an unparsable
                    // one.
                    if (kind == Guid.Empty)
                    {
                        result.ValidatedOk = false;
                        result.ErrorResults = new[]
                        {
                            new ErrorResult
                            {
                                ErrorProperty = ConfigurationApiResources.PropertyGeneralId,
                                ErrorText = "Not a GUID"
                            }
                        };
                        return result;
                    }

                    // The plugin id follows the same rule as the kind id: it must parse and must
                    // not be Guid.Empty.
                    if (!Guid.TryParse(pluginIdString, out pluginId))
                    {
                        result.ValidatedOk = false;
                        result.ErrorResults = new[]
                        {
                            new ErrorResult
                            {
                                ErrorProperty = DRARIVELItemConfigurationProperties.PluginIdKey,
                                ErrorText = "Not a GUID"
                            }
                        };
                        return result;
                    }

                    if (pluginId == Guid.Empty)
                    {
                        result.ValidatedOk = false;
                        result.ErrorResults = new[]
                        {
                            new ErrorResult
                            {
                                ErrorProperty = DRARIVELItemConfigurationProperties.PluginIdKey,
                                ErrorText = "Not a GUID"
                            }
                        };
                        return result;
                    }

                    // The comparison is exact and case-sensitive, so "item" or "Option" are
                    // rejected. A missing value fails too.
                    if (kindType != "ITEM" && kindType != "OPTION")
                    {
                        result.ValidatedOk = false;
                        result.ErrorResults = new[]
                        {
                            new ErrorResult
                            {
                                ErrorProperty = DRARIVELItemConfigurationProperties.KindTypeKey,
                                ErrorText = "Must be ITEM or OPTION"
                            }
                        };
                        return result;
                    }

                    // The parent kind string must parse, but Guid.Empty is allowed here. Whether a
                    // non-empty parent exists is checked later, in ValidateParentKindId.
                    if (!Guid.TryParse(parentKindIdString, out parentKindId))
                    {
                        result.ValidatedOk = false;
                        result.ErrorResults = new[]
                        {
                            new ErrorResult
                            {
                                ErrorProperty = DRARIVELItemConfigurationProperties.ParentKindKey,
                                ErrorText = "Not a GUID"
                            }
                        };
                        return result;
                    }

                    // Security lists are built only when SecurityAction is non-empty. Blank
                    // entries are dropped, so "GENERIC_READ,,GENERIC_WRITE" yields two actions.
                    if (!string.IsNullOrEmpty(securityAction))
                    {
                        foreach (string s in securityAction.Split(','))
                        {
                            if (!string.IsNullOrEmpty(s))
                                securityActionList.Add(s);
                        }

                        // SecurityActionNames is optional. A null value is treated as no names.
                        var securityActionNamesNames = securityActionNames?.Split(',') ?? Array.Empty<string>();
                        foreach (string s in securityActionNamesNames)
                        {
                            if (!string.IsNullOrEmpty(s))
                                securityActionNamesList.Add(s);
                        }

                        if (securityActionList.Count > 0)
                        {
                            // While this is not required, we add some basic security actions automatically to definitions that do not already specify it.
                            // This makes the developer experience much simpler in most cases. They can still add these security actions explicitly themselves,
                            // though they need the last security action to be this special admin permission (internal name ADMIN_SECURITY).
                            if (!securityActionList.Contains("ADMIN_SECURITY"))
                            {
                                // ADMIN_SECURITY always ends up last when it is added
                                // automatically. A display name is appended only if names were
                                // supplied, so both lists keep the same length. Example: actions
                                // "GENERIC_READ,GENERIC_WRITE" with names "Read,Write" become
                                // three actions and the names Read, Write, Administration.
                                securityActionList.Add("ADMIN_SECURITY");
                                if (securityActionNamesList.Count > 0)
                                {
                                    // Keep sizes same in case the SecurityActionNames were defined, otherwise just use same size as securitActionList
                                    securityActionNamesList.Add("Administration");
                                }
                            }

                            // GENERIC_READ and GENERIC_WRITE are not added automatically here. A
                            // non-empty list that lacks either one fails validation.
                            if (!securityActionList.Contains("GENERIC_READ") || !securityActionList.Contains("GENERIC_WRITE"))
                            {
                                result.ValidatedOk = false;
                                result.ErrorResults = new[]
                                {
                                    new ErrorResult
                                    {
                                        ErrorProperty = DRARIVELItemConfigurationProperties.SecurityActionKey,
                                        ErrorText = "When used, SecurityAction must contain GENERIC_READ, GENERIC_WRITE and ADMIN_SECURITY"
                                    }
                                };
                                return result;
                            }
                        }

                        // With no names given, the names list becomes the same list instance as
                        // the actions, so anything appended to one later also appears in the
                        // other.
                        if (securityActionNamesList.Count == 0)
                        {
                            securityActionNamesList = securityActionList;
                            securityActionNames = securityAction;
                        }
                        // Reached when both lists were supplied with different entry counts. For
                        // example, three actions against two names returns this error and writes a
                        // trace entry.
                        if (securityActionList.Count != securityActionNamesList.Count)
                        {
                            // This should never occur - unless existing entries in variables are changed :)
                            GeminiTrace.Error("DRARIVELItemConfigurationApi.ValidateDRARIVELKindInternal: SecurityAction and SecurityActionNames must have the same number of entries. SecurityAction: " + securityAction + ", SecurityActionNames: " + securityActionNames);
                            result.ValidatedOk = false;
                            result.ErrorResults = new[]
                            {
                                new ErrorResult
                                {
                                    ErrorProperty = DRARIVELItemConfigurationProperties.SecurityActionKey,
                                    ErrorText = "SecurityAction and SecurityActionNames must have the same number of entries"
                                }
                            };
                            return result;
                        }
                    }
                }

                return result;
            }
            catch (ArgumentException ae)
            {
                // An ArgumentException raised while parsing is mapped to a property error when
                // ErrorHelper can relate it to one of the submitted properties. Otherwise it is
                // rethrown as-is.
                var errorResult = ErrorHelper.CreateValidateResult(ae, item.Properties);
                if (errorResult != null)
                {
                    return errorResult;
                }

                throw;
            }
        }

        /// <summary>
        /// The defaults make every out value assigned on all paths. Enabled is read from the item's
        /// EnableProperty, not from the property bag, before the try block starts.
        /// </summary>
        private static ValidateResult ValidateDRARIVELItemInternal(ConfigurationItem item, out string name, out string serverScheme, out string serverHostName,
                                                              out int serverPort, out string serverType, out Guid serverId, out Guid parentId, out Guid kind,
                                                              out Guid objectId, out bool enabled, out string gisPoint, out bool encrypt)
        {
            name = null;
            kind = Guid.Empty;
            name = "";
            serverScheme = "";
            serverHostName = "";
            serverPort = 80;
            serverType = "NA";
            serverId = Guid.Empty;
            parentId = Guid.Empty;
            objectId = Guid.Empty;
            enabled = item.EnableProperty.Enabled;
            gisPoint = "";
            encrypt = false;

            try
            {
                // if there is a validationerror, the wizard or other external application expects the same object returned, but with a failed validation state (and propert ErrorName/ErrorText filled)
                var result = new ValidateResult
                {
                    ValidatedOk = true,
                    ResultItem = item
                };

                // A null property bag fails without an ErrorProperty, and the new result does not
                // carry the submitted item back.
                if (item.Properties == null)
                {
                    result = new ValidateResult
                    {
                        ValidatedOk = false,
                        ErrorResults = new[]
                        {
                            new ErrorResult
                            {
                                ErrorText = "No properties provided"
                            }
                        }
                    };
                    return result;
                }

                item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.Name, out name);
                item.Properties.TryGetPropertyValue(Management.Server.Properties.ConfigurationApiResources.PropertyGeneralId, out string id);
                item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.FQIDKindKey, out string fqidKind);
                item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.FQIDParentIdKey, out string fqidParentId);
                item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.FQIDServerIdKey, out string fqidServerId);
                // Only a missing scheme key defaults to http. A key that is present but empty
                // keeps its empty value.
                if (!item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.FQIDSchemeKey, out serverScheme))
                {
                    serverScheme = Uri.UriSchemeHttp;
                }

                item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.FQIDHostKey, out serverHostName);
                // The port is kept as text until it is parsed below. "8080" is accepted, while
                // "http" or an empty value adds a "Not a integer" error.
                item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.FQIDPortKey, out string fqidServerPort);
                item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.FQIDTypeKey, out serverType);
                item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.GisPointKey, out gisPoint);
                item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.EncryptKey, out string encryptString);

                // Errors are collected instead of returned one by one, so a single request can
                // report several problems. Example: an Id of "abc" adds both "Not a GUID" and
                // "GUID is Empty", because a failed TryParse leaves objectId empty.
                List<ErrorResult> errors = new List<ErrorResult>();
                if (!Guid.TryParse(id, out objectId))
                {
                    errors.Add(new ErrorResult
                    {
                        ErrorProperty = Management.Server.Properties.ConfigurationApiResources.PropertyGeneralId,
                        ErrorText = "Not a GUID"
                    });
                }

                if (objectId == Guid.Empty)
                {
                    errors.Add(new ErrorResult
                    {
                        ErrorProperty = Management.Server.Properties.ConfigurationApiResources.PropertyGeneralId,
                        ErrorText = "GUID is Empty"
                    });
                }

                // The kind must be a non-empty GUID. Whether that kind exists is checked by the
                // callers against the store.
                if (!Guid.TryParse(fqidKind, out kind))
                {
                    errors.Add(new ErrorResult
                    {
                        ErrorProperty = DRARIVELItemConfigurationProperties.FQIDKindKey,
                        ErrorText = "Not a GUID"
                    });
                }

                if (kind == Guid.Empty)
                {
                    errors.Add(new ErrorResult
                    {
                        ErrorProperty = DRARIVELItemConfigurationProperties.FQIDKindKey,
                        ErrorText = "GUID is Empty"
                    });
                }

                // ParentId and ServerId only have to parse, and Guid.Empty is accepted for both,
                // meaning no parent item and no server.
                if (!Guid.TryParse(fqidParentId, out parentId))
                {
                    errors.Add(new ErrorResult
                    {
                        ErrorProperty = DRARIVELItemConfigurationProperties.FQIDParentIdKey,
                        ErrorText = "Not a GUID"
                    });
                }

                if (!Guid.TryParse(fqidServerId, out serverId))
                {
                    errors.Add(new ErrorResult
                    {
                        ErrorProperty = DRARIVELItemConfigurationProperties.FQIDServerIdKey,
                        ErrorText = "Not a GUID"
                    });
                }

                if (!int.TryParse(fqidServerPort, out serverPort))
                {
                    errors.Add(new ErrorResult
                    {
                        ErrorProperty = DRARIVELItemConfigurationProperties.FQIDPortKey,
                        ErrorText = "Not a integer"
                    });
                }

                // Encrypt is optional. If it is missing, encrypt stays false. If it is present,
                // bool.TryParse accepts "true" or "false" in any letter case, and anything else is
                // an error.
                if (encryptString != null && !bool.TryParse(encryptString, out encrypt))
                {
                    errors.Add(new ErrorResult
                    {
                        ErrorProperty = DRARIVELItemConfigurationProperties.EncryptKey,
                        ErrorText = "Not a boolean"
                    });
                }

                // The result is marked failed only after all checks have run. ResultItem still
                // holds the submitted item.
                if (errors.Count > 0)
                {
                    result.ValidatedOk = false;
                    result.ErrorResults = errors.ToArray();
                }
                return result;
            }
            catch (ArgumentException ae)
            {
                var errorResult = ErrorHelper.CreateValidateResult(ae, item.Properties);
                if (errorResult != null)
                {
                    return errorResult;
                }

                throw;
            }
        }

        /// <summary>
        /// Return the children of the specified parent item for each of the two switch item types: 'DRARIVELItemFolder' and 'DRARIVELKindFolder'
        /// </summary>
        /// <param name="requestContext">RequestContext</param>
        /// <param name="path">The path to the parent item. Must be one of the two supported itemTypes: 'DRARIVELItemFolder' and 'DRARIVELKindFolder'. The latter represents the root.</param>
        /// <returns>Child items based on the specified path. For itemType 'DRARIVELItemFolder' this will be items of itemType 'DRARIVELItem' and for itemType 'DRARIVELKindFolder' this will be items of itemType 'DRARIVELKind'.</returns>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // Folder paths return their contents. Kind and item paths return a single virtual item
            // folder, which is how the tree nests items under both kinds and parent items.
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            if (path.IsFolder)
            {
                var children = new List<ConfigurationItem>();
                // Lists every stored kind except those whose Id or PluginId is in
                // _productPluginOrKinds, so those kinds never appear in the tree. The kinds are
                // returned settable.
                if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELKindFolder)
                {
                    foreach (DRARIVELKind drarivelKind in DRARIVELKind.GetKinds(requestContext))
                    {
                        if (!_productPluginOrKinds.Contains(drarivelKind.Id) && !_productPluginOrKinds.Contains(drarivelKind.PluginId))
                            children.Add(ConvertToDRARIVELKindConfigurationItem(path, drarivelKind, true));
                    }
                }
                else if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELItemFolder)
                {
                    List<Item> drarivelItems;
                    // The folder's Id is a kind id when the folder hangs under a kind, and a
                    // parent item's object id when it hangs under an item.
                    Guid kind = new Guid(path.Id);
                    if (kind == Guid.Empty)
                    {
                        throw new PathInvalidException("Guid is Empty");
                    }

                    bool hasPermissions = false;
                    // An unknown kind yields an empty child list instead of an exception.
                    if (path.ParentItemType == DRARIVELItemConfigurationProperties.DRARIVELKind)
                    {
                        DRARIVELKind drarivelKind = DRARIVELKind.GetKind(requestContext, kind);
                        if (drarivelKind == null)
                        {
                            return children.ToArray();
                        }

                        hasPermissions = drarivelKind.SecurityAction != null && drarivelKind.SecurityAction.Any();
                        drarivelItems = DRARIVELItem.GetItems(requestContext, kind);
                    }
                    else
                    {
                        // Children of an item are the items whose FQID.ParentId equals this id.
                        // The permission flag is taken from the first child's kind and applied to
                        // all children.
                        drarivelItems = DRARIVELItem.GetItemsByParent(requestContext, kind);
                        if (drarivelItems.Any())
                        {
                            DRARIVELKind kindItem = DRARIVELKind.GetKind(requestContext, drarivelItems.First().FQID.Kind);
                            hasPermissions = kindItem.SecurityAction != null && kindItem.SecurityAction.Any();
                        }
                    }

                    foreach (var drarivelItem in drarivelItems)
                    {
                        // Each child gets the folder path as its parent and FQID.Kind read-only,
                        // because creating is false.
                        children.Add(ConvertToDRARIVELItemConfigurationItem(path, drarivelItem, false, hasPermissions));
                    }
                }

                return children.ToArray();
            }

            // Any non-folder type other than kind or item gets no children.
            var virtualParent = new List<ConfigurationItem>();
            if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELKind)
            {
                // DRARIVELKind is the root and kinds are at the same level in the configuration as plugins -
                // so we need to provide a virtual parent folder for the items of the kind
                virtualParent.Add(CreateDRARIVELItemFolderFromParent(path));
            }
            else if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELItem)
            {
                // Item paths are checked more strictly than kind paths before a folder is built
                // for them.
                ThrowIfInvalidDRARIVELItem(path);
                virtualParent.Add(CreateDRARIVELItemFolderFromParent(path));
            }

            return virtualParent.ToArray();
        }

        /// <summary>
        /// Return the items filtered according to the specified 'itemFilter' parameter. Supporting the two item types: 'DRARIVELItem' and 'DRARIVELKind'
        /// </summary>
        /// <param name="requestContext">RequestContext</param>
        /// <param name="folderPath">The path of the folder to look in.</param>
        /// <param name="itemFilter">A set of PropertyFilter. Filtering will based on properties</param>
        /// <param name="maxResults">The maximum number items returned. When the number of resulting items exceed the specified 'maxResults'. Use the remaining items can be retrieved by increasing 'startIndex' parameter by 'maxResults' </param>
        /// <param name="startIndex">The staring index used when identidying the items. Default is zero. When using 'startIndex' and 'maxResults' it is possible to do pagination based on the result.</param>
        /// <param name="childItemFilters">Nested item filters.</param>
        /// <returns>A collection of filtered items.</returns>
        public override ConfigurationItem[] QueryItems(IGeminiRequestContext requestContext, ConfigurationItemPath folderPath, ItemFilter itemFilter, int maxResults, int startIndex, List<ItemFilter> childItemFilters)
        {
            // Unlike the other entry points, only folderPath and itemFilter are checked here.
            // requestContext is passed straight on to the stores.
            if (folderPath == null)
            {
                throw new ArgumentNullException(nameof(folderPath));
            }

            if (itemFilter == null)
            {
                throw new ArgumentNullException(nameof(itemFilter));
            }
            List<DRARIVELKind> drarivelKinds = new List<DRARIVELKind>();
            // A FQID.Kind filter narrows the search to one kind. If its value does not parse as a
            // GUID, the kind list stays empty and the query returns nothing. A GUID naming no kind
            // throws instead.
            PropertyFilter kindPropertyFilter = itemFilter.PropertyFilters.FirstOrDefault(f => f.Key == "FQID.Kind");
            if (kindPropertyFilter != null)
            {
                if (Guid.TryParse(kindPropertyFilter.Value, out Guid kindId))
                {
                    DRARIVELKind drarivelKind = DRARIVELKind.GetKind(requestContext, kindId);
                    if (drarivelKind == null)
                    {
                        throw new ArgumentException("FQID.Kind does not exists");
                    }
                    drarivelKinds.Add(drarivelKind);
                }
            }
            else
            {
                // Without a kind filter, every kind is searched, including those hidden from the
                // kind folder listing.
                drarivelKinds = DRARIVELKind.GetKinds(requestContext);
            }

            List<ConfigurationItem> queryItems = new List<ConfigurationItem>();
            // Items are converted first and then tested with Match, so filters can use any
            // property the conversion exposes, FQID.* keys included. Scanning stops once enough
            // matches cover the requested page.
            if (itemFilter.ItemType == DRARIVELItemConfigurationProperties.DRARIVELItem)
            {
                foreach (var drarivelKind in drarivelKinds)
                {
                    foreach (var drarivelItem in DRARIVELItem.GetItems(requestContext, drarivelKind.Id))
                    {
                        ConfigurationItem convertedDrarivelItem = ConvertToDRARIVELItemConfigurationItem(new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateItemPath(DRARIVELItemConfigurationProperties.DRARIVELKind, drarivelItem.FQID.Kind.ToString()), DRARIVELItemConfigurationProperties.DRARIVELItemFolder).CreatePath(), drarivelItem, false,
                                                                       drarivelKind.SecurityAction != null && drarivelKind.SecurityAction.Any());
                        if (Match(convertedDrarivelItem, itemFilter))
                        {
                            queryItems.Add(convertedDrarivelItem);
                        }
                        // Example: startIndex 10 and maxResults 5 stop the scan at 15 matches.
                        // Items 10 to 14 are then returned.
                        if (queryItems.Count >= startIndex + maxResults)
                            break;
                    }
                    if (queryItems.Count >= startIndex + maxResults)
                        break;
                }
            }

            // Kind queries skip the hidden kinds, just as GetChildItems does. The returned kinds
            // are not settable, unlike those from GetItem.
            if (itemFilter.ItemType == DRARIVELItemConfigurationProperties.DRARIVELKind)
            {
                var parentPath = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), DRARIVELItemConfigurationProperties.DRARIVELKindFolder).CreatePath();
                foreach (var drarivelKind in drarivelKinds)
                {
                    if (_productPluginOrKinds.Contains(drarivelKind.Id) || _productPluginOrKinds.Contains(drarivelKind.PluginId))
                    {
                        continue;
                    }

                    var convertedDrarivelKind = ConvertToDRARIVELKindConfigurationItem(parentPath, drarivelKind, false);
                    if (Match(convertedDrarivelKind, itemFilter))
                        queryItems.Add(convertedDrarivelKind);
                    if (queryItems.Count >= startIndex + maxResults)
                        break;
                }
            }

            List<ConfigurationItem> results = new List<ConfigurationItem>();
            // Copies the requested page out of the matches. If there are fewer matches than
            // startIndex, the result is empty, not an error.
            for (int i = startIndex; i < startIndex + maxResults && i < queryItems.Count; i++)
            {
                results.Add(queryItems[i]);
            }

            return results.ToArray();
        }

        /// <summary>
        /// Return the specified item. This function supports the item types: 'DRARIVELItemFolder', 'DRARIVELKindFolder', 'DRARIVELKind' and 'DRARIVELItem'
        /// </summary>
        /// <param name="requestContext">RequestContext</param>
        /// <param name="path">The path identifying the item to return. This shall be according to the pattern described with the used itemTypes.</param>
        /// <returns>The item identified by the specified 'path' or a 'PathNotFoundException' exception when the item does not exist.</returns>
        /// <exception cref="PathNotFoundException">Exception thrown when not able to find the item identified by the supplied path.</exception>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // Store initialization runs before any lookup, as it does in SetItem and InvokeMethod.
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            DRARIVELFactory.CheckAndInitialize(requestContext);
            if (path.IsFolder)
            {
                // The kind folder comes from the shared folder factory under the system path.
                // Every other folder must be an item folder and is rebuilt from the path alone,
                // without any store access.
                if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELKindFolder)
                {
                    return GroupConfigurationItemFactory.CreateFolderItem(DRARIVELItemConfigurationProperties.DRARIVELKindFolder, ConfigurationItemPath.CreateSystemPath());
                }
                ThrowIfInvalidDRARIVELItem(path);
                return CreateDRARIVELItemFolder(path);
            }

            if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELKind)
            {
                ThrowIfInvalidDRARIVELKind(path);
                // The id was checked as a GUID by ThrowIfInvalidDRARIVELKind, so this constructor
                // cannot fail on format.
                var drarivelKind = DRARIVELKind.GetKind(requestContext, new Guid(path.Id));
                if (drarivelKind == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException("DRARIVELKind not found: " + path.Text);
                }

                // A single kind is returned settable, with the fixed kind folder as its parent.
                return ConvertToDRARIVELKindConfigurationItem(new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), DRARIVELItemConfigurationProperties.DRARIVELKindFolder).CreatePath(), drarivelKind, true);
            }
            if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELItem)
            {
                ThrowIfInvalidDRARIVELItem(path);
                bool hasPermissions = false;
                Guid objectId = new Guid(path.Id);
                Item drarivelItem;
                // The legacy object ids are served from the current licenses and registrations
                // objects. The named property is returned encrypted and Base64-encoded, and the
                // FQID is rebuilt so that the returned item keeps the legacy id that was asked
                // for. These items never offer the security method.
                if (objectId == LegacyLicensesObjectId)
                {
                    drarivelItem = EncryptNonFipsProperty(DRARIVELItem.GetItem(requestContext, LicensesObjectId), DRARIVELItemConfigurationProperties.Licenses);
                    drarivelItem.FQID = new FQID(drarivelItem.FQID.ServerId, drarivelItem.FQID.ParentId, LegacyLicensesObjectId, drarivelItem.FQID.FolderType, drarivelItem.FQID.Kind);
                }
                else if (objectId == LegacyRegistrationsObjectId)
                {
                    drarivelItem = EncryptNonFipsProperty(DRARIVELItem.GetItem(requestContext, RegistrationsObjectId), DRARIVELItemConfigurationProperties.Registrations);
                    drarivelItem.FQID = new FQID(drarivelItem.FQID.ServerId, drarivelItem.FQID.ParentId, LegacyRegistrationsObjectId, drarivelItem.FQID.FolderType, drarivelItem.FQID.Kind);
                }
                else
                {
                    // A regular item takes its permission flag from its own kind, which is looked
                    // up by the stored FQID.Kind.
                    drarivelItem = DRARIVELItem.GetItem(requestContext, objectId);
                    if (drarivelItem != null)
                    {
                        DRARIVELKind kind = DRARIVELKind.GetKind(requestContext, drarivelItem.FQID.Kind);
                        hasPermissions = kind.SecurityAction != null && kind.SecurityAction.Any();
                    }
                }

                if (drarivelItem == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException("DRARIVELItem not found: " + path.Text);
                }

                // The parent path is the item folder under the item's kind, whatever parent item
                // the item hangs under.
                return ConvertToDRARIVELItemConfigurationItem(new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateItemPath(DRARIVELItemConfigurationProperties.DRARIVELKind, drarivelItem.FQID.Kind.ToString()), DRARIVELItemConfigurationProperties.DRARIVELItemFolder).CreatePath(), drarivelItem, false, hasPermissions);
            }

            throw new PathInvalidException("Unknown ItemType:" + path.ItemType);
        }

        /// <summary>
        /// Changes the given item in place and returns the same instance. The property value is
        /// replaced by the Base64 text of its encrypted bytes, using the algorithm settings in
        /// Keys. A null item or a missing property leaves everything unchanged.
        /// </summary>
        internal static Item EncryptNonFipsProperty(Item item, string propertyName)
        {
            if (item != null && item.Properties.ContainsKey(propertyName))
            {
                try
                {
                    var e = new VideoOS.Common.Utilities.Cryptography.EncryptionHelper(Keys.SymmetricAlgorithmConfigurationXml).EncryptStringData(item.Properties[propertyName]);
                    item.Properties[propertyName] = Convert.ToBase64String(e);
                }
                catch (Exception ex) when (ex is InvalidOperationException || ex is System.Security.Cryptography.CryptographicException)
                {
                    // Both crypto failure types are reported as NotSupportedException. Only the
                    // inner exception of the caught error is kept, not the caught error itself.
                    throw new NotSupportedException("Data protected with non-FIPS compliant algorithms cannot be fetched when FIPS group policy is enabled.", ex.InnerException);
                }
            }
            return item;
        }

        /// <summary>
        /// Most methods work in two phases. If the submitted item is an invoke-info item, the
        /// action runs; otherwise a form describing the inputs is returned. The data version sum
        /// and security permission changes always run directly.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            DRARIVELFactory.CheckAndInitialize(requestContext);

            bool invokeResult = string.Equals(item.ItemType, MethodTypesHelper.InvokeInfoItemType, StringComparison.Ordinal);

            switch (method)
            {
                case "AddDRARIVELKind":
                    return invokeResult ? AddDRARIVELKind(requestContext, item, path) : CreateInvokeInfoAddDRARIVELKind(item, method);

                case "RemoveDRARIVELKind":
                    // The removal forms offer the children of the given path as selectable
                    // members: kinds for the kind folder, items for an item folder.
                    return invokeResult ? RemoveDRARIVELKind(requestContext, item, path) : CreateInvokeInfoRemoveDRARIVELKind(item, GetChildItems(requestContext, path), method);

                case "AddDRARIVELItem":
                    return invokeResult ? AddDRARIVELItem(requestContext, item, path) : CreateInvokeInfoAddDRARIVELItem(item, parentPath, method);

                case "RemoveDRARIVELItem":
                    return invokeResult ? RemoveDRARIVELItem(requestContext, item, path) : CreateInvokeInfoRemoveDRARIVELItem(item, GetChildItems(requestContext, path), method);

                case "GetDRARIVELOptionProperty":
                    return invokeResult ? GetDRARIVELOptionProperty(requestContext, item, path) : CreateInvokeInfoGetDRARIVELOption(item, method);

                case "SetDRARIVELOptionProperty":
                    return invokeResult ? SetDRARIVELOptionProperty(requestContext, item, path) : CreateInvokeInfoSetDRARIVELOption(item, method);

                case "DRARIVELItemDataVersionSum":
                    return DRARIVELItemDataVersionSum(requestContext, item, path);

                case "ChangeSecurityPermissions":
                    return InvokeSecurityMethod(requestContext, item, path, method);
                default:
                    // The method name is also passed as the exception's parameter name.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
            }
        }

        #region Invokes

        /// <summary>
        /// The id is preset to an empty GUID but is settable. Since the validator rejects empty
        /// ids, the caller must supply a real GUID. The kind type starts as ITEM.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddDRARIVELKind(ConfigurationItem item, string methodId)
        {
            var id = GeneralPropertyDefinitions.GetIdPropertyGuid(Guid.Empty.ToString());
            id.IsSettable = true;

            var invokeInfo = new ConfigurationItem
            {
                ItemType = MethodTypesHelper.InvokeInfoItemType,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddDRARIVELKind,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[]
                {
                    id,
                    GeneralPropertyDefinitions.GetNameProperty("",true),
                    DRARIVELItemConfigurationProperties.PluginIdProperty(Guid.Empty,true),
                    DRARIVELItemConfigurationProperties.PluginNameProperty("",true),
                    DRARIVELItemConfigurationProperties.KindTypeProperty("ITEM",true),
                    DRARIVELItemConfigurationProperties.SecurityActionProperty("",true),
                    DRARIVELItemConfigurationProperties.SecurityActionNamesProperty("",true),
                    DRARIVELItemConfigurationProperties.DisplayOnGisMapProperty(true),
                    DRARIVELItemConfigurationProperties.ParentKindProperty(Guid.Empty,true)
                }
            };
            return invokeInfo;
        }

        public override bool SetSecurityOnRoleOnly()
        {
            return true;
        }

        /// <summary>
        /// Builds a new dictionary on each access. The item type is mapped to an empty list of
        /// actions to exclude.
        /// </summary>
        protected override Dictionary<string, List<string>> ItemTypeActionsToExclude
        {
            get
            {
                return new Dictionary<string, List<string>>() { { "DRARIVELItem", new List<string>() } };
            }
        }

        /// <summary>
        /// Builds the selection form that RemoveDRARIVELKind reads its target from.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemoveDRARIVELKind(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveDRARIVELKind,
                                                                     "PropertyRemoveDRARIVELKind", ConfigurationApiResources.PropertyRemoveDRARIVELKind, item, members);
        }

        /// <summary>
        /// New kinds may only be added on a path whose parent is the system root, which is how the
        /// kind folder is addressed.
        /// </summary>
        private static ConfigurationItem AddDRARIVELKind(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ParentItemType, MethodTypesHelper.System, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            ValidateResult result =
                ValidateDRARIVELKindInternal(item, out var drarivelKindName, out var kindId, out var pluginId, out string pluginName, out string kindType,
                                        out string securityActions, out var securityActionNames, out string securityActionNamesString, out var securityActionNamesNames,
                                        out bool? displayOnGisMap, out Guid parentKindId);
            // As in item updates, validation failures become a PropertyInvalidException built from
            // the first error.
            if (!result.ValidatedOk)
            {
                if (result.ErrorResults != null && result.ErrorResults.Length > 0)
                {
                    throw new PropertyInvalidException(result.ErrorResults[0].ErrorText, result.ErrorResults[0].ErrorProperty);
                }

                throw new PropertyInvalidException();
            }
            // The kind id comes from the Id property, so reusing an existing id is refused, not
            // treated as an update.
            DRARIVELKind drarivelKind = DRARIVELKind.GetKind(requestContext, kindId);
            if (drarivelKind != null)
            {
                throw new ArgumentException("Duplicate, KindId already exists - " + kindId);
            }

            // A parent kind that does not exist is reported as an ArgumentException carrying the
            // validator's text.
            result = ValidateParentKindId(requestContext, parentKindId);
            if (!result.ValidatedOk)
            {
                throw new ArgumentException(result.ErrorResults[0].ErrorText);
            }

            // For secured kinds, makes sure ADMIN_SECURITY, GENERIC_READ and GENERIC_WRITE are all
            // in the action list before it is joined and saved.
            if (securityActionNames.Count > 0)
            {
                if (!securityActionNames.Contains("ADMIN_SECURITY"))
                {
                    securityActionNames.Add("ADMIN_SECURITY");
                    if (securityActionNamesNames.Count > 0)
                    {
                        securityActionNamesNames.Add("ADMIN_SECURITY");
                    }
                }
                if (!securityActionNames.Contains("GENERIC_READ"))
                {
                    securityActionNames.Add("GENERIC_READ");
                }
                if (!securityActionNames.Contains("GENERIC_WRITE"))
                {
                    securityActionNames.Add("GENERIC_WRITE");
                }
            }
            // Create Kind
            drarivelKind = new DRARIVELKind
            {
                Id = kindId,
                Name = drarivelKindName,
                PluginId = pluginId,
                PluginName = pluginName,
                KindType = kindType,
                SecurityAction = string.Join(",", securityActionNames),
                SecurityActionNames = string.Join(",", securityActionNamesNames),
                DisplayOnGisMap = displayOnGisMap ?? true,
                ParentKindId = parentKindId,
                LastModified = DateTime.UtcNow,
                DataVersion = 1,
                ModifiedUser = requestContext.UserDomainAccountName
            };
            try
            {
                // The kind is saved before its namespace is registered. Items already stored under
                // this kind id are then registered, so they also get security entries.
                DRARIVELKind.SaveKind(requestContext, drarivelKind);
                if (!string.IsNullOrEmpty(securityActions))
                {
                    DRARIVELItemConfigurationApiSecurity.RegisterKindNamespace(requestContext, kindId, kindId.ToString(), securityActionNames, securityActionNamesNames);

                    foreach (var item1 in DRARIVELItem.GetItems(requestContext, kindId))
                    {
                        DRARIVELItemConfigurationApiSecurity.RegisterItem(requestContext, item1.FQID.ParentId, item1.FQID.ObjectId, kindId);
                    }
                }

                // The result shows the new kind with read-only properties, wrapped in a success
                // invoke result.
                ConfigurationItem convertedItem = ConvertToDRARIVELKindConfigurationItem(path, drarivelKind, false);
                return MethodTypesHelper.CreateInvokeResult(
                    convertedItem,
                    convertedItem.Path,
                    "Result",
                    "Success",
                    true);
            }
            catch (Exception e)
            {
                throw new PropertyInvalidException(e.Message);
            }
        }

        /// <summary>
        /// The target kind comes from the member selected in the removal form, not from path.Id.
        /// The path only has to sit under the system root.
        /// </summary>
        private static ConfigurationItem RemoveDRARIVELKind(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ParentItemType, MethodTypesHelper.System, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            ConfigurationItemPath drarivelKindPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            Guid id = new Guid(drarivelKindPath.Id);
            // A kind that still has items cannot be removed. Its items must be removed first.
            List<Item> drarivelItems = DRARIVELItem.GetItems(requestContext, id);
            if (drarivelItems != null && drarivelItems.Count > 0)
                throw new ArgumentException("Cannot remove Kind when Items are defined for this Kind");

            try
            {
                DRARIVELKind drarivelKind = DRARIVELKind.GetKind(requestContext, id);
                if (drarivelKind == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(drarivelKindPath.Text);
                }

                // The namespace is unregistered only after the delete succeeds, and only for kinds
                // that had security actions.
                DRARIVELKind.DeleteKind(requestContext, id);
                if (!string.IsNullOrEmpty(drarivelKind.SecurityAction))
                {
                    DRARIVELKind.UnRegisterNamespace(requestContext, id);
                }
            }
            catch (RemoveNonExistingDRARIVELItemException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(drarivelKindPath.Text);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        private static ConfigurationItem CreateInvokeInfoAddDRARIVELItem(ConfigurationItem item, ConfigurationItemPath parentPath, string methodId)
        {
            // Every add-item form gets a fresh random id, so accepting the defaults creates a new
            // object.
            var itemId = Guid.NewGuid();
            var id = GeneralPropertyDefinitions.GetIdPropertyGuid(itemId.ToString());
            Guid folderId = Guid.Empty;
            Guid kindId = Guid.Empty;
            // Opened under a kind, the form presets FQID.Kind and leaves ParentId empty. Opened
            // under a parent item, it presets ParentId with that item's id and leaves the kind for
            // the caller to fill.
            if (parentPath.ItemType == DRARIVELItemConfigurationProperties.DRARIVELKind)
            {
                kindId = new Guid(parentPath.Id);
            }
            else
            {
                folderId = new Guid(parentPath.Id);
            }

            id.IsSettable = true;

            var invokeInfo = new ConfigurationItem
            {
                ItemType = MethodTypesHelper.InvokeInfoItemType,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddDRARIVELItem,
                ParentPath = item.ParentPath,
                Path = item.Path,
                EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(true, true),
                MethodIds = new[] { methodId },
                Properties = new[]
                {
                    id,
                    GeneralPropertyDefinitions.GetNameProperty("",true),
                    DRARIVELItemConfigurationProperties.FQIDKindProperty(kindId,true),
                    DRARIVELItemConfigurationProperties.FQIDParentIdProperty(folderId,true),
                    DRARIVELItemConfigurationProperties.FQIDServerIdProperty(Guid.Empty,true),
                    DRARIVELItemConfigurationProperties.FQIDSchemeProperty(Uri.UriSchemeHttp,true),
                    DRARIVELItemConfigurationProperties.FQIDHostProperty("",true),
                    DRARIVELItemConfigurationProperties.FQIDPortProperty(80,true),
                    DRARIVELItemConfigurationProperties.FQIDTypeProperty("",true),
                    DRARIVELItemConfigurationProperties.GisPointProperty("",true),
                    DRARIVELItemConfigurationProperties.EncryptProperty(false)
                }
            };
            return invokeInfo;
        }

        /// <summary>
        /// Returns the sum of all Kind DataVersions as "DRARIVELVersion".
        /// Kinds listed in the app setting "DRARIVEL.ExcludeDataVersionList" are left out of the sum.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static ConfigurationItem DRARIVELItemDataVersionSum(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            // First validate request and path
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // The setting is read as one string and searched for each kind id as text.
            // Guid.ToString gives lowercase with hyphens and Contains is case-sensitive, so
            // entries must use that form to be excluded.
            string excludeKindId = Config.Instance.GetAppSetting("DRARIVEL.ExcludeDataVersionList", "");

            // Do the sum
            int sum = 0;
            foreach (DRARIVELKind drarivelKind in DRARIVELKind.GetKinds(requestContext))
            {
                if (!excludeKindId.Contains(drarivelKind.Id.ToString()))
                {
                    // Each option save overwrites its kind's DataVersion, so this sum changes
                    // whenever an option is saved with a different version.
                    sum += drarivelKind.DataVersion;
                }
            }

            return ConvertToDRARIVELItemDateVersionSumInvokeResult(path, sum);
        }

        /// <summary>
        /// The form asks for an option id and whether the user-private copy is wanted. The user
        /// flag defaults to false.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoGetDRARIVELOption(ConfigurationItem item, string methodId)
        {
            var invokeInfo = new ConfigurationItem
            {
                ItemType = MethodTypesHelper.InvokeInfoItemType,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardGetDRARIVELOptionProperties,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[]
                {
                    DRARIVELItemConfigurationProperties.OptionIdProperty(Guid.Empty,true),
                    DRARIVELItemConfigurationProperties.OptionUserProperty(false)
                }
            };
            return invokeInfo;
        }

        /// <summary>
        /// The form asks for the option id, a data version, the XML payload and the user flag,
        /// which are the values SetDRARIVELOptionProperty parses.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoSetDRARIVELOption(ConfigurationItem item, string methodId)
        {
            var invokeInfo = new ConfigurationItem
            {
                ItemType = MethodTypesHelper.InvokeInfoItemType,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardSetDRARIVELOptionProperties,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[]
                {
                    DRARIVELItemConfigurationProperties.OptionIdProperty(Guid.Empty,true),
                    DRARIVELItemConfigurationProperties.OptionDataVersionProperty(0,true),
                    DRARIVELItemConfigurationProperties.OptionXmlProperty("",true),
                    DRARIVELItemConfigurationProperties.OptionUserProperty(false)
                }
            };
            return invokeInfo;
        }

        /// <summary>
        /// Builds the selection form that RemoveDRARIVELItem reads its target from.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemoveDRARIVELItem(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveDRARIVELItem,
                                                                     "PropertyRemoveDRARIVELItem", ConfigurationApiResources.PropertyRemoveDRARIVELItem, item, members);
        }

        /// <summary>
        /// The option id is also used as a kind id. A user flag that is present but not "true" or
        /// "false" makes bool.Parse throw a FormatException.
        /// </summary>
        private static ConfigurationItem GetDRARIVELOptionProperty(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.OptionIdKey, out string optionIdString);
            if (!Guid.TryParse(optionIdString, out Guid id))
            {
                throw new ArgumentException("OptionId incorrect");
            }
            bool userPrivate = false;
            if (item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.OptionUserKey, out string userString))
            {
                userPrivate = bool.Parse(userString);
            }
            DRARIVELKind kind = DRARIVELKind.GetKind(requestContext, id);
            // Reading an unknown option creates a placeholder OPTION kind named N/A with PluginId
            // equal to the option id. Later set calls then pass their kind-exists check.
            if (kind == null)
            {
                // Create Kind - just guessing it is OPTION - cannot be verified at this point
                DRARIVELKind.SaveKind(requestContext, new DRARIVELKind
                {
                    Id = id,
                    Name = "N/A",
                    PluginId = id,
                    PluginName = "N/A",
                    KindType = "OPTION",
                    DataVersion = 1,
                    SecurityAction = "",
                    LastModified = DateTime.UtcNow,
                    ModifiedUser = requestContext.UserDomainAccountName
                });
            }

            // The read still throws path-not-found when no setting data is stored, even if a
            // placeholder kind was just created.
            var drarivelItemResult = GetDRARIVELOptionFromCustomSetting(requestContext, id, userPrivate);
            return drarivelItemResult;
        }

        private static ConfigurationItem GetDRARIVELOptionFromCustomSetting(IGeminiRequestContext requestContext, Guid optionId, bool userPrivate)
        {
            // The user flag selects the per-user or the global setting for the same option id.
            var optionSetting = userPrivate ? CustomSetting.GetCustomSettingDataUser(requestContext, optionId) : CustomSetting.GetCustomSettingDataGlobal(requestContext, optionId);
            if (optionSetting != null)
            {
                // The path's item type is DRARIVELOption, with "User" appended for the per-user
                // copy, so the two copies get different paths.
                var path = new ConfigurationItemPathBuilder(DRARIVELItemConfigurationProperties.DRARIVELOption + (userPrivate ? "User" : ""), optionId.ToString()).CreatePath();
                return ConvertToDRARIVELOptionConfigurationItem(optionSetting, path);
            }

            throw new ConfigurationFaultException.PathNotFoundException("No data for optionId: " + optionId.ToString());
        }

        /// <summary>
        /// Validate permission of one option id
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="drarivelKind"></param>
        /// <param name="optionId"></param>
        private static void ValidateDRARIVELOptionSecurity(IGeminiRequestContext requestContext, DRARIVELKind drarivelKind, Guid optionId)
        {
            if (string.IsNullOrEmpty(drarivelKind.SecurityAction))
            {
                // No security action defined - Anybody can change
                return;
            }

            // Build up namespace in same way as when the kind was saved
            string nameSpace = String.IsNullOrEmpty(drarivelKind.SecurityAction) ? "/"
                             : String.Format(CultureInfo.InvariantCulture, "/{0}", optionId).ToUpper(CultureInfo.InvariantCulture); // Needs to be upper case for security to work
            try
            {
                // Write access is checked against the option's object in that namespace. When the
                // object check fails with the one error code tested below, the check falls back to
                // application-level GENERIC_WRITE. Any other service error is rethrown.
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, optionId, "GENERIC_WRITE", nameSpace);
            }
            catch (VmoServerServiceException sse)
            {
                if (sse.ErrorCode == 60325)
                {
                    // No such object resource, so check the permission on application level
                    requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Steps run in this order: parse the option id and user flag, require an existing kind
        /// with that id, check write permission, then require a data version and the XML key. An
        /// empty XML value is allowed.
        /// </summary>
        private static ConfigurationItem SetDRARIVELOptionProperty(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.OptionIdKey, out string optionIdString);
            if (!Guid.TryParse(optionIdString, out Guid id))
            {
                throw new ArgumentException("OptionId incorrect");
            }
            bool userPrivate = false;
            if (item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.OptionUserKey, out string userString))
            {
                userPrivate = bool.Parse(userString);
            }
            // Unlike reads, a set does not create a placeholder kind. The option must already
            // exist, either through a previous get or through AddDRARIVELKind.
            var kind = DRARIVELKind.GetKind(requestContext, id);
            if (kind == null)
            {
                // The kind is not defined, so we don't allow update
                throw new ArgumentException("No data for OptionId: " + optionIdString);
            }

            ValidateDRARIVELOptionSecurity(requestContext, kind, id);

            item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.OptionDataVersionKey, out string dataVersionString);
            if (!int.TryParse(dataVersionString, out int dataVersion))
            {
                throw new ArgumentException("DataVersion incorrect");
            }
            if (!item.Properties.TryGetPropertyValue(DRARIVELItemConfigurationProperties.OptionXmlKey, out string dataXml))
            {
                throw new ArgumentException("XML missing");
            }

            try
            {
                // Ensure we have a valid xml text
                if (!string.IsNullOrWhiteSpace(dataXml))
                {
                    // Non-blank XML is parsed and written back out, so what is stored is the
                    // parsed form of the submitted text, not the raw text.
                    dataXml = SafeXmlDocument.GetXml(dataXml);
                }
            }
            catch (XmlException ex)
            {
                GeminiTrace.Error($"DRARIVELItemConfigurationApi: Invalid xml found in OptionProperty :{ex.Message}" + System.Environment.NewLine + $"Length of xml was:{dataXml.Length}, value reset to <properties/>");
                // Malformed XML is not rejected. It is logged with its length and replaced by an
                // empty properties element, and the save goes ahead.
                dataXml = "<properties/>";
            }

            var optionSetting = new WebService.Common.ServerCommandService.CustomSettingInternalData { CustomSettingDataXml = dataXml, DataVersion = dataVersion };
            if (userPrivate)
            {
                CustomSetting.SetCustomSettingDataUser(requestContext, id, optionSetting, false);
            }
            else
            {
                // The last argument passed to both setters is false.
                CustomSetting.SetCustomSettingDataGlobal(requestContext, id, optionSetting, false);
            }

            // The kind takes the data version supplied by the caller, not an incremented one, and
            // is saved again. Example: saving with DataVersion 7 sets the kind to 7, and
            // DRARIVELItemDataVersionSum then counts 7 for it.
            kind.DataVersion = dataVersion;
            kind.ModifiedUser = requestContext.UserDomainAccountName;
            DRARIVELKind.SaveKind(requestContext, kind);

            // The submitted item is echoed back inside a success invoke result.
            return MethodTypesHelper.CreateInvokeResult(
                    item,
                    item.Path,
                    "Result",
                    "Success",
                    true);
        }

        /// <summary>
        /// Items are created from the validated values. FQID.Kind must name a stored kind, or the
        /// save throws DRARIVELKindNotFoundException, which is mapped below.
        /// </summary>
        private static ConfigurationItem AddDRARIVELItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            ValidateResult result = ValidateDRARIVELItemInternal(item, out string name, out string serverScheme, out string serverHostName,
                                                            out int serverPort, out string serverType, out Guid serverId, out Guid parentId, out Guid kind, out Guid objectId,
                                                            out bool enabled, out string gisPoint, out bool encrypt);
            if (!result.ValidatedOk)
            {
                if (result.ErrorResults != null && result.ErrorResults.Length > 0)
                {
                    throw new PropertyInvalidException(result.ErrorResults[0].ErrorText, result.ErrorResults[0].ErrorProperty);
                }

                throw new PropertyInvalidException();
            }

            // The two legacy ids are reserved for GetItem's mapping onto the license objects, so
            // they cannot be used for new items.
            if (objectId == LegacyLicensesObjectId || objectId == LegacyRegistrationsObjectId)
            {
                throw new ArgumentException("This object ID is already reserved.");
            }

            Item drarivelItem = new Item(new ServerId(serverType, serverScheme, serverHostName, serverPort, serverId), parentId, objectId, name, FolderType.No, kind);
            drarivelItem.Enabled = enabled;
            drarivelItem.PositioningInformation = new PositioningInformation(gisPoint, 0, 0, 0);
            drarivelItem.Encrypt = encrypt;
            // The same property filter as in SetDrarivelItem: typed values and FQID.* keys are
            // kept out of the property bag.
            foreach (Property property in item.Properties)
            {
                if (property.Key != DRARIVELItemConfigurationProperties.Enabled &&
                    property.Key != DRARIVELItemConfigurationProperties.GisPointKey &&
                    !property.Key.StartsWith("FQID.", StringComparison.OrdinalIgnoreCase) &&
                    property.Key != DRARIVELItemConfigurationProperties.Name &&
                    property.Key != DRARIVELItemConfigurationProperties.Id)
                {
                    drarivelItem.Properties[property.Key] = property.Value;
                }
            }

            try
            {
                // The item is registered with security only when SaveItem reports success. The
                // kind is then looked up again to decide whether the result offers the security
                // method.
                if (DRARIVELItem.SaveItem(requestContext, drarivelItem))
                {
                    DRARIVELItemConfigurationApiSecurity.RegisterItem(requestContext, parentId, objectId, kind);
                }
                var drarivelKind = DRARIVELKind.GetKind(requestContext, drarivelItem.FQID.Kind);
                bool hasPermissions = drarivelKind.SecurityAction != null && drarivelKind.SecurityAction.Any();

                ConfigurationItem convertedItem = ConvertToDRARIVELItemConfigurationItem(path, drarivelItem, false, hasPermissions);
                return MethodTypesHelper.CreateInvokeResult(
                        convertedItem,
                        convertedItem.Path,
                        "Result",
                        "Success",
                        true);
            }
            catch (DRARIVELKindNotFoundException)
            {
                throw new PropertyInvalidException("Kind is not defined: " + kind.ToString());
            }
            catch (DuplicateDRARIVELItemObjectIdException)
            {
                throw new ArgumentException("This object ID is already in use.");
            }
            catch (Exception e)
            {
                throw new PropertyInvalidException(e.Message);
            }
        }

        private static ConfigurationItem RemoveDRARIVELItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            // The target comes from the member selected in the removal form. Items that still have
            // children, meaning other items whose ParentId is this id, cannot be removed.
            ConfigurationItemPath drarivelItemPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            List<Item> drarivelItems = DRARIVELItem.GetItemsByParent(requestContext, new Guid(drarivelItemPath.Id));
            if (drarivelItems != null && drarivelItems.Count > 0)
                throw new ArgumentException("Cannot remove Item that has children");

            Guid objectId = new Guid(drarivelItemPath.Id);
            var drarivelItem = DRARIVELItem.GetItem(requestContext, objectId);
            if (drarivelItem == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException();
            }
            // Items of the license kind cannot be removed through this method.
            if (drarivelItem.FQID.Kind == LicenseKindId)
                throw new NotSupportedException("Invalid kind.");

            // Security unregistration happens only when the store reports a successful delete.
            if (DRARIVELItem.Delete(requestContext, drarivelItem))
            {
                DRARIVELItemConfigurationApiSecurity.UnregisterItem(requestContext, objectId, drarivelItem.FQID.Kind);
            }
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        #endregion

        /// <summary>
        /// A choice of itemTypes are input parameter to most external interface functions. The supported item type are implemented as "enum" in
        /// ItemType.cs but as extendability is needed, the implementations have been changed to use string and this function is used for verifying
        /// it they are correct.
        /// </summary>
        /// <param name="path">The ItemPath to validate</param>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            // Only three folder forms are accepted: the kind folder under the system root, and an
            // item folder under a kind or under an item. For non-folder paths only the id is
            // checked here; the item type is checked by the callers.
            if (path.IsFolder)
            {
                if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELKindFolder && path.ParentItemType == MethodTypesHelper.System)
                {
                    return;
                }

                if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELItemFolder && path.ParentItemType == DRARIVELItemConfigurationProperties.DRARIVELKind)
                {
                    return;
                }

                if (path.ItemType == DRARIVELItemConfigurationProperties.DRARIVELItemFolder && path.ParentItemType == DRARIVELItemConfigurationProperties.DRARIVELItem)
                {
                    return;
                }

                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            if (!path.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

        /// <summary>
        /// A kind folder path must hang under the kind folder. A kind path needs a GUID id and
        /// exactly the DRARIVELKind item type.
        /// </summary>
        private static void ThrowIfInvalidDRARIVELKind(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, DRARIVELItemConfigurationProperties.DRARIVELKindFolder, StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else
            {
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }

                if (!string.Equals(path.ItemType, DRARIVELItemConfigurationProperties.DRARIVELKind, StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid 'ItemType', expected 'DRARIVELKind'. Path: " + path.Text);
                }
            }
        }

        /// <summary>
        /// A folder path must itself be an item folder. An item path needs a GUID id and exactly
        /// the DRARIVELItem item type.
        /// </summary>
        private static void ThrowIfInvalidDRARIVELItem(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ItemType, DRARIVELItemConfigurationProperties.DRARIVELItemFolder, StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else
            {
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }

                if (!string.Equals(path.ItemType, DRARIVELItemConfigurationProperties.DRARIVELItem, StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid 'ItemType', expected 'DRARIVELItem'. Path: " + path.Text);
                }
            }
        }

        /// <summary>
        /// An empty id means the kind has no parent and always passes. A non-empty id that names no
        /// stored kind fails and is written to the trace.
        /// </summary>
        private static ValidateResult ValidateParentKindId(IGeminiRequestContext requestContext, Guid parentKindId)
        {
            if (parentKindId != Guid.Empty && DRARIVELKind.GetKind(requestContext, parentKindId) == null)
            {
                GeminiTrace.Error($"DRARIVELItemConfigurationApi.ValidateParentKindId: ParentKind not found for id {parentKindId}");
                return new ValidateResult
                {
                    ValidatedOk = false,
                    ErrorResults = new[]
                    {
                        new ErrorResult {ErrorProperty = DRARIVELItemConfigurationProperties.ParentKindKey, ErrorText = $"ParentKind not found: {parentKindId}"}
                    }
                };
            }
            return new ValidateResult
            {
                ValidatedOk = true
            };
        }

        /// <summary>
        /// A kind that already has security actions may only have actions appended at the end.
        /// Example: the stored value "GENERIC_READ,GENERIC_WRITE,ADMIN_SECURITY" accepts the same
        /// text followed by ",EXPORT", but rejects a reordered or shorter list. A kind with no
        /// stored actions accepts any list.
        /// </summary>
        private static ValidateResult ValidateSecurityModifications(IGeminiRequestContext requestContext, DRARIVELKind drarivelKind, string newSecurityActions)
        {
            if (!string.IsNullOrEmpty(drarivelKind.SecurityAction))
            {
                // ensure we have same securityAction except for maybe appended elements. 
                // The reason is, that the Management Client stores the Index to the Security Action in Roles,
                // so if the index changes, then the SecurityActions in Roles will be changed to another error prone.
                if (drarivelKind.SecurityAction.Length > newSecurityActions.Length ||
                    string.CompareOrdinal(drarivelKind.SecurityAction, 0, newSecurityActions, 0, drarivelKind.SecurityAction.Length) != 0)
                {
                    GeminiTrace.Error($"DRARIVELItemConfigurationApi.ValidateSecurityModifications: Modifying order of DRARIVEL SecurityAction list is not supported for already defined SecurityActions for Kind {drarivelKind.Id}");
                    return new ValidateResult
                    {
                        ValidatedOk = false,
                        ErrorResults = new[]
                        {
                            new ErrorResult {ErrorProperty = DRARIVELItemConfigurationProperties.SecurityActionKey, ErrorText = "Modifying order of DRARIVEL SecurityAction list is not supported for already defined SecurityActions"}
                        }
                    };
                }
            }
            return new ValidateResult
            {
                ValidatedOk = true
            };
        }

        /// <summary>
        /// isSettable decides whether name, plugin name, kind type, security lists and parent kind
        /// are editable. Id, PluginId, DisplayOnGisMap, DataVersion, ModifiedUser and LastModified
        /// are emitted whatever its value. Kind items never list any methods.
        /// </summary>
        private static ConfigurationItem ConvertToDRARIVELKindConfigurationItem(ConfigurationItemPath parentPath, DRARIVELKind drarivelKind, bool isSettable)
        {
            var item = new ConfigurationItem
            {
                ItemType = DRARIVELItemConfigurationProperties.DRARIVELKind,
                UIHint = UIHints.DirectionHorizontal,
                ItemCategory = ItemCategories.Item,
                DisplayName = drarivelKind.Name,
                ParentPath = parentPath.Text
            };
            // The kind's path is built from its id alone. parentPath only sets ParentPath.
            item.Path = ConfigurationItemPath.CreateItemPath(item.ItemType, drarivelKind.Id.ToString()).Text;

            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(drarivelKind.Id.ToString()));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(drarivelKind.Name, isSettable));
            properties.Add(DRARIVELItemConfigurationProperties.PluginIdProperty(drarivelKind.PluginId, false));
            properties.Add(DRARIVELItemConfigurationProperties.PluginNameProperty(drarivelKind.PluginName, isSettable));
            properties.Add(DRARIVELItemConfigurationProperties.KindTypeProperty(drarivelKind.KindType, isSettable));
            // A null SecurityAction is shown as an empty string.
            properties.Add(DRARIVELItemConfigurationProperties.SecurityActionProperty(drarivelKind.SecurityAction ?? "".ToString(CultureInfo.InvariantCulture), isSettable));
            properties.Add(DRARIVELItemConfigurationProperties.SecurityActionNamesProperty(drarivelKind.SecurityActionNames, isSettable));
            properties.Add(DRARIVELItemConfigurationProperties.DisplayOnGisMapProperty(drarivelKind.DisplayOnGisMap));
            properties.Add(DRARIVELItemConfigurationProperties.ParentKindProperty(drarivelKind.ParentKindId, isSettable));
            properties.Add(DRARIVELItemConfigurationProperties.DataVersionProperty(drarivelKind.DataVersion));
            properties.Add(DRARIVELItemConfigurationProperties.ModifiedUserProperty(drarivelKind.ModifiedUser));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(drarivelKind.LastModified));

            item.Properties = properties.ToArray();

            var methods = new List<string>();
            item.MethodIds = methods.ToArray();

            return item;
        }

        /// <summary>
        /// creating decides whether FQID.Kind is settable, and every caller here passes false. The
        /// typed FQID and server fields come first, followed by every bag property except the
        /// Enabled, Disabled, GIS point and Encrypt keys, all marked settable.
        /// </summary>
        private static ConfigurationItem ConvertToDRARIVELItemConfigurationItem(ConfigurationItemPath parentPath, Item drarivelItem, bool creating, bool hasPermissions)
        {
            ConfigurationItem item = new ConfigurationItem();

            item.ItemType = MethodTypesHelper.DRARIVELItem;
            item.UIHint = UIHints.DirectionHorizontal;
            item.ItemCategory = ItemCategories.Item;
            item.DisplayName = drarivelItem.Name;
            item.ParentPath = parentPath.Text;
            item.Path = ConfigurationItemPath.CreateItemPath(item.ItemType, drarivelItem.FQID.ObjectId.ToString()).Text;
            item.EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(drarivelItem.Enabled, true);
            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(drarivelItem.FQID.ObjectId.ToString()));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(drarivelItem.Name, true));
            properties.Add(DRARIVELItemConfigurationProperties.FQIDKindProperty(drarivelItem.FQID.Kind, creating));
            properties.Add(DRARIVELItemConfigurationProperties.FQIDParentIdProperty(drarivelItem.FQID.ParentId,true));
            properties.Add(DRARIVELItemConfigurationProperties.FQIDServerIdProperty(drarivelItem.FQID.ServerId.Id,true));
            properties.Add(DRARIVELItemConfigurationProperties.FQIDSchemeProperty(drarivelItem.FQID.ServerId.ServerScheme,true));
            properties.Add(DRARIVELItemConfigurationProperties.FQIDHostProperty(drarivelItem.FQID.ServerId.ServerHostname,true));
            properties.Add(DRARIVELItemConfigurationProperties.FQIDPortProperty(drarivelItem.FQID.ServerId.Serverport,true));
            properties.Add(DRARIVELItemConfigurationProperties.FQIDTypeProperty(drarivelItem.FQID.ServerId.ServerType,true));
            // A missing PositioningInformation is shown as an empty GIS point.
            properties.Add(DRARIVELItemConfigurationProperties.GisPointProperty(drarivelItem.PositioningInformation?.ToString() ?? "", true));
            properties.Add(DRARIVELItemConfigurationProperties.EncryptProperty(drarivelItem.Encrypt));
            foreach (string key in drarivelItem.Properties.Keys)
            {
                if (key != DRARIVELItemConfigurationProperties.Enabled && // PropertyApi Property in ItemConfigurationApiBase
                    key != DRARIVELItemConfigurationProperties.Disabled && // PropertyApi Property in ItemConfigurationApiBase
                    key != DRARIVELItemConfigurationProperties.GisPointKey && // GIS Point Property
                    key != DRARIVELItemConfigurationProperties.EncryptKey) // Encrypt property
                {
                    properties.Add(new Property(key, key, drarivelItem.Properties[key]) { IsSettable = true });
                }
            }

            item.Properties = properties.ToArray();
            var methods = new List<string>();
            // Only items of secured kinds offer ChangeSecurityPermissions, which InvokeMethod
            // sends to the security base class.
            if (hasPermissions)
            {
                methods.Add(MethodTypesHelper.ChangeSecurityPermissions);
            }
            item.MethodIds = methods.ToArray();

            return item;
        }


        /// <summary>
        /// Builds the virtual folder below a kind or an item. Example: parent DRARIVELKind with id
        /// K gives a DRARIVELItemFolder path under that kind, whose Id is K. GetChildItems later
        /// reads that id back to list the items.
        /// </summary>
        private static ConfigurationItem CreateDRARIVELItemFolderFromParent(ConfigurationItemPath parentPath)
        {
            var item = new ConfigurationItem();
            item.ItemType = DRARIVELItemConfigurationProperties.DRARIVELItemFolder;
            item.UIHint = UIHints.DirectionHorizontal;
            item.ItemCategory = ItemCategories.Group;
            item.DisplayName = ConfigurationApiResources.ItemTypeDRARIVELItemFolder;
            item.ParentPath = parentPath.Text;
            var itemPath = ConfigurationItemPath.CreateFolderPath(parentPath.ItemType, parentPath.Id, item.ItemType);
            item.Path = itemPath.Text;
            item.EnableProperty = null;

            item.Properties = new Property[0];

            item.ChildrenFilled = false;
            // Add and remove item are offered on every item folder. Children are not filled, so
            // clients must ask GetChildItems for them.
            item.MethodIds = new[] { MethodTypesHelper.AddDRARIVELItem, MethodTypesHelper.RemoveDRARIVELItem };

            return item;
        }

        /// <summary>
        /// Works the other way round from CreateDRARIVELItemFolderFromParent: the parent path is
        /// rebuilt from the folder's ParentItemType and Id.
        /// </summary>
        private static ConfigurationItem CreateDRARIVELItemFolder(ConfigurationItemPath path)
        {
            var item = new ConfigurationItem();
            item.ItemType = DRARIVELItemConfigurationProperties.DRARIVELItemFolder;
            item.UIHint = UIHints.DirectionHorizontal;
            item.ItemCategory = ItemCategories.Group;
            item.DisplayName = ConfigurationApiResources.ItemTypeDRARIVELItemFolder;
            item.ParentPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id).Text;
            item.Path = path.Text;
            item.EnableProperty = null;

            item.Properties = new Property[0];

            item.ChildrenFilled = false;
            item.MethodIds = new[] { MethodTypesHelper.AddDRARIVELItem, MethodTypesHelper.RemoveDRARIVELItem };

            return item;
        }

        /// <summary>
        /// Option items always point at the kind folder as their parent and have no children or
        /// methods. Their three properties are taken directly from the custom setting.
        /// </summary>
        private static ConfigurationItem ConvertToDRARIVELOptionConfigurationItem(CustomSetting customSetting, ConfigurationItemPath path)
        {
            var item = new ConfigurationItem();
            item.ItemType = DRARIVELItemConfigurationProperties.DRARIVELOption;
            item.UIHint = UIHints.DirectionHorizontal;
            item.ItemCategory = ItemCategories.Item;
            item.DisplayName = ConfigurationApiResources.ItemTypeDRARIVELOptionProperties;
            item.Path = path.Text;
            item.ParentPath = "/" + DRARIVELItemConfigurationProperties.DRARIVELKindFolder;
            item.EnableProperty = null;

            item.Properties = new[]
            {
                DRARIVELItemConfigurationProperties.OptionIdProperty(customSetting.Id, true),
                DRARIVELItemConfigurationProperties.OptionDataVersionProperty(customSetting.DataVersion, true),
                DRARIVELItemConfigurationProperties.OptionXmlProperty(customSetting.CustomSettingDataXml, true)
            };

            item.ChildrenFilled = true;
            item.Children = new ConfigurationItem[0];
            item.MethodIds = new string[0];

            return item;
        }

        /// <summary>
        /// Wraps the sum as an invoke result whose single property holds the total, with no
        /// children or methods.
        /// </summary>
        private static ConfigurationItem ConvertToDRARIVELItemDateVersionSumInvokeResult(ConfigurationItemPath path, int sum)
        {
            var item = new ConfigurationItem();
            item.ItemType = MethodTypesHelper.InvokeResultItemType;
            item.UIHint = UIHints.DirectionHorizontal;
            item.ItemCategory = ItemCategories.Item;
            item.DisplayName = ConfigurationApiResources.PropertyDRARIVELItemDataVersionSum;
            item.Path = path.Text;
            item.ParentPath = "/" + DRARIVELItemConfigurationProperties.DRARIVELKindFolder;
            item.EnableProperty = null;

            item.Properties = new[]
            {
                DRARIVELItemConfigurationProperties.DRARIVELItemDataVersionSumProperty(sum)
            };

            item.ChildrenFilled = true;
            item.Children = new ConfigurationItem[0];
            item.MethodIds = new string[0];

            return item;
        }

        #region Fields

        /// <summary>
        /// Kinds whose Id or PluginId is in this set are hidden from the kind folder listing and
        /// from kind queries. Item queries and direct GetItem calls do not use the set.
        /// </summary>
        private HashSet<Guid> _productPluginOrKinds = new HashSet<Guid>
        {
            DRARIVELItemConfigurationApi.LicenseKindId,
            Kind.GisMapLocation,
            new Guid("A4BB0877-1640-403F-B6E1-AA0B48383C92"),
            new Guid("EBA9E28B-143C-42EA-8D5A-BB72781F5472"),
            new Guid("F8C3FC22-3622-4C43-AC02-D06BC87638EA"),
            new Guid("32DC3EC5-FD0F-4C12-899B-EC62E077D101"),
            new Guid("8C65A718-9A1E-4615-AE0B-9BDB0B5D6B75"),
            new Guid("F3B0A519-CE2F-4292-B637-97F93D441859"),
            new Guid("B71FD628-E593-42FC-B528-5A927EA9BDA4"),
            new Guid("5D220973-46DF-4EAA-9A53-11BD59C61EA5"),
            new Guid("B301A435-1A25-41E3-86B4-4786D9D876CD"),
            new Guid("C20AB189-8568-4885-9CE0-41EFB153FEB0"),
            new Guid("6D3BDB33-D913-470F-8784-3DD4EE94DB8C"),
            new Guid("D0BC0D25-1F1E-41D0-8606-5AA321D360A3"),
            new Guid("9807CA8A-46C2-45ED-9446-6423DAE2CD88"),
            new Guid("2EB4A521-063A-4C9F-B415-9FC78411C1F8"),
            // PRIBEZO Sample Plugin Builds (DEMO)
            new Guid("C5CF7015-549C-492D-AD66-8D6C59B8D03D")
        };
        /// <summary>
        /// LicenseKindId blocks item removal and gates the registration shortcut in
        /// SetDrarivelItem. LicensesObjectId cannot be saved through SetItem. The two legacy ids
        /// are reserved when items are added and are mapped onto the current objects when read.
        /// </summary>
        internal static Guid LicenseKindId = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
        internal static Guid LicensesObjectId = new Guid("B9AFA95A-652B-40A4-981B-F3C7D39BFFDC");
        internal static Guid RegistrationsObjectId = new Guid("AD5EFDCE-3B21-47D5-A6A8-657E43A3E638");
        internal static Guid LegacyLicensesObjectId = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
        internal static Guid LegacyRegistrationsObjectId = new Guid("E125597A-ECAF-40A1-99E6-24BB9D45A09E");

        /// <summary>
        /// Bag keys that survive the pruning step in SetDrarivelItem even when the request does not
        /// send them. Name and Id are still removed afterwards.
        /// </summary>
        private static readonly HashSet<string> PropertiesToKeep = new HashSet<string>
        {
            DRARIVELItemConfigurationProperties.Enabled,
            DRARIVELItemConfigurationProperties.LastModified,
            DRARIVELItemConfigurationProperties.GisPointKey,
            DRARIVELItemConfigurationProperties.Name,
            DRARIVELItemConfigurationProperties.Id,
            DRARIVELItemConfigurationProperties.EnabledPropertySpecialFormat
        };

        /// <summary>
        /// Holds the algorithm configuration XML that EncryptNonFipsProperty passes to
        /// EncryptionHelper.
        /// </summary>
        internal static class Keys
        {
            /// <summary>
            /// An expression-bodied property, so the XML string is produced on every access. It
            /// names the algorithm, key, IV and compression settings that the helper reads.
            /// </summary>
            public static string SymmetricAlgorithmConfigurationXml =>
                @"<?xml version=""1.0"" encoding=""utf-16""?>
                            <SymmetricAlgorithmConfiguration>
                                <Algorithm>RC2</Algorithm>
                                <Key>KEY_PLACEHOLDER</Key>
                                <IV>IV_PLACEHOLDER</IV>
                                <Compression>Deflate</Compression>
                            </SymmetricAlgorithmConfiguration>";
        }

        #endregion
    }
}
