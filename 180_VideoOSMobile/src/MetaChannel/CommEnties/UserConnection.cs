/*
 * Describes one stream connection of a mobile user: its kind, its run state, whether the stream is
 * native or transcoded, the video and camera Guids, and the incoming and outgoing quality figures.
 * The three enum values are stored only as their text. Typed Set methods write the GetDescription
 * text, and Get methods parse the text back with EnumConverter on each call.
 */
using static VideoOS.Mobile.Portable.Utilities.EnumsHelper;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using VideoOS.Mobile.Enums;
using VideoOS.Platform;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class UserConnection
  {
    public const string TypeXmlName = "Type";
    public const string StateXmlName = "State";
    public const string StreamXmlName = "Stream";
    public const string VideoIdXmlName = "VideoId";
    public const string CameraIdXmlName = "CameraId";
    public const string InputBandXmlName = "InBand";
    public const string OutputBandXmlName = "OutBand";

    public enum ConnectionTypes
    {
      [Description("Unknown")] Unknown,
      [Description("Live")] Live,
      [Description("Playback")] Playback,
      [Description("Upload")] Upload
    }

    /// <summary>
    /// Stores the GetDescription text, so calling SetConnectionType then GetConnectionType gives
    /// back the same member when the two helpers agree.
    /// </summary>
    public void SetConnectionType(ConnectionTypes type)
    {
      Type = type.GetDescription();
    }
    public ConnectionTypes GetConnectionType()
    {
      // Parses on every call. Type can also be set to any raw text, directly or from XML, and how
      // EnumConverter handles unknown text or null is up to that helper.
      return EnumsHelper.EnumConverter<ConnectionTypes>(Type);
    }
    [XmlAttribute(AttributeName = TypeXmlName)]
    public string Type { get; set; }

    public enum ConnectionState
    {
      [Description("Unknown")] Unknown,
      [Description("Running")] Running,
      [Description("Paused")] Paused
    }

    public void SetConnectionState(ConnectionState state)
    {
      State = state.GetDescription();
    }
    public ConnectionState GetConnectionState()
    {
      return EnumsHelper.EnumConverter<ConnectionState>(State);
    }
    /// <summary>
    /// Plain text with no check, written as is; use SetConnectionState to store a valid member.
    /// </summary>
    [XmlAttribute(AttributeName = StateXmlName)]
    public string State { get; set; }

    public enum StreamType
    {
      [Description("Unknown")] Unknown,
      [Description("Native")] Native,
      [Description("Transcoded")] Transcoded
    }

    public void SetStreamType(StreamType type)
    {
      Stream = type.GetDescription();
    }
    public StreamType GetStreamType()
    {
      return EnumsHelper.EnumConverter<StreamType>(Stream);
    }
    /// <summary>
    /// Same scheme as Type and State: raw text on the wire, converted only by SetStreamType and
    /// GetStreamType.
    /// </summary>
    [XmlAttribute(AttributeName = StreamXmlName)]
    public string Stream { get; set; }
    [XmlAttribute(AttributeName = VideoIdXmlName)]
    public Guid VideoId { get; set; }
    [XmlAttribute(AttributeName = CameraIdXmlName)]
    public Guid CameraId { get; set; }

    /// <summary>
    /// Both quality objects start as null and are not created here; a null element is left out of
    /// the XML.
    /// </summary>
    [XmlElement(ElementName = InputBandXmlName)]
    public ConnectionQuality InputBandwidth { get; set; }
    [XmlElement(ElementName = OutputBandXmlName)]
    public ConnectionQuality OutputBandwidth { get; set; }
  }
}
