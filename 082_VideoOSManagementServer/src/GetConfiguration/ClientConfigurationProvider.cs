/*
 * Builds the configuration snapshot a client receives: licensed server options, the user's Smart
 * Client mode flags, retention and bookmark defaults, event types, plugin licence entries, matrix
 * monitors, audio messages, and the enabled recorders with their devices, hardware, permissions
 * and device groups. GetConfiguration starts two thread-pool tasks for the recorder-independent
 * parts, reads recorders in parallel batches on the calling thread, builds device mappings and
 * groups, and only then waits for both tasks. A HashSet of device ids, filled while recorders are
 * read, is the shared state that decides which device mappings and group members the user sees, so
 * those readers must run after the recorder pass. Smaller entry points reuse the same helpers to
 * return only recorders, hardware, basic recorder fields, disabled devices, or recent recorder and
 * hardware changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeminiApplicationCore;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Plugins;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Management.Common;
using VideoOS.Utilities.Threading;
using VideoOS.Vms.Utilities.SystemSettings;
using VideoOS.Management.Server.Properties;
using VideoOS.WebService.Common.ServerCommandService;
using SecurityNamespaceIdentifier = VideoOS.Management.Common.SecurityNamespaceIdentifier;
using DeviceType = VideoOS.Management.Common.DeviceType;
using Invariant = VideoOS.Management.Server.Properties.VmoResources;
using VideoOS.Common.Integration.Configuration;
using SettingList = VideoOS.Vms.Utilities.SystemSettings.SettingList;
using ClientProfileSettings = VideoOS.Management.Common.ClientProfileSettings;
using ClientProfileSetting = VideoOS.Management.Common.ClientProfileSetting;
using Role = VideoOS.Management.Server.Role;
using StreamInfo = VideoOS.WebService.Common.ServerCommandService.StreamInfo;

namespace VideoOS.Management.Server.GetConfiguration
{
    using static VideoOS.Management.Server.GeminiApplicationCore;
    /// <summary>
    /// Provide data for client configuration. In Value the Client Profile 
    /// settings are used if license is present, otherwise Client settings are used.
    /// </summary>
    internal static class ClientConfigurationProvider
    {
        /// <summary>
        /// Assembles the full ConfigurationInfo for the requesting user. License checks, role
        /// lookups and the administrator test run first on the calling thread, so the worker tasks
        /// only capture plain values. isPublicRequest can be downgraded here, which only changes
        /// which web server URI each recorder reports. A failure inside either worker task is
        /// rethrown as its inner exception, but only after the recorder and group reads have
        /// finished.
        /// </summary>
        internal static ConfigurationInfo GetConfiguration(IGeminiRequestContext requestContext, bool isPublicRequest)
        {
            bool live;
            bool browse;
            bool setup;
            // Passed on as includeStreams: when this license is missing, cameras get no Streams
            // list at all.
            bool isLiveMultiStreamingLicensed = FeatureCacheManager.IsFeatureLicensed(requestContext, "LiveMultiStreaming");
            // Read here, outside the worker task, and handed to ReadExternalPlugins, where it
            // decides whether the extra SmartWall licence entry is appended.
            bool includeSmartWallLicense = FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartWall");

            // Without the SmartClientLogin feature all three mode flags stay false, whatever
            // profiles or role settings say. With it, GetClientProfileSettings chooses between the
            // active client profile and the per-role client settings.
            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientLogin"))
            {
                live = false;
                browse = false;
                setup = false;
            }
            else
            {
                GetClientProfileSettings(requestContext, out live, out browse, out setup);
            }

            // Administrators take the admin recorder path. That path queries all enabled devices
            // per recorder and passes true as isAdministrator into the Fill methods, which skips
            // every per-object permission call.
            bool isAdministrator = requestContext.GetService<SecurityManagerService>().IsAdministrator(requestContext);
            // Expanded membership is used, so roles reached through nested membership also count
            // when devices are filtered by role.
            var roleIds = IdentityCache.ReadIdentityFromCache(requestContext, requestContext.AuthenticatedUserSid, QueryMembership.Expanded).MemberOfRoles;
            // A null role list becomes an empty array, so the role-based device query receives no
            // role ids rather than null.
            string[] roleIdStrings = (roleIds == null) ? ([]) : roleIds.Select(f => f.ToString()).ToArray();
            bool isEdgeStorageLicensed = FeatureCacheManager.IsFeatureLicensed(requestContext, "EdgeStorage");

            // proxy is shared by the two worker tasks and the recorder pass. Each of them assigns
            // different properties, so none of them overwrites another's output.
            var proxy = new ConfigurationInfo();
            var whitelistString = ServerInformation.GetSystemSetting(requestContext, SettingList.LocalIPRanges);
            // A public request from an address inside the configured local IP ranges is treated as
            // internal. For example, if the caller's address falls in one of the listed ranges,
            // isPublicRequest becomes false and FillRecorderInfo keeps each recorder's
            // WebServerUri instead of its configured public URI.
            if (isPublicRequest)
            {
                if (LocalIPRangeXmlFormatter.IsInRange(requestContext.RemoteIPAddress, whitelistString))
                {
                    isPublicRequest = false;
                }
            }

            // Read out default pre and post bookmark times
            proxy.BookmarkSettings = new BookmarkSettingInfo();
            // Convert.ToInt32 with the invariant culture turns a null setting into 0 and throws
            // FormatException for text that is not an integer. A malformed bookmark setting
            // therefore fails the whole request.
            proxy.BookmarkSettings.DefaultPreTimeSec = Convert.ToInt32(ServerInformation.GetSystemSetting(requestContext, SettingList.BookmarkPreTime), System.Globalization.CultureInfo.InvariantCulture);
            proxy.BookmarkSettings.DefaultPostTimeSec = Convert.ToInt32(ServerInformation.GetSystemSetting(requestContext, SettingList.BookmarkPostTime), System.Globalization.CultureInfo.InvariantCulture);

            // Each server option is a string key with a "True"/"False" or raw setting value,
            // computed once per request from licensing and system settings.
            proxy.ServerOptions = GetServerOptions(requestContext);
            // The retention options setting is XML. ReadRetentionOptions deserializes it and keeps
            // only the options mapped to the user's roles, falling back to the default option.
            var retentionTimeOption = ServerInformation.GetSystemSetting(requestContext, SettingList.RetentionOptions);
            ReadRetentionOptions(requestContext, proxy, retentionTimeOption);
            proxy.BookmarkSettings = new BookmarkSettingInfo();
            proxy.BookmarkSettings.DefaultPreTimeSec = Convert.ToInt32(ServerInformation.GetSystemSetting(requestContext, SettingList.BookmarkPreTime), System.Globalization.CultureInfo.InvariantCulture);
            proxy.BookmarkSettings.DefaultPostTimeSec = Convert.ToInt32(ServerInformation.GetSystemSetting(requestContext, SettingList.BookmarkPostTime), System.Globalization.CultureInfo.InvariantCulture);

            // This task and the event-type task run on the thread pool while recorders are read on
            // the current thread. Each writes only its own properties of proxy, and neither reads
            // visibilityCache, so they do not depend on the recorder pass. live, browse, setup and
            // includeSmartWallLicense are captured as values computed above.
            var taskMgtServerInfo = ThreadPoolTask.Create(
                    (state) =>
                    {
                        ReadMgtServerInfo(requestContext, proxy);
                        ReadApplicationSecurity(requestContext, proxy, live, browse, setup);
                        ReadExternalPlugins(requestContext, proxy, includeSmartWallLicense);
                        ReadAlertTypes(proxy);
                        ReadMatrixMonitors(requestContext, proxy);
                        ReadAudioMessages(requestContext, proxy);
                    }
                );

            // The event type query runs once, and its result feeds both the permission-filtered
            // user-defined list and the unfiltered system event list.
            var taskEventTypes = ThreadPoolTask.Create(
                    (state) =>
                    {
                        var eventsExt = EventTypeData.QueryEventTypes(requestContext);
                        ReadEventTypes(requestContext, proxy, eventsExt);
                        ReadSystemEventTypes(proxy, eventsExt);
                    }
                );

            // Collects the id of every device the recorder pass puts into the result. It is later
            // the filter for device mappings and group members, and FillRecorder locks it while
            // adding because recorders are filled in parallel.
            HashSet<System.Guid> visibilityCache = new HashSet<System.Guid>();
            // null is passed as the recorder id filter. This call must finish before the next two,
            // because both read visibilityCache and would otherwise work from an incomplete set of
            // visible devices.
            ReadRecorders(requestContext, proxy, null, isPublicRequest, visibilityCache, isLiveMultiStreamingLicensed, isAdministrator, roleIdStrings, isEdgeStorageLicensed);
            // Keeps only device links whose two ends were both made visible by the recorder pass.
            ReadDeviceMappings(requestContext, proxy, visibilityCache);
            // Builds all six device group trees, each pruned to groups that contain at least one
            // visible device somewhere below them.
            ReadDeviceGroups(requestContext, proxy, visibilityCache);

            try
            {
                // Waiting only now lets both tasks overlap with the recorder and group reads. A
                // failure inside a task surfaces as ThreadPoolTaskExecuteException, and the inner
                // exception is rethrown so callers see the original exception type. If the first
                // wait throws, the second task is not waited on.
                taskMgtServerInfo.Wait();
                taskEventTypes.Wait();
            }
            catch (ThreadPoolTaskExecuteException ex)
            {
                throw ex.InnerException!;
            }

            return proxy;
        }

        /// <summary>
        /// Loads all device groups once and buckets them by device type into dictionaries keyed by
        /// parent group id. It then builds each type's tree from those buckets. Groups whose
        /// DeviceType matches none of the six labels are ignored. The member map, from group id to
        /// device ids, is queried once and shared by all six builders, and each builder drops
        /// devices missing from visibilityCache.
        /// </summary>
        private static void ReadDeviceGroups(IGeminiRequestContext requestContext, ConfigurationInfo proxy, HashSet<Guid> visibilityCache)
        {
            var all = DeviceGroupData.QueryDeviceGroupsAll(requestContext);

            Dictionary<Guid, List<DeviceGroupData>> camera = [];
            Dictionary<Guid, List<DeviceGroupData>> microphone = [];
            Dictionary<Guid, List<DeviceGroupData>> speaker = [];
            Dictionary<Guid, List<DeviceGroupData>> metadata = [];
            Dictionary<Guid, List<DeviceGroupData>> input = [];
            Dictionary<Guid, List<DeviceGroupData>> output = [];
            foreach (var group in all)
            {
                // The switch compares strings exactly and case-sensitively, so a type such as
                // "camera" in lower case falls through and that group is skipped.
                switch (group.DeviceType)
                {
                    case "Camera":
                        AddDeviceGroupInternal(group, camera);
                        break;
                    case "Metadata":
                        AddDeviceGroupInternal(group, metadata);
                        break;
                    case "Output":
                        AddDeviceGroupInternal(group, output);
                        break;
                    case "Input":
                        AddDeviceGroupInternal(group, input);
                        break;
                    case "AudioOutput":
                        AddDeviceGroupInternal(group, speaker);
                        break;
                    case "AudioInput":
                        AddDeviceGroupInternal(group, microphone);
                        break;
                }
            }
            // One query returns members for all groups of all types. Lookups by group id work
            // across types because each group id is unique.
            var members = DeviceGroupData.QueryDeviceGroupMembers(requestContext);
            ReadCameraGroups(proxy, visibilityCache, camera, members);
            ReadMicrophoneGroups(proxy, visibilityCache, microphone, members);
            ReadSpeakerGroups(proxy, visibilityCache, speaker, members);
            ReadMetadataDeviceGroups(proxy, visibilityCache, metadata, members);
            ReadInputGroups(proxy, visibilityCache, input, members);
            ReadOutputGroups(proxy, visibilityCache, output, members);
        }

        /// <summary>
        /// Builds the list of key/value options sent to clients. Most options start as
        /// bool.TrueString and are changed to bool.FalseString when the matching feature is not
        /// licensed. PrivacyMask is tied to the ExtendedPrivacyMasking feature rather than a
        /// feature of its own name. Options with no license check, such as ClientProfile,
        /// MetadataDevices, ManualRecording or LicenseInfo, are always "True". Every value is a
        /// string, so the client must parse it.
        /// </summary>
        private static ServerOption[] GetServerOptions(IGeminiRequestContext requestContext)
        {
            var serverOptionBookmark = new ServerOption
            {
                Key = "Bookmark",
                Value = bool.TrueString,
            };
            // Each option of this shape has the same rule: licensed gives "True", unlicensed gives
            // "False".
            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "Bookmarking"))
            {
                serverOptionBookmark.Value = bool.FalseString;
            }

            var serverOptionEvidenceLock = new ServerOption
            {
                Key = "EvidenceLock",
                Value = bool.TrueString,
            };
            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "EvidenceLock"))
            {
                serverOptionEvidenceLock.Value = bool.FalseString;
            }

            var serverOptionPrivacyMask = new ServerOption
            {
                Key = "PrivacyMask",
                Value = bool.TrueString
            };
            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "ExtendedPrivacyMasking"))
            {
                serverOptionPrivacyMask.Value = bool.FalseString;
            }

            // The && short-circuits, so the privacy mask lookup only runs when
            // ExtendedPrivacyMasking is licensed. The value is "True" only when the feature is
            // licensed and a mask is reported in use.
            var serverOptionPrivacyMaskUsed = new ServerOption
            {
                Key = "PrivacyMaskUsed",
                Value = FeatureCacheManager.IsFeatureLicensed(requestContext, "ExtendedPrivacyMasking") && VideoOS.Management.Server.ConfigurationDataManager.FindPrivacyMaskUsed(requestContext) ? bool.TrueString : bool.FalseString
            };

            var serverOptionClientProfile = new ServerOption
            {
                Key = "ClientProfile",
                Value = bool.TrueString
            };

            var serverOptionSystemMonitor = new ServerOption
            {
                Key = "SystemMonitor",
                Value = bool.TrueString

            };
            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "SystemMonitor"))
            {
                serverOptionSystemMonitor.Value = bool.FalseString;
            }

            var serverOptionMetadataDevices = new ServerOption
            {
                Key = "MetadataDevices",
                Value = bool.TrueString
            };

            // Convert.ToBoolean accepts "True" or "False" in any letter case, returns false for a
            // null setting, and throws FormatException for other text.
            var storeSystemLog = Convert.ToBoolean(ServerInformation.GetSystemSetting(requestContext, SettingList.LogAuditEnableUserAccessLogging), System.Globalization.CultureInfo.InvariantCulture);
            var serverOptionLogAuditUserAccessLogging = new ServerOption
            {
                Key = "LogAuditUserAccessLogging",
                Value = storeSystemLog ? bool.TrueString : bool.FalseString
            };

            // Passed through as the raw setting string. It is neither validated nor converted
            // here, so the client receives whatever text is stored.
            var serverOptionLogAuditPlaybackWindowSizeInSec = new ServerOption
            {
                Key = "LogAuditPlaybackWindowSizeInSec",
                Value = ServerInformation.GetSystemSetting(requestContext, SettingList.LogAuditPlaybackWindowSizeInSec)
            };

            // Also passed through as raw setting text, like the window size above.
            var serverOptionLogAuditPlaybackFramesBeforeLogging = new ServerOption
            {
                Key = "LogAuditPlaybackFramesBeforeLogging",
                Value = ServerInformation.GetSystemSetting(requestContext, SettingList.LogAuditPlaybackFramesBeforeLogging)
            };

            var serverOptionManualRecording = new ServerOption
            {
                Key = "ManualRecording",
                Value = bool.TrueString
            };

            var serverOptionExtendedPtz = new ServerOption
            {
                Key = "ExtendedPtz",
                Value = bool.TrueString
            };
            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "ExtendedPtz"))
            {
                serverOptionExtendedPtz.Value = bool.FalseString;
            }

            var serverOptionExtendedPtzInfo = new ServerOption
            {
                Key = "ExtendedPtzInfo",
                Value = bool.TrueString
            };

            var serverOptionLicenseInfo = new ServerOption
            {
                Key = "LicenseInfo",
                Value = bool.TrueString
            };

            var serverOptionSmartMap = new ServerOption
            {
                Key = "SmartMap",
                Value = bool.TrueString
            };

            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartMap"))
            {
                serverOptionSmartMap.Value = bool.FalseString;
            }

            var serverOptionSmartMapOtherProviders = new ServerOption
            {
                Key = "SmartMapOtherProviders",
                Value = bool.TrueString
            };

            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartMapOtherProviders"))
            {
                serverOptionSmartMapOtherProviders.Value = bool.FalseString;
            }

            var serverOptionAdaptiveStreaming = new ServerOption
            {
                Key = "AdaptiveStreaming",
                Value = bool.TrueString
            };
            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "AdaptiveStreaming"))
            {
                serverOptionAdaptiveStreaming.Value = bool.FalseString;
            }

            var serverOptionMultistreamRecording = new ServerOption
            {
                Key = "MultistreamRecording",
                Value = bool.TrueString
            };
            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "MultistreamRecording"))
            {
                serverOptionMultistreamRecording.Value = bool.FalseString;
            }

            var serverOptionSaveSearches = new ServerOption
            {
                Key = "SaveSearches",
                Value = bool.TrueString
            };

            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "SaveSearches"))
            {
                serverOptionSaveSearches.Value = bool.FalseString;
            }

            var serverOptionSearchCategories = new ServerOption
            {
                Key = "SearchCategories",
                Value = bool.TrueString
            };

            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "SearchCategories"))
            {
                serverOptionSearchCategories.Value = bool.FalseString;
            }

            var serverOptionRemoveCameraFromSmartMap = new ServerOption
            {
                Key = "RemoveCameraFromSmartMap",
                Value = bool.TrueString
            };

            var serverOptionMultipleSimultaneousSearches = new ServerOption
            {
                Key = "MultipleSimultaneousSearches",
                Value = bool.TrueString
            };

            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "MultipleSimultaneousSearches"))
            {
                serverOptionMultipleSimultaneousSearches.Value = bool.FalseString;
            }

            var serverOptionIntegrationRegistrations = new ServerOption
            {
                Key = "IntegrationRegistrations",
                Value = bool.TrueString
            };

            var serverOptionSmartWall = new ServerOption
            {
                Key = "SmartWall",
                Value = bool.TrueString
            };

            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartWall"))
            {
                serverOptionSmartWall.Value = bool.FalseString;
            }

            // bool.ToString gives "True" or "False", the same text that bool.TrueString and
            // bool.FalseString give the other options.
            var collectUsageData = Convert.ToBoolean(ServerInformation.GetSystemSetting(requestContext, SettingList.CollectUsageDataEnabled), System.Globalization.CultureInfo.InvariantCulture);
            var serverOptionCollectUsageData = new ServerOption()
            {
                Key = "CollectUsageData",
                Value = collectUsageData.ToString()
            };

            var collectTelemetryData = Convert.ToBoolean(ServerInformation.GetSystemSetting(requestContext, SettingList.CollectTelemetryEnabled), System.Globalization.CultureInfo.InvariantCulture);
            var serverOptionCollectTelemetryData = new ServerOption()
            {
                Key = "CollectTelemetryData",
                Value = collectTelemetryData.ToString()
            };

            var serverOptionOptionRestrictedMedia = new ServerOption
            {
                Key = "RestrictedMedia",
                Value = bool.TrueString
            };
            if (!FeatureCacheManager.IsFeatureLicensed(requestContext, "RestrictedMedia"))
            {
                serverOptionOptionRestrictedMedia.Value = bool.FalseString;
            }

            // The array order differs from the order the options are built in, for example
            // EvidenceLock comes after the log audit entries. Each entry carries its own Key, so
            // position does not identify an option.
            return [serverOptionBookmark, serverOptionPrivacyMask,
                    serverOptionPrivacyMaskUsed, serverOptionClientProfile,
                    serverOptionMetadataDevices, serverOptionLogAuditUserAccessLogging,
                    serverOptionLogAuditPlaybackWindowSizeInSec, serverOptionLogAuditPlaybackFramesBeforeLogging,
                    serverOptionEvidenceLock, serverOptionManualRecording,
                    serverOptionSystemMonitor, serverOptionExtendedPtz,
                    serverOptionExtendedPtzInfo, serverOptionLicenseInfo,
                    serverOptionSmartMap, serverOptionSmartMapOtherProviders,
                    serverOptionAdaptiveStreaming, serverOptionMultistreamRecording,
                    serverOptionSaveSearches, serverOptionSearchCategories,
                    serverOptionRemoveCameraFromSmartMap, serverOptionMultipleSimultaneousSearches,
                    serverOptionIntegrationRegistrations, serverOptionSmartWall,
                    serverOptionCollectUsageData, serverOptionCollectTelemetryData, serverOptionOptionRestrictedMedia];
        }

        /// <summary>
        /// Appends the group to the list for its parent id and creates that list on first use.
        /// CreateGroupInfoArray treats the Guid.Empty key as the root level. Example: groups A
        /// (parent Empty) and B (parent A) give {Empty:[A], A:[B]}.
        /// </summary>
        private static void AddDeviceGroupInternal(DeviceGroupData group, Dictionary<Guid, List<DeviceGroupData>> groups)
        {
            if (groups.TryGetValue(group.ParentDeviceGroupId, out var groupList))
            {
                groupList.Add(group);
            }
            else
            {
                var newGL = new List<DeviceGroupData> {group};
                groups.Add(group.ParentDeviceGroupId, newGL);
            }
        }

        /// <summary>
        /// Returns only the recorder part of the configuration for the given ids. Null or empty ids
        /// return an empty array before any database query. It repeats the public-request
        /// downgrade, the administrator test and the role lookup of GetConfiguration. Its
        /// visibilityCache is discarded because no mappings or groups are built here.
        /// </summary>
        internal static RecorderInfo[] GetConfigurationRecorders(IGeminiRequestContext requestContext, Guid[] recorderIds, bool isPublicRequest)
        {
            if (recorderIds == null || recorderIds.Count() == 0)
            {
                return [];
            }

            bool isLiveMultiStreamingLicensed = FeatureCacheManager.IsFeatureLicensed(requestContext, "LiveMultiStreaming");
            var proxy = new ConfigurationInfo();
            var whitelistString = ServerInformation.GetSystemSetting(requestContext, SettingList.LocalIPRanges);
            if (isPublicRequest)
            {
                if (LocalIPRangeXmlFormatter.IsInRange(requestContext.RemoteIPAddress, whitelistString))
                {
                    isPublicRequest = false;
                }
            }

            bool isAdministrator = requestContext.GetService<SecurityManagerService>().IsAdministrator(requestContext);
            var roleIds = IdentityCache.ReadIdentityFromCache(requestContext, requestContext.AuthenticatedUserSid, QueryMembership.Expanded).MemberOfRoles;
            string[] roleIdStrings = (roleIds == null) ? ([]) : roleIds.Select(f => f.ToString()).ToArray();
            bool isEdgeStorageLicensed = FeatureCacheManager.IsFeatureLicensed(requestContext, "EdgeStorage");

            HashSet<System.Guid> visibilityCache = new HashSet<System.Guid>();
            ReadRecorders(requestContext, proxy, recorderIds, isPublicRequest, visibilityCache, isLiveMultiStreamingLicensed, isAdministrator, roleIdStrings, isEdgeStorageLicensed);

            // Only Recorders is read from this temporary ConfigurationInfo; nothing else is filled
            // in it.
            return proxy.Recorders;
        }

        /// <summary>
        /// Passing null as the device map makes ReadHardware query the device ids of each hardware
        /// itself. Hardware that has no devices is left out of the result.
        /// </summary>
        internal static HardwareInfo[] GetConfigurationHardware(IGeminiRequestContext requestContext, Guid[] hardwareIds)
        {
            if (hardwareIds == null || hardwareIds.Count() == 0)
            {
                return [];
            }

            return ReadHardware(requestContext, hardwareIds, null);
        }

        /// <summary>
        /// Read out and fill into proxy all retention options that are defined by roles of logged in user
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="proxy">The result object</param>
        /// <param name="options">list of options in xml format</param>
        private static void ReadRetentionOptions(IGeminiRequestContext requestContext, ConfigurationInfo proxy, string options)
        {
            // Collects the retention option ids mapped to any of the user's expanded roles.
            // Example: roles {R1, R2} and relations R1→O1, R3→O2 give [O1]. If two roles map to
            // the same option, its id is added twice; ReadTimeOptions tolerates this because it
            // walks each option only once.
            List<Guid> ids = new List<Guid>();
            proxy.RetentionSettings = new RetentionSettingInfo();
            RetentionOptionsXmlFormatter deserializedSettings = RetentionOptionsXmlManager.Deserialize(options);
            var retentionOptionRoleRelationDatas = RetentionOptionRoleRelation.QueryRetentionOptionRoleRelation(requestContext);
            var roleIds = IdentityCache.ReadIdentityFromCache(requestContext, requestContext.AuthenticatedUserSid, QueryMembership.Expanded).MemberOfRoles;
            foreach (RetentionOptionRoleRelation retentionOptionRoleRelationData in retentionOptionRoleRelationDatas)
            {
                // IdRole and IdRetention are strings. new Guid throws FormatException if one of
                // them is not in a GUID format.
                if (roleIds != null && roleIds.Contains(new Guid(retentionOptionRoleRelationData.IdRole)))
                {
                    ids.Add(new Guid(retentionOptionRoleRelationData.IdRetention));
                }
            }

            // A user with no mapped option gets the single option flagged Default. Single throws
            // InvalidOperationException if no option, or more than one, carries that flag.
            if (ids.Count == 0)
            {
                ids.Add(deserializedSettings.RetentionOptions.Single(option => option.Default).Id);
            }
            proxy.RetentionSettings.RetentionOptions =  ReadTimeOptions(deserializedSettings, ids);
        }

        /// <summary>
        /// Takes <see cref="RetentionOptionsXmlFormatter"/> and returns array of <see cref="RetentionOption"/>. Selected by <param> name="optionIds"</param>
        /// </summary>
        /// <param name="formatter">Formatter to convert for client communication</param>
        /// <param name="optionIds">Id of options to collect</param>
        /// <returns>
        /// Converted options defined by optionIds
        /// </returns>
        private static RetentionOption[] ReadTimeOptions(RetentionOptionsXmlFormatter formatter, List<Guid> optionIds)
        {
            // A null formatter yields null rather than an empty array. Times are appended in the
            // order the options appear in the formatter, not in optionIds order. Example: options
            // O1 (one time) and O2 (two times) with ids [O2, O1] give three RetentionOptions, O1's
            // first.
            if (formatter is not null)
            {
                var times = new List<RetentionTime>();
                foreach (var option in formatter.RetentionOptions)
                {
                    if (optionIds.Contains(option.Id))
                    {
                        times.AddRange(option.RetentionTimes);
                    }
                }
                // i.Option is cast directly to RetentionOptionType, so the numeric values of the
                // two enums must match. Unit is copied unchanged.
                return times.Select(i => new RetentionOption() { RetentionOptionType = (RetentionOptionType)i.Option, RetentionUnits = i.Unit })
                .ToArray();
            }
            return null;
        }
        
        /// <summary>
        /// Runs on a worker thread. It copies the home site's id, name and description into the
        /// top-level server fields of proxy.
        /// </summary>
        private static void ReadMgtServerInfo(IGeminiRequestContext requestContext, ConfigurationInfo proxy)
        {
            var homeSiteInfo = ConfigurationDataManager.FindHomeSiteInfo(requestContext);
            proxy.ServerId = homeSiteInfo.Id;
            proxy.ServerName = homeSiteInfo.Name;
            proxy.ServerDescription = homeSiteInfo.Description;
        }

        /// <summary>
        /// The three mode flags come from GetConfiguration. The report flag is a separate
        /// permission check: GENERIC_READ on the SystemMonitor namespace at path "/".
        /// </summary>
        private static void ReadApplicationSecurity(IGeminiRequestContext requestContext, ConfigurationInfo proxy, bool live, bool browse, bool setup)
        {
            proxy.ApplicationAccess = new ApplicationSecurityInfo();
            proxy.ApplicationAccess.SmartClientSecurity = new SmartClientSecurityInfo
            {
                SmartClientLive = live,
                SmartClientBrowse = browse,
                SmartClientSetup = setup,
                SmartClientReport = requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SystemMonitor, "GENERIC_READ", "/")
            };
        }

        /// <summary>
        /// Works out whether the user may use the Smart Client live, playback and setup modes. With
        /// SmartClientProfiles licensed, the active profile decides; a missing profile, unreadable
        /// settings or a missing option leaves that flag false. Without that license, the per-role
        /// client settings are combined with OR across the user's roles.
        /// </summary>
        internal static void GetClientProfileSettings(IGeminiRequestContext requestContext, out bool allowLive, out bool allowBrowse, out bool allowSetup)
        {
            // None-visibility
            allowBrowse = false;
            allowLive = false;
            allowSetup = false;
            if (FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientProfiles"))
            {
                ClientProfile profile = ClientProfile.QueryActiveSmartClientProfile(requestContext);

                if (profile != null)
                {
                    ClientProfileSettings settings = ClientProfileSettings.GetFromXml(profile.SettingsXml);

                    if (settings != null)
                    {
                        // Each profile setting is looked up by the OptionId name. A missing entry
                        // leaves the flag at false.
                        ClientProfileSetting live = settings[OptionId.AllowLive.ToString()];

                        if (live != null)
                        {
                            // Only the exact string form of OptionAvailable.Available grants the mode.
                            // Any other value, including a different case, denies it.
                            allowLive = live.Value == OptionAvailable.Available.ToString();
                        }

                        ClientProfileSetting browse = settings[OptionId.AllowPlayback.ToString()];

                        if (browse != null)
                        {
                            allowBrowse = browse.Value == OptionAvailable.Available.ToString();
                        }

                        // Setup is governed by the ToggleSetupEnabled option, while live and
                        // playback use AllowLive and AllowPlayback.
                        ClientProfileSetting setup = settings[OptionId.ToggleSetupEnabled.ToString()];

                        if (setup != null)
                        {
                            allowSetup = setup.Value == OptionAvailable.Available.ToString();
                        }
                    }
                }
            }
            else
            {
                // Each of the user's roles is matched to a client setting by RoleId. Example: role
                // A allows live only and role B allows playback only, which gives live=true and
                // browse=true, with setup true only if one of them sets it. A user with no roles
                // leaves all three false.
                ClientSettings settings = ClientSettings.GetFromXml(ConfigurationDataManager.GetSmartClientSettingsXml(requestContext));
                Role[] userRoles = Role.FindRolesByMember(requestContext, requestContext.AuthenticatedUserSid);
                for (int i = 0; i < userRoles.Length; i++)
                {
                    Role userRole = userRoles[i];
                    ClientSetting setting = settings.FirstOrDefault(p => p.RoleId == new Guid(userRole.Id));

                    if (setting == null)
                    {
                        // Default - Smart Client Login is enabled for all roles - order to provider backward 
                        // compability when upgrading from Release 43001 whit no SmartClient Modes being defined
                        allowLive = true;
                        allowBrowse = true;
                        allowSetup = true;

                        // One role without a settings entry turns every mode on and returns at
                        // once, so the remaining roles are not examined.
                        return;
                    }

                    // OR accumulation means a single permissive role is enough to enable a mode,
                    // and no role can take a mode away.
                    allowLive = allowLive || setting.Live;
                    allowBrowse = allowBrowse || setting.Playback;
                    allowSetup = allowSetup || setting.Setup;
                }
            }
        }

        /// <summary>
        /// Turns each external Smart Client plugin into a LicenseInfo, dropping any entry whose
        /// PluginId equals the fixed id below. When SmartWall is licensed, one entry under that
        /// same id is appended, with a generated pluginconfiguration XML as its data. The result
        /// therefore holds at most one entry with that id.
        /// </summary>
        private static void ReadExternalPlugins(IGeminiRequestContext requestContext, ConfigurationInfo proxy, bool includeSmartWallLicense)
        {
            Guid waterMarkLicenseId = new Guid("{5540029a-a075-46c5-a81c-48f1eee44ade}");
            var licenses = new List<LicenseInfo>();
            foreach (var externalPlugin in ExternalPluginsData.QueryExternalSmartClientPlugins(requestContext))
            {
                // Remove watermark plugin
                if (externalPlugin.PluginId != waterMarkLicenseId )
                {
                    licenses.Add(new LicenseInfo()
                    {
                        LicenseId = externalPlugin.PluginId,
                        Data = externalPlugin.Data
                    });
                }
            }
            // SmartWall is implemented as an external SmartClient plugin.
            // So we need to read out the smart wall license
            if (includeSmartWallLicense)
            {
                // SmartWall tag is added to execute SM code for VideoWall, but the data is the same
                licenses.Add(new LicenseInfo()
                {
                    LicenseId = waterMarkLicenseId, // Application licenses are handled with watermark task (Always available)
                    Data = string.Format(System.Globalization.CultureInfo.InvariantCulture, "<pluginconfiguration id=\"{0}\" plugin=\"VideoOS.RemoteClient.Plugin.VideoWall\\VideoWallViewItem\" />", waterMarkLicenseId)
                });
            }
            // Without plugins or SmartWall the result is an empty array, not null.
            proxy.Licenses = licenses.ToArray();
        }

        /// <summary>
        /// Returns only event types whose generator type and subtype match External and
        /// UserDefined, compared ordinally without regard to case, and which the user can
        /// GENERIC_READ. When at least one passes, a single group with id Guid.Empty lists all of
        /// them. Otherwise EventTypeGroups is an empty array, not null.
        /// </summary>
        private static void ReadEventTypes(IGeminiRequestContext requestContext, ConfigurationInfo proxy, IEnumerable<EventTypeData> events)
        {
            var list = new List<EventTypeInfo>();
            foreach (var eventType in events)
            {
                // All User defined Event Types
                if (string.Equals(eventType.GeneratorType, "External", StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(eventType.GeneratorSubType, "UserDefined", StringComparison.OrdinalIgnoreCase))
                {
                    if (requestContext.GetSecurityManagerService().HasObjectPermission(
                            requestContext,
                            SecurityNamespaceIdentifier.UserDefinedEvent,
                            "GENERIC_READ",
                            eventType.Id.ToString()))
                    {
                        var eventTypeInfo = new EventTypeInfo
                        {
                            EventTypeId = eventType.Id,
                            Name = eventType.Name,
                            Description = eventType.Description
                        };
                        list.Add(eventTypeInfo);
                    }
                }
            }
            proxy.EventTypes = list.ToArray();

            if (list.Count > 0)
            {
                proxy.EventTypeGroups = new[]
                                           {
                                               new EventTypeGroupInfo
                                                   {
                                                       GroupId = System.Guid.Empty,
                                                       Name = "All EventTypes (Corporate)",
                                                       EventTypes = list.Select(e => e.EventTypeId).ToArray(),
                                                       EventTypeGroups = new EventTypeGroupInfo[0]
                                                   }
                                           };
            }
            else
            {
                proxy.EventTypeGroups = new EventTypeGroupInfo[0];
            }
        }

        /// <summary>
        /// Unlike ReadEventTypes, this applies no permission check and keeps every event type. The
        /// switch compares GeneratorType exactly and case-sensitively, so a value such as
        /// "external" maps to Undefined here even though ReadEventTypes would accept it.
        /// </summary>
        private static void ReadSystemEventTypes(ConfigurationInfo proxy, IEnumerable<EventTypeData> events)
        {
            var list = new List<SystemEventTypeInfo>();
            foreach (var eventType in events)
            {
                var sysEvent = new SystemEventTypeInfo
                {
                    EventTypeId = eventType.Id,
                    Name = eventType.Name,
                    Description = eventType.Description
                };

                switch (eventType.GeneratorType)
                {
                    case "Device":
                    case "RecorderPlugin":
                    case "DriverDevice":
                        sysEvent.EventSource = VideoOS.WebService.Common.ServerCommandService.EventSource.Device;
                        break;

                    case "External":
                        sysEvent.EventSource = VideoOS.WebService.Common.ServerCommandService.EventSource.External;
                        break;

                    case "DriverHardware":
                    case "Hardware":
                        sysEvent.EventSource = VideoOS.WebService.Common.ServerCommandService.EventSource.Hardware;
                        break;

                    case "Recorder":
                        sysEvent.EventSource = VideoOS.WebService.Common.ServerCommandService.EventSource.Recorder;
                        break;

                    case "Server":
                        sysEvent.EventSource = VideoOS.WebService.Common.ServerCommandService.EventSource.Server;
                        break;

                    case "System":
                    case "SystemDashboard":
                        sysEvent.EventSource = VideoOS.WebService.Common.ServerCommandService.EventSource.System;
                        break;

                    case "Timer":
                        sysEvent.EventSource = VideoOS.WebService.Common.ServerCommandService.EventSource.Timer;
                        break;

                    default:
                        sysEvent.EventSource = VideoOS.WebService.Common.ServerCommandService.EventSource.Undefined;
                        break;
                }

                list.Add(sysEvent);
            }

            proxy.SystemEventTypes = list.ToArray();
        }

        private static void ReadAlertTypes(ConfigurationInfo proxy)
        {
            var list = new List<AlertTypeInfo>();

            proxy.AlertTypes = list.ToArray();

            proxy.AlertTypeGroups = LoadAlertTypeGroups();
        }
   
        private static AlertTypeGroupInfo[] LoadAlertTypeGroups()
        {
            var allConfiguration = new AlertTypeGroupInfo
            {
                GroupId = System.Guid.Empty,
                Name = "All AlertTypes (Corporate)"
            };

            var allConfigurationAlertTypes = new List<Guid>();
            allConfiguration.AlertTypes = allConfigurationAlertTypes.ToArray();

            allConfiguration.AlertTypeGroups = [];
            return [allConfiguration];
        }


        /// <summary>
        /// Runs on a worker thread and projects each audio message to its id, name and description
        /// only.
        /// </summary>
        private static void ReadAudioMessages(IGeminiRequestContext requestContext, ConfigurationInfo proxy)
        {
            var messages = ConfigurationDataManager.FindAudioMessages(requestContext);
            proxy.AudioMessages = messages.Select(f => new AudioMessageInfo() { Id = f.Id, Name = f.Name, Description = f.Description }).ToArray();
        }

        /// <summary>
        /// Each link is kept only when both of its device ids are visible, so a mapping never names
        /// a device the client was not sent. Example: a link between visible camera X and hidden
        /// microphone Y is dropped.
        /// </summary>
        private static void ReadDeviceMappings(IGeminiRequestContext requestContext, ConfigurationInfo proxy, HashSet<Guid> visibilityCache)
        {
            var list = new List<DeviceMappingInfo>();

            foreach (var eventType in DeviceLinkData.QueryDeviceLinks(requestContext))
            {
                if (visibilityCache.Contains(eventType.IdDevice) && visibilityCache.Contains(eventType.IdDeviceLink))
                {
                    var deviceMappingInfo = new DeviceMappingInfo
                    {
                        DeviceA = eventType.IdDevice,
                        DeviceB = eventType.IdDeviceLink
                    };
                    list.Add(deviceMappingInfo);
                }
            }
            proxy.DeviceMappings = list.ToArray();
        }

        /// <summary>
        /// Only matrices the user can GENERIC_READ are listed. Matrix ids are strings, and new Guid
        /// throws FormatException for one that is not in a GUID format.
        /// </summary>
        private static void ReadMatrixMonitors(IGeminiRequestContext requestContext, ConfigurationInfo proxy)
        {
            var list = new List<MatrixMonitorInfo>();

            foreach (var matrix in MatrixViewData.QueryMatrixViews(requestContext))
            {
                if (requestContext.GetSecurityManagerService().HasObjectPermission(
                        requestContext,
                        SecurityNamespaceIdentifier.Matrix,
                        "GENERIC_READ",
                        matrix.Id))
                {
                    var viewInfo = new MatrixMonitorInfo
                    {
                        MatrixMonitorId = new Guid(matrix.Id),
                        DisplayName = matrix.Name
                    };
                    list.Add(viewInfo);
                }
            }
            proxy.MatrixMonitors = list.ToArray();
        }

        /// <summary>
        /// Reads the PTZ home setting once for all recorders and then chooses between the admin
        /// reader and the role-based reader. Failures from worker tasks arrive as
        /// ThreadPoolTaskExecuteException and are rethrown as their inner exception.
        /// </summary>
        private static void ReadRecorders(IGeminiRequestContext requestContext, ConfigurationInfo proxy, Guid[] recorderIds, bool isPublicRequest,
            HashSet<Guid> visibilityCache, bool includeStreams, bool isAdministrator, string[] roleIds, bool isEdgeStorageLicensed)
        {
            try
            {
                // A null setting converts to false, so PTZ home is then reported only for devices
                // that support it themselves.
                var useDefaultPresetAsPtzHome = Convert.ToBoolean(ServerInformation.GetSystemSetting(requestContext, SettingList.PtzUseDefaultPresetAsPtzHome), System.Globalization.CultureInfo.InvariantCulture);
                
                if (isAdministrator)
                {
                    ReadRecordersParallelAdmin(requestContext, proxy, recorderIds, isPublicRequest, visibilityCache, includeStreams, isEdgeStorageLicensed, useDefaultPresetAsPtzHome);
                }
                else
                {
                    ReadRecordersParallel(requestContext, proxy, recorderIds, isPublicRequest, visibilityCache, includeStreams, roleIds, isEdgeStorageLicensed, useDefaultPresetAsPtzHome);
                }
            }
            catch (ThreadPoolTaskExecuteException ex)
            {
                throw ex.InnerException!;
            }
        }

        /// <summary>
        /// Admin path: one task per enabled recorder, and each task runs its own device, track and
        /// metadata-type queries for that recorder. At most five tasks are pending at once. The
        /// result list follows task completion order, not query order.
        /// </summary>
        private static void ReadRecordersParallelAdmin(IGeminiRequestContext requestContext, ConfigurationInfo proxy, Guid[] recorderIds, bool isPublicRequest, HashSet<Guid> visibilityCache, bool includeStreams, bool isEdgeStorageLicensed, bool useDefaultPresetAsPtzHome)
        {
            List<RecorderInfo> recorderList = [];
            var threeSixtyPlugins = Load360LensPlugIns(requestContext);
            var externalPlugins = LoadExternalPlugIns(requestContext);
            var tasks = new List<ThreadPoolTask>();
            foreach (var recorder in RecorderData.QueryEnabledRecorders(requestContext, recorderIds))
            {
                var task = ThreadPoolTask.Create(
                    (state) =>
                    {
                        // The recorder arrives as the task state object, not through a captured
                        // loop variable.
                        var currentRecorder = state as RecorderData;
                        var recorderInfo = new RecorderInfo();
                        FillRecorderInfo(recorderInfo, currentRecorder, isPublicRequest);
                        var devices = DeviceData.QueryEnabledDevicesByRecorderAdmin(requestContext, recorderInfo.RecorderId);

                        // Tracks for every device of this recorder come from one query keyed by
                        // device id. FillTracks later indexes that dictionary directly.
                        var deviceTrackDictionaryByDevice = DeviceTrackData.QueryDeviceTracksByDeviceIds(requestContext, [.. devices.Select(d => d.Id)]);
                        var metadataTypesForMetadataDevices = MetadataTypeData.QueryMetadataInfoForEnabledDevicesByRecorderAdmin(requestContext, recorderInfo.RecorderId);
                        // true here is the isAdministrator argument, which makes every permission
                        // field true without calling the security manager.
                        FillRecorder(requestContext, recorderInfo, threeSixtyPlugins, externalPlugins, visibilityCache, includeStreams, true, isEdgeStorageLicensed, devices, deviceTrackDictionaryByDevice, metadataTypesForMetadataDevices, useDefaultPresetAsPtzHome);

                        // Tasks finish in any order, so additions to the shared list are
                        // serialized with a lock.
                        lock (recorderList)
                        {
                            recorderList.Add(recorderInfo);
                        }
                    }
                , recorder);
                tasks.Add(task);

                //Wait for task - to avoid spend to much memory and use to many sql connections
                if (tasks.Count > 4)
                {
                    // Once five tasks are pending, the loop blocks until at least one finishes and
                    // then removes every finished task. Example: after the fifth recorder's task
                    // starts, WaitAny returns when any one completes; if two are done, three
                    // remain and the loop starts the sixth.
                    var waitHandles = new List<System.Threading.WaitHandle>();
                    foreach (var tTask in tasks)
                    {
                        waitHandles.Add(tTask.WaitHandle);
                    }
                    // WaitHandle.WaitAny accepts at most 64 handles. The throttle keeps this list
                    // at five.
                    System.Threading.WaitHandle.WaitAny(waitHandles.ToArray());
                    foreach (var tTask in tasks.ToArray())
                    {
                        // Wait(0) checks without blocking. The loop walks a copy so finished tasks
                        // can be removed from the original list.
                        if (tTask.Wait(0))
                        {
                            tasks.Remove(tTask);
                        }
                    }
                }
            }
            // Wait for all the rest
            foreach (var tTask in tasks)
            {
                // All remaining tasks must complete before the list is copied into
                // proxy.Recorders, so no task can still add after the copy.
                tTask.Wait();
            }
            proxy.Recorders = [.. recorderList];
        }

        /// <summary>
        /// Role path: devices, tracks and metadata types for all recorders are queried once up
        /// front for the user's roles, and each task then only looks up its own recorder's slice. A
        /// recorder with no permitted devices still appears, with empty device lists. The five-task
        /// throttle matches the admin path.
        /// </summary>
        private static void ReadRecordersParallel(IGeminiRequestContext requestContext, ConfigurationInfo proxy, Guid[] recorderIds, bool isPublicRequest, HashSet<Guid> visibilityCache, bool includeStreams, string[] roleIds, bool isEdgeStorageLicensed, bool useDefaultPresetAsPtzHome)
        {
            List<RecorderInfo> recorderList = [];
            Dictionary<Guid, DeviceRecorderPlugin> threeSixtyPlugins = Load360LensPlugIns(requestContext);
            Dictionary<Guid, ExternalPluginsData> externalPlugins = LoadExternalPlugIns(requestContext);
            var tasks = new List<ThreadPoolTask>();

            var recorderDeviceDictionary = DeviceData.QueryEnabledDevicesByRoleId(requestContext, roleIds);
            // Track lookup covers every device of every recorder, flattened into one id list, so
            // all tasks share this single dictionary for reading.
            var deviceTrackDictionary = DeviceTrackData.QueryDeviceTracksByDeviceIds(requestContext, [.. recorderDeviceDictionary.Values.SelectMany(dd => dd).Select(d => d.Id)]);
            var recorderMetadataTypeDataDictionary = MetadataTypeData.QueryMetadataInfoForEnabledDevicesByRoleId(requestContext, roleIds);

            foreach (var currentRecorder in RecorderData.QueryEnabledRecorders(requestContext, recorderIds))
            {
                ThreadPoolTask task = ThreadPoolTask.Create(
                    (state) =>
                    {
                        RecorderData s = state as RecorderData;
                        // Missing dictionary entries become empty lists, so FillRecorder never
                        // receives null device or metadata collections.
                        if (!recorderDeviceDictionary.TryGetValue(currentRecorder.Id, out IEnumerable<DeviceData> devices))
                        {
                            devices = new List<DeviceData>();
                        }
                        if (!recorderMetadataTypeDataDictionary.TryGetValue(currentRecorder.Id, out IEnumerable<MetadataTypeData> metadataTypesForMetadataDevices))
                        {
                            metadataTypesForMetadataDevices = new List<MetadataTypeData>();
                        }

                        var recorderInfo = new RecorderInfo();
                        FillRecorderInfo(recorderInfo, s, isPublicRequest);

                        // false as isAdministrator makes every security flag come from a
                        // per-device permission check.
                        FillRecorder(requestContext, recorderInfo, threeSixtyPlugins, externalPlugins, visibilityCache, includeStreams, false, isEdgeStorageLicensed, devices, deviceTrackDictionary, metadataTypesForMetadataDevices, useDefaultPresetAsPtzHome);

                        lock (recorderList)
                        {
                            recorderList.Add(recorderInfo);
                        }
                    }

                , currentRecorder);
                tasks.Add(task);

                //Wait for task - to avoid spend to much memory and use to many sql connections
                if (tasks.Count > 4)
                {
                    // Same five-task throttle as the admin path: block until one task finishes,
                    // then remove all finished tasks.
                    var waitHandles = new List<System.Threading.WaitHandle>();
                    foreach (var tTask in tasks)
                    {
                        waitHandles.Add(tTask.WaitHandle);
                    }
                    System.Threading.WaitHandle.WaitAny(waitHandles.ToArray());
                    foreach (var tTask in tasks.ToArray())
                    {
                        if (tTask.Wait(0))
                        {
                            tasks.Remove(tTask);
                        }
                    }
                }
            }
            // Wait for all the rest
            foreach (var tTask in tasks)
            {
                // Every task is finished before the list is copied, so the result is complete.
                tTask.Wait();
            }
            proxy.Recorders = [.. recorderList];
        }

        /// <summary>
        /// Copies the recorder's identity, address, time zone and modification fields. For a public
        /// request the configured public URI replaces WebServerUri when it is non-empty; otherwise
        /// the internal URI is kept. XmlEncoding is always "utf-8".
        /// </summary>
        private static void FillRecorderInfo(RecorderInfo recorderInfo, RecorderData recorder, bool isPublicRequest)
        {
            recorderInfo.RecorderId = recorder.Id;
            recorderInfo.ServiceId = recorder.ServiceId;
            recorderInfo.Name = recorder.Name;
            recorderInfo.Description = recorder.Description;
            recorderInfo.HostName = recorder.HostName;
            recorderInfo.WebServerUri = recorder.WebServerUri;

            if (isPublicRequest)
            {
                // Configuration is cached, so just returned the cached value
                if (!string.IsNullOrEmpty(recorder.WebServerUriConfiguration))
                {
                    recorderInfo.WebServerUri = recorder.WebServerUriConfiguration;
                }
            }

            recorderInfo.TimeZoneName = recorder.TimeZoneName;
            recorderInfo.XmlEncoding = "utf-8";
            recorderInfo.LastModified = recorder.LastModified;
        }

        /// <summary>
        /// Maps device id to its enabled 360 lens plugin record. Dictionary.Add throws
        /// ArgumentException if two records share a device id. The Any check only skips the loop
        /// when the result is empty.
        /// </summary>
        internal static Dictionary<Guid, DeviceRecorderPlugin> Load360LensPlugIns(IGeminiRequestContext requestContext)
        {
            Dictionary<Guid, DeviceRecorderPlugin> retValue = [];

            var plugins = DeviceRecorderPlugin.QueryEnabledPluginsByType(requestContext, GlobalIDs.ImmerVisionPlugInGuid);
            if (plugins.Any() == true)
            {
                foreach (var plugin in plugins)
                {
                    retValue.Add(plugin.DeviceId, plugin);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Keyed by PluginId. ReadPanoramicLensSettings looks up the ImmerVision plugin data here.
        /// Duplicate plugin ids would throw ArgumentException from Add.
        /// </summary>
        internal static Dictionary<Guid, ExternalPluginsData> LoadExternalPlugIns(IGeminiRequestContext requestContext)
        {
            Dictionary<Guid, ExternalPluginsData> retValue = [];
            foreach (var plugin in ExternalPluginsData.QueryExternalServerPlugins(requestContext))
            {
                retValue.Add(plugin.PluginId, plugin);
            }
            return retValue;
        }

        /// <summary>
        /// Sorts a recorder's devices into per-type info lists and records each device id in the
        /// shared visibilityCache under a lock, since several recorder tasks write to it at once.
        /// Every device, whatever its type, is also grouped under its hardware id. That map makes
        /// ReadHardware list only hardware with at least one of these devices, each with exactly
        /// those device ids.
        /// </summary>
        private static void FillRecorder(IGeminiRequestContext requestContext, RecorderInfo recorderInfo, Dictionary<Guid, DeviceRecorderPlugin> threeSixtyPlugins,
                                         Dictionary<Guid, ExternalPluginsData> externalPlugins,HashSet<Guid> visibilityCache, bool includeStreams, bool isAdministrator, bool isEdgeStorageLicensed,
                                         IEnumerable<DeviceData> devices, Dictionary<Guid, IEnumerable<DeviceTrackData>> deviceTrackDictionary,
                                         IEnumerable<MetadataTypeData> metadataTypesForMetadataDevices, bool useDefaultPresetAsPtzHome)
        {
            var cameraList = new List<CameraInfo>();
            var inputList = new List<InputInfo>();
            var outputList = new List<OutputInfo>();
            var microphoneList = new List<MicrophoneInfo>();
            var speakerList = new List<SpeakerInfo>();
            var metadataDeviceList = new List<MetadataDeviceInfo>();

            var hardwareDevices = new Dictionary<Guid, List<Guid>>();

            foreach (var device in devices)
            {
                lock(visibilityCache)
                {
                    visibilityCache.Add(device.Id);
                }

                // Device types other than the six handled below are still made visible and still
                // counted for their hardware, but they get no info entry.
                var deviceType = RegisteredDeviceType.GetDeviceTypeEnum(device.DeviceType);

                if (deviceType == VideoOS.Common.Integration.Definition.DeviceTypeEnum.Camera)
                {
                    CameraInfo cameraInfo = new CameraInfo
                    {
                        RecorderId = recorderInfo.RecorderId
                    };
                    cameraInfo.Tracks = FillTracks(device, deviceTrackDictionary);
                    DeviceRecorderPlugin plugin = null;
                    // A camera without a 360 lens plugin leaves plugin null, which
                    // ReadPanoramicLensSettings treats as no panoramic lens.
                    threeSixtyPlugins.TryGetValue(device.Id, out plugin);
                    FillCameraDevice(requestContext, cameraInfo, device, plugin, externalPlugins, includeStreams, isAdministrator, isEdgeStorageLicensed, useDefaultPresetAsPtzHome);
                    cameraList.Add(cameraInfo);
                }
                else
                {
                    if (deviceType == VideoOS.Common.Integration.Definition.DeviceTypeEnum.Input)
                    {
                        InputInfo inputInfo = new InputInfo
                        {
                            RecorderId = recorderInfo.RecorderId
                        };

                        FillInputDevice(requestContext, inputInfo, device, isAdministrator);
                        inputList.Add(inputInfo);
                    }
                    else
                    {
                        if (deviceType == VideoOS.Common.Integration.Definition.DeviceTypeEnum.Output)
                        {
                            OutputInfo outputInfo = new OutputInfo
                            {
                                RecorderId = recorderInfo.RecorderId
                            };

                            FillOutputDevice(requestContext, outputInfo, device, isAdministrator);
                            outputList.Add(outputInfo);
                        }
                        else
                        {
                            if (deviceType == VideoOS.Common.Integration.Definition.DeviceTypeEnum.Microphone)
                            {
                                MicrophoneInfo microphoneInfo = new MicrophoneInfo
                                {
                                    RecorderId = recorderInfo.RecorderId
                                };

                                microphoneInfo.Tracks = FillTracks(device, deviceTrackDictionary);
                                FillMicrophoneDevice(requestContext, microphoneInfo, device, isAdministrator, isEdgeStorageLicensed);
                                microphoneList.Add(microphoneInfo);
                            }
                            else
                            {
                                if (deviceType == VideoOS.Common.Integration.Definition.DeviceTypeEnum.Speaker)
                                {
                                    SpeakerInfo speakerInfo = new SpeakerInfo
                                    {
                                        RecorderId = recorderInfo.RecorderId
                                    };

                                    speakerInfo.Tracks = FillTracks(device, deviceTrackDictionary);
                                    FillSpeakerDevice(requestContext, speakerInfo, device, isAdministrator, isEdgeStorageLicensed);
                                    speakerList.Add(speakerInfo);
                                }
                                else
                                {
                                    if (deviceType == VideoOS.Common.Integration.Definition.DeviceTypeEnum.Metadata)
                                    {
                                        MetadataDeviceInfo metadataDeviceInfo = new MetadataDeviceInfo
                                        {
                                            RecorderId = recorderInfo.RecorderId
                                        };

                                        metadataDeviceInfo.Tracks = FillTracks(device, deviceTrackDictionary);
                                        // Metadata types for the whole recorder are filtered to
                                        // this device. A device with none gets an empty
                                        // MetadataTypes array.
                                        var metadataTypes = metadataTypesForMetadataDevices.Where(m => m.DeviceId == device.Id).ToArray();
                                        FillMetadataDevice(requestContext, metadataDeviceInfo, device, metadataTypes, isAdministrator, isEdgeStorageLicensed);
                                        metadataDeviceList.Add(metadataDeviceInfo);
                                    }
                                }
                            }
                        }
                    }
                }

                // Example: devices D1 and D2 on hardware H give {H:[D1, D2]}, so H is returned
                // with DeviceIds [D1, D2].
                if (!hardwareDevices.TryGetValue(device.HardwareId, out var devicesList))
                {
                    devicesList = [];
                    hardwareDevices.Add(device.HardwareId, devicesList);
                }

                devicesList.Add(device.Id);
            }

            recorderInfo.Cameras = cameraList.ToArray();
            recorderInfo.Inputs = inputList.ToArray();
            recorderInfo.Outputs = outputList.ToArray();
            recorderInfo.Microphones = microphoneList.ToArray();
            recorderInfo.Speakers = speakerList.ToArray();
            recorderInfo.MetadataDevices = metadataDeviceList.ToArray();
            // Hardware is queried by the keys of this map, so only hardware that owns at least one
            // enabled device of this recorder is read.
            recorderInfo.Hardware = ReadHardware(requestContext, hardwareDevices.Keys, hardwareDevices);
        }

        private static VideoOS.WebService.Common.ServerCommandService.TrackInfo[] FillTracks(DeviceData device, Dictionary<Guid, IEnumerable<DeviceTrackData>> deviceTrackDictionary)
        {
            //If device marked as having Edge Storage.
            //Skip filling in device tracks. We want all new clients to depricate DeviceTrackInfo.
            //We want legacy clients to query device tracks through older methods.
            if (device.EdgestoragePlaybackEnabled)
            {
                return null;
            }

            var trackInfo = new List<VideoOS.WebService.Common.ServerCommandService.TrackInfo>();

            // The indexer throws KeyNotFoundException if the device has no track entry. The Single
            // calls below throw unless there is exactly one primary track and, when merging,
            // exactly one edge track.
            var trackDataList = deviceTrackDictionary[device.Id];

            var primaryTrack = trackDataList.Single(t => t.IsPrimary);
            if (primaryTrack.MergeEdge) //Only add an edge track if the device is configured to play back from edge storage
            {
                trackInfo.Add(new VideoOS.WebService.Common.ServerCommandService.TrackInfo() { TrackId = trackDataList.Single(t => t.IsEdge).TrackId, Edge = true });
            }
            // When the edge track is present it is listed before the primary, giving [edge,
            // primary]. Otherwise the array holds only the primary track.
            trackInfo.Add(new VideoOS.WebService.Common.ServerCommandService.TrackInfo() { TrackId = primaryTrack.TrackId, Edge = false });
            return trackInfo.ToArray();
        }

        /// <summary>
        /// Copies the fields shared by every device kind. Each Fill*Device method calls it first.
        /// </summary>
        private static void FillDevice(DeviceInfo deviceInfo, DeviceData device)
        {
            deviceInfo.HardwareId = device.HardwareId;
            deviceInfo.DeviceId = device.Id;
            deviceInfo.Name = device.Name;
            deviceInfo.Description = device.Description;
            deviceInfo.Shortcut = device.Shortcut;
            deviceInfo.DeviceIndex = device.DeviceIndex;
            deviceInfo.GisPoint = device.GisPoint;
            deviceInfo.ShortName = device.ShortName;
            deviceInfo.Icon = device.Icon;
            deviceInfo.CoverageDirection = device.CoverageDirection;
            deviceInfo.CoverageDepth = device.CoverageDepth;
            deviceInfo.CoverageFieldOfView = device.CoverageFieldOfView;
        }

        /// <summary>
        /// Order matters here. EdgeStorageSupported must be set before FillCameraSecurity reads it
        /// for RetrieveEdgeRecordings, and FillCameraPtzSettings must create PtzSettings before
        /// ReadPresets writes presets into it.
        /// </summary>
        private static void FillCameraDevice(IGeminiRequestContext requestContext, CameraInfo cameraInfo, DeviceData device, DeviceRecorderPlugin threeSixtyPlugin, Dictionary<Guid, ExternalPluginsData> externalPlugins, bool includeStreams, bool isAdministrator, bool isEdgeStorageLicensed, bool useDefaultPresetAsPtzHome)
        {
            DeviceSettingUtilities deviceSettingUtils = new DeviceSettingUtilities(device.Settings);

            FillDevice(cameraInfo, device);
            // Minutes are converted to seconds, so 5 becomes 300. When the manual timeout is off
            // the value is 0.
            cameraInfo.StopManualRecordingSeconds = device.ManualTimeoutEnabled ? device.ManualTimeoutMinutes * 60 : 0;
            //edge storage supported means it can retrieve edge
            cameraInfo.EdgeStorageSupported = deviceSettingUtils.IsEdgeStorageSupported && !device.EdgestoragePlaybackEnabled && isEdgeStorageLicensed;
            // Supported and Playback never both hold. A device already playing back from edge
            // storage reports Supported false, and without the EdgeStorage license both are false.
            cameraInfo.EdgeStoragePlayback = device.EdgestoragePlaybackEnabled && isEdgeStorageLicensed;
            // Streams stay unset unless LiveMultiStreaming is licensed.
            if (includeStreams == true)
            {
                cameraInfo.Streams = ReadStreams(device);
            }

            FillCameraSecurity(requestContext, cameraInfo, device.Id.ToString(), isAdministrator);
            FillCameraPtzSettings(cameraInfo, deviceSettingUtils, useDefaultPresetAsPtzHome);

            // Defaults
            cameraInfo.IpixSettings = new IpixInfo();
            cameraInfo.PanoramicLensSettings = new PanoramicLensInfo();
            // PTZ cameras get presets. Non-PTZ cameras are checked for a panoramic lens instead,
            // so a PTZ camera keeps the default PanoramicLensInfo created above.
            if (deviceSettingUtils.IsPtzEnabled == true)
            {
                ReadPresets(cameraInfo.PtzSettings, device);
            }
            else
            {
                ReadPanoramicLensSettings(cameraInfo.PanoramicLensSettings, threeSixtyPlugin, externalPlugins);
            }
            cameraInfo.MulticastEnabled = device.MulticastEnabled;
        }

        /// <summary>
        /// For administrators the || short-circuits, so every flag is true without any permission
        /// call. Several flags share one permission: ExportAvi, ExportJpeg and ExportDatabase all
        /// use EXPORT, and ManagePresets and ManagePatrollingProfiles both use MANAGE_PTZ_PRESET.
        /// RetrieveEdgeRecordings also requires EdgeStorageSupported, so it is false even for
        /// administrators on devices without that support.
        /// </summary>
        private static void FillCameraSecurity(IGeminiRequestContext requestContext, CameraInfo cameraInfo, string deviceId, bool isAdministrator)
        {
            cameraInfo.CameraSecurity = new CameraSecurityInfo
            {
                Live = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "VIEW_LIVE", deviceId, false),
                Browse = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "PLAYBACK", deviceId, false),
                ExportAvi = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "EXPORT", deviceId, false),
                ExportJpeg = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "EXPORT", deviceId, false),
                SmartSearch = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "SMARTSEARCH", deviceId, false),
                GetSequences = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "READ_SEQUENCES", deviceId, false),
                ExportDatabase = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "EXPORT", deviceId, false),
                StartRecording = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "START_MANUAL_RECORDING", deviceId, false),
                StopRecording = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "STOP_MANUAL_RECORDING", deviceId, false),
                BookmarkView = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "READ_BOOKMARKS", deviceId, false),
                BookmarkAdd = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "CREATE_BOOKMARKS", deviceId, false),
                BookmarkEdit = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "EDIT_BOOKMARKS", deviceId, false),
                BookmarkDelete = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "DELETE_BOOKMARKS", deviceId, false),
                RetentionView = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "READ_EVIDENCE_LOCK", deviceId, false),
                RetentionCreate = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "CREATE_EVIDENCE_LOCK", deviceId, false),
                RetentionRemove = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "DELETE_EVIDENCE_LOCK", deviceId, false),
                RestrictedMediaView = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "READ_RESTRICTIONS", deviceId, false),
                RestrictedMediaCreate = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "CREATE_RESTRICTIONS", deviceId, false),
                RestrictedMediaRemove = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "DELETE_RESTRICTIONS", deviceId, false),
                PtzSecurity = new PtzSecurityInfo
                {
                    ManualControl = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "PTZ_CONTROL", deviceId, false),
                    PresetControl = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "ACTIVATE_PTZ_PRESET", deviceId, false),
                    ReserveControl = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "RESERVE_PTZ_SESSION", deviceId, false),
                },
                ManagePresets = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "MANAGE_PTZ_PRESET", deviceId, false),
                ManagePatrollingProfiles = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "MANAGE_PTZ_PRESET", deviceId, false),
                ManagePresetLocks = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "MANAGE_LOCK_PTZ_PRESET", deviceId, false),
                RetrieveEdgeRecordings = cameraInfo.EdgeStorageSupported && (isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "READ_REMOTE_RECORDINGS", deviceId, false))
            };
        }

        /// <summary>
        /// With PTZ disabled, PtzEnabled keeps its default and Capabilities becomes an empty array.
        /// Home counts as supported when either the system-wide default-preset setting is on or the
        /// device reports home support. Presets are editable when absolute presets with a queryable
        /// position exist, or when internal presets exist.
        /// </summary>
        private static void FillCameraPtzSettings(CameraInfo cameraInfo, DeviceSettingUtilities deviceSettingUtils, bool useDefaultPresetAsPtzHome)
        {
            List<CapabilityInfo> capabilityList = new List<CapabilityInfo>();

            cameraInfo.PtzSettings = new PtzInfo();
            if (deviceSettingUtils.IsPtzEnabled == true)
            {
                cameraInfo.PtzSettings.PtzEnabled = true;
                DevicePtzSupport deviceCapabilities = deviceSettingUtils.PtzSupport;
                cameraInfo.PtzSettings.IsCenterOnPositionInViewSupported = deviceCapabilities.CenterOnPositionInView;
                cameraInfo.PtzSettings.IsPtzCenterAndZoomToRectangleSupported = deviceCapabilities.CenterAndZoomToRectangle;
                cameraInfo.PtzSettings.IsPtzHomeSupported = useDefaultPresetAsPtzHome || deviceCapabilities.Home;
                cameraInfo.PtzSettings.IsPtzDiagonalSupported = deviceCapabilities.Diagonal;
                if (deviceSettingUtils.PresetConfiguration != null)
                {
                    cameraInfo.PtzSettings.EditPreset = (deviceSettingUtils.PresetConfiguration.HasAbsolutePresets &&
                                                            deviceSettingUtils.PresetConfiguration.Absolute.CanQueryPosition) ||
                                                           deviceSettingUtils.PresetConfiguration.HasInternalPresets;
                }
                else
                {
                    cameraInfo.PtzSettings.EditPreset = false;
                }

                foreach (PtzSetting setting in deviceSettingUtils.PtzControls)
                {
                    CapabilityInfo cap = new CapabilityInfo
                    {
                        CapabilityId = new Guid(setting.TypeId),
                        Name = setting.SettingName,
                        Absolute = setting.Absolute,
                        Relative = setting.Relative,
                        Automatic = setting.Automatic,
                        Start = setting.Start,
                        Stop = setting.Stop,
                        Speed = setting.Speed
                    };
                    capabilityList.Add(cap);
                }
            }

            cameraInfo.PtzSettings.Capabilities = capabilityList.ToArray();
        }

        /// <summary>
        /// Inputs expose a single permission, GENERIC_READ on the Input namespace.
        /// </summary>
        private static void FillInputDevice(IGeminiRequestContext requestContext, InputInfo inputInfo, DeviceData device, bool isAdministrator)
        {
            FillDevice(inputInfo, device);
            inputInfo.InputSecurity = new InputSecurityInfo
            {
                ReadInput = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Input, "GENERIC_READ", device.Id.ToString(), false)
            };
        }

        /// <summary>
        /// Outputs expose a single permission, ACTIVATE on the Output namespace.
        /// </summary>
        private static void FillOutputDevice(IGeminiRequestContext requestContext, OutputInfo outputInfo, DeviceData device, bool isAdministrator)
        {
            FillDevice(outputInfo, device);
            outputInfo.OutputSecurity = new OutputSecurityInfo
            {
                Activate = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Output, "ACTIVATE", device.Id.ToString(), false)
            };
        }

        /// <summary>
        /// Uses the same edge-storage and manual-timeout rules as cameras, with LISTEN as the live
        /// permission. RetrieveEdgeRecordings reads EdgeStorageSupported, so it must stay after
        /// that assignment.
        /// </summary>
        private static void FillMicrophoneDevice(IGeminiRequestContext requestContext, MicrophoneInfo microphoneInfo, DeviceData device, bool isAdministrator, bool isEdgeStorageLicensed)
        {
            DeviceSettingUtilities deviceSettingUtils = new DeviceSettingUtilities(device.Settings);
            FillDevice(microphoneInfo, device);
            microphoneInfo.StopManualRecordingSeconds = device.ManualTimeoutEnabled ? device.ManualTimeoutMinutes * 60 : 0;
            //edge storage supported means it can retrieve edge
            microphoneInfo.EdgeStorageSupported = isEdgeStorageLicensed && deviceSettingUtils.IsEdgeStorageSupported && !device.EdgestoragePlaybackEnabled;
            microphoneInfo.EdgeStoragePlayback = isEdgeStorageLicensed && device.EdgestoragePlaybackEnabled;
            microphoneInfo.MulticastEnabled = device.MulticastEnabled;

            string deviceId = device.Id.ToString();

            microphoneInfo.MicrophoneSecurity = new MicrophoneSecurityInfo
            {
                Live = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "LISTEN", deviceId, false),
                Browse = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "PLAYBACK", deviceId, false),
                GetSequences = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "READ_SEQUENCES", deviceId, false),
                ExportDatabase = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "EXPORT", deviceId, false),
                BookmarkView = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "READ_BOOKMARKS", deviceId, false),
                BookmarkAdd = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "CREATE_BOOKMARKS", deviceId, false),
                BookmarkEdit = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "EDIT_BOOKMARKS", deviceId, false),
                BookmarkDelete = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "DELETE_BOOKMARKS", deviceId, false),
                RetentionView = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "READ_EVIDENCE_LOCK", deviceId, false),
                RetentionCreate = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "CREATE_EVIDENCE_LOCK", deviceId, false),
                RetentionRemove = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "DELETE_EVIDENCE_LOCK", deviceId, false),
                RestrictedMediaView = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "READ_RESTRICTIONS", deviceId, false),
                RestrictedMediaCreate = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "CREATE_RESTRICTIONS", deviceId, false),
                RestrictedMediaRemove = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "DELETE_RESTRICTIONS", deviceId, false),
                RetrieveEdgeRecordings = microphoneInfo.EdgeStorageSupported && (isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "READ_REMOTE_RECORDINGS", deviceId, false)),
                StartRecording = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "START_MANUAL_RECORDING", deviceId, false),
                StopRecording = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, "STOP_MANUAL_RECORDING", deviceId, false),
            };
        }

        /// <summary>
        /// Same shape as the microphone method, plus a Speak flag from the SPEAK permission.
        /// </summary>
        private static void FillSpeakerDevice(IGeminiRequestContext requestContext, SpeakerInfo speakerInfo, DeviceData device, bool isAdministrator, bool isEdgeStorageLicensed)
        {
            DeviceSettingUtilities deviceSettingUtils = new DeviceSettingUtilities(device.Settings);
            FillDevice(speakerInfo, device);
            speakerInfo.StopManualRecordingSeconds = device.ManualTimeoutEnabled ? device.ManualTimeoutMinutes * 60 : 0;
            //edge storage supported means it can retrieve edge
            speakerInfo.EdgeStorageSupported = isEdgeStorageLicensed && deviceSettingUtils.IsEdgeStorageSupported && !device.EdgestoragePlaybackEnabled;
            speakerInfo.EdgeStoragePlayback = isEdgeStorageLicensed && device.EdgestoragePlaybackEnabled;
            speakerInfo.MulticastEnabled = device.MulticastEnabled;


            string deviceId = device.Id.ToString();

            speakerInfo.SpeakerSecurity = new SpeakerSecurityInfo
            {
                Live = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "LISTEN", deviceId, false),
                Browse = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "PLAYBACK", deviceId, false),
                Speak = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "SPEAK", deviceId, false),
                GetSequences = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "READ_SEQUENCES", deviceId, false),
                ExportDatabase = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "EXPORT", deviceId, false),
                BookmarkView = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "READ_BOOKMARKS", deviceId, false),
                BookmarkAdd = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "CREATE_BOOKMARKS", deviceId, false),
                BookmarkEdit = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "EDIT_BOOKMARKS", deviceId, false),
                BookmarkDelete = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "DELETE_BOOKMARKS", deviceId, false),
                RetentionView = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "READ_EVIDENCE_LOCK", deviceId, false),
                RetentionCreate = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "CREATE_EVIDENCE_LOCK", deviceId, false),
                RetentionRemove = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "DELETE_EVIDENCE_LOCK", deviceId, false),
                RestrictedMediaView = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "READ_RESTRICTIONS", deviceId, false),
                RestrictedMediaCreate = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "CREATE_RESTRICTIONS", deviceId, false),
                RestrictedMediaRemove = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "DELETE_RESTRICTIONS", deviceId, false),
                RetrieveEdgeRecordings = speakerInfo.EdgeStorageSupported && (isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "READ_REMOTE_RECORDINGS", deviceId, false)),
                StartRecording = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "START_MANUAL_RECORDING", deviceId, false),
                StopRecording = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, "STOP_MANUAL_RECORDING", deviceId, false),
            };
        }

        /// <summary>
        /// Same rules as microphones, but LIVE is the live permission and there are no bookmark
        /// flags. Each metadata type's ValidTime comes from the device settings, looked up by the
        /// device index and the type's item index.
        /// </summary>
        private static void FillMetadataDevice(IGeminiRequestContext requestContext, MetadataDeviceInfo metadataDeviceInfo, DeviceData device, MetadataTypeData[] metadataTypes, bool isAdministrator, bool isEdgeStorageLicensed)
        {
            DeviceSettingUtilities deviceSettingUtils = new DeviceSettingUtilities(device.Settings);
            FillDevice(metadataDeviceInfo, device);
            metadataDeviceInfo.StopManualRecordingSeconds = device.ManualTimeoutEnabled ? (device.ManualTimeoutMinutes * 60) : 0;
            //edge storage supported means it can retrieve edge
            metadataDeviceInfo.EdgeStorageSupported = isEdgeStorageLicensed && deviceSettingUtils.IsEdgeStorageSupported && !device.EdgestoragePlaybackEnabled;
            metadataDeviceInfo.EdgeStoragePlayback = isEdgeStorageLicensed && device.EdgestoragePlaybackEnabled;
            metadataDeviceInfo.MulticastEnabled = device.MulticastEnabled;

            string sid = device.Id.ToString();
            metadataDeviceInfo.MetadataDeviceSecurity = new MetadataDeviceSecurityInfo
            {
                Live = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "LIVE", sid, false),
                Browse = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "PLAYBACK", sid, false),
                GetSequences = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "READ_SEQUENCES", sid, false),
                ExportDatabase = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "EXPORT", sid, false),
                RetentionView = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "READ_EVIDENCE_LOCK", sid, false),
                RetentionCreate = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "CREATE_EVIDENCE_LOCK", sid, false),
                RetentionRemove = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "DELETE_EVIDENCE_LOCK", sid, false),
                RestrictedMediaView = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "READ_RESTRICTIONS", sid, false),
                RestrictedMediaCreate = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "CREATE_RESTRICTIONS", sid, false),
                RestrictedMediaRemove = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "DELETE_RESTRICTIONS", sid, false),
                RetrieveEdgeRecordings = metadataDeviceInfo.EdgeStorageSupported && (isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "READ_REMOTE_RECORDINGS", sid, false)),
                StartRecording = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "START_MANUAL_RECORDING", sid, false),
                StopRecording = isAdministrator || requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, "STOP_MANUAL_RECORDING", sid, false),
            };
            // The array is sized to the filtered types, so a device without metadata types gets a
            // zero-length array, not null.
            metadataDeviceInfo.MetadataTypes = new MetadataTypeInfo[metadataTypes.Length];
            for (int j = 0; j < metadataTypes.Length; j++)
            {
                var metadataType = metadataTypes[j];
                var metadataTypeInfo = new MetadataTypeInfo();

                metadataTypeInfo.Id = metadataType.Id;
                metadataTypeInfo.Name = metadataType.Name;
                metadataTypeInfo.DisplayId = metadataType.DisplayId;
                metadataTypeInfo.DisplayName = metadataType.DisplayName;
                metadataTypeInfo.ValidTime = deviceSettingUtils.GetValidTime(device.DeviceIndex, metadataType.ItemIndex);

                metadataDeviceInfo.MetadataTypes[j] = metadataTypeInfo;
            }
        }

        /// <summary>
        /// Interconnected is true when the Subtypes.Interconnected flag is set. DeviceIds is the
        /// array passed in, not queried here.
        /// </summary>
        private static void FillHardware(HardwareInfo hardwareInfo, HardwareData hardwareData, System.Guid[] hardwareDevices)
        {
            hardwareInfo.HardwareId = hardwareData.Id;
            hardwareInfo.DeviceIds = hardwareDevices;
            hardwareInfo.RecorderId = hardwareData.RecorderId;
            hardwareInfo.Name = hardwareData.Name;
            hardwareInfo.Description = hardwareData.Description;
            hardwareInfo.Interconnected = hardwareData.Subtype.HasFlag(Subtypes.Interconnected);
            hardwareInfo.Uri = hardwareData.Uri;
            hardwareInfo.LastModified = hardwareData.LastModified;
        }

        /// <summary>
        /// Works in two modes. With a device map, from FillRecorder, each hardware takes its device
        /// ids from the map. With null, from GetConfigurationHardware, the ids are queried for each
        /// hardware. Hardware whose device list is missing or empty is dropped; for example, in the
        /// null mode, hardware H2 with no devices is left out.
        /// </summary>
        private static HardwareInfo[] ReadHardware(IGeminiRequestContext requestContext, IEnumerable<Guid> hardwareIds, Dictionary<Guid, List<Guid>> hardwareDeviceIds)
        {
            var hardware = HardwareData.QueryHardwareByIds(requestContext, [.. hardwareIds]);
            List<HardwareInfo> list = [];
            foreach (var h in hardware)
            {
                List<Guid> hardwareDevices = null;
                if (hardwareDeviceIds != null)
                {
                    hardwareDeviceIds.TryGetValue(h.Id, out hardwareDevices);
                }
                else
                {
                    hardwareDevices = new List<Guid>(DeviceData.QueryDeviceIdsByHardware(requestContext, h.Id));
                }
                if (hardwareDevices != null && hardwareDevices.Count() > 0)
                {
                    var hardwareInfo = new HardwareInfo();
                    FillHardware(hardwareInfo, h, [.. hardwareDevices]);
                    list.Add(hardwareInfo);
                }
            }
            return [.. list];
        }

        /// <summary>
        /// Only streams marked LiveFeed are listed, and Default marks the live default stream. Null
        /// or empty stream XML gives an empty array.
        /// </summary>
        private static StreamInfo[] ReadStreams(DeviceData device)
        {
            List<StreamInfo> list = [];
            if (!string.IsNullOrEmpty(device.Streams))
            {
                StreamsConfiguration streams = new StreamsConfiguration();
                streams.LoadXml(device.Streams);
                foreach (var stream in streams)
                {
                    if (stream.LiveFeed == false)
                    {
                        continue;
                    }

                    StreamInfo streamInfo = new StreamInfo
                    {
                        StreamId = stream.StreamReferenceId,
                        Name = stream.Name,
                        Default = stream.LiveDefault
                    };

                    list.Add(streamInfo);
                }
            }

            return [.. list];
        }

        /// <summary>
        /// Numbered presets show their number after the name: Name "Gate" with Number 3 gives "Gate
        /// [#3]". Null or empty preset XML yields an empty array, not null.
        /// </summary>
        private static void ReadPresets(PtzInfo ptzInfo, DeviceData device)
        {
            List<PresetInfo> presets = [];

            if (!string.IsNullOrEmpty(device.Presets))
            {
                var presetCollection = PtzPresetCollection.FromXml(device.Presets);

                foreach (var preset in presetCollection)
                {
                    PresetInfo presetInfo = new PresetInfo();

                    if (preset.IsNumbered)
                    {
                        presetInfo.Name = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{1} [#{0}]", preset.Number, preset.Name);
                    }
                    else
                    {
                        presetInfo.Name = preset.Name;
                    }

                    presetInfo.Id = preset.Id;
                    presetInfo.Position = new PositionInfo
                    {
                        Pan = preset.PtzArgs.Pan,
                        Tilt = preset.PtzArgs.Tilt,
                        Zoom = preset.PtzArgs.Zoom
                    };
                    presetInfo.Locked = preset.Locked;
                    presets.Add(presetInfo);
                }
            }
            ptzInfo.Presets = [.. presets];
        }

        /// <summary>
        /// PanoramicLensEnabled starts false. It is set only when the plugin is enabled and, for
        /// ImmerVision, when the plugin data is loaded and the registered lens number resolves to a
        /// lens profile. Generic dewarp reports type "generic" with a fixed 180 field of view and
        /// empty lens strings. A plugin id matching neither branch leaves the lens disabled.
        /// </summary>
        private static void ReadPanoramicLensSettings(PanoramicLensInfo panoramicLensInfo, DeviceRecorderPlugin threeSixtyPlugin, Dictionary<Guid, ExternalPluginsData> externalPlugins)
        {
            panoramicLensInfo.PanoramicLensEnabled = false;

            if (threeSixtyPlugin != null)
            {
                if (threeSixtyPlugin.RecorderPluginId == VideoOS.Common.Integration.Drivers.GlobalIDs.GenericDewarpPluginGuid)
                {
                    GenericDewarpSettings genericSettings = GenericDewarpSettings.FromXml(threeSixtyPlugin.Settings);
                    if (!genericSettings.Enabled)
                    {
                        // No settings available
                        return;
                    }

                    panoramicLensInfo.PanoramicLensEnabled = genericSettings.Enabled;
                    panoramicLensInfo.CameraMount = WebApiConvert.ToString(genericSettings.Position);
                    panoramicLensInfo.PanoramicLensType = "generic";
                    panoramicLensInfo.ImmerVision = new ImmerVisionInfo()
                    {
                        LensProfileRpl = "",
                        LensProfileName = "",
                        LensProfileData = "",
                        LensProfileFieldOfView = 180
                    };
                }
                else if (threeSixtyPlugin.RecorderPluginId == VideoOS.Common.Integration.Drivers.GlobalIDs.ImmerVisionPlugInGuid)
                {
                    ImmerVisionSettings ivSettings = ImmerVisionSettings.FromXml(threeSixtyPlugin.Settings);
                    if (ivSettings.Enabled == false)
                        return;

                    // ImmerVision lens profiles come from the external plugin's data. Without that
                    // plugin entry the camera reports no panoramic lens even when its settings are
                    // enabled.
                    if (!externalPlugins.ContainsKey(VideoOS.Common.Integration.Drivers.GlobalIDs.ImmerVisionPlugInGuid))
                        return;

                    ImmerVisionWrapper wrapper = new ImmerVisionWrapper(externalPlugins[VideoOS.Common.Integration.Drivers.GlobalIDs.ImmerVisionPlugInGuid].Data);
                    // An unknown lens number leaves every field at its disabled default instead of
                    // failing the request.
                    if (wrapper.TryGetLensProfile(ivSettings.RegisteredPanomorphLensNumber, out LensProfile foundLensProfile))
                    {
                        panoramicLensInfo.PanoramicLensEnabled = ivSettings.Enabled;
                        panoramicLensInfo.CameraMount = WebApiConvert.ToString(ivSettings.Position);
                        panoramicLensInfo.PanoramicLensType = "immervision";
                        panoramicLensInfo.ImmerVision = new ImmerVisionInfo()
                        {
                            LensProfileRpl = foundLensProfile.RegisteredPanomorphLensNumber,
                            LensProfileName = foundLensProfile.Name,
                            LensProfileData = string.Empty,
                            LensProfileFieldOfView = ivSettings.FieldOfView
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Each Read*Groups method fills one proxy property. The string argument is the same label
        /// ReadDeviceGroups used to bucket that type.
        /// </summary>
        private static void ReadCameraGroups(ConfigurationInfo proxy, HashSet<Guid> visibilityCache, Dictionary<Guid, List<DeviceGroupData>> devices, Dictionary<Guid, IEnumerable<Guid>> members)
        {
            proxy.CameraGroups = CreateGroupInfoArray<CameraGroupInfo>("Camera", visibilityCache, devices, members);
        }

        private static void ReadInputGroups(ConfigurationInfo proxy, HashSet<Guid> visibilityCache, Dictionary<Guid, List<DeviceGroupData>> devices, Dictionary<Guid, IEnumerable<Guid>> members)
        {
            proxy.InputGroups = CreateGroupInfoArray<InputGroupInfo>("Input", visibilityCache, devices, members);
        }

        private static void ReadOutputGroups(ConfigurationInfo proxy, HashSet<Guid> visibilityCache, Dictionary<Guid, List<DeviceGroupData>> devices, Dictionary<Guid, IEnumerable<Guid>> members)
        {
            proxy.OutputGroups = CreateGroupInfoArray<OutputGroupInfo>("Output", visibilityCache, devices, members);
        }

        private static void ReadMicrophoneGroups(ConfigurationInfo proxy, HashSet<Guid> visibilityCache, Dictionary<Guid, List<DeviceGroupData>> devices, Dictionary<Guid, IEnumerable<Guid>> members)
        {
            proxy.MicrophoneGroups = CreateGroupInfoArray<MicrophoneGroupInfo>("AudioInput", visibilityCache, devices, members);
        }

        private static void ReadSpeakerGroups(ConfigurationInfo proxy, HashSet<Guid> visibilityCache, Dictionary<Guid, List<DeviceGroupData>> devices, Dictionary<Guid, IEnumerable<Guid>> members)
        {
            proxy.SpeakerGroups = CreateGroupInfoArray<SpeakerGroupInfo>("AudioOutput", visibilityCache, devices, members);
        }

        private static void ReadMetadataDeviceGroups(ConfigurationInfo proxy, HashSet<Guid> visibilityCache, Dictionary<Guid, List<DeviceGroupData>> devices, Dictionary<Guid, IEnumerable<Guid>> members)
        {
            proxy.MetadataDeviceGroups = CreateGroupInfoArray<MetadataDeviceGroupInfo>("Metadata", visibilityCache, devices, members);
        }

        /// <summary>
        /// Top-level groups are the ones bucketed under Guid.Empty. Each is built recursively and
        /// kept only if LoadDeviceGroups reports visible content somewhere below it. With no
        /// Guid.Empty bucket, the result is an empty array.
        /// </summary>
        private static T[] CreateGroupInfoArray<T>(string deviceType, HashSet<Guid> visibilityCache, Dictionary<Guid, List<DeviceGroupData>> devices, Dictionary<Guid, IEnumerable<Guid>> members) where T : GroupInfo, new()
        {
            var groupInfoList = new List<T>();
            if (devices.TryGetValue(Guid.Empty, out var groupXmls))
            {
                foreach (var groupXml in groupXmls)
                {
                    T groupInfo = new T();
                    groupInfo.GroupId = groupXml.Id;
                    groupInfo.Name = groupXml.Name;
                    groupInfo.Description = groupXml.Description;
                    if (LoadDeviceGroups(groupInfo, groupXml, deviceType, visibilityCache, devices, members))
                    {
                        groupInfoList.Add(groupInfo);
                    }
                }
            }
            return [.. groupInfoList];
        }

        /// <summary>
        /// Works depth-first: children are built first, and a child survives only if it has visible
        /// devices or surviving children. Then the group's own members are filtered by
        /// visibilityCache. Example: A has no members and its child B holds visible camera X, so A
        /// is kept with Cameras [] and CameraGroups [B]. If X is not visible, B and A are both
        /// dropped.
        /// </summary>
        private static bool LoadDeviceGroups<T>(T groupInfo, DeviceGroupData deviceGroup, string deviceType, HashSet<Guid> visibilityCache, Dictionary<Guid, List<DeviceGroupData>> devices, Dictionary<Guid, IEnumerable<Guid>> members) where T : GroupInfo, new()
        {
            var deviceSubGroupInfoList = new List<T>();
            var deviceIdsList = new List<Guid>();

            if (devices.TryGetValue(deviceGroup.Id, out var groupXmls))
            {
                foreach (var groupXml in groupXmls)
                {
                    T subGroupInfo = new T();
                    subGroupInfo.GroupId = groupXml.Id;
                    subGroupInfo.Name = groupXml.Name;
                    subGroupInfo.Description = groupXml.Description;
                    if (LoadDeviceGroups(subGroupInfo, groupXml, deviceType, visibilityCache, devices, members))
                    {
                        deviceSubGroupInfoList.Add(subGroupInfo);
                    }
                }
            }
            // Members are matched by group id only. A device id absent from visibilityCache is
            // skipped silently.
            if (members.TryGetValue(deviceGroup.Id, out var deviceList))
            {
                foreach (Guid id in deviceList)
                {
                    if (visibilityCache.Contains(id))
                    {
                        deviceIdsList.Add(id);
                    }
                }
            }
            // The as-casts pick the type-specific arrays. A GroupInfo of any other type falls
            // through and returns false, so it is dropped.
            var cg = groupInfo as CameraGroupInfo;
            if (cg != null)
            {
                cg.Cameras = deviceIdsList.ToArray();
                // ConvertAll with the GroupTo* converter only re-types the list. T is
                // CameraGroupInfo in this branch, so no element becomes null.
                cg.CameraGroups = deviceSubGroupInfoList.ConvertAll(new Converter<T, CameraGroupInfo>(GroupToCameraGroup)).ToArray();
                return cg.Cameras.Length > 0 || cg.CameraGroups.Length > 0;
            }

            var ig = groupInfo as InputGroupInfo;
            if (ig != null)
            {
                ig.Inputs = deviceIdsList.ToArray();
                ig.InputGroups = deviceSubGroupInfoList.ConvertAll(new Converter<T, InputGroupInfo>(GroupToInputGroup)).ToArray();
                return ig.Inputs.Length > 0 || ig.InputGroups.Length > 0;
            }

            var og = groupInfo as OutputGroupInfo;
            if (og != null)
            {
                og.Outputs = deviceIdsList.ToArray();
                og.OutputGroups = deviceSubGroupInfoList.ConvertAll(new Converter<T, OutputGroupInfo>(GroupToOutputGroup)).ToArray();
                return og.Outputs.Length > 0 || og.OutputGroups.Length > 0;
            }

            var mig = groupInfo as MicrophoneGroupInfo;
            if (mig != null)
            {
                mig.Microphones = deviceIdsList.ToArray();
                mig.MicrophoneGroups = deviceSubGroupInfoList.ConvertAll(new Converter<T, MicrophoneGroupInfo>(GroupToMicrophoneGroup)).ToArray();
                return mig.Microphones.Length > 0 || mig.MicrophoneGroups.Length > 0;
            }

            var sg = groupInfo as SpeakerGroupInfo;
            if (sg != null)
            {
                sg.Speakers = deviceIdsList.ToArray();
                sg.SpeakerGroups = deviceSubGroupInfoList.ConvertAll(new Converter<T, SpeakerGroupInfo>(GroupToSpeakerGroup)).ToArray();
                return sg.Speakers.Length > 0 || sg.SpeakerGroups.Length > 0;
            }

            var mdg = groupInfo as MetadataDeviceGroupInfo;
            if (mdg != null)
            {
                mdg.MetadataDevices = deviceIdsList.ToArray();
                mdg.MetadataDeviceGroups = deviceSubGroupInfoList.ConvertAll(new Converter<T, MetadataDeviceGroupInfo>(GroupToMetadataDeviceGroup)).ToArray();
                return mdg.MetadataDevices.Length > 0 || mdg.MetadataDeviceGroups.Length > 0;
            }
            return false;
        }

        /// <summary>
        /// These converters are as-casts used by LoadDeviceGroups; a mismatched type would yield
        /// null.
        /// </summary>
        private static CameraGroupInfo GroupToCameraGroup(GroupInfo groupInfo)
        {
            return groupInfo as CameraGroupInfo;
        }
        private static InputGroupInfo GroupToInputGroup(GroupInfo groupInfo)
        {
            return groupInfo as InputGroupInfo;
        }
        private static OutputGroupInfo GroupToOutputGroup(GroupInfo groupInfo)
        {
            return groupInfo as OutputGroupInfo;
        }
        private static MicrophoneGroupInfo GroupToMicrophoneGroup(GroupInfo groupInfo)
        {
            return groupInfo as MicrophoneGroupInfo;
        }
        private static SpeakerGroupInfo GroupToSpeakerGroup(GroupInfo groupInfo)
        {
            return groupInfo as SpeakerGroupInfo;
        }
        private static MetadataDeviceGroupInfo GroupToMetadataDeviceGroup(GroupInfo groupInfo)
        {
            return groupInfo as MetadataDeviceGroupInfo;
        }

        /// <summary>
        /// Only administrators may call this; anyone else gets UnauthorizedAccessException before
        /// any query runs. Audio input and output types are renamed to the Microphone and Speaker
        /// names, and all other type strings pass through unchanged.
        /// </summary>
        internal static DeviceDisabledInfo[] GetDevicesDisabled(IGeminiRequestContext requestContext)
        {
            bool isAdministrator = requestContext.GetSecurityManagerService().IsAdministrator(requestContext);

            if (!isAdministrator)
            {
                throw new UnauthorizedAccessException(Invariant.VMO61008);
            }

            DeviceDisabledInfo[] disabledDevices = DeviceDisabledData.QueryDisabledDevicesAdmin(requestContext).Select(d => new DeviceDisabledInfo
            {
                RecorderId = d.RecorderId,
                HardwareId = d.HardwareId,
                DeviceId = d.Id,
                DeviceType = d.Type,
                DeviceName = d.Name,
            })
            .ToArray();

            foreach (var device in disabledDevices)
            {
                if (RegisteredDeviceType.IsAudioInput(device.DeviceType))
                {
                    device.DeviceType = DeviceType.Microphone.ToString();
                }
                else if (RegisteredDeviceType.IsAudioOutput(device.DeviceType))
                {
                    device.DeviceType = DeviceType.Speaker.ToString();
                }
            }
            return disabledDevices;
        }

        internal static VideoOS.WebService.Common.ServerCommandService.Change[] QueryChanges(IGeminiRequestContext requestContext, System.DateTime changesFrom)
        {
            // ToUniversalTime treats an Unspecified-kind time as local and leaves a Utc-kind time
            // unchanged, so the Kind of the passed value decides the conversion.
            changesFrom = changesFrom.ToUniversalTime();
            var changes = new List<VideoOS.WebService.Common.ServerCommandService.Change>();
            
            var modifiedRecorders = RecorderData.QueryRecordersChangedAfter(requestContext, changesFrom);
            foreach (var modifiedRecorder in modifiedRecorders)
            {
                var change = new VideoOS.WebService.Common.ServerCommandService.Change
                {
                    ChangeType = new VideoOS.WebService.Common.ServerCommandService.ChangeType(),
                    Id = modifiedRecorder.Id.ToString(),
                    Time = modifiedRecorder.LastModified
                };
                // The ChangeType flag tells the client whether the Id names a recorder or a
                // hardware item.
                change.ChangeType.Recorder = true;
                changes.Add(change);
            }

            var modifiedHardware = HardwareData.QueryHardwareChangedAfter(requestContext, changesFrom);
            foreach (var modifiedHw in modifiedHardware)
            {
                var change = new VideoOS.WebService.Common.ServerCommandService.Change
                {
                    ChangeType = new VideoOS.WebService.Common.ServerCommandService.ChangeType(),
                    Id = modifiedHw.Id.ToString(),
                    Time = modifiedHw.LastModified
                };
                change.ChangeType.Hardware = true;
                changes.Add(change);
            }

            // Recorder and hardware changes are merged and sorted by Time in ascending order.
            // OrderBy is stable, so on equal times recorders stay ahead of hardware.
            return [.. changes.OrderBy(c => c.Time)];
        }

        /// <summary>
        /// Returns only the basic recorder fields, with no devices or hardware. It applies the same
        /// local-range downgrade of isPublicRequest as GetConfiguration.
        /// </summary>
        internal static VideoOS.WebService.Common.ServerCommandService.RecorderInfo GetRecorderInfoOnly(IGeminiRequestContext requestContext, System.Guid recorderId, bool isPublicRequest)
        {
            var recorder = RecorderData.QueryActiveRecorder(requestContext, recorderId);
            var recorderInfo = new VideoOS.WebService.Common.ServerCommandService.RecorderInfo();
            
            var whitelistString = ServerInformation.GetSystemSetting(requestContext, SettingList.LocalIPRanges);
            if (isPublicRequest)
            {
                if (LocalIPRangeXmlFormatter.IsInRange(requestContext.RemoteIPAddress, whitelistString))
                {
                    isPublicRequest = false;
                }
            }
            FillRecorderInfo(recorderInfo, recorder, isPublicRequest);
            return recorderInfo;
        }
    }
}
