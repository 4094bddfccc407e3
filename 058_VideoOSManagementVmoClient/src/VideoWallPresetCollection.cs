/*
 * Typed collection of video wall presets, filled by the loader delegate its internal constructor
 * passes to the base class.
 */
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    public class VideoWallPresetCollection : VmoObjectGuidBasedCollection<VideoWallPreset>
    {
        internal VideoWallPresetCollection(LoadMethod loadVideoWallPresets, VmoObject parent, bool isInitialized) :
            base(loadVideoWallPresets.Invoke, parent, isInitialized)

        {
        }
    }
}
