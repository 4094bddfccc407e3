using System;

namespace VideoOS.Mobile.Portable.OEGroupItem
{
    /// <summary>
    /// A node of the output/event group tree. CanActivate tells whether the item can be triggered.
    /// </summary>
    public interface IOEGroupTree
    {
        OEItemType ItemType { get; }
        string ItemName { get; }
        Guid ObjectId { get; }
        Guid CameraId { get; }
        bool CanActivate { get; }
    }

    public enum OEItemType
    {
        /// <summary>
        /// Values are explicit: group kinds are 1 to 2, leaf kinds are 3 to 4, and Root is 0.
        /// </summary>
        Root = 0, OutputsGroup = 1, EventsGroup = 2, Output = 3, Event = 4,
        // The server's names: outputs are grouped by camera, events in one group.
        oeCameraGroup = OutputsGroup, oeGroup = EventsGroup, oeOutput = Output, oeEvent = Event
    }
}
