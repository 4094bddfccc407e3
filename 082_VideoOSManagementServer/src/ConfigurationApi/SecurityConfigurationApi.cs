/*
 * Reads and writes one user's permissions on a device or device group as configuration item
 * properties, including per-device extras: a time profile per action, a TimeBackward number for
 * browse actions, and a PTZ priority. ChangeSecurityPermissions chooses the security namespace,
 * then sorts each property two ways. Plain actions become access control entries to add or remove.
 * Device time profile keys, with or without a TimeBackward or Priority suffix, are collected as
 * raw strings. It writes the entries, settles the PTZ priority value, and hands the collected
 * strings to UpdateTimeBasedDeviceSecurity. That method merges them into the stored device entries
 * and writes the changed ones in one call. CreateSecurityPermissionProperties builds the same
 * property set back from storage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal abstract class SecurityConfigurationApi : SecurityConfigurationApiBase
    {
        /// <summary>
        /// Per device item type, the actions handled as device time profile entries instead of
        /// plain permissions. Any key whose base, after stripping a TimeBackward or Priority
        /// suffix, is listed here goes the time profile route.
        /// </summary>
        private static readonly Dictionary<string, List<string>> _deviceTimeProfileProperties = new Dictionary<string, List<string>>()
        {
            { "Camera", new List<string>{ "DEVICELIVEVIEW", "DEVICERECORDEDBROWSE", "DEVICEPTZPRIORITY", "DEVICEPTZCONTROL", "DEVICEPTZPRESETS"} },
            { "Microphone", new List<string>{ "DEVICEMICLIVEVIEW", "DEVICEMICRECORDEDBROWSE" } },
            { "Speaker", new List<string>{ "DEVICESPEAKERLIVEVIEW", "DEVICESPEAKERRECORDEDBROWSE" } },
            { "Metadata", new List<string>{ "DEVICEMETADATALIVEVIEW", "DEVICEMETADATARECORDEDBROWSE" } },
            { "Output", new List<string>{ "DEVICEACTIVEOUTPUT" } },
        };
        private const string TimeBackward_PostFix = "TimeBackward";
        private const string Priority_PostFix = "Priority";

        /// <summary>
        /// PTZ priority enable flag, sent as "True"/"False". Its value is kept in the entry keyed
        /// by PtzPriority_PriorityValueKey.
        /// </summary>
        public const string PtzPriority_PropertyKey = "DEVICEPTZPRIORITY";

        /// <summary>
        /// The value key is the enable key plus the Priority suffix, so suffix stripping maps it
        /// back to DEVICEPTZPRIORITY.
        /// </summary>
        private const string PtzPriority_PriorityValueKey = "DEVICEPTZPRIORITYPriority";

        /// <summary>
        /// Updates security permissions, including device time profile settings.
        /// </summary>
        /// <param name="requestContext">The request context to use for queries</param>
        /// <param name="item">The item with updated values</param>
        /// <param name="path">The path to the resource</param>
        /// <param name="userPath">The path to the user</param>
        /// <returns>The item</returns>
        protected override ConfigurationItem ChangeSecurityPermissions(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath userPath)
        {
            //Handle what namespace to use for device groups
            ConfigurationItemPath parent = ConfigurationItemPath.CreatePath(item.ParentPath);
            // For a folder under a DRARIVELKind the folder id is the namespace GUID; new Guid throws
            // FormatException if that id is not a GUID.
            IGeminiSecurityNamespace activeSecurityNamespace;
            // Otherwise the object's own id is used as the namespace token.
            if (parent.IsFolder && parent.ParentItemType == "DRARIVELKind")
            {
                activeSecurityNamespace = requestContext.GetService<SecurityManagerService>().GetSecurityNamespace(requestContext, new Guid(parent.Id));
            }
            else
            {
                activeSecurityNamespace = requestContext.GetService<SecurityManagerService>().GetSecurityNamespaceFromToken(requestContext, path.Id);
            }

            if (activeSecurityNamespace == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            var objectName = requestContext.GetNameLookupService().GetObjectName(requestContext, activeSecurityNamespace.NamespaceInfo.NamespaceId, path.Id);

            //Map the properties to time profile actions
            List<string> deviceTimeProfilePropertyNames = _deviceTimeProfileProperties.ContainsKey(path.ItemType) ? _deviceTimeProfileProperties[path.ItemType] : new List<string>();

            List<AccessControlEntry> accessControlEntriesToAdd = new List<AccessControlEntry>();
            List<AccessControlEntry> accessControlEntriesToRemove = new List<AccessControlEntry>();
            // Keyed by the full property key, suffix included, e.g.
            // "DEVICERECORDEDBROWSETimeBackward" → "30". Add throws on a repeated key.
            Dictionary<string, string> accessControlTimeProfilesToChange = new Dictionary<string, string>();

            // ptzFound is null when no PTZ property was sent, true when priority is enabled or a
            // priority value was sent, and false when explicitly disabled.
            int ptzPriorityValue = 0;
            bool? ptzFound = null;

            // Only consulted when PTZ priority is disabled, to decide whether its value is reset
            // to 0.
            var supportsActionPTZControl = activeSecurityNamespace.NamespaceInfo.Actions.FirstOrDefault(a => a.Name == "PTZ_CONTROL") != null;

            foreach (var property in item.Properties)
            {
                if (property.Key.Equals(UserPath, StringComparison.Ordinal))
                {
                    continue;
                }
                else
                if (property.Key == PtzPriority_PropertyKey)
                {
                    // bool.Parse accepts only true/false, ignoring case and surrounding
                    // whitespace. Other values throw FormatException here, outside the try block
                    // below.
                    if (bool.Parse(property.Value))
                    {
                        // 3000 is used only if the request carries no explicit
                        // DEVICEPTZPRIORITYPriority value.
                        ptzPriorityValue = 3000;
                        ptzFound = true;
                    }
                    else
                    {
                        ptzFound = false;
                    }
                }
                else
                {
                    // A priority value alone counts as enabling, unless an earlier
                    // DEVICEPTZPRIORITY=False already set false. A later False still overrides, so
                    // property order decides the outcome.
                    if (property.Key == PtzPriority_PriorityValueKey)
                    {
                        if (!ptzFound.HasValue)
                            ptzFound = true;
                    }

                    // Strips the 12-character TimeBackward suffix, then the 8-character Priority
                    // suffix. "DEVICERECORDEDBROWSETimeBackward" becomes "DEVICERECORDEDBROWSE",
                    // and "DEVICEPTZPRIORITYPriority" becomes "DEVICEPTZPRIORITY". The comparison
                    // is ordinal, so the uppercase "PRIORITY" ending of DEVICEPTZPRIORITY is not
                    // stripped.
                    var baseKey = property.Key.EndsWith(TimeBackward_PostFix, StringComparison.Ordinal) ? property.Key.Substring(0, property.Key.Length - 12) : property.Key;
                    if (baseKey.EndsWith(Priority_PostFix, StringComparison.Ordinal))
                        baseKey = baseKey.Substring(0, baseKey.Length - 8);

                    if (deviceTimeProfilePropertyNames.Contains(baseKey))
                    {
                        ValidateDeviceExtendedTimeProfileProperty(requestContext, property);
                        accessControlTimeProfilesToChange.Add(property.Key, property.Value);
                    }
                    else
                    {
                        // Reject properties that are not actions configured on the security namespace
                        if (!activeSecurityNamespace.NamespaceInfo.Actions.Any(f => f.Name.Equals(property.Key)))
                        {
                            throw new PropertyInvalidException("Security property not supported on configuration item.", property.Key);
                        }

                        try
                        {
                            bool isRemoval;
                            AccessControlEntry entry = CreateAccessControlEntryFromProperty(property, userPath.Id, out isRemoval);

                            if (isRemoval)
                            {
                                accessControlEntriesToRemove.Add(entry);
                            }
                            else
                            {
                                accessControlEntriesToAdd.Add(entry);
                            }
                        }
                        catch (FormatException)
                        {
                            throw new PropertyInvalidException("Invalid property", property.Key);
                        }
                    }
                }
            }

            // Grants and revokes go in one AddRemovePermissions call when both exist; otherwise
            // only the non-empty list is sent.
            if (accessControlEntriesToAdd.Count > 0 && accessControlEntriesToRemove.Count > 0)
            {
                requestContext.GetService<SecuredSecurityManager>().AddRemovePermissions(requestContext, activeSecurityNamespace, path.Id, objectName, accessControlEntriesToAdd.ToArray(), accessControlEntriesToRemove.ToArray());
            }
            else if (accessControlEntriesToAdd.Count > 0)
            {
                requestContext.GetService<SecuredSecurityManager>().AddPermissions(requestContext, activeSecurityNamespace, path.Id, objectName, accessControlEntriesToAdd.ToArray());
            }
            else if (accessControlEntriesToRemove.Count > 0)
            {
                requestContext.GetService<SecuredSecurityManager>().RemovePermissions(requestContext, activeSecurityNamespace, path.Id, objectName, accessControlEntriesToRemove.ToArray());
            }

            // Enabled: keep an explicit priority value, or fall back to 3000. Disabled on a
            // namespace with PTZ_CONTROL: force "0", overwriting any explicit value. Not
            // mentioned: leave the priority as it is.
            if (ptzFound.HasValue && ptzFound.Value)
            {
                if (!accessControlTimeProfilesToChange.ContainsKey(PtzPriority_PriorityValueKey))
                {
                    accessControlTimeProfilesToChange.Add(PtzPriority_PriorityValueKey, ptzPriorityValue.ToString(CultureInfo.InvariantCulture));
                }
            }
            else if (ptzFound.HasValue)
            {
                if (supportsActionPTZControl)
                {
                    // When the resource supports PTZ_CONTROL but PTZ priority is not enabled,
                    // the DEVICEPTZPRIORITY priority value is reset to 0.
                    if (!accessControlTimeProfilesToChange.ContainsKey(PtzPriority_PriorityValueKey))
                    {
                        accessControlTimeProfilesToChange.Add(PtzPriority_PriorityValueKey, "0");
                    }
                    else
                    {
                        accessControlTimeProfilesToChange[PtzPriority_PriorityValueKey] = "0";
                    }
                }
            }

            // Also runs when only the PTZ priority changed, because that value travels through the
            // same dictionary.
            if (accessControlTimeProfilesToChange.Any())
            {
                UpdateTimeBasedDeviceSecurity(requestContext, accessControlTimeProfilesToChange, path, userPath);
            }

            // Reloaded after all writes and before the result is built from this namespace.
            activeSecurityNamespace.ForceNamespaceReload(requestContext);
            return ConstructPermissionChangeResult(requestContext, item, path, userPath, activeSecurityNamespace);
        }

        /// <summary>
        /// TimeBackward and Priority values must parse as int, so "30" passes and "abc" is
        /// rejected. Other keys are time profile choices, checked by the base validation.
        /// </summary>
        private static void ValidateDeviceExtendedTimeProfileProperty(IGeminiRequestContext requestContext, Property property)
        {
            if (property.Key.EndsWith(TimeBackward_PostFix, StringComparison.Ordinal) || property.Key.EndsWith(Priority_PostFix, StringComparison.Ordinal))
            {
                //Must be an integer
                if (!int.TryParse(property.Value, out _))
                {
                    throw new PropertyInvalidException("Property must be a number", property.Key);
                }
            }
            else
            {
                ValidateDeviceTimeProfileProperty(requestContext, property);
            }
        }

        /// <summary>
        /// Loads the stored device entries for this user and object and applies each change to the
        /// entry of its base action. It then writes every entry that actually changed in one
        /// UpdateDeviceTimeProfilePermissions call.
        /// </summary>
        private static void UpdateTimeBasedDeviceSecurity(IGeminiRequestContext requestContext, Dictionary<string, string> timeProfileChanges, ConfigurationItemPath path, ConfigurationItemPath userPath)
        {
            List<AccessControlDeviceTimeProfileEntry> aces = requestContext.GetSecurityManagerService().QueryDeviceTimeProfile(requestContext, userPath.Id, path.Id);

            // Holds changed entries, so several keys for one action accumulate on a single entry
            // object, e.g. DEVICELIVEVIEW and DEVICELIVEVIEWTimeBackward.
            List<AccessControlDeviceTimeProfileEntry> originalEntriesChangedOrMissing = new List<AccessControlDeviceTimeProfileEntry>();

            foreach (var property in timeProfileChanges.Keys)
            {
                string paramaterProfileId = null;
                string paramaterValue = "True";
                bool paramaterDefault = false;

                bool onlyValue = false;
                var baseKey = property;
                bool handleAsTimeProfileValue = false;
                bool handleAsTimeBackward = false;

                // The bare PTZ key is value-only: its string is stored as the entry's Value.
                if (property == PtzPriority_PropertyKey)
                {
                    onlyValue = true;
                    baseKey = property;
                    paramaterValue = timeProfileChanges[property];
                }
                else
                if (property.EndsWith(Priority_PostFix, StringComparison.Ordinal))
                {
                    onlyValue = true;
                    baseKey = property.Substring(0, property.Length - 8);
                    paramaterValue = timeProfileChanges[property];
                }
                else
                if (property.EndsWith(TimeBackward_PostFix, StringComparison.Ordinal))
                {
                    handleAsTimeBackward = true;
                    baseKey = property.Substring(0, property.Length - 12);
                }
                else
                {
                    // No suffix: a time profile choice. "Always" means no profile and not default,
                    // "Default" means the default flag, and anything else is a TimeProfile path
                    // whose Id is used.
                    handleAsTimeProfileValue = true;

                    if (timeProfileChanges[property] == "Always")
                    {
                        paramaterProfileId = null;
                        paramaterDefault = false;
                    }
                    else if (timeProfileChanges[property] == "Default")
                    {
                        paramaterProfileId = null;
                        paramaterDefault = true;
                    }
                    else
                    {
                        paramaterProfileId = ConfigurationItemPath.CreatePath(timeProfileChanges[property]).Id;
                    }
                }

                // An entry already changed by an earlier key is reused first; otherwise the stored
                // entry is looked up, and it is added to the change list only once.
                AccessControlDeviceTimeProfileEntry ace = originalEntriesChangedOrMissing.FirstOrDefault(e => e.ActionId == baseKey);
                bool entryOriginalNotMissing = true;
                if (ace == null)
                {
                    entryOriginalNotMissing = false;
                    ace = aces.FirstOrDefault(e => e.ActionId == baseKey);
                }

                bool update = false;
                // Without a stored entry only the PTZ priority gets a new entry, created with the
                // given value, no profile, TimeBackward 0 and not default. Changes to other
                // actions with no stored entry are dropped. new Guid throws FormatException for
                // ids that are not GUIDs.
                if (ace == null)
                {
                    if (baseKey == PtzPriority_PropertyKey)
                    {
                        ace = new AccessControlDeviceTimeProfileEntry(baseKey, new Guid(userPath.Id), new Guid(path.Id), paramaterValue, null, 0,
                            false);
                    }
                }

                if (ace != null)
                {
                    if (handleAsTimeProfileValue)
                    {
                        // A time profile change marks the entry only if the profile id or default
                        // flag actually differs.
                        if (ace.TimeProfileId != paramaterProfileId || ace.IsDefaultTimeProfile != paramaterDefault)
                        {
                            update = true;
                            ace.TimeProfileId = paramaterProfileId;
                            ace.IsDefaultTimeProfile = paramaterDefault;
                        }
                    }
                    else
                    if (handleAsTimeBackward)
                    {
                        // An unparsable number leaves the entry untouched; values were checked
                        // earlier by ValidateDeviceExtendedTimeProfileProperty.
                        if (int.TryParse(timeProfileChanges[property], out int time))
                        {
                            if (ace.TimeBackward != time)
                            {
                                update = true;
                                ace.TimeBackward = time;
                            }
                        }
                    }
                    else
                    if (onlyValue)
                    {
                        // Value-only changes always mark the entry, even when the value is
                        // unchanged.
                        ace.Value = paramaterValue;
                        update = true;
                    }

                    if(update && !entryOriginalNotMissing)
                    {
                        originalEntriesChangedOrMissing.Add(ace);
                    }
                }
            }

            if (originalEntriesChangedOrMissing.Any())
            {
                var securityNamespace = requestContext.GetService<SecurityManagerService>().GetSecurityNamespaceFromToken(requestContext, path.Id);
                requestContext.GetService<SecuredSecurityManager>().UpdateDeviceTimeProfilePermissions(requestContext, securityNamespace, originalEntriesChangedOrMissing);
            }
        }

        /// <summary>
        /// Permission entries are listed first, then None for every namespace action without an
        /// entry. For device types with time profile actions, the device entries are added last.
        /// </summary>
        protected override Property[] CreateSecurityPermissionProperties(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, ConfigurationItemPath objectPath, string userId, bool isSettable)
        {
            string targetObjectId = objectPath.Id;

            AccessControlEntry[] permissions = requestContext.GetService<SecurityManagerService>().QueryPermissions(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, targetObjectId, userId);

            List<Property> properties = new List<Property>();
            foreach (AccessControlEntry accessControlEntry in permissions)
            {
                // ItemTypeActionsToExclude is indexed by item type, so the type must be a key
                // there.
                if (!ItemTypeActionsToExclude[objectPath.ItemType].Contains(accessControlEntry.ActionId))
                {
                    string configuredActionDisplayName = securityNamespace.NamespaceInfo.Actions.FirstOrDefault(a => a.Name == accessControlEntry.ActionId) is ActionDefinition action
                        ? action.DisplayName
                        : null;

                    properties.Add(CreateAccessControlEntryProperty(accessControlEntry, securityNamespace.NamespaceInfo.Name, isSettable, configuredActionDisplayName));
                }
            }
            foreach (ActionDefinition actionDefinition in securityNamespace.NamespaceInfo.Actions)
            {
                if (!ItemTypeActionsToExclude[objectPath.ItemType].Contains(actionDefinition.Name))
                {
                    string configuredActionDisplayName = securityNamespace.NamespaceInfo.Actions.FirstOrDefault(a => a.Name == actionDefinition.Name) is ActionDefinition action
                        ? action.DisplayName
                        : null;

                    if (!properties.Any(f => f.Key.Equals(actionDefinition.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        properties.Add(SecurityActionProperty(SecurityValue.None, securityNamespace.NamespaceInfo.Name, actionDefinition.Name, isSettable, configuredActionDisplayName));
                    }
                }
            }

            if (_deviceTimeProfileProperties.ContainsKey(objectPath.ItemType))
            {
                ValueTypeInfo[] profiles = BuildTimeProfileEnum(requestContext);

                List<string> deviceTimeProfileProperties = _deviceTimeProfileProperties[objectPath.ItemType];

                // Device entries for this user and object; only actions listed for the item type
                // are reported.
                var deviceAces = requestContext.GetSecurityManagerService().QueryDeviceTimeProfile(requestContext, userId, objectPath.Id);

                bool ptzFound = securityNamespace.NamespaceInfo.Actions.FirstOrDefault(a => a.Name == "PTZ_CONTROL") != null;
                bool foundDevicePtzPriority = false;
                foreach (var ace in deviceAces)
                {
                    if (deviceTimeProfileProperties.Contains(ace.ActionId))
                    {
                        // Same mapping as when writing: default flag → "Default", null or empty id
                        // → "Always", otherwise a TimeProfile path with the id lowercased.
                        string profileString = ace.IsDefaultTimeProfile
                            ? "Default"
                            : string.IsNullOrEmpty(ace.TimeProfileId) ? "Always" : ConfigurationItemPath.CreateItemPath("TimeProfile", ace.TimeProfileId.ToLower(CultureInfo.InvariantCulture)).Text;

                        // PTZ priority is reported as Allow (None when the value is 0) plus an Int
                        // priority property instead of a time profile choice.
                        if (ace.ActionId == PtzPriority_PropertyKey)
                        {
                            // "3000" gives Allow and "0" gives None; a value that does not parse
                            // as an int also gives None. The raw value is also reported as the Int
                            // property DEVICEPTZPRIORITYPriority.
                            SecurityValue ptzValue = int.TryParse(ace.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int ptzPriority) && ptzPriority != 0 ? SecurityValue.Allow : SecurityValue.None;
                            properties.Add(SecurityActionProperty(ptzValue, securityNamespace.NamespaceInfo.Name, PtzPriority_PropertyKey, isSettable, ""));

                            properties.Add(SecurityActionIntProperty(ace.Value, securityNamespace.NamespaceInfo.Name, ace.ActionId + Priority_PostFix, true));

                            foundDevicePtzPriority = true;
                        }
                        else
                        {
                            properties.Add(SecurityActionTimeProfileProperty(profileString, securityNamespace.NamespaceInfo.Name, ace.ActionId, true, profiles));

                            // Browse actions also get a TimeBackward number, e.g.
                            // DEVICERECORDEDBROWSE → DEVICERECORDEDBROWSETimeBackward.
                            if (ace.ActionId.EndsWith("BROWSE", StringComparison.Ordinal))
                            {
                                properties.Add(SecurityActionIntProperty(ace.TimeBackward.ToString(CultureInfo.InvariantCulture), securityNamespace.NamespaceInfo.Name, ace.ActionId + TimeBackward_PostFix, true));
                            }
                        }
                    }
                }

                // If the object supports action PTZ_CONTROL but no DEVICEPTZPRIORITY profile has been configured, report DEVICEPTZPRIORITY as not allowed.
                if (ptzFound && !foundDevicePtzPriority)
                    properties.Add(SecurityActionProperty(SecurityValue.None, securityNamespace.NamespaceInfo.Name, PtzPriority_PropertyKey, isSettable, ""));
            }

            // The property set is complete here; device types outside _deviceTimeProfileProperties
            // only get the plain action properties.
            return properties.ToArray();
        }

        /// <summary>
        /// Choice list for time profile properties: "Always", "Default", then each time profile by
        /// name, with its lowercased TimeProfile path as value.
        /// </summary>
        private static ValueTypeInfo[] BuildTimeProfileEnum(IGeminiRequestContext requestContext)
        {
            List<ValueTypeInfo> profileNamesPath = new List<ValueTypeInfo>();
            profileNamesPath.Add(new ValueTypeInfo
            {
                Name = "Always",
                Value = "Always"
            });
            profileNamesPath.Add(new ValueTypeInfo
            {
                Name = "Default",
                Value = "Default"
            });

            foreach (var timeProfile in requestContext.CreateTimeProfileComponent().QueryTimeProfiles())
            {
                var profilePath = ConfigurationItemPath.CreateItemPath("TimeProfile", timeProfile.Id.ToLower(CultureInfo.InvariantCulture));
                profileNamesPath.Add(new ValueTypeInfo
                {
                    Name = timeProfile.Name,
                    Value = profilePath.Text
                });
            }

            return profileNamesPath.ToArray();
        }

        private static Property CreateAccessControlEntryProperty(AccessControlEntry accessControlEntry, string securityNamespaceName, bool isSettable, string configuredDisplayName)
        {
            // A denying entry is shown as None rather than a separate deny value; everything else
            // is Allow.
            SecurityValue securityValue = SecurityValue.Allow;
            if (accessControlEntry.AccessDeny)
            {
                securityValue = SecurityValue.None;
            }

            return SecurityActionProperty(securityValue, securityNamespaceName, accessControlEntry.ActionId, isSettable, configuredDisplayName);
        }

        /// <summary>
        /// Builds an Int-typed action property, such as a TimeBackward or priority value. Its
        /// translation ids and default display name come from the namespace name and key, and the
        /// value string is passed through unchanged.
        /// </summary>
        private static Property SecurityActionIntProperty(string val, string securityNamespaceName, string actionId, bool isSettable)
        {
            FormatResourceIds(securityNamespaceName, actionId, out string translationId, out string translationIdTooltip, out string defaultDisplayName);

            Property property = new Property(actionId, val);
            property.ValueType = "Int";
            property.IsSettable = isSettable;
            property.DisplayName = defaultDisplayName;
            property.ItemReference = false;
            property.ServerValidation = false;
            property.TranslationId = translationId;
            property.ToolTipTranslationId = translationIdTooltip;
            property.UIImportance = UIImportance.Default;
            // A fixed sort key of 100 for every Int property built here.
            property.SortKey = 100;

            return property;
        }
    }
}
