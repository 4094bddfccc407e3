/*
 * Reports server health through two serializers. XmlSerializer writes the version, start time, CPU
 * usage, thread count, mobile users and cameras. The DataContract serializer sees only the members
 * marked DataMember: the start time in string and DateTime form, CPU usage, thread count and user
 * count. The start time is stored once, as text, and the DateTime UpSince property converts that
 * text both ways on every access.
 */
using TimeConverter = VideoOS.Mobile.Portable.Utilities.TimeConverter;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using VideoOS.Mobile.Log;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  [DataContract]
  public class ServerStatus
  {
    public const string UpSinceXmlName = "UpSince";
    public const string ServerVersionXmlName = "ServerVersion";
    public const string CpuUsageXmlName = "CpuUsage";
    public const string ThreadsCountXmlName = "ThreadsCount";
    public const string MobileUsersName = "MobileUsers";
    public const string SingleUserName = "User";
    public const string CamerasXmlName = "Cameras";
    public const string SingleCameraXmlName = "Camera";

    /// <summary>
    /// A plain field with no DataMember, so it appears in the XML only and starts as null.
    /// </summary>
    [XmlElement(ElementName = ServerVersionXmlName)]
    public ServerVersion ServerVersion;

    [DataMember]
    [XmlElement(ElementName = UpSinceXmlName)]
    public string UpSinceString { get; set; }
    [DataMember]
    [XmlIgnore]
    public DateTime UpSince
    {
      // Parses UpSinceString on each read. If TimeConverter.FromString throws, the error is logged
      // and the current local time is returned, so a bad or unset string looks like a server that
      // has just started.
      get
      {
        DateTime upSinceTime;
        try
        {
          upSinceTime = TimeConverter.FromString(UpSinceString);
        }
        catch(Exception ex)
        {
          upSinceTime = DateTime.Now;
          Mobile.Log.Log.Error("ServerStatus.UpSince.Get", ex.Message);
        }
        return upSinceTime;
      }
      // Setting UpSince only rewrites the string; no DateTime is stored.
      set { UpSinceString = TimeConverter.ToMilisecString(value); }
    }

    [XmlElement(ElementName = CpuUsageXmlName)]
    [DataMember]
    public long CpuUsagePercentage { get; set; }

    [DataMember]
    [XmlElement(ElementName = ThreadsCountXmlName)]
    public long ThreadsCount { get; set; }

    [XmlArray(MobileUsersName, ElementName = MobileUsersName)]
    [XmlArrayItem(ElementName = SingleUserName)]
    public List<MobileUser> MobileUsers { get; set; }
    [XmlArray(CamerasXmlName, ElementName = CamerasXmlName)]
    [XmlArrayItem(ElementName = SingleCameraXmlName)]
    public List<Camera> Cameras { get; set; }

    /// <summary>
    /// Marked XmlIgnore, so it is sent only through the DataContract serializer and is not tied to
    /// the size of MobileUsers.
    /// </summary>
    [XmlIgnore]
    [DataMember]
    public long UsersCount { get; set; }

    public ServerStatus()
    {
      // Both lists start empty, so the XML always has the MobileUsers and Cameras wrappers.
      MobileUsers = new List<MobileUser>();
      Cameras = new List<Camera>();
    }
  }
}
