/*
 * Serves the access control service requests. Each method takes a request parameter object and
 * hands the work to the AccessControlManager singleton, CategoryHandler, IconHandler or
 * AccessControlDBManager, then copies the result into a response data contract, often converting
 * domain objects on the way. The only instance state is the audit logger, used by
 * SetUserDefinedCategories; every other handler is static. ValidateUserCredentials turns
 * credentials into access control identities, validates them and swaps them into the session
 * cache. GetAccessControlSystemConfiguration returns either the full serialized configuration or a
 * per-user one trimmed by FilterPersonalizedConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using VideoOS.Event.Server.DB;
using VideoOS.Event.Server.Session;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.Utils.AuditLog;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.UserValidation;
using VideoOS.EventServer.Utils;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.Data;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.Common.Infrastructure.Session;

using InternalSID = VideoOS.EventServer.Common.Domain.UserValidation.InternalSID;
using WebServiceCommandFaultException = VideoOS.EventServer.Shared.WebServiceCommandFaultException;
namespace VideoOS.Event.Server.AccessControl
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Class AccessControlServiceImplementation implements the requests of the access control service.
    /// </summary>
    public class AccessControlServiceImplementation
    {
        #region private fields

        /// <summary>
        /// Reference to the auditlog's logger.
        /// </summary>
        /// <value>The audit logger.</value>
        private ILogger _auditLogger;

        #endregion

        #region constructor / protocol messages

        /// <summary>
        /// Initializes a new instance of the <see cref="T:AccessControlServiceImplementation"/> class.
        /// </summary>
        /// <param name="auditLogger">The audit logger.</param>
        public AccessControlServiceImplementation(ILogger auditLogger)
        {
            // Kept only for the audit entry that SetUserDefinedCategories writes, which is why
            // that handler is the one instance method while the others are static.
            _auditLogger = auditLogger;
        }

        #endregion

        #region public methods - Categories

        /// <summary>
        /// Gets the user defined categories.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>GetUserDefinedCategoriesResp.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By convention there is always a GetUserDefinedCategoriesParams parameter")]
        internal static GetUserDefinedCategoriesResp GetUserDefinedCategories(
            GetUserDefinedCategoriesParams parameters)
        {
            // Stays empty when CategoryHandler has no user-defined categories, so the response
            // then carries a zero-length array rather than null.
            var accessControlUserDefinedCategories = new List<AccessControlUserDefinedCategory>();
            var userDefinedCategories = CategoryHandler.GetUserDefinedCategories();
            foreach (var userDefinedCategory in userDefinedCategories)
            {
                // Each stored category is wrapped one to one into its data-contract form, keeping
                // the order CategoryHandler returned.
                accessControlUserDefinedCategories.Add(new AccessControlUserDefinedCategory(userDefinedCategory));
            }

            var resp = new GetUserDefinedCategoriesResp {AccessControlUserDefinedCategories = accessControlUserDefinedCategories.ToArray()};

            return resp;
        }

        /// <summary>
        /// Sets the user defined categories.
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>SetUserDefinedCategoriesResp.</returns>
        internal SetUserDefinedCategoriesResp SetUserDefinedCategories(UserId[] userIds,
            SetUserDefinedCategoriesParams parameters)
        {
            // Converts the incoming data-contract categories back into the domain type, reading
            // each one's access control type through GetAccessControlType.
            var userDefinedCategories = new List<UserDefinedCategory>();
            foreach (var category in parameters.AccessControlUserDefinedCategories)
            {
                userDefinedCategories.Add(new UserDefinedCategory(category.Id, category.Name, category.GetAccessControlType()));
            }

            // The audit entry is written before the categories are stored, so it is recorded even
            // if CategoryHandler.SetUserDefinedCategories then throws.
            _auditLogger.LogAccessControlUserDefinedCategoriesUpdated(userIds);
            CategoryHandler.SetUserDefinedCategories(userDefinedCategories);
            // The response carries no data; success is signalled by returning without an
            // exception.
            var resp = new SetUserDefinedCategoriesResp();

            return resp;
        }
        #endregion

        #region Credential Holder

        /// <summary>
        /// Validates the user credentials and, for a non-anonymous session, replaces the session's
        /// access control identities with the ones that were validated.
        /// </summary>
        /// <param name="accessControlCredentialValidation">The access control credential validation.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="sessionCacheManager">The sessionCacheManager.</param>
        /// <param name="sessionId">The sessionId.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns>ValidateUserCredentialsResp.</returns>
        internal static ValidateUserCredentialsResp ValidateUserCredentials(
            AccessControlCredentialValidation accessControlCredentialValidation,
            ValidateUserCredentialsParams parameters, ISessionCacheManager sessionCacheManager, Guid sessionId, bool force)
        {
            // Kept parallel to userIds: index i in both lists comes from the i-th credential.
            // Validation results are matched back to a system id through this index further down.
            var accessControlSystemIdsId = new List<Guid>();
            var userIds = new List<UserId>();

            var readInternalIdentityDbHandler = new UserAndDeviceRightDbHandlers.ReadIdentityHandler();

            // Credentials are processed in request order. An empty AccessControlUserCredentials
            // array leaves both lists empty, and the validator is then never called.
            foreach (var accessControlUserCredential in parameters.AccessControlUserCredentials)
            {
                // The internal SID combines user name and system id, so the same name in two
                // access control systems gives two different identities.
                var sid = InternalSID.CreateAccessControlInternalSid(accessControlUserCredential.Username, accessControlUserCredential.AccessControlSystemId);
                //check if credential holder already exists, then reuse that id
                var existingUserId = readInternalIdentityDbHandler.ReadIdentity(sid, accessControlUserCredential.AccessControlSystemId);
                accessControlSystemIdsId.Add(accessControlUserCredential.AccessControlSystemId);
                // An identity already stored for this SID and system keeps its Guid, so repeated
                // logins map to the same credential holder; otherwise a fresh Guid is created. The
                // password is carried on the identity so the validator can check it.
                var userId = new UserId
                {
                    Name = accessControlUserCredential.Username,
                    UserName = accessControlUserCredential.Username,
                    Password = accessControlUserCredential.Password,
                    SystemId = accessControlUserCredential.AccessControlSystemId,
                    Sid = sid,
                    Type = UserIdType.AccessControlUser,
                    Guid = existingUserId?.Guid ?? Guid.NewGuid() 
                    // Important with unique id for each credential holder 
                    // that combines credential holder name and system id.
                };

                userIds.Add(userId);
            }

            //validate the username + password of each credential.
            //Note that ValidateUserCredentials is called regardless of if user name is empty or not 
            //since login dialog returns string.empty for username.

            var newValidUserIds = new List<UserId>();
            // Holds one result per validated credential, in input order, and stays empty when no
            // credentials were sent.
            var accessControlUserCredentialValidationResults = new List<AccessControlUserCredentialValidationResult>();
            // if no input user ids, do nothing (will return empty array in response)
            if (userIds.Count() > 0) 
            {
                // force is passed straight through to the validator. Results are read by index, so
                // the validator has to return them in the same order as the userIds array it
                // received.
                var valResult = accessControlCredentialValidation.Validate(userIds.ToArray(), accessControlSystemIdsId.ToArray(), force);
                for (var i = 0; i < valResult.Count; i++)
                {
                    // Example: credentials for systems A and B where only B's password is accepted
                    // give two results. A has CredentialsValid false plus its error message and
                    // code, B is valid, and only B's identity enters newValidUserIds.
                    accessControlUserCredentialValidationResults.Add(new AccessControlUserCredentialValidationResult
                    {
                        AccessControlSystemId = accessControlSystemIdsId[i],
                        CredentialsValid = valResult[i].CredentialsValid,
                        ErrorMessage = valResult[i].ErrorMessage,
                        ErrorCode = valResult[i].ErrorCode
                    });

                    if (valResult[i].CredentialsValid)
                    {
                        newValidUserIds.Add(userIds[i]);
                    }
                }
            }

            //unless the session is the anonymous one, update it with the identities that were validated
            Guid anonymousId = Guid.Empty;
            // Guid.Empty marks the anonymous session. Its cached identities are left untouched,
            // but the validation results are still returned to the caller.
            if (!anonymousId.Equals(sessionId))
            {
                var userIdsOld = sessionCacheManager.GetUserIds(sessionId);

                var userIdsTmp = new List<UserId>();
                // Remove old access control identities before adding new ones.
                userIdsTmp.AddRange(userIdsOld.Where(userId => userId.Type != UserIdType.AccessControlUser));
                // Every earlier access control identity has been dropped, not just those for the
                // systems in this request. Example: a session holding an identity for system B
                // that now validates only system A ends up with A alone, and a failed A credential
                // leaves no access control identity at all.
                userIdsTmp.AddRange(newValidUserIds);
                // The session now holds its prior non-access-control identities followed by the
                // newly validated ones.
                sessionCacheManager.SetUserIds(sessionId, userIdsTmp);
            }

            var resp = new ValidateUserCredentialsResp { AccessControlUserCredentialValidationResults = accessControlUserCredentialValidationResults.ToArray() };

            return resp;
        }

        #endregion

        #region plugin methods - AccessControl Plugins

        /// <summary>
        /// Provides informations about the available Access Control plugins.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>GetAccessControlPluginsResp.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "By convention there is always a GetAccessControlPluginsParams parameter")]
        internal static GetAccessControlPluginsResp GetAccessControlPlugins(GetAccessControlPluginsParams parameters)
        {
            // Fully qualified to select the data-contract AccessControlPlugin from
            // VideoOS.Platform.AccessControl.Internal.Data.
            var accessControlPlugins = new List<VideoOS.Platform.AccessControl.Internal.Data.AccessControlPlugin>();
            var accessControlPluginsInfo = AccessControlManager.Instance.GetAccessControlPlugins();
            foreach (var accessControlPluginInfo in accessControlPluginsInfo)
            {
                // Loop through properties
                var accessControlPropertyDefinitions= new List<AccessControlPropertyDefinition>();
                // Each property definition is copied field by field into its data contract.
                // ValueTypeProperties go through PropertyConverter to become an array.
                foreach (var propertyDefinition in accessControlPluginInfo.PropertyDefinitions)
                {
                    var accessControlPropertyDefinition = new AccessControlPropertyDefinition();
                    accessControlPropertyDefinition.DisplayName = propertyDefinition.DisplayName;
                    accessControlPropertyDefinition.Key = propertyDefinition.Key;
                    accessControlPropertyDefinition.DefaultValue = propertyDefinition.DefaultValue;
                    accessControlPropertyDefinition.Importance = propertyDefinition.Importance;
                    accessControlPropertyDefinition.ToolTip = propertyDefinition.ToolTip;
                    accessControlPropertyDefinition.ValueType = propertyDefinition.ValueType;
                    accessControlPropertyDefinition.ValueTypeProperties = PropertyConverter.ToProperties(propertyDefinition.ValueTypeProperties).ToArray();
                    accessControlPropertyDefinitions.Add(accessControlPropertyDefinition);
                }

                // The plugin contract gets the id, the name, both version forms and the converted
                // definitions. A plugin with no definitions gets an empty array.
                accessControlPlugins.Add(new VideoOS.Platform.AccessControl.Internal.Data.AccessControlPlugin(accessControlPluginInfo.Id, accessControlPluginInfo.Name, accessControlPluginInfo.Version, accessControlPluginInfo.VersionText, accessControlPropertyDefinitions.ToArray()));
            }

            var resp = new GetAccessControlPluginsResp { AccessControlPlugins = accessControlPlugins.ToArray() };

            return resp;
        }

        /// <summary>
        /// Provides informations about the available Access Control plugin icons on a plugin.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>GetAccessControlPluginIconsResp.</returns>
        internal static GetAccessControlPluginIconsResp GetAccessControlPluginIcons(GetAccessControlPluginIconsParams parameters)
        {
            var accessControlPluginIcons = new List<AccessControlIcon>();
            // The lookup only checks that the id is known. The icons are then fetched through the
            // found plugin's own Id.
            var accessControlPlugin = AccessControlManager.Instance.GetAccessControlPlugin(parameters.AccessControlPluginId);
            // return empty if unknown plugin
            if (accessControlPlugin != null)
            {
                var accessControlPluginIconsInfo = IconHandler.GetAccessControlPluginIcons(accessControlPlugin.Id);
                // Icon collections can be empty.
                foreach (var iconInfo in accessControlPluginIconsInfo)
                {
                    // Each icon entry's key and value become one AccessControlIcon.
                    accessControlPluginIcons.Add(new AccessControlIcon(iconInfo.Key, iconInfo.Value));
                }
            }

            // The requested plugin id is echoed back even when it is unknown, so the caller can
            // match the reply; PluginIcons is then an empty array.
            var resp = new GetAccessControlPluginIconsResp
            {
                AccessControlPluginId = parameters.AccessControlPluginId,
                PluginIcons = accessControlPluginIcons.ToArray()
            };

            return resp;
        }

        /// <summary>
        /// Gets the access control plugin categories.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>GetAccessControlPluginCategoriesResp.</returns>
        internal static GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(GetAccessControlPluginCategoriesParams parameters)
        {
            var accessControlPluginCategories = new List<AccessControlPluginCategory>();
            // Follows the same pattern as GetAccessControlPluginIcons: an unknown plugin id yields
            // an empty category array and the echoed id.
            var accessControlPlugin = AccessControlManager.Instance.GetAccessControlPlugin(parameters.AccessControlPluginId);
            // return empty if unknown plugin
            if (accessControlPlugin != null)
            {
                var accessControlPluginCategoriesInfo = CategoryHandler.GetAccessControlPluginCategories(accessControlPlugin.Id);
                // Collection can be empty.
                foreach (var pluginCategory in accessControlPluginCategoriesInfo)
                {
                    accessControlPluginCategories.Add(new AccessControlPluginCategory(pluginCategory));
                }
            }

            var resp = new GetAccessControlPluginCategoriesResp
            {
                AccessControlPluginId = parameters.AccessControlPluginId,
                AccessControlPluginCategories =
                    accessControlPluginCategories.ToArray()
            };

            return resp;
        }


        #endregion

        #region Access Control Systems

        /// <summary>
        /// Gets the access control systems.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>GetAccessControlSystemsResp.</returns>
        public static GetAccessControlSystemsResp GetAccessControlSystems(GetAccessControlSystemsParams parameters)
        {
            var accessControlSystems = new List<VideoOS.Platform.AccessControl.Internal.Data.AccessControlSystem>();
            // IncludeDisabledSystems is passed through, so the manager decides whether disabled
            // systems appear in the list.
            var accessControlSystemsDef = AccessControlManager.Instance.GetAccessControlSystems(parameters.AccessControlPluginId, parameters.IncludeDisabledSystems);
            foreach (var accessControlSystemDef in accessControlSystemsDef)
            {
                accessControlSystems.Add(ConvertAccessControlSystem(accessControlSystemDef));
            }

            var resp = new GetAccessControlSystemsResp { AccessControlPluginId = parameters.AccessControlPluginId, AccessControlSystems = accessControlSystems.ToArray() };

            return resp;
        }

        /// <summary>
        /// Converts an access control system to its data contract.
        /// </summary>
        /// <param name="accessControlSystem">The access control system.</param>
        /// <returns>AccessControlSystem.</returns>
        internal static VideoOS.Platform.AccessControl.Internal.Data.AccessControlSystem ConvertAccessControlSystem(AccessControlSystem accessControlSystem)
        {
            // Id and name come from the system's manager object, not from the system itself. The
            // remaining flags are copied so clients can see which features the system offers, such
            // as personalized login and credential holder search.
            var accessControlSystemDef = new VideoOS.Platform.AccessControl.Internal.Data.AccessControlSystem(accessControlSystem.GetAccessControlSystemManager().Id, accessControlSystem.GetAccessControlSystemManager().Name);
            // ExternalCommands is materialized into an array for the contract.
            accessControlSystemDef.AccessControlExternalCommands = accessControlSystem.ExternalCommands.ToArray();
            accessControlSystemDef.CredentialHolderImageOverrideEnabled = accessControlSystem.CredentialHolderImageOverrideEnabled;
            accessControlSystemDef.CredentialHolderSearchSupported = accessControlSystem.CredentialHolderSearchSupported;
            accessControlSystemDef.PersonalizedLoginSupported = accessControlSystem.PersonalizedLoginSupported;
            accessControlSystemDef.PersonalizedLoginEnabled = accessControlSystem.PersonalizedLoginEnabled;
            return accessControlSystemDef;
        }

        /// <summary>
        /// Validates the access control system properties.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>ValidateAccessControlSystemPropertiesResp.</returns>
        internal static ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(ValidateAccessControlSystemPropertiesParams parameters)
        {
            var accessControlPlugin = AccessControlManager.Instance.GetAccessControlPlugin(parameters.AccessControlPluginId);
            if (accessControlPlugin != null)
            {
                // Converts the contract properties into the plugin-side property type before
                // handing them to the plugin.
                var properties = PropertyConverter.ToACProperties(parameters.Properties);
                var val = accessControlPlugin.ValidateProperties(properties);
                // Starts from default values. When the plugin returns null, these defaults are
                // sent unchanged.
                var accessControlPropertyValidationResult = new AccessControlPropertyValidationResult();
                // if plugin returns null (which it shouldn't) we just assume that nothing is validated i.e. ensure that nothing is added.
                if (val != null)
                {
                    accessControlPropertyValidationResult.ValidatedOk = val.ValidatedOk;
                    accessControlPropertyValidationResult.FirstErrorPropertyKey = val.FirstErrorPropertyKey;
                    accessControlPropertyValidationResult.ErrorText = val.ErrorText;
                }
                var resp = new ValidateAccessControlSystemPropertiesResp() { AccessControlPluginId = parameters.AccessControlPluginId, PropertyValidationResult = accessControlPropertyValidationResult };
                
                return resp;
            }
            // For an unknown plugin id, validation fails with a fixed error text instead of
            // throwing.
            return new ValidateAccessControlSystemPropertiesResp() { AccessControlPluginId = parameters.AccessControlPluginId, PropertyValidationResult = new AccessControlPropertyValidationResult() { ValidatedOk = false, ErrorText ="Unknown AccessControl System"} };
        }

        /// <summary>
        /// Creates the access control system.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>CreateAccessControlSystemResp.</returns>
        internal static CreateAccessControlSystemResp CreateAccessControlSystem(CreateAccessControlSystemParams parameters)
        {
            // When the manager returns null, the response stays empty: both AccessControlSystem
            // and SerializedConfiguration keep their defaults.
            var resp = new CreateAccessControlSystemResp();
            var accessControlSystem = AccessControlManager.Instance.CreateAccessControlSystem(parameters.AccessControlPluginId, parameters.Name, parameters.Properties);
            if (accessControlSystem != null)
            {
                var systemManager = accessControlSystem.GetAccessControlSystemManager();
                resp.AccessControlSystem = ConvertAccessControlSystem(accessControlSystem);
                // The new system's serialized configuration is returned alongside its contract, so
                // the caller gets both in one reply.
                resp.SerializedConfiguration = systemManager.SerializeAccessControlSystem();
            }
            return resp;
        }

        /// <summary>
        /// Deletes the access control system.
        /// </summary>
        /// <param name="userIds">The user ids sending the request.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>DeleteAccessControlSystemResp.</returns>
        internal static DeleteAccessControlSystemResp DeleteAccessControlSystem(UserId[] userIds, DeleteAccessControlSystemParams parameters)
        {
            AccessControlManager.Instance.DeleteAccessControlSystem(userIds, parameters.AccessControlSystemId);
            // Whatever the manager does with the id, the reply echoes the requested
            // AccessControlSystemId.
            var resp = new DeleteAccessControlSystemResp { AccessControlSystemId = parameters.AccessControlSystemId };
            return resp;
        }

        /// <summary>
        /// Gets the access control system configuration.
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>GetAccessControlSystemConfigurationResp.</returns>
        internal static GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(UserId[] userIds, GetAccessControlSystemConfigurationParams parameters)
        {
            // These defaults cover the unknown-system case: a null system and an empty
            // configuration string.
            GetAccessControlSystemConfigurationResp resp = new GetAccessControlSystemConfigurationResp();
            resp.AccessControlSystem = null;
            resp.SerializedConfiguration = string.Empty;
            var accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(parameters.AccessControlSystemId);
            if (accessControlSystem != null)
            {
                resp.AccessControlSystem = ConvertAccessControlSystem(accessControlSystem);    
                var accessControlSystemManager = accessControlSystem.GetAccessControlSystemManager();
                // Filtering per user applies only when the system both supports and has enabled
                // personalized login. In every other case the full configuration is returned by
                // the else branch.
                if (accessControlSystem.PersonalizedLoginSupported && accessControlSystem.PersonalizedLoginEnabled)
                {
                    // Finds the caller's access control identity for this system among the
                    // request's user ids. Without one, the configuration string stays empty even
                    // though the system contract is filled.
                    var acUser = UserIdUtilities.FindAccessControlUserIdBySystemId(userIds, accessControlSystemManager.Id);
                    if (acUser != null)
                    {
                        var adminUserId = accessControlSystem.GetInternalAdminUserId();
                        // The SID comparison decides the branch: the system's internal admin
                        // identity receives the unfiltered configuration.
                        if (adminUserId.Sid.Equals(acUser.Sid))
                        {
                            // Return full configuration when available connection is the internal admin one.
                            resp.SerializedConfiguration = accessControlSystemManager.SerializeAccessControlSystem();
                        }
                        else
                        {
                            // Get AC Configuration for the specific user
                            // The current AC Configuration may be filtered
                            var userConfigurationXml = AccessControlManager.Instance.GetPersonalizedConfiguration(acUser, accessControlSystemManager.Id);
                            // A missing personalized configuration is reported to the client as a
                            // fault rather than as an empty answer.
                            if (userConfigurationXml == null)
                            {
                                throw new WebServiceCommandFaultException.AccessControl.PersonalizedConfigurationLoadErrorCommandFaultException();
                            }

                            // The per-user XML is loaded into a separate manager only to read its
                            // ACConfiguration.
                            var personalizedSystem = new AccessControlSystemManager(accessControlSystemManager.Id, userConfigurationXml);
                            // Drops elements found in the user's view but not in the system
                            // configuration. A null result means the filtered set was rejected,
                            // which leaves the configuration string empty.
                            var personalizedConfiguration = FilterPersonalizedConfiguration(personalizedSystem.GetAcConfiguration(), accessControlSystemManager, acUser);
                            if (personalizedConfiguration != null)
                            {
                                // Builds a new manager from the system's own serialization and
                                // replaces its ACConfiguration, rather than calling
                                // SetAcConfiguration on accessControlSystemManager itself. The
                                // copy is then serialized with the user's elements.
                                var configurationXml = accessControlSystemManager.SerializeAccessControlSystem();
                                var systemManager = new AccessControlSystemManager(accessControlSystemManager.Id, configurationXml);
                                systemManager.SetAcConfiguration(personalizedConfiguration);
                                resp.SerializedConfiguration = systemManager.SerializeAccessControlSystem();
                            }
                        }
                    }
                }
                else
                {
                    resp.SerializedConfiguration = accessControlSystemManager.SerializeAccessControlSystem();
                }
            }
            return resp;
        }

        /// <summary>
        /// Intersects a user's personalized configuration with the system's: an element survives
        /// only if the system manager finds its Id, and the original Timestamp is kept. Example:
        /// personalized elements X, Y and Z, where the system declares X and Z, yield a
        /// configuration of X and Z. If CreateACConfiguration rejects the result with
        /// ACConfigurationException, an error naming the user and system is logged and null is
        /// returned.
        /// </summary>
        internal static ACConfiguration FilterPersonalizedConfiguration(
                                                    ACConfiguration personalizedConfiguration, AccessControlSystemManager systemManager, UserId acUser)
        {
            var filteredACElements = new List<ACElement>();
            foreach (var acElement in personalizedConfiguration.ACElements)
            {
                // keep only the elements that also exist in the system's configuration
                var acDeclarationElement = systemManager.GetAccessControlElement(acElement.Id);
                if (acDeclarationElement != null)
                {
                    filteredACElements.Add(acElement);
                }
            }

            // Only ACConfigurationException is caught here; any other exception from building the
            // configuration reaches the caller.
            try
            {
                return ACConfiguration.CreateACConfiguration(personalizedConfiguration.Timestamp, filteredACElements);
            }
            catch (ACConfigurationException)
            {
                Log.Error("AccessControlSystem", string.Format(CultureInfo.InvariantCulture, "Invalid filtered configuration for user {0} and system id {1}", acUser.UserName, systemManager.Id));
                return null;
            }
        }

        /// <summary>
        /// Sets the access control system configuration.
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>SetAccessControlSystemConfigurationResp.</returns>
        internal static SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(UserId[] userIds, SetAccessControlSystemConfigurationParams parameters)
        {
            // The requesting users and the serialized configuration go to the manager in one call.
            // The response only echoes the system id.
            AccessControlManager.Instance.SetAccessControlSystemConfiguration(userIds,
                parameters.AccessControlSystemId, parameters.SerializedConfiguration);
            var resp = new SetAccessControlSystemConfigurationResp
            {
                AccessControlSystemId = parameters.AccessControlSystemId
            };
            return resp;
        }

        /// <summary>
        /// Starts the fetch access control system configuration.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>StartFetchAccessControlSystemConfigurationResp.</returns>
        internal static StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(StartFetchAccessControlSystemConfigurationParams parameters)
        {
            // The response carries no fetched configuration, only the echoed system id.
            AccessControlManager.Instance.StartFetchAccessControlSystemConfiguration(parameters.AccessControlSystemId);
            var resp = new StartFetchAccessControlSystemConfigurationResp
            {
                AccessControlSystemId = parameters.AccessControlSystemId
            };

            return resp;
        }

        /// <summary>
        /// Cancels the fetch access control system configuration.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>CancelFetchAccessControlSystemConfigurationResp.</returns>
        internal static CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(CancelFetchAccessControlSystemConfigurationParams parameters)
        {
            // Counterpart of StartFetchAccessControlSystemConfiguration, keyed by the same system
            // id.
            AccessControlManager.Instance.CancelFetchAccessControlSystemConfiguration(parameters.AccessControlSystemId);

            var resp = new CancelFetchAccessControlSystemConfigurationResp
            {
                AccessControlSystemId = parameters.AccessControlSystemId
            };
            return resp;
        }

        /// <summary>
        /// Gets the credential holders.
        /// </summary>
        ///<param name="parameters">GetCredentialHoldersParams</param>
        /// <returns>GetCredentialHoldersResp.</returns>
        internal static GetCredentialHoldersResp GetCredentialHolders(GetCredentialHoldersParams parameters)
        {
            var resp = new GetCredentialHoldersResp();
            resp.AccessControlSystemId = parameters.AccessControlSystemId;
            // The requested credential holder ids are passed through as given, and the manager's
            // result is materialized into an array.
            resp.CredentialHolders = AccessControlManager.Instance.GetCredentialHolders(parameters.AccessControlSystemId, parameters.AccessControlCredentialHolderIds).ToArray();
            return resp;
        }

        /// <summary>
        /// Hands PictureData to the manager as the image of one credential holder in the given
        /// system. The reply carries only the system id.
        /// </summary>
        internal static SetCredentialHolderImageResp SetCredentialHolderImage(SetCredentialHolderImageParams parameters)
        {
            var resp = new SetCredentialHolderImageResp();
            resp.AccessControlSystemId = parameters.AccessControlSystemId;

            AccessControlManager.Instance.SetCredentialHolderImage(parameters.AccessControlSystemId, parameters.AccessControlCredentialHolderId, parameters.PictureData);
            return resp;
        }

        /// <summary>
        /// Searches a system's credential holders by SearchString, with SearchLimit passed to the
        /// manager. The manager returns a pair: Item1 is copied to PartialResult and Item2 to
        /// SearchResults.
        /// </summary>
        internal static SearchCredentialHoldersResp SearchCredentialHolders(SearchCredentialHoldersParams parameters)
        {
            SearchCredentialHoldersResp resp = new SearchCredentialHoldersResp();
            resp.AccessControlSystemId = parameters.AccessControlSystemId;
            var result = AccessControlManager.Instance.SearchCredentialHolders(parameters.AccessControlSystemId, parameters.SearchString, parameters.SearchLimit);
            resp.PartialResult = result.Item1;
            resp.SearchResults = result.Item2.ToArray();
            return resp;
        }

        #endregion

        /// <summary>
        /// Gets the states.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>GetStatesResp.</returns>
        internal static GetStatesResp GetStates(GetStatesParams parameters)
        {
            var resp = new GetStatesResp();
            resp.AccessControlSystemId = parameters.AccessControlSystemId;
            // States are requested only for the listed operationable instance ids.
            resp.AccessControlStates = AccessControlManager.Instance.GetStates(parameters.AccessControlSystemId, parameters.AccessControlOperationableInstanceIds).ToArray();
            return resp;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="userIds">The user ids sending the request.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>ExecuteCommandResp.</returns>
        internal static ExecuteCommandResp ExecuteCommand(UserId[] userIds, ExecuteCommandParams parameters)
        {
            var resp = new ExecuteCommandResp();
            CultureInfo culture;
            // Resolves the culture for the command: the requested name when the runtime accepts
            // it, otherwise _defaultCultureStr. Example: a null or empty Culture goes straight to
            // the default, and a name that makes CultureInfo throw CultureNotFoundException also
            // falls back to the default instead of failing the command.
            if (!string.IsNullOrEmpty(parameters.Culture))
            {
                try
                {
                    culture = new CultureInfo(parameters.Culture);
                }
                catch (CultureNotFoundException)
                {
                    culture = new CultureInfo(_defaultCultureStr);
                }
            }
            else
            {
                culture = new CultureInfo(_defaultCultureStr);
            }

            // The user ids, target instance, command type and resolved culture go to the manager
            // together, and its result is returned as is.
            resp.AccessControlCommandResult = AccessControlManager.Instance.ExecuteCommand(userIds, parameters.AccessControlSystemId, parameters.AccessControlOperationableInstanceId, parameters.AccessControlCommandTypeId, culture);
            return resp;
        }

        #region AccessControlGlobalSettings

        /// <summary>
        /// Gets the global settings.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>GetGlobalSettingsResp.</returns>
        internal static GetGlobalSettingsResp GetGlobalSettings(GetGlobalSettingsParams parameters)
        {
            var resp = new GetGlobalSettingsResp();
            resp.GlobalSettings = new AccessControlGlobalSettings();
            // Only ShowDevelopmentOptions is copied from the manager's settings into a new
            // contract object.
            resp.GlobalSettings.ShowDevelopmentOptions = AccessControlManager.Instance.GlobalSettings.ShowDevelopmentOptions;
            return resp;
        }

        /// <summary>
        /// Sets the global settings.
        /// </summary>
        /// <param name="userIds">The user ids sending the request.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>SetGlobalSettingsResp.</returns>
        internal static SetGlobalSettingsResp SetGlobalSettings(UserId[] userIds, SetGlobalSettingsParams parameters)
        {
            // Only ShowDevelopmentOptions from the incoming GlobalSettings is applied, together
            // with the requesting user ids; no other field of it is read.
            AccessControlManager.Instance.GlobalSettings.UpdateSettings(userIds, parameters.GlobalSettings.ShowDevelopmentOptions);
            var resp = new SetGlobalSettingsResp();
            return resp;
        }


        #endregion

        /// <summary>
        /// Reads downtime records for the given ids between Start and End from
        /// AccessControlDBManager and returns them as an array. How the range bounds are treated is
        /// left to that DB manager.
        /// </summary>
        internal static GetDowntimesResp GetDowntimes(GetDowntimesParams parameters)
        {
            var resp = new GetDowntimesResp();

            var data = AccessControlDBManager.GetDowntimes(parameters.Ids, parameters.Start, parameters.End);

            resp.DowntimeData = data.ToArray();

            return resp;
        }

        #region private fields

        /// <summary>
        /// default Culture
        /// </summary>
        /// <value>The default culture string.</value>
        private static string _defaultCultureStr = "en-US";

        #endregion

    }
}
