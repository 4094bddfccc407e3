/*
 * Represents one monitor's part of a video wall preset: a DefinitionXml string plus the ids of its
 * monitor, video wall preset and video wall. It has only an internal constructor and supports
 * Update but not Create or Delete, so instances come from loaders such as
 * Monitor.LoadMonitorPresets. Monitor and VideoWallPreset are resolved from their stored id
 * strings on every read.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    [EntityName("MonitorPreset")]
    public class MonitorPreset : VmoObjectGuidBased, IUpdatable
    {
        internal MonitorPreset(string internalId, VmoPropertyCollection objectProperties,
            VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        public string DefinitionXml
        {
            get => GetPropertyValue<string>("DefinitionXml");
            set => SetPropertyValue("DefinitionXml", value);
        }

        public DateTime LastModified => GetPropertyValue<DateTime>("LastModified");

        public Monitor Monitor
        {
            get
            {
                var monitorId = GetPropertyValue<string>("MonitorId");
                return GetObjectById<Monitor>(monitorId);
            }
        }

        internal string MonitorId => GetPropertyValue<string>("MonitorId");

        public VideoWallPreset VideoWallPreset
        {
            get
            {
                var videoWallPresetId = GetPropertyValue<string>("VideoWallPresetId");
                return GetObjectById<VideoWallPreset>(videoWallPresetId);
            }
        }

        internal string VideoWallPresetId => GetPropertyValue<string>("VideoWallPresetId");

        internal string VideoWallId => GetPropertyValue<string>("VideoWallId");

        /// <summary>
        /// Both Refresh and Update call ThrowIfNotCreatedOrDeleted before reaching the repository.
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Gets if custom properties are supported by the server
        /// </summary>
        public override bool IsCustomPropertiesSupported
        {
            get
            {
                // Custom properties count as supported only when the server passes the v7_0
                // version check.
                return Repositories.CheckVersion(ServerVersions.v7_0);
            }
        }
    }
}
