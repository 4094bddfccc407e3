/*
 * Typed collection of video walls whose items come from the loader delegate passed to its internal
 * constructor.
 */
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    public class VideoWallCollection : VmoObjectGuidBasedCollection<VideoWall>
    {
        internal VideoWallCollection(LoadMethod loadVideoWalls, VmoObject parent, bool isInitialized) : base(
            loadVideoWalls.Invoke, parent, isInitialized)
        {
        }
    }
}
