using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The monitor preset as the old viewer client service sends it; the work is done by <see cref="MonitorPreset"/>.
    /// </summary>
    [DataContract(Name = "MonitorPresetInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class MonitorPresetOld
    {
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string DefinitionXml { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }

        internal static MonitorPresetOld[] QueryMonitorPresets(IGeminiRequestContext requestContext, string monitorId)
        {
            string[] ids = MonitorPreset.QueryMonitorPresetIdsByMonitorId(requestContext, monitorId);
            return MonitorPreset.QueryMonitorPresetsByIds(requestContext, ids).Select(ConvertToMonitorPresetOld).ToArray();
        }

        /// <summary>
        /// The monitor's preset in the video wall preset of that name; null when there is none.
        /// </summary>
        internal static MonitorPresetOld QueryMonitorPreset(IGeminiRequestContext requestContext, string monitorId, string videoWallPresetName)
        {
            return QueryMonitorPresets(requestContext, monitorId).FirstOrDefault(preset => preset.Name == videoWallPresetName);
        }

        /// <summary>
        /// The old service changes the definition only: the preset keeps its custom properties.
        /// </summary>
        internal static MonitorPresetOld UpdateMonitorPreset(IGeminiRequestContext requestContext, string monitorPresetId, string definitionXml)
        {
            MonitorPreset monitorPreset = MonitorPreset.QueryMonitorPreset(requestContext, monitorPresetId);
            return ConvertToMonitorPresetOld(MonitorPreset.UpdateMonitorPreset(requestContext, monitorPresetId, definitionXml, monitorPreset.CustomProperties));
        }

        private static MonitorPresetOld ConvertToMonitorPresetOld(MonitorPreset monitorPreset)
        {
            if (monitorPreset == null)
                return null;
            return new MonitorPresetOld { Id = monitorPreset.Id, Name = monitorPreset.Name, DefinitionXml = monitorPreset.DefinitionXml, LastModified = monitorPreset.LastModified };
        }
    }
}
