using System;
using System.Collections.Generic;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Converts frame into GOB and removes GOB from storage when required. Also Buffer manager disposal.
    /// </summary>
    public interface IFrameCollector : IDisposable
    {
        /// <summary>
        /// Dissolve frames from raw data package
        /// </summary>
        /// <param name="frame">The frame to add.</param>
        /// <param name="decodableFrames">List of decoded result coming out of AddFrame</param>
        /// <param name="completedFrameGroups">List of gops fully constructed after AddFrame.</param>
        /// <returns>Number of frames added</returns>
        int AddFrame(global::VideoOS.Platform.Primitives.ReadOnlySharedBuffer frame,
            ICollection<global::VideoOS.Common.Integration.Media.GenericFrame> decodableFrames, ICollection<global::VideoOS.Common.Integration.Media.GenericGop> completedFrameGroups);

        /// <summary>
        /// Call the shutdown on collector and flushes built gops, but dismisses unfinished.
        /// </summary>
        /// <param name="completedFrameGroups">List of gops fully constructed.</param>
        void Flush(ICollection<global::VideoOS.Common.Integration.Media.GenericGop> completedFrameGroups);

        /// <summary>
        /// Converts from raw disk or network package.
        /// </summary>
        /// <param name="rawDriverData">The raw driver data information.</param>
        /// <returns>Frame that can be passed to AddFrame.</returns>
        global::VideoOS.Platform.Primitives.ReadOnlySharedBuffer ConvertFrames(global::VideoOS.Platform.Primitives.ReadOnlySharedBuffer[] rawDriverData);
    }
}
