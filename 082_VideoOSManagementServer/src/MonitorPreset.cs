/*
 * Holds the data of one monitor preset and the static operations that read and update presets for
 * a request, with access decided per video wall. Each operation opens a monitor or video wall
 * preset component from the request context and disposes it through a using block. Each read
 * except the one by monitor ids asks the security manager for SmartWall GENERIC_READ on the owning
 * video wall, and either drops the preset, returns an empty array or reports it as not found.
 * Updates first check the SmartWall feature license and GENERIC_WRITE, then write, re-read, raise
 * a change event and log the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Extension.Refs;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Represents a montior preset.
    /// 
    /// A monitor preset is a specific view of the associated <see cref="Monitor">monitor</see>.
    /// 
    /// </summary>
    public sealed class MonitorPreset
    {
        /// <summary>
        /// The monitor preset ID
        /// </summary>
        
        public string Id { get; set; }
        
        /// <summary>
        /// The monitor preset name
        /// </summary>
        
        public string Name { get; set; }
        
        /// <summary>
        /// The last time this monitor preset was changed
        /// </summary>
        
        public DateTime LastModified { get; set; }

        /// <summary>
        /// XML description of monitor configuration, normally modified by the VideoOS MeltaLio Smart Wall plugin.
        /// 
        /// Use caution when modifying this directly.
        /// </summary>
        
        public string DefinitionXml { get; set; }

        /// <summary>
        /// The video wall preset id
        /// </summary>
        
        public string VideoWallPresetId { get; set; }

        /// <summary>
        /// Gets the video wall id
        /// </summary>
        
        public string VideoWallId { get; set; }

        /// <summary>
        /// Gets the monitor id
        /// </summary>
        
        public string MonitorId { get; set; }

        /// <inheritdoc cref="CustomProperty"/>
        
        public CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Loads one preset by id. A preset on a video wall the caller may not read is reported
        /// with MonitorNotFoundException rather than a permission error.
        /// </summary>
        internal static MonitorPreset QueryMonitorPreset(IGeminiRequestContext requestContext, string presetId)
        {
            MonitorPreset monitorPreset;
            using (IMonitorComponent monitorComponent = requestContext.CreateMonitorComponent())
            {
                monitorPreset = monitorComponent.QueryMonitorPreset(presetId);
            }
            // The read check needs the preset's VideoWallId, so it can only run after the preset
            // has been loaded.
            if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ", monitorPreset.VideoWallId))
            {
                throw new MonitorNotFoundException();
            }
            return monitorPreset;
        }

        /// <summary>
        /// Loads the presets for the given ids and keeps only those on video walls the caller may
        /// read, so the result can be shorter than the input.
        /// </summary>
        internal static MonitorPreset[] QueryMonitorPresetsByIds(IGeminiRequestContext requestContext, string[] monitorPresetIds)
        {
            MonitorPreset[] resultMonitorPresetArray;
            using (IMonitorComponent monitorComponent = requestContext.CreateMonitorComponent())
            {
                 resultMonitorPresetArray= FilterMonitorPresetsBasedOnPermission(requestContext, monitorComponent.QueryMonitorPresetsByIds(monitorPresetIds));
            }
            return resultMonitorPresetArray;
        }

        internal static IEnumerable<MonitorPreset> QueryMonitorPresetsByMonitorIds(IGeminiRequestContext requestContext, string[] monitorIds)
        {
            // An empty id list returns at once without opening a component.
            if (monitorIds.Length == 0)
            {
                return Array.Empty<MonitorPreset>();
            }
            using (IMonitorComponent monitorComponent = requestContext.CreateMonitorComponent())
            {
                // Every id must be a GUID string, because Guid.Parse throws FormatException on any
                // other form. The result is returned from inside the using block, so the component
                // is disposed once the call returns.
                return monitorComponent.QueryMonitorPresetsByMonitorIds(Array.ConvertAll(monitorIds, Guid.Parse));
            }
        }

        /// <summary>
        /// Returns the preset ids of one monitor, or an empty array when the caller cannot read the
        /// monitor's video wall.
        /// </summary>
        internal static string[] QueryMonitorPresetIdsByMonitorId(IGeminiRequestContext requestContext, string monitorId)
        {
            string[] monitorPresetIds;
            using (IMonitorComponent monitorComponent = requestContext.CreateMonitorComponent())
            {
                // The owning video wall is resolved first because the permission is granted per
                // video wall, not per monitor.
                string videoWallId = monitorComponent.QueryVideoWallId(monitorId);
                if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ", videoWallId))
                {
                    return new string[0];
                }
                monitorPresetIds = monitorComponent.QueryMonitorPresetIdsByMonitorId(monitorId);
            }
            return monitorPresetIds;
        }

        internal static string[] QueryMonitorPresetIdsByVideoWallPresetId(IGeminiRequestContext requestContext, string videoWallPresetId)
        {
            // Starts as an empty array, so a missing video wall or denied access returns no ids
            // instead of null.
            string[] monitorPresetIds = new string[0];
            string videoWallId;
            using (IVideoWallPresetComponent videoWallPresetComponent = requestContext.CreateVideoWallPresetComponent())
            {
                videoWallId = videoWallPresetComponent.GetVideoWallId(videoWallPresetId);
            }
            // A null or empty video wall id skips the permission check and returns the empty
            // array. The monitor component is only opened after access is granted.
            if (!string.IsNullOrEmpty(videoWallId) && requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ", videoWallId))
            {
                using (IMonitorComponent monitorComponent = requestContext.CreateMonitorComponent())
                {
                    monitorPresetIds = monitorComponent.QueryMonitorPresetIdsByVideoWallPresetId(videoWallPresetId);
                }
            }
            return monitorPresetIds;
        }

        /// <summary>
        /// Updates a preset's definition XML and custom properties and returns the preset as
        /// re-read after the write. Steps run in order: license check, name validation, monitor and
        /// video wall lookup, write check, update, re-read, change event, and session log.
        /// </summary>
        internal static MonitorPreset UpdateMonitorPreset(IGeminiRequestContext requestContext, string monitorPresetId, string definitionXml, CustomProperty[] customProperties)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");
            MonitorPreset monitorPreset = null;
            Validation.CheckName(monitorPresetId, nameof(monitorPresetId));
            string monitorId = Monitor.GetIdFromPreset(requestContext, monitorPresetId);
            // A new session id links this update to the log entry written after the component is
            // closed.
            Guid sessionId = Guid.NewGuid();
            using (MonitorComponent component = requestContext.CreateComponent<MonitorComponent>())
            {
                string videoWallId = component.QueryVideoWallId(monitorId);
                try
                {
                    // A video wall that has no security object is reported as
                    // VideoWallNotFoundException instead of the security error.
                    requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_WRITE", videoWallId);
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    throw new VideoWallNotFoundException();
                }
                component.UpdateMonitorPreset(monitorPresetId, definitionXml, sessionId, customProperties);
                // The preset is re-read after the write, so the returned object carries the stored
                // values.
                monitorPreset = FindMonitorPreset(requestContext, monitorPresetId);
                Integration.FireMonitorPresetChanged(requestContext, monitorPresetId, videoWallId, EventAction.Updated);
            }
            using (VmoLogManager vmoLogManager = new VmoLogManager(requestContext))
            {
                // Records the session under the caller's account and remote address. This runs
                // only if the update and the change event did not throw.
                vmoLogManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return monitorPreset;
        }

        /// <summary>
        /// Re-reads a preset without a permission check. It is only called from the update, after
        /// write access has been checked.
        /// </summary>
        private static MonitorPreset FindMonitorPreset(IGeminiRequestContext requestContext, string monitorPresetId)
        {
            using (IMonitorComponent monitorComponent = requestContext.CreateMonitorComponent())
            {
                return monitorComponent.QueryMonitorPreset(monitorPresetId);
            }
        }

        /// <summary>
        /// Keeps, in input order, each preset whose video wall the caller may read. For example,
        /// with presets on walls A, B and A and read access only to A, the first and third are
        /// returned as a two-element array.
        /// </summary>
        private static MonitorPreset[] FilterMonitorPresetsBasedOnPermission(IGeminiRequestContext requestContext, MonitorPreset[] monitorPresetArray)
        {
            List<MonitorPreset> resultMonitorPresetArray = new List<MonitorPreset>();
            foreach (MonitorPreset monitorPreset in monitorPresetArray)
            {
                if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ", monitorPreset.VideoWallId))
                {
                    resultMonitorPresetArray.Add(monitorPreset);
                }
            }
            return resultMonitorPresetArray.ToArray();
        }
    }
}
