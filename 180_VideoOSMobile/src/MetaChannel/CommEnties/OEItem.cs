/*
 * Describes one output or event entry as XML attributes: a display name, an object Guid and an
 * optional camera Guid.
 */
using IOEGroupTree = VideoOS.Mobile.Portable.OEGroupItem.IOEGroupTree;
using System;
using System.Xml.Serialization;
using VideoOS.Mobile.Portable.OEGroupItem;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class OEItem
  {
    public const string NameAttribute = "Name";
    public const string ObjectIdAttribute = "ObjectId";
    public const string CameraIdAttribite = "CameraId";

    [XmlAttribute(AttributeName = NameAttribute)]
    public string Name { get; set; }
    [XmlAttribute(AttributeName = ObjectIdAttribute)]
    public Guid ObjectId { get; set; }
    [XmlAttribute(AttributeName = CameraIdAttribite)]
    public Guid CameraId { get; set; }

    public OEItem()
    { }
    /// <summary>
    /// A null item gives an entry with null Name and empty Guids.
    /// </summary>
    public OEItem(IOEGroupTree item)
    {
      if (item != null)
      {
        Name = item.ItemName;
        ObjectId = item.ObjectId;
        // An empty source CameraId is skipped, which leaves the Guid.Empty default in place.
        if (item.CameraId != Guid.Empty)
        {
          CameraId = item.CameraId;
        }
      }
    }
  }
}
