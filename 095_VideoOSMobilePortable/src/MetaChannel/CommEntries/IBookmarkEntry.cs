/*
 * Declares a bookmark with its id, name, description, reference, user, time range, trigger time
 * and the device it relates to.
 */
using System;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// A bookmark on a device's recording.
    /// </summary>
    public interface IBookmarkEntry
    {
        Guid Id { get; set; }
        string Description { get; set; }
        string Name { get; set; }
        string Reference { get; set; }
        DateTime TimeBegin { get; set; }
        DateTime TimeEnd { get; set; }
        DateTime TimeTrigged { get; set; }
        string User { get; set; }
        (Guid CameraId, string CameraName, SerializableItemTypes ItemType) RelatedDevice { get; set; }
    }
}
