/*
 * Defines alarm records that are written as XML and the plain data holders used to build them.
 * Alarm keeps its values in private fields and exposes each one as an XML attribute. Its timestamp
 * is stored as a DateTime and turned into text, or parsed back, through TimeConverter on every get
 * or set. An Alarm can be filled from an AlarmLineDetail, which copies ten of that holder's
 * sixteen properties. Alarms wraps a list of Alarm that is written as repeated Alarm elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
  /// <summary>
  /// A collection of Alarm
  /// </summary>
  [Obsolete]
  public class Alarms
  {
    /// <summary>
    /// constant for element name
    /// </summary>
    public const string AlarmAttribute = "Alarm";

    /// <summary>
    /// List of Alarm
    /// </summary>
    [XmlElement(ElementName = AlarmAttribute)]
    public List<Alarm> AlarmList { get; set; }

    /// <summary>
    /// Constructor
    /// </summary>
    public Alarms()
    {
      // AlarmList starts out as an empty list rather than null, so callers can add alarms straight
      // after construction.
      InternalInit();
    }

    private void InternalInit()
    {
      AlarmList = new List<Alarm>();
    }
  }

  /// <summary>
  /// Plain holder read by the Alarm(AlarmLineDetail) constructor. Name, PriorityName, SourceId,
  /// StateName, RelatedCameras and MessageId are not carried into Alarm.
  /// </summary>
  public class AlarmLineDetail
  {
    public string AssignedTo { get; set; }
    public Guid CameraId { get; set; }
    public string Description { get; set; }
    public Guid Id { get; set; }
    public string Message { get; set; }
    public string Name { get; set; }
    public ushort Priority { get; set; }
    public string PriorityName { get; set; }
    public Guid SourceId { get; set; }
    public string SourceName { get; set; }
    public ushort State { get; set; }
    public string StateName { get; set; }
    public DateTime Timestamp { get; set; }
    public string Type { get; set; }
    /// <summary>
    /// No default is assigned, so this stays null until a caller sets it.
    /// </summary>
    public List<Tuple<Guid, string>> RelatedCameras { get; set; }
    public Guid MessageId { get; set; }
  }


  /// <summary>
  /// Public fields with no defaults; the parameterless constructor leaves Id as Guid.Empty, Level
  /// as 0 and Name as null.
  /// </summary>
  public class AlarmLevelNameDetail
  {
    public Guid Id;
    public int Level;
    public string Name;


    public AlarmLevelNameDetail()
    {
    }

    public AlarmLevelNameDetail(Guid id, int level, string name)
    {
      Id = id;
      Level = level;
      Name = name;
    }
  }

  public class AlarmDataSettingsDetail
  {
    /// <summary>
    /// Both lists have private setters and are created in the constructor, so callers fill them in
    /// place but cannot swap or null them.
    /// </summary>
    public List<AlarmLevelNameDetail> States { get; private set; }
    public List<AlarmLevelNameDetail> Priorities { get; private set; }
    public AlarmDataSettingsDetail()
    {
      States = new List<AlarmLevelNameDetail>();
      Priorities = new List<AlarmLevelNameDetail>();
    }
  }

  /// <summary>
  /// Represents an alarm.
  /// </summary>
  [Obsolete]
  public class Alarm
  {
    /// <summary>
    /// These names feed the XmlAttribute declarations below, so changing one changes the attribute
    /// name on the wire.
    /// </summary>
    public const string TimestampAttribute = "Timestamp";
    public const string SourceNameAttribute = "SourceName";
    public const string MessageAttribute = "Message";
    public const string PriorityAttribute = "Priority";
    public const string CameraIdAttribute = "CameraId";
    public const string AssignedToAttribute = "AssignedTo";
    public const string DescriptionAttribute = "Description";
    public const string IdAttribute = "Id";
    public const string StateAttribute = "State";
    public const string TypeAttribute = "Type";

    /// <summary>
    /// Holds the real DateTime behind the string Timestamp property; InitFrom writes it directly,
    /// without going through TimeConverter.
    /// </summary>
    private DateTime _timestamp;
    private string _sourceName;
    private string _message;
    private ushort _priority;
    private Guid _cameraId;
    private string _assignedTo;
    private string _description;
    private Guid _id;
    private ushort _state;
    private string _type;

    [XmlAttribute(AttributeName = TimestampAttribute)]
    public string Timestamp
    {
      // The text is rebuilt from the DateTime on each read; which strings the setter accepts is
      // decided by TimeConverter.FromString.
      get { return TimeConverter.ToMilisecString(_timestamp); }
      set { _timestamp = TimeConverter.FromString(value); }
    }
    [XmlAttribute(AttributeName = SourceNameAttribute)]
    public string SourceName
    {
      get { return _sourceName; }
      set { _sourceName = value; }
    }
    [XmlAttribute(AttributeName = MessageAttribute)]
    public string Message
    {
      get { return _message; }
      set { _message = value; }
    }
    [XmlAttribute(AttributeName = PriorityAttribute)]
    public ushort Priority
    {
      get { return _priority; }
      set { _priority = value; }
    }
    [XmlAttribute(AttributeName = CameraIdAttribute)]
    public Guid CameraId
    {
      get { return _cameraId; }
      set { _cameraId = value; }
    }
    [XmlAttribute(AttributeName = AssignedToAttribute)]
    public string AssignedTo
    {
      get { return _assignedTo; }
      set { _assignedTo = value; }
    }
    [XmlAttribute(AttributeName = DescriptionAttribute)]
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }
    [XmlAttribute(AttributeName = IdAttribute)]
    public Guid Id
    {
      get { return _id; }
      set { _id = value; }
    }
    [XmlAttribute(AttributeName = StateAttribute)]
    public ushort State
    {
      get { return _state; }
      set { _state = value; }
    }
    [XmlAttribute(AttributeName = TypeAttribute)]
    public string Type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// XmlSerializer needs a parameterless constructor to create instances while reading.
    /// </summary>
    public Alarm()
    {
    }

    public Alarm(AlarmLineDetail detail)
    {
      InitFrom(detail);
    }

    /// <summary>
    /// Assigns the backing fields directly. A null detail throws NullReferenceException on the
    /// first property read.
    /// </summary>
    private void InitFrom(AlarmLineDetail detail)
    {
      _timestamp = detail.Timestamp;
      _sourceName = detail.SourceName;
      _message = detail.Message;
      _priority = detail.Priority;
      _cameraId = detail.CameraId;
      _assignedTo = detail.AssignedTo;
      _description = detail.Description;
      _id = detail.Id;
      _state = detail.State;
      _type = detail.Type;
    }
  }
}
