/*
 * Turns incoming SOAP request objects into calls on the access control manager singleton, the
 * category and icon handlers and the injected repositories, then wraps each result in a response
 * object. Most methods are static and keep no state of their own; the instance methods use the
 * injected audit logger, user repository, downtimes repository, security handler and logger.
 * ValidateUserCredentials checks access control logins and replaces the access control users
 * cached for a session. GetAccessControlSystemConfiguration builds a serialized configuration. It
 * picks a full or personalized element set, drops units the VMS user's role cannot read,
 * reattaches orphaned units to their nearest kept ancestor, then serializes again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.Plugin;
using Guid = System.Guid;
using User = VideoOS.Common.UserAuthentication.User;
using IUser = VideoOS.Common.UserAuthentication.IUser;
using AccessControlSystem = VideoOS.Platform.AccessControl.Internal.Data.AccessControlSystem;
using AccessControlGlobalSettings = VideoOS.Platform.AccessControl.Internal.Data.AccessControlGlobalSettings;
using VideoOS.Platform.Data;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.PluginWrappers;
using VideoOS.Platform.AccessControl.Elements;

namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    public class AccessControlServiceImplementation
    {
        private readonly IAuditLogger _auditLogger;

        private readonly IUserRepository _userRepository;

        private readonly IDowntimesRepository _downtimesRepository;

        /// <summary>
        /// One static instance shared by every service instance;
        /// GetAccessControlSerializedConfiguration uses it to pick the access control user whose
        /// system id matches the requested system.
        /// </summary>
        private static readonly AccessControlUserIdUtilities _accessControlUserUserIdUtilities = new();

        private readonly ILogger _logger;
        private readonly IAccessControlSecurityHandler _securityHandler;

        public AccessControlServiceImplementation(IAuditLogger auditLogger, IUserRepository userRepository, IDowntimesRepository downtimesRepository, IAccessControlSecurityHandler securityHandler, ILogger logger)
        {
            // Only the audit logger and user repository are checked for null here; a missing one
            // fails at construction rather than on the first request that uses it.
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
            _userRepository = userRepository ?? throw new ArgumentNullException(nameof(userRepository));
            // These three are stored without a null check. The downtimes repository is used only
            // by GetDowntimes. The security handler is used only by role filtering, and the logger
            // only when a filtered configuration is rejected.
            _downtimesRepository = downtimesRepository;
            _securityHandler = securityHandler;
            _logger = logger;
        }

        /// <summary>
        /// The parameters are not read; every category from CategoryHandler is wrapped in order,
        /// and an empty source gives an empty array.
        /// </summary>
        internal static GetUserDefinedCategoriesResp GetUserDefinedCategories(GetUserDefinedCategoriesParams parameters)
        {
            var accessControlUserDefinedCategories = new List<AccessControlUserDefinedCategory>();

            foreach (var ucat in CategoryHandler.GetUserDefinedCategories())
            {
                accessControlUserDefinedCategories.Add(new AccessControlUserDefinedCategory(ucat));
            }

            return new GetUserDefinedCategoriesResp()
            {
                AccessControlUserDefinedCategories = accessControlUserDefinedCategories.ToArray()
            };
        }

        /// <summary>
        /// Each incoming category is rebuilt from its id, name and access control type. The audit
        /// entry is written before CategoryHandler stores the list, so it is logged even if the
        /// store then throws.
        /// </summary>
        internal SetUserDefinedCategoriesResp SetUserDefinedCategories(IUser[] userIds, SetUserDefinedCategoriesParams parameters)
        {
            List<UserDefinedCategory> ucats = new List<UserDefinedCategory>();
            foreach (AccessControlUserDefinedCategory ucat in parameters.AccessControlUserDefinedCategories)
            {
                ucats.Add(new UserDefinedCategory(ucat.Id, ucat.Name, ucat.GetAccessControlType()));
            }
            _auditLogger.LogAccessControlUserDefinedCategoriesUpdated(userIds as IUser[]);
            CategoryHandler.SetUserDefinedCategories(ucats);

            return new SetUserDefinedCategoriesResp();
        }

        /// <summary>
        /// Builds one user per submitted credential, validates them all in one call and, when a
        /// session id is given, swaps the session's access control users for those that passed.
        /// Results are reported per credential, in request order.
        /// </summary>
        public ValidateUserCredentialsResp ValidateUserCredentials(IAccessControlCredentialValidation accessControlCredentialValidation, ValidateUserCredentialsParams parameters, ISessionCacheManager sessionCacheManager, Guid sessionId, bool force)
        {
            var usedSystemIds = new List<Guid>();
            var users = new List<IUser>();
            foreach (var reqCred in parameters.AccessControlUserCredentials)
            {
                // The SID is derived from username plus system id, so the same username on two
                // systems gives two distinct users.
                var sid = InternalSID.CreateAccessControlInternalSid(reqCred.Username, reqCred.AccessControlSystemId);
                var identity = _userRepository.ReadIdentity(sid, reqCred.AccessControlSystemId);
                // usedSystemIds and users are filled side by side, so index i in both refers to
                // the i-th submitted credential; the result loop below relies on that pairing.
                usedSystemIds.Add(reqCred.AccessControlSystemId);
                IUser user =
                    new User
                    {
                        Name = reqCred.Username,
                        Username = reqCred.Username,
                        Password = reqCred.Password,
                        SystemId = reqCred.AccessControlSystemId,
                        Sid = sid,
                        Type = VideoOS.Common.UserAuthentication.UserType.AccessControlUser,
                        Guid = identity?.Guid ?? Guid.NewGuid()
                    };
                users.Add(user);
            }

            var validatedUsers = new List<IUser>();
            var results = new List<AccessControlUserCredentialValidationResult>();
            // With no credentials the validator is not called and the result array is empty, but
            // the session update below still runs.
            if (users.Count != 0)
            {
                var validationResults = accessControlCredentialValidation.Validate(users.ToArray(), usedSystemIds.ToArray(), force);
                // Results are read by position and paired with usedSystemIds and users at the same
                // index. For example, with credentials for systems A then B, where A passes and B
                // fails, two results come back and only A's user is kept. If fewer results return
                // than credentials, the trailing credentials are neither reported nor kept.
                for (var systemNo = 0; systemNo < validationResults.Count; systemNo++)
                {
                    results.Add(new AccessControlUserCredentialValidationResult
                    {
                        AccessControlSystemId = usedSystemIds[systemNo],
                        CredentialsValid = validationResults[systemNo].CredentialsValid,
                        ErrorMessage = validationResults[systemNo].ErrorMessage,
                        ErrorCode = validationResults[systemNo].ErrorCode
                    });

                    if (validationResults[systemNo].CredentialsValid) validatedUsers.Add(users[systemNo]);
                }
            }

            // Guid.Empty means there is no session to update, so only the validation results are
            // returned.
            if (!Guid.Empty.Equals(sessionId))
            {
                var oldIds = sessionCacheManager.GetUserIds(sessionId);
                var ids = new List<IUser>();
                // Non access control users in the session, such as the VMS login, are kept. Every
                // previously cached access control user is dropped and only this call's validated
                // users are added. A system validated earlier but left out of this request
                // therefore loses its user, and an empty request clears them all.
                ids.AddRange(oldIds.Where(userId => userId.Type != VideoOS.Common.UserAuthentication.UserType.AccessControlUser));
                ids.AddRange(validatedUsers);
                sessionCacheManager.SetUserIds(sessionId, ids);
            }

            return new ValidateUserCredentialsResp()
            {
                AccessControlUserCredentialValidationResults = results.ToArray()
            };
        }

        /// <summary>
        /// The parameters are not read. Each plugin's property definitions are copied field by
        /// field into the SOAP type, and the value type properties go through PropertyConverter.
        /// </summary>
        internal static GetAccessControlPluginsResp GetAccessControlPlugins(GetAccessControlPluginsParams parameters)
        {
            var accessControlPlugins = new List<AccessControlPlugin>();
            foreach (var plugin in AccessControlManager.Instance.GetAccessControlPlugins())
            {
                var propertyDefinitions = new List<AccessControlPropertyDefinition>();
                foreach (var definition in plugin.GetPropertyDefinitions())
                {
                    AccessControlPropertyDefinition propertyDefinition = new AccessControlPropertyDefinition();
                    propertyDefinition.DisplayName = definition.DisplayName;
                    propertyDefinition.Key = definition.Key;
                    propertyDefinition.DefaultValue = definition.DefaultValue;
                    propertyDefinition.Importance = definition.Importance;
                    propertyDefinition.ToolTip = definition.ToolTip;
                    propertyDefinition.ValueType = definition.ValueType;
                    propertyDefinition.ValueTypeProperties = PropertyConverter.ToProperties(definition.ValueTypeProperties).ToArray();
                    propertyDefinitions.Add(propertyDefinition);
                }
                accessControlPlugins.Add(new AccessControlPlugin(plugin.Id, plugin.Name, plugin.Version, plugin.VersionText, propertyDefinitions.ToArray()));
            }
            return new GetAccessControlPluginsResp()
            {
                AccessControlPlugins = accessControlPlugins.ToArray()
            };
        }

        /// <summary>
        /// An unknown plugin id is not an error: the response echoes the requested id with an empty
        /// icon array.
        /// </summary>
        internal static GetAccessControlPluginIconsResp GetAccessControlPluginIcons(GetAccessControlPluginIconsParams parameters)
        {
            var accessControlPluginIcons = new List<AccessControlIcon>();
            var acPlugin = AccessControlManager.Instance.GetAccessControlPlugin(parameters.AccessControlPluginId);
            if (acPlugin != null)
            {
                foreach (var icon in IconHandler.GetAccessControlPluginIcons(acPlugin.Id))
                {
                    accessControlPluginIcons.Add(new AccessControlIcon(icon.Key, icon.Value));
                }
            }
            return new GetAccessControlPluginIconsResp()
            {
                AccessControlPluginId = parameters.AccessControlPluginId,
                PluginIcons = accessControlPluginIcons.ToArray()
            };
        }

        /// <summary>
        /// Same pattern as the icon lookup: an unknown plugin id yields an empty category array
        /// with the requested id echoed back.
        /// </summary>
        internal static GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(GetAccessControlPluginCategoriesParams parameters)
        {
            var accessControlPluginCategories = new List<AccessControlPluginCategory>();
            var acPlugin = AccessControlManager.Instance.GetAccessControlPlugin(parameters.AccessControlPluginId);
            if (acPlugin != null)
            {
                foreach (var category in CategoryHandler.GetAccessControlPluginCategories(acPlugin.Id))
                {
                    accessControlPluginCategories.Add(new AccessControlPluginCategory(category));
                }
            }
            return new GetAccessControlPluginCategoriesResp()
            {
                AccessControlPluginId = parameters.AccessControlPluginId,
                AccessControlPluginCategories = accessControlPluginCategories.ToArray()
            };
        }

        /// <summary>
        /// IncludeDisabledSystems is passed straight to the manager; each returned system goes
        /// through ConvertAccessControlSystem.
        /// </summary>
        public static GetAccessControlSystemsResp GetAccessControlSystems(GetAccessControlSystemsParams parameters)
        {
            var accessControlSystems = new List<AccessControlSystem>();
            foreach (IAccessControlSystem accessControlSystem in AccessControlManager.Instance.GetAccessControlSystems(parameters.AccessControlPluginId, parameters.IncludeDisabledSystems))
            {
                accessControlSystems.Add(ConvertAccessControlSystem(accessControlSystem));
            }
            return new GetAccessControlSystemsResp()
            {
                AccessControlPluginId = parameters.AccessControlPluginId,
                AccessControlSystems = accessControlSystems.ToArray()
            };
        }

        /// <summary>
        /// Id and name come from the system's manager; the remaining fields are copied from the
        /// system, with external commands turned into an array.
        /// </summary>
        internal static AccessControlSystem ConvertAccessControlSystem(IAccessControlSystem accessControlSystem)
        {
            return new AccessControlSystem(
                    accessControlSystem.GetAccessControlSystemManager().Id,
                    accessControlSystem.GetAccessControlSystemManager().Name)
            {
                AccessControlExternalCommands = accessControlSystem.ExternalCommands.ToArray(),
                CredentialHolderImageOverrideEnabled = accessControlSystem.CredentialHolderImageOverrideEnabled,
                CredentialHolderSearchSupported = accessControlSystem.CredentialHolderSearchSupported,
                PersonalizedLoginSupported = accessControlSystem.PersonalizedLoginSupported,
                PersonalizedLoginEnabled = accessControlSystem.PersonalizedLoginEnabled
            };
        }

        /// <summary>
        /// An unknown plugin gives ValidatedOk false with a fixed error text. A plugin that returns
        /// no result leaves the response's validation result at its constructor defaults.
        /// </summary>
        internal static ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(ValidateAccessControlSystemPropertiesParams parameters)
        {
            var acPlugin = AccessControlManager.Instance.GetAccessControlPlugin(parameters.AccessControlPluginId);
            if (acPlugin != null)
            {
                var acProperties = PropertyConverter.ToACProperties(parameters.Properties);
                var validationResult = acPlugin.ValidateProperties(acProperties);
                var accessValidationResult = new AccessControlPropertyValidationResult();
                if (validationResult != null)
                {
                    accessValidationResult.ValidatedOk = validationResult.ValidatedOk;
                    accessValidationResult.FirstErrorPropertyKey = validationResult.FirstErrorPropertyKey;
                    accessValidationResult.ErrorText = validationResult.ErrorText;
                }
                return new ValidateAccessControlSystemPropertiesResp
                {
                    AccessControlPluginId = parameters.AccessControlPluginId,
                    PropertyValidationResult = accessValidationResult
                };
            }
            return new ValidateAccessControlSystemPropertiesResp
            {
                AccessControlPluginId = parameters.AccessControlPluginId,
                PropertyValidationResult = new AccessControlPropertyValidationResult
                {
                    ValidatedOk = false,
                    ErrorText = "Unknown AccessControl System"
                }
            };
        }

        internal static CreateAccessControlSystemResp CreateAccessControlSystem(CreateAccessControlSystemParams parameters)
        {
            CreateAccessControlSystemResp resp = new CreateAccessControlSystemResp();
            var acSystem = AccessControlManager.Instance.CreateAccessControlSystem(parameters.AccessControlPluginId, parameters.Name, parameters.Properties);
            // When the manager returns no system, the response comes back with its system and
            // configuration fields unset.
            if (acSystem != null)
            {
                var manager = acSystem.GetAccessControlSystemManager();
                resp.AccessControlSystem = ConvertAccessControlSystem(acSystem);
                resp.SerializedConfiguration = manager.SerializeAccessControlSystem();
            }
            return resp;
        }

        /// <summary>
        /// The users are forwarded to the manager with the id; the response only echoes the id.
        /// </summary>
        internal static DeleteAccessControlSystemResp DeleteAccessControlSystem(IUser[] users, DeleteAccessControlSystemParams parameters)
        {
            AccessControlManager.Instance.DeleteAccessControlSystem(users, parameters.AccessControlSystemId);
            return new DeleteAccessControlSystemResp()
            {
                AccessControlSystemId = parameters.AccessControlSystemId
            };
        }

        internal GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(IUser[] users, GetAccessControlSystemConfigurationParams parameters)
        {
            var resp = new GetAccessControlSystemConfigurationResp();

            var accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(parameters.AccessControlSystemId);
            // An unknown system id returns a response with neither the system nor a configuration.
            if (accessControlSystem == null) return resp;
            resp.AccessControlSystem = ConvertAccessControlSystem(accessControlSystem);
            resp.SerializedConfiguration = GetAccessControlSerializedConfiguration(users, accessControlSystem, parameters.BypassFilteringBasedOnRole);

            return resp;
        }

        /// <summary>
        /// Chooses which element set to serialize and how to filter it. Bypass with personalized
        /// login inactive returns the full serialization untouched. With personalized login active,
        /// a caller with no access control user for this system gets an empty string. The system's
        /// internal admin gets the full set, or the untouched serialization when bypassing. Any
        /// other user gets their personalized set. Otherwise the full set is used, and the role
        /// filter is applied last.
        /// </summary>
        private string GetAccessControlSerializedConfiguration(IUser[] users, IAccessControlSystem accessControlSystem, bool bypassFilteringBasedOnRole)
        {
            var systemManager = accessControlSystem.GetAccessControlSystemManager();

            if (bypassFilteringBasedOnRole && (!accessControlSystem.PersonalizedLoginSupported || !accessControlSystem.PersonalizedLoginEnabled))
            {
                return systemManager.SerializeAccessControlSystem();
            }

            var vmsUser = UserIdUtilities.FindVMSUserId(users);
            // The short-circuit means vmsUser is only dereferenced when not bypassing. A null set
            // tells the filter to skip role checks, which happens for bypass and for
            // administrators; every other user gets the ids of units they may read.
            var filteredACUnitIdsBasedOnRole = bypassFilteringBasedOnRole || vmsUser.IsAdministrator ? null : GetFilteredACUnitIdsBasedOnRole(systemManager, vmsUser);

            ACConfiguration personalizedConfig;
            string? userName = null;
            if (accessControlSystem.PersonalizedLoginSupported && accessControlSystem.PersonalizedLoginEnabled)
            {
                var acUser = _accessControlUserUserIdUtilities.FindAccessControlUserIdBySystemId(users, systemManager.Id);
                if (acUser == null)
                {
                    return string.Empty;
                }

                // The internal admin is recognised by SID, not by name, and is treated as seeing
                // the whole system.
                if (accessControlSystem.GetInternalAdminUserId().Sid == acUser.Sid)
                {
                    // Bypass reaches this point only while personalized login is active, because
                    // the inactive case already returned at the top.
                    if (bypassFilteringBasedOnRole)
                        return systemManager.SerializeAccessControlSystem();
                    personalizedConfig = systemManager.GetAcConfiguration();
                }
                else
                {
                    // userName is set only for non-admin personalized users and is used solely in
                    // the log text when filtering fails.
                    userName = acUser.Name;
                    var personalizedConfiguration = AccessControlManager.Instance.GetPersonalizedConfiguration(acUser, systemManager.Id);
                    // A missing personalized configuration is raised as a fault to the caller
                    // rather than falling back to the full set.
                    if (personalizedConfiguration == null)
                        throw new PersonalizedConfigurationLoadErrorCommandFaultException();
                    // A throwaway manager with the same system id is built to parse the
                    // personalized serialization into an ACConfiguration.
                    var personalizedSystemManager = new AccessControlSystemManager(systemManager.Id, personalizedConfiguration);
                    personalizedConfig = personalizedSystemManager.GetAcConfiguration();
                }

                // Positions of personalized units are overwritten with the latitude and longitude
                // from the system configuration, matched by unit id. A unit with no match in the
                // system configuration keeps its own position.
                var systemConfig = systemManager.GetAcConfiguration();
                foreach (ACElement element in personalizedConfig.ACElements)
                {
                    if (element is ACUnit acUnitMacAddress)
                    {
                        var acUnitFromSystemConfig = systemConfig.GetAcUnit(acUnitMacAddress.Id);
                        if (acUnitFromSystemConfig != null)
                        {
                            double? lat = acUnitFromSystemConfig.Latitude;
                            double? lon = acUnitFromSystemConfig.Longitude;
                            acUnitMacAddress.SetPosition(lat, lon);
                        }
                    }
                }
            }
            else
            {
                personalizedConfig = systemManager.GetAcConfiguration();
            }

            var filteredConfig = FilterConfigurationBasedOnPersonalizedLoginAndRole(personalizedConfig, systemManager, userName, filteredACUnitIdsBasedOnRole);
            // The output manager starts from the full system serialization and then has only its
            // element configuration replaced by the filtered one, so the rest of the serialization
            // comes from the system.
            var filteredSerializedConfiguration = systemManager.SerializeAccessControlSystem();
            AccessControlSystemManager filteredSystemManager = new AccessControlSystemManager(systemManager.Id, filteredSerializedConfiguration);
            filteredSystemManager.SetAcConfiguration(filteredConfig);

            return filteredSystemManager.SerializeAccessControlSystem();
        }

        /// <summary>
        /// Lists every AccessControlUnit element of the system and keeps the ids for which the
        /// security handler grants the VMS user read access.
        /// </summary>
        private HashSet<Guid> GetFilteredACUnitIdsBasedOnRole(AccessControlSystemManager system, IUser vmsUser)
        {
            HashSet<Guid> filteredElementIds = new HashSet<Guid>();
            foreach (AccessControlElement element in system.GetAccessControlElements(typeof(AccessControlUnit)))
            {
                if (_securityHandler.CanReadUnit(element.Id, vmsUser))
                {
                    filteredElementIds.Add(element.Id);
                }
            }
            return filteredElementIds;
        }

        /// <summary>
        /// Elements the system manager does not know are always dropped. With no role set, every
        /// other element is kept. Non-unit elements are kept regardless of role. A unit needs its
        /// own id in the set, and an access point unit also needs its parent's id. For example, if
        /// access point P and its door D are both readable, P stays; if D is not readable, P is
        /// dropped even though P itself is readable.
        /// </summary>
        public ACConfiguration? FilterConfigurationBasedOnPersonalizedLoginAndRole(ACConfiguration personalizedConfiguration, AccessControlSystemManager systemManager, string? userName, HashSet<Guid>? filteredACUnitIdsBasedOnRole)
        {
            List<ACElement> filteredACElements = new List<ACElement>();
            foreach (var element in personalizedConfiguration.ACElements)
            {
                var internalElement = systemManager.GetAccessControlElement(element.Id);
                if (internalElement == null) continue;
                if (filteredACUnitIdsBasedOnRole == null)
                {
                    filteredACElements.Add(element);
                }
                else if (internalElement is not AccessControlUnit)
                {
                    filteredACElements.Add(element);
                }
                else if (filteredACUnitIdsBasedOnRole.Contains(internalElement.Id))
                {
                    AccessControlUnit unit = (AccessControlUnit)internalElement;
                    if (!DoorHelper.IsAccessPointUnit(unit))
                    {
                        filteredACElements.Add(element);
                    }
                    else
                    {
                        // The null-forgiving operator assumes every access point unit has a
                        // parent; a parentless one would throw here.
                        if (filteredACUnitIdsBasedOnRole.Contains(unit.Parent!.Id))
                        {
                            filteredACElements.Add(element);
                        }
                    }
                }
            }

            // The id-to-parent map is built from the unfiltered list, so ancestor walks can pass
            // through units that were dropped. Duplicate unit ids would make ToDictionary throw.
            var idToParentUnitId = personalizedConfiguration.ACElements
                .OfType<ACUnit>()
                .ToDictionary(x => x.Id, x => x.ParentUnitId);
            // The list is edited in place; the returned reference is the same list and is not
            // needed.
            EditACUnitParentIds(filteredACElements, idToParentUnitId);

            try
            {
                // When the filtered element set is rejected as a configuration, the error is
                // logged and null is returned instead of throwing. The message reads "for user X
                // and system id …" when a user name is known, otherwise "for system id …".
                return ACConfiguration.CreateACConfiguration(personalizedConfiguration.Timestamp, filteredACElements);
            }
            catch (ACConfigurationException)
            {
                _logger.LogError($"Invalid filtered configuration for {(string.IsNullOrEmpty(userName) ? string.Empty : $"user {userName} and ")}system id {systemManager.Id}", Array.Empty<object>());
                return null;
            }
        }

        /// <summary>
        /// Finds each kept unit whose parent was filtered out and replaces it with a copy whose
        /// parent is the nearest kept ancestor. For a chain A ← B ← C with B dropped, C is
        /// re-parented to A. If A is dropped too and has no parent, C gets A's null or empty parent
        /// id and becomes a root.
        /// </summary>
        private static List<ACElement> EditACUnitParentIds(List<ACElement> filteredACElements, Dictionary<string, string> idToParentUnitId)
        {
            // The kept-id set is built once up front; replacements keep their ids, so the set
            // stays accurate throughout the loop.
            HashSet<string> filteredACElementIds = new HashSet<string>(filteredACElements.Select(x => x.Id));
            for (int i = 0; i < filteredACElements.Count; i++)
            {
                if (filteredACElements[i] is ACUnit unit && !string.IsNullOrEmpty(unit.ParentUnitId) && !filteredACElementIds.Contains(unit.ParentUnitId))
                {
                    // The walk starts at the grandparent because the direct parent is already
                    // known to be filtered out. The dictionary lookup throws if the parent id is
                    // not a unit in the unfiltered configuration.
                    string newParentId = GetFirstParentUnitId(idToParentUnitId[unit.ParentUnitId], idToParentUnitId, filteredACElementIds);
                    // Every field is copied unchanged except the parent id.
                    filteredACElements[i] = new ACUnit(unit.Id, unit.Name, unit.IconKey, unit.Latitude, unit.Longitude, unit.Properties, unit.InstanceTypeId, newParentId, unit.UnsupportedCommandTypeIds);
                }
            }
            return filteredACElements;
        }

        /// <summary>
        /// Walks up the parent chain until it reaches a kept id or null. An empty parent id ends
        /// the walk the same way as null. A cycle in the parent ids would recurse
        /// without end.
        /// </summary>
        private static string? GetFirstParentUnitId(string? id, Dictionary<string, string> idToParentUnitId, HashSet<string> filteredACElementIds)
        {
            // Each step looks id up in the map, so a parent id that names no unit in the
            // unfiltered configuration throws KeyNotFoundException.
            if (string.IsNullOrEmpty(id) || filteredACElementIds.Contains(id)) return id;
            return GetFirstParentUnitId(idToParentUnitId[id], idToParentUnitId, filteredACElementIds);
        }

        /// <summary>
        /// The caller's users, the system id and the serialized configuration go to the manager
        /// with the final flag fixed at false; the response only echoes the system id.
        /// </summary>
        internal static SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(IUser[] userIds, SetAccessControlSystemConfigurationParams parameters)
        {
            AccessControlManager.Instance.SetAccessControlSystemConfiguration(userIds, parameters.AccessControlSystemId, parameters.SerializedConfiguration, false);
            return new SetAccessControlSystemConfigurationResp()
            {
                AccessControlSystemId = parameters.AccessControlSystemId
            };
        }

        /// <summary>
        /// Only asks the manager to start fetching for the given system; the response carries
        /// nothing but the echoed id.
        /// </summary>
        internal static StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(StartFetchAccessControlSystemConfigurationParams parameters)
        {
            AccessControlManager.Instance.StartFetchAccessControlSystemConfiguration(parameters.AccessControlSystemId);
            return new StartFetchAccessControlSystemConfigurationResp()
            {
                AccessControlSystemId = parameters.AccessControlSystemId
            };
        }

        /// <summary>
        /// Counterpart of the start call for the same system id; again only the id is echoed.
        /// </summary>
        internal static CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(CancelFetchAccessControlSystemConfigurationParams parameters)
        {
            AccessControlManager.Instance.CancelFetchAccessControlSystemConfiguration(parameters.AccessControlSystemId);
            return new CancelFetchAccessControlSystemConfigurationResp()
            {
                AccessControlSystemId = parameters.AccessControlSystemId
            };
        }

        /// <summary>
        /// The requested holder ids are forwarded as given, and whatever the manager returns is
        /// turned into an array.
        /// </summary>
        internal static GetCredentialHoldersResp GetCredentialHolders(GetCredentialHoldersParams parameters)
        {
            return new GetCredentialHoldersResp()
            {
                AccessControlSystemId = parameters.AccessControlSystemId,
                CredentialHolders = AccessControlManager.Instance.GetCredentialHolders(parameters.AccessControlSystemId, parameters.AccessControlCredentialHolderIds).ToArray()
            };
        }

        internal static SetCredentialHolderImageResp SetCredentialHolderImage(SetCredentialHolderImageParams parameters)
        {
            var resp = new SetCredentialHolderImageResp();
            // The id is set before the manager call, but if that call throws no response is
            // returned at all.
            resp.AccessControlSystemId = parameters.AccessControlSystemId;
            AccessControlManager.Instance.SetCredentialHolderImage(parameters.AccessControlSystemId, parameters.AccessControlCredentialHolderId, parameters.PictureData);
            return resp;
        }

        internal static SearchCredentialHoldersResp SearchCredentialHolders(SearchCredentialHoldersParams parameters)
        {
            var resp = new SearchCredentialHoldersResp()
            {
                AccessControlSystemId = parameters.AccessControlSystemId
            };
            // The manager returns a pair: the first item flags a partial result, which can happen
            // when SearchLimit is reached, and the second holds the matches.
            var searchResult = AccessControlManager.Instance.SearchCredentialHolders(parameters.AccessControlSystemId, parameters.SearchString, parameters.SearchLimit);
            resp.PartialResult = searchResult.Item1;
            resp.SearchResults = searchResult.Item2.ToArray();
            return resp;
        }

        /// <summary>
        /// The requested instance ids are forwarded and the returned states become an array
        /// alongside the echoed system id.
        /// </summary>
        internal static GetStatesResp GetStates(GetStatesParams parameters)
        {
            return new GetStatesResp()
            {
                AccessControlSystemId = parameters.AccessControlSystemId,
                AccessControlStates = AccessControlManager.Instance.GetStates(parameters.AccessControlSystemId, parameters.AccessControlOperationableInstanceIds).ToArray()
            };
        }

        internal static ExecuteCommandResp ExecuteCommand(IUser[] userIds, ExecuteCommandParams parameters)
        {
            var resp = new ExecuteCommandResp();
            const string DefaultCultureStr = "en-US";
            CultureInfo culture;
            // A null or empty culture uses en-US. A name the runtime rejects with
            // CultureNotFoundException also falls back to en-US, while any other exception
            // propagates. The chosen culture is passed to the manager with the command.
            if (!string.IsNullOrEmpty(parameters.Culture))
            {
                try
                {
                    culture = new CultureInfo(parameters.Culture);
                }
                catch (CultureNotFoundException)
                {
                    culture = new CultureInfo(DefaultCultureStr);
                }
            }
            else
            {
                culture = new CultureInfo(DefaultCultureStr);
            }
            resp.AccessControlCommandResult = AccessControlManager.Instance.ExecuteCommand(userIds, parameters.AccessControlSystemId, parameters.AccessControlOperationableInstanceId, parameters.AccessControlCommandTypeId, culture);
            return resp;
        }

        /// <summary>
        /// Only ShowDevelopmentOptions is copied from the manager's global settings into the
        /// response.
        /// </summary>
        internal static GetGlobalSettingsResp GetGlobalSettings(GetGlobalSettingsParams parameters)
        {
            return new GetGlobalSettingsResp()
            {
                GlobalSettings = new AccessControlGlobalSettings
                {
                    ShowDevelopmentOptions = AccessControlManager.Instance.GlobalSettings.ShowDevelopmentOptions
                }
            };
        }

        /// <summary>
        /// The caller's users are passed along with the new ShowDevelopmentOptions value; no other
        /// setting is taken from the request.
        /// </summary>
        internal static SetGlobalSettingsResp SetGlobalSettings(IUser[] userIds, SetGlobalSettingsParams parameters)
        {
            AccessControlManager.Instance.GlobalSettings.UpdateSettings(userIds, parameters.GlobalSettings.ShowDevelopmentOptions);
            return new SetGlobalSettingsResp();
        }

        /// <summary>
        /// Ids and the start and end bounds are passed unchanged to the injected downtimes
        /// repository; this is the only method that uses it.
        /// </summary>
        internal GetDowntimesResp GetDowntimes(GetDowntimesParams parameters)
        {
            var resp = new GetDowntimesResp();
            var ret = _downtimesRepository.GetDowntimes(parameters.Ids, parameters.Start, parameters.End);
            resp.DowntimeData = ret.ToArray();
            return resp;
        }

        /// <summary>
        /// Users, system id, unit id and both coordinates are forwarded to the manager; the
        /// response echoes the system id only.
        /// </summary>
        internal static SetAccessControlUnitPositionResp SetAccessControlUnitPosition(IUser[] userIds, SetAccessControlUnitPositionParams parameters)
        {
            AccessControlManager.Instance.SetAccessControlUnitPosition(userIds, parameters.AccessControlSystemId, parameters.AccessControlUnitId, parameters.Latitude, parameters.Longitude);
            return new SetAccessControlUnitPositionResp()
            {
                AccessControlSystemId = parameters.AccessControlSystemId
            };
        }
    }
}
