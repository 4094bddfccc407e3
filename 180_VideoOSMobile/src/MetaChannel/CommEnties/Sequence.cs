/*
 * Holds the start, end and timestamp of one recorded sequence, with times read from SequenceData
 * and converted to UTC. Each time is stored as a DateTime and exposed through typed Get/Set
 * methods. It is also exposed as a string attribute for XmlSerializer, formatted and parsed by
 * TimeConverter. Unlike Export, this class has no unset sentinel, so every time attribute is
 * always written.
 */
using TimeConverter = VideoOS.Mobile.Portable.Utilities.TimeConverter;
using System;
using System.Xml.Serialization;
using VideoOS.Mobile.Utilities;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class Sequence
  {
    public const string StartTimeName = "StartTime";
    public const string EndTimeName = "EndTime";
    public const string TimeStampName = "TimeStamp";

    private DateTime _startTime;
    private DateTime _endTime;
    private DateTime _timeStamp;

    [XmlAttribute(StartTimeName)]
    public string StartTime
    {
      get
      {
        // No empty check, so a sequence that was never filled still writes DateTime.MinValue
        // formatted by ToMilisecString.
        return TimeConverter.ToMilisecString(_startTime);
      }
      set
      {
        // Parse errors from TimeConverter.FromString are not caught here.
        _startTime = TimeConverter.FromString(value);
      }
    }
    public DateTime GetStartTime()
    {
      return _startTime;
    }
    public void SetStartTime(DateTime startTime)
    {
      _startTime = startTime;
    }

    [XmlAttribute(EndTimeName)]
    public string EndTime
    {
      get
      {
        return TimeConverter.ToMilisecString(_endTime);
      }
      set
      {
        _endTime = TimeConverter.FromString(value);
      }
    }
    public DateTime GetEndTime()
    {
      return _endTime;
    }
    public void SetEndTime(DateTime endTime)
    {
      _endTime = endTime;
    }

    [XmlAttribute(TimeStampName)]
    public string TimeStamp
    {
      get
      {
        return TimeConverter.ToMilisecString(_timeStamp);
      }
      set
      {
        _timeStamp = TimeConverter.FromString(value);
      }
    }
    public DateTime GetTimeStamp()
    {
      return _timeStamp;
    }
    public void SetTimeStamp(DateTime timeStamp)
    {
      _timeStamp = timeStamp;
    }

    public Sequence()
    {
      //System requires
      InternalInit();
    }
    public Sequence(SequenceData data)
    {
      InternalInit();
      InitFrom(data);
    }

    private void InternalInit()
    {
      // All three times start at DateTime.MinValue until InitFrom or a setter replaces them.
      _startTime =
      _endTime =
      _timeStamp = DateTime.MinValue;
    }
    /// <summary>
    /// ToUniversalTime returns Utc values unchanged and treats Local and Unspecified values as
    /// local time. A null data, EventSequence or EventHeader throws NullReferenceException.
    /// </summary>
    public void InitFrom(SequenceData data)
    {
      _startTime = data.EventSequence.StartDateTime.ToUniversalTime();
      _endTime = data.EventSequence.EndDateTime.ToUniversalTime();
      _timeStamp = data.EventHeader.Timestamp.ToUniversalTime();
    }
  }
}
