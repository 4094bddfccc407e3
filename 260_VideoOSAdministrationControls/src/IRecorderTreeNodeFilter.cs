using System;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Interface with helping methods for filtering the nodes in RecorderTreeNode.
    /// </summary>
    public interface IRecorderTreeNodeFilter
    {
        /// <summary>
        /// Show a recording server with id.
        /// </summary>
        bool ShowRecordingServer(Guid id);
        /// <summary>
        /// Show a hardware with id.
        /// </summary>
        bool ShowHardware(Guid id);
        /// <summary>
        /// Show a device with id.
        /// </summary>
        bool ShowDevice(Guid id);
    }
}
