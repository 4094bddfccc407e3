/*
 * Carries one bookmark's data as settable properties implementing IBookmarkEntry; RelatedDevice
 * groups a camera's Guid, name and item type in one named tuple.
 */
using System;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
  public class BookmarkEntry : IBookmarkEntry
  {
    public Guid Id { get; set; }
    public string Description { get; set; }
    public string Name { get; set; }
    public string Reference { get; set; }
    public DateTime TimeBegin { get; set; }
    public DateTime TimeEnd { get; set; }
    public DateTime TimeTrigged { get; set; }
    public string User { get; set; }

    public (Guid CameraId, string CameraName, SerializableItemTypes ItemType) RelatedDevice { get; set; }
  }
}
