/*
 * Collection of monitor presets filled by a loader delegate, adding lookup by video wall preset
 * name.
 */
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    public class MonitorPresetCollection : VmoObjectGuidBasedCollection<MonitorPreset>
    {
        internal MonitorPresetCollection(LoadMethod loadMonitorPresets, VmoObject parent, bool isInitialized) :
            base(loadMonitorPresets.Invoke, parent, isInitialized)
        {
        }

        /// <summary>
        /// First throws when no name matches; with duplicate names the earliest match is returned.
        /// </summary>
        public MonitorPreset this[string presetName] =>
            this.First(m => m.VideoWallPreset.Name == presetName);
    }
}
