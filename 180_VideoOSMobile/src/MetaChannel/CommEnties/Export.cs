/*
 * Maps an export job to XML attributes for the client. It covers the time range, camera, export
 * type, codec, state, owner and hash data, queue and completion times, size and links. Each date
 * and enum is kept in a private typed field. It is read by typed Get/Set methods and also by
 * string properties that XmlSerializer uses. A shared sentinel date marks unset times, and those
 * times are left out of the XML. Instances are filled from an IExportEntry through InitFrom, which
 * Exports calls for each entry.
 */
using static VideoOS.Mobile.Portable.Utilities.EnumsHelper;
using TimeConverter = VideoOS.Mobile.Portable.Utilities.TimeConverter;
using ExportType = VideoOS.Mobile.Portable.VideoChannel.Params.ExportType;
using IExportEntry = VideoOS.Mobile.Portable.MetaChannel.CommEntries.IExportEntry;
using ExportParamsHelper = VideoOS.Mobile.Portable.VideoChannel.Params.ExportParamsHelper;
using System;
using System.Xml.Serialization;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class Export
  {
    /// <summary>
    /// Sentinel for a time that has not been set. Every time field starts at this value, and each
    /// time getter returns null when it still holds it.
    /// </summary>
    public static readonly DateTime InvalidDateTime = TimeConverter.Dt1970;

    public const string UserXmlNodeName = "User";
    public const string CameraNameXmlNode = "CameraName";
    public const string ExportLinkName = "Link";
    public const string ThumnailLinkName = "ThumbLink";

    private DateTime _startTime;
    private DateTime _endTime;
    private ExportType _exportType;
    private bool _adUser;
    private DateTime _queuedOnTime;
    private DateTime _completedTime;

    [XmlAttribute(AttributeName = "StartTime")]
    public string StartTime
    {
      get
      {
        // Returning null makes XmlSerializer omit the StartTime attribute for an unset start;
        // otherwise the time is formatted by TimeConverter.ToMilisecString.
        if (_startTime == InvalidDateTime)
        {
          return null;
        }
        return TimeConverter.ToMilisecString(_startTime);
      }
      set
      {
        // Parsed by TimeConverter.FromString; nothing here catches a parse error, so any exception
        // it raises goes back to the caller.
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

    [XmlAttribute(AttributeName = "EndTime")]
    public string EndTime
    {
      get
      {
        if (_endTime == InvalidDateTime)
        {
          return null;
        }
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

    [XmlAttribute(AttributeName = "ExportId")]
    public Guid ExportId { get; set; }
    [XmlAttribute(AttributeName = "Name")]
    public string ExportName { get; set; }
    [XmlAttribute(AttributeName = "CameraId")]
    public Guid CameraId { get; set; }
    [XmlAttribute(AttributeName = "CameraName")]
    public string CameraName { get; set; }

    [XmlAttribute(AttributeName = "Type")]
    public string ExportType
    {
      // Sent as the GetDescription text of the ExportType member and parsed back with
      // EnumConverter.
      get { return _exportType.GetDescription(); }
      set { _exportType = EnumsHelper.EnumConverter<ExportType>(value); }
    }
    public ExportType GetExportType()
    {
      return _exportType;
    }
    public void SetExportType(ExportType type)
    {
      _exportType = type;
    }

    [XmlAttribute(AttributeName = "CodecName")]
    public string CodecName { get; set; }
    [XmlAttribute(AttributeName = "State")]
    public int State { get; set; }
    [XmlAttribute(AttributeName = "User")]
    public string User { get; set; }
    [XmlAttribute(AttributeName = "Hash")]
    public string Hash { get; set; }
    [XmlAttribute(AttributeName = "HashF")]
    public string FullHash { get; set; }
    [XmlAttribute(AttributeName = "HashR")]
    public string HashR { get; set; }
    [XmlAttribute(AttributeName = "HashU")]
    public string HashU { get; set; }

    [XmlAttribute(AttributeName = "UserAd")]
    public string UserAd
    {
      // Only a set flag is written, as "Yes"; when the flag is false the getter returns null and
      // the attribute is left out.
      get
      {
        if (_adUser)
        {
          return "Yes";
        }
        return null;
      }
      set
      {
        // Only the exact text "Yes" sets the flag. Any other value leaves the current flag as it
        // is and never clears it.
        if (value == "Yes")
        {
          _adUser = true;
        }
      }
    }
    public bool GetUserAd()
    {
      return _adUser;
    }
    public void SetUserAd(bool value)
    {
      _adUser = value;
    }

    [XmlAttribute(AttributeName = "QueuedTime")]
    public string QueuedTime
    {
      get
      {
        if (_queuedOnTime == InvalidDateTime)
        {
          return null;
        }
        return TimeConverter.ToMilisecString(_queuedOnTime);
      }
      set
      {
        _queuedOnTime = TimeConverter.FromString(value);
      }
    }
    public DateTime GetQueuedTime()
    {
      return _queuedOnTime;
    }
    public void SetQueuedTime(DateTime startTime)
    {
      _queuedOnTime = startTime;
    }

    [XmlAttribute(AttributeName = "CompletedTime")]
    public string CompletedTime
    {
      get
      {
        if (_completedTime == InvalidDateTime)
        {
          return null;
        }
        return TimeConverter.ToMilisecString(_completedTime);
      }
      set
      {
        _completedTime = TimeConverter.FromString(value);
      }
    }
    public DateTime GetCompletedTime()
    {
      return _completedTime;
    }
    public void SetCompletedTime(DateTime startTime)
    {
      _completedTime = startTime;
    }

    [XmlAttribute(AttributeName = "Size")]
    public long SizeBytes { get; set; }

    [XmlAttribute(AttributeName = "Link")]
    public string ExportLink { get; set; }
    [XmlAttribute(AttributeName = "ThumbLink")]
    public string ThumbnailLink { get; set; }

    public Export()
    {
      //System requires
      InternalInit();
    }
    /// <summary>
    /// The mask is passed to InitFrom, where any nonzero value brings in the user hash fields and
    /// the AD flag.
    /// </summary>
    public Export(IExportEntry entry, int mask = 0)
    {
      InternalInit();
      InitFrom(entry, mask);
    }

    private void InternalInit()
    {
      // Chained assignment gives all four time fields the sentinel before anything else reads
      // them.
      _startTime =
      _endTime =
      _queuedOnTime =
      _completedTime = InvalidDateTime;
    }
    /// <summary>
    /// Copies fields from entry and entry.Params; a null entry or Params throws
    /// NullReferenceException. Fields that are not copied keep their current values.
    /// </summary>
    public void InitFrom(IExportEntry entry, int mask = 0)
    {
      ExportId = entry.Params.ExportId;
      ExportName = entry.Params.ExportName;
      CameraId = entry.Params.CameraId;
      _exportType = entry.Params.Type;

      _startTime = entry.Params.StartTime;
      // EndTime and CodecName are copied only when the params report that mask bit. Otherwise the
      // end time stays at the sentinel and CodecName keeps its earlier value.
      if (entry.Params.CheckForMask(ExportParamsHelper.ParamMask.EndTime))
      {
        _endTime = entry.Params.EndTime;
      }
      if (entry.Params.CheckForMask(ExportParamsHelper.ParamMask.CodecName))
      {
        CodecName = entry.Params.CodecName;
      }
      CameraName = entry.CameraName;
      State = entry.State;
      User = entry.Username;
      // Every one of these five checks tests the same condition, so with mask 0 none of Hash,
      // UserAd, FullHash, HashR or HashU is filled. Any nonzero mask fills all five.
      if (mask != 0)
      {
        Hash = entry.UserHash;
      }
      if (mask != 0)
      {
        SetUserAd(entry.UserAd);
      }
      if (mask != 0)
      {
        FullHash = entry.UserFullHash;
      }
      if (mask != 0)
      {
        HashR = entry.HashR;
      }
      if (mask != 0)
      {
        HashU = entry.HashU;
      }
      // Queued and completed times are always overwritten from the entry, even if the entry holds
      // the sentinel date.
      _queuedOnTime = entry.QueuedOnUTC;
      _completedTime = entry.CompletedOnUTC;
      SizeBytes = entry.SizeBytes;
      ExportLink = entry.ExportLink;
      ThumbnailLink = entry.ThumbnailLink;
    }
  }
}
