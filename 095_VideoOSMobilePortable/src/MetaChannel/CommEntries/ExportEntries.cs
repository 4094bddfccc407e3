/*
 * Carries export job records between IExportEntry sources and the JSON and XML wire formats, with
 * Newtonsoft and XmlSerializer attributes on the same members. Exports is the list envelope: its
 * constructor turns each source object into an Export through Export.InitFrom. Export keeps times,
 * types and the AD flag in private typed fields and exposes each of them twice, as a string
 * property for serialization and as Get/Set methods for code. Unset times hold InvalidDateTime and
 * serialize as null. CameraId is a view over the first entry of Cameras, and CorrectCameras prunes
 * that list once it has been filled.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Utilities;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// XmlElement on the list writes each item inline as an Export element, with no wrapper element
    /// around them.
    /// </summary>
    public class Exports
    {
        public const string ExportName = "Export";

        [JsonProperty(ExportName)]
        [XmlElement(ElementName = ExportName)]
        public List<Export> ExportsList { get; set; }

        public Exports()
        {
            InternalInit();
        }

        public Exports(IEnumerable<object> datas)
        {
            InternalInit();
            InitFrom(datas);
        }

        private void InternalInit()
        {
            ExportsList = new List<Export>();
        }

        /// <summary>
        /// The foreach casts every element to IExportEntry, so an element of another type throws
        /// InvalidCastException, and a null element reaches Export.InitFrom and fails there on
        /// entry.Params. A second call appends to the list instead of replacing it.
        /// </summary>
        public void InitFrom(IEnumerable<object> datas)
        {
            foreach (IExportEntry item in datas)
            {
                ExportsList.Add(new Export(item));
            }
        }
    }

    public static class IExportEntryExtensions
    {
        /// <summary>
        /// True when at least one of UserHash, HashR or HashU holds a non-whitespace value; null,
        /// empty and blank strings all count as missing.
        /// </summary>
        public static bool HasCredentilasInfo(this IExportEntry entry)
        {
            return !String.IsNullOrWhiteSpace(entry.UserHash) || !String.IsNullOrWhiteSpace(entry.HashR) || !String.IsNullOrWhiteSpace(entry.HashU);
        }
    }

    public class Export
    {
        public const string UserDomainNameXmlNodeName = "UserSid";
        public const string FullUserXmlNodeName = "FullUserName";
        public const string UserXmlNodeName = "User";
        public const string CameraNameXmlNode = "CameraName";
        public const string ExportLinkName = "Link";
        public const string ThumnailLinkName = "ThumbLink";
        public const string TypeName = "InitType";

        /// <summary>
        /// Sentinel for an unset time: InternalInit puts it in all four time fields, and each time
        /// string property returns null while its field still equals it.
        /// </summary>
        public static readonly DateTime InvalidDateTime = TimeConverter.Dt1970;
        DateTime _startTime;
        DateTime _endTime;
        ExportType _exportType;
        ExportInitType _exportInitType;
        bool _adUser;
        DateTime _queuedOnTime;
        DateTime _completedTime;

        [JsonProperty("StartTime")]
        [XmlAttribute(AttributeName = "StartTime")]
        public string StartTime
        {
            // Returns null instead of a formatted time while the field is unset; XmlSerializer
            // leaves a null string attribute out of the output.
            get { if (_startTime == InvalidDateTime) return null; return TimeConverter.ToMilisecString(_startTime); }
            set { _startTime = TimeConverter.FromString(value); }
        }
        public DateTime GetStartTime()
        {
            return _startTime;
        }
        public void SetStartTime(DateTime startTime)
        {
            _startTime = startTime;
        }

        [JsonProperty("EndTime")]
        [XmlAttribute(AttributeName = "EndTime")]
        public string EndTime
        {
            get { if (_endTime == InvalidDateTime) return null; return TimeConverter.ToMilisecString(_endTime); }
            set { _endTime = TimeConverter.FromString(value); }
        }
        public DateTime GetEndTime()
        {
            return _endTime;
        }
        public void SetEndTime(DateTime endTime)
        {
            _endTime = endTime;
        }

        [JsonProperty("ExportId")]
        [XmlAttribute(AttributeName = "ExportId")]
        public Guid ExportId { get; set; }

        [JsonProperty("Name")]
        [XmlAttribute(AttributeName = "Name")]
        public string ExportName { get; set; }

        [JsonProperty("FileName")]
        [XmlAttribute(AttributeName = "FileName")]
        public string FileName { get; set; }

        [JsonProperty("CameraId")]
        [XmlAttribute(AttributeName = "CameraId")]
        public Guid CameraId 
        {
            // Reads as the CameraId of the first Cameras entry, or Guid.Empty when the list is
            // empty.
            get
            {
                if (Cameras.Count > 0)
                {
                    return Cameras[0].CameraId;
                }
                return Guid.Empty;
            }
            set
            {
                // Inserts a new entry at the front only when no entry has this id yet. If the id
                // exists further down, nothing moves: with Cameras [A, B], setting B leaves the
                // getter returning A.
                if (!Cameras.Any(c => c.CameraId == value))
                {
                    Cameras.Insert(0, new CameraRelatedIds { CameraId = value });
                }
            } 
        }

        [JsonProperty("CameraName")]
        [XmlAttribute(AttributeName = "CameraName")]
        public string CameraName { get; set; }
        [JsonProperty("Type")]
        [XmlAttribute(AttributeName = "Type")]
        public string ExportType
        {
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

        [JsonProperty("CodecName")]
        [XmlAttribute(AttributeName = "CodecName")]
        public string CodecName { get; set; }

        [JsonProperty("State")]
        [XmlAttribute(AttributeName = "State")]
        public int State { get; set; }

        [JsonProperty("User")]
        [XmlAttribute(AttributeName = "User")]
        public string User { get; set; }

        [JsonProperty("FullUserName")]
        [XmlAttribute(AttributeName = "FullUserName")]
        public string FullUserName { get; set; }

        [JsonProperty("UserSid")]
        [XmlAttribute(AttributeName = "UserSid")]
        public string UserSid { get; set; }

        [JsonProperty("Hash")]
        [XmlAttribute(AttributeName = "Hash")]
        public string Hash { get; set; }

        [JsonProperty("HashF")]
        [XmlAttribute(AttributeName = "HashF")]
        public string FullHash { get; set; }

        [JsonProperty("HashR")]
        [XmlAttribute(AttributeName = "HashR")]
        public string HashR { get; set; }
        [JsonProperty("HashU")]
        [XmlAttribute(AttributeName = "HashU")]
        public string HashU { get; set; }

        [JsonProperty("InitType")]
        [XmlAttribute(AttributeName = "InitType")]
        public string ExportInitType
        {
            get { return _exportInitType.GetDescription(); }
            set { _exportInitType = EnumsHelper.EnumConverter<ExportInitType>(value); }
        }
        public ExportInitType GetExportInitType()
        {
            return _exportInitType;
        }
        /// <summary>
        /// Shares its name with the SetExportType above, but this overload takes ExportInitType and
        /// sets the init type; the argument type picks the overload.
        /// </summary>
        public void SetExportType(ExportInitType type)
        {
            _exportInitType = type;
        }

        [JsonProperty("UserAd")]
        [XmlAttribute(AttributeName = "UserAd")]
        public string UserAd
        {
            get { if (_adUser) return "Yes"; return null; }
            // Only the exact string "Yes" sets the flag. Any other value, null included, leaves
            // the flag as it was rather than clearing it, so only SetUserAd(false) resets it.
            set { if (value == "Yes") _adUser = true; }
        }
        public bool GetUserAd()
        {
            return _adUser;
        }
        public void SetUserAd(bool value)
        {
            _adUser = value;
        }

        [JsonProperty("QueuedTime")]
        [XmlAttribute(AttributeName = "QueuedTime")]
        public string QueuedTime
        {
            get { if (_queuedOnTime == InvalidDateTime) return null; return TimeConverter.ToMilisecString(_queuedOnTime); }
            set { _queuedOnTime = TimeConverter.FromString(value); }
        }
        public DateTime GetQueuedTime()
        {
            return _queuedOnTime;
        }
        public void SetQueuedTime(DateTime startTime)
        {
            _queuedOnTime = startTime;
        }

        [JsonProperty("CompletedTime")]
        [XmlAttribute(AttributeName = "CompletedTime")]
        public string CompletedTime
        {
            get { if (_completedTime == InvalidDateTime) return null; return TimeConverter.ToMilisecString(_completedTime); }
            set { _completedTime = TimeConverter.FromString(value); }
        }
        public DateTime GetCompletedTime()
        {
            return _completedTime;
        }
        public void SetCompletedTime(DateTime startTime)
        {
            _completedTime = startTime;
        }

        [JsonProperty("Size")]
        [XmlAttribute(AttributeName = "Size")]
        public long SizeBytes { get; set; }

        /// <summary>
        /// InitFrom still fills this from entry.ExportLink, and it is still serialized.
        /// </summary>
        [JsonProperty("Link")]
        [XmlAttribute(AttributeName = "Link")]
        [Obsolete("This property is no longer used. Use CreateExportDownloadLink to generate a link for the export")]
        public string ExportLink { get; set; }

        [JsonProperty("ThumbLink")]
        [XmlAttribute(AttributeName = "ThumbLink")]
        public string ThumbnailLink { get; set; }

        [JsonProperty("Items")]
        [XmlArray("Items")]
        [XmlArrayItem("Camera")]
        public List<CameraRelatedIds> Cameras { get; set; }

        [JsonProperty("KeepOriginals")]
        [XmlAttribute(AttributeName = "KeepOriginals")]
        public bool KeepOriginals { get; set; }

        [JsonProperty("IncludeAudio")]
        [XmlAttribute(AttributeName = "IncludeAudio")]
        public bool IncludeAudio{ get; set; }

        [JsonProperty("InvestigationId")]
        [XmlAttribute(AttributeName = "InvestigationId")]
        public Guid InvestigationId { get; set; }

        [JsonProperty("ReExportFromId")]
        [XmlAttribute(AttributeName = "ReExportFromId")]
        public Guid ReExportFromId { get; set; }

        [JsonProperty("ServerId")]
        [XmlAttribute(AttributeName = "ServerId")]
        public Guid ProcessingServerId { get; set; }

        /// <summary>
        /// Stays null unless InitFrom copies it under the SubExportIds mask or a deserializer fills
        /// it; InternalInit does not create it.
        /// </summary>
        [JsonProperty("SubExportIds")]
        [XmlArray("SubExportIds")]
        [XmlArrayItem("SubExportId")]
        public List<Guid> SubExportIds { get; set; }

        public Export()
        {
            InternalInit();
        }

        public Export(IExportEntry entry)
        {
            InternalInit();
            InitFrom(entry);
        }

        /// <summary>
        /// Both constructors run this first, so unset times compare equal to InvalidDateTime and
        /// Cameras is a non-null list that the CameraId getter and setter can use.
        /// </summary>
        void InternalInit()
        {
            _startTime = _endTime = _queuedOnTime = _completedTime = InvalidDateTime;
            Cameras = new List<CameraRelatedIds>();
        }

        /// <summary>
        /// ExportId, name, file name, type, start time and the entry-level fields are always
        /// copied. End time, codec, keep-originals, investigation, re-export, sub-export ids and
        /// audio are copied only when the Params mask flags them; otherwise they keep
        /// InvalidDateTime, null, false or Guid.Empty.
        /// </summary>
        public void InitFrom(IExportEntry entry)
        {
            ExportId = entry.Params.ExportId;
            ExportName = entry.Params.ExportName;
            FileName = entry.FileName;
            if (entry.Params.Cameras != null)
            {
                // Appends, so an entry placed earlier by a CameraId set stays ahead of the entry's
                // cameras.
                Cameras.AddRange(entry.Params.Cameras);
            }
            _exportType = entry.Params.Type;
            _startTime = entry.Params.StartTime;
            if (entry.Params.CheckForMask(ExportParamsHelper.ParamMask.EndTime))
            {
                _endTime = entry.Params.EndTime;
            }

            if (entry.Params.CheckForMask(ExportParamsHelper.ParamMask.CodecName))
                CodecName = entry.Params.CodecName;

            if (entry.Params.CheckForMask(ExportParamsHelper.ParamMask.KeepOriginals))
                KeepOriginals = entry.Params.KeepOriginals;

            if (entry.Params.CheckForMask(ExportParamsHelper.ParamMask.InvestigationId))
                InvestigationId = entry.Params.InvestigationId;

            if (entry.Params.CheckForMask(ExportParamsHelper.ParamMask.ReExportFromId))
                ReExportFromId = entry.Params.ReExportFromId;

            if (entry.Params.CheckForMask(ExportParamsHelper.ParamMask.SubExportIds))
                SubExportIds = new List<Guid>(entry.Params.SubExportIds);

            if (entry.Params.CheckForMask(ExportParamsHelper.ParamMask.IncludeAudio))
                IncludeAudio = entry.Params.IncludeAudio;

            CameraName = entry.CameraName;
            State = entry.State;
            User = entry.Username;
            FullUserName = entry.FullUserName;
            UserSid = entry.UserSid;
            _queuedOnTime = entry.QueuedOnUTC;
            _completedTime = entry.CompletedOnUTC;
            SizeBytes = entry.SizeBytes;
            ExportLink = entry.ExportLink;
            ThumbnailLink = entry.ThumbnailLink;
            _exportInitType = entry.ExportInitType;
            ProcessingServerId = entry.ProcessingServerId;
        }

        /// <summary>
        /// Works in two passes. First it removes duplicates as judged by
        /// CameraRelatedIdsEqualityComparer. Then it drops each entry that has neither a related
        /// microphone nor a related speaker when another entry with the same CameraId remains.
        /// </summary>
        public void CorrectCameras()
        {
            Cameras = Cameras.Distinct(new CameraRelatedIdsEqualityComparer()).ToList();
            // The count runs over the already deduplicated list. Example: [A with microphone M, A
            // with none, B with none] gives list [A with none], because A appears twice and B
            // once, so the result is [A with M, B with none].
            List<CameraRelatedIds> list = Cameras.Where(cameraItem => (cameraItem.RelatedMicrohponeId == Guid.Empty && cameraItem.RelatedSpeakerId == Guid.Empty) && (Cameras.Count(cam => cam.CameraId == cameraItem.CameraId) > 1)).ToList();

            // Except matches entries by CameraRelatedIds' default equality and yields each
            // remaining entry once.
            Cameras = Cameras.Except(list).ToList();
        }
    }
}
