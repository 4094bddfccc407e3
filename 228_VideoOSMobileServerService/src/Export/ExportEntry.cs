using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using VideoOS.Mobile.KeyManagement;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Export.Implementers;
using VideoOS.Mobile.Server.Service.MetaChannel;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// One export as the server keeps it: its parameters, owner and progress, the parts that produce its
    /// files (a thumbnail, then the export itself), and its entry file in the export's folder.
    /// </summary>
    internal class ExportEntry : IExportEntry
    {
        private const string ThumbnailFileName = "thumbnail.jpg";

        private readonly IKeyProvider _keyProvider;
        private readonly List<IExportSubEntry> _subEntries = new List<IExportSubEntry>();
        private readonly SharedRef<ICommChannelUserContext> _userContext;
        private readonly object _stateLocker = new object();
        private int? _state;
        private long _fileBytesReceived;
        private bool _thumbnailDone;

        /// <summary>
        /// An export found in the export folder: read from its entry file.
        /// </summary>
        public ExportEntry(Guid exportId, string path, IKeyProvider keyProvider)
        {
            _keyProvider = keyProvider;
            FilePath = path;
            var export = ExportEntrySerializer.DeserializeWithRetry(path, exportId, keyProvider.GetKey()).Export;
            Params = new ExportParams
            {
                ExportId = export.ExportId, ExportName = export.ExportName, Type = export.GetExportType(),
                StartTime = export.GetStartTime(), KeepOriginals = export.KeepOriginals,
                IncludeAudio = export.IncludeAudio, InvestigationId = export.InvestigationId,
                ReExportFromId = export.ReExportFromId
            };
            Params.SetCameras(export.Cameras);
            if (export.GetEndTime() != Portable.MetaChannel.CommEntries.Export.InvalidDateTime)
                Params.EndTime = export.GetEndTime();
            if (export.CodecName != null)
                Params.CodecName = export.CodecName;
            if (export.SubExportIds != null)
                Params.SubExportIds = export.SubExportIds;
            _state = export.State;
            FileName = export.FileName;
            CameraName = export.CameraName;
            Username = export.User;
            FullUserName = export.FullUserName;
            UserSid = export.UserSid;
            UserHash = export.Hash;
            UserFullHash = export.FullHash;
            HashR = export.HashR;
            HashU = export.HashU;
            UserAd = export.GetUserAd();
            QueuedOnUTC = export.GetQueuedTime();
            CompletedOnUTC = export.GetCompletedTime();
            SizeBytes = export.SizeBytes;
            ThumbnailLink = export.ThumbnailLink;
            ExportInitType = export.GetExportInitType();
            ProcessingServerId = export.ProcessingServerId;
            CreateSubEntries();
        }

        /// <summary>
        /// A new export that a user, a rule or the service asks for: queued now, written to its entry file.
        /// </summary>
        public ExportEntry(ExportParams exportParams, List<CameraRelatedItems> cameras, string path,
            ExportCredentials credentials, SharedRef<ICommChannelUserContext> userContext, ExportInitType type,
            Action<bool> onCompletedExport, IKeyProvider keyProvider)
        {
            _keyProvider = keyProvider;
            _userContext = userContext;
            Params = exportParams;
            Cameras = cameras;
            FilePath = path;
            CameraName = cameras.First().Camera.Name;
            exportParams.GenerateName(CameraName);
            FileName = exportParams.ExportName;
            Username = credentials.Username;
            FullUserName = credentials.FullUserName;
            UserSid = credentials.UserSid;
            UserAd = credentials.ADUser;
            ProcessingServerId = credentials.ServerId;
            ExportInitType = type;
            OnCompletedExport = onCompletedExport;
            QueuedOnUTC = DateTime.UtcNow;
            CompletedOnUTC = Portable.MetaChannel.CommEntries.Export.InvalidDateTime;
            CreateSubEntries();
            Save();
        }

        private void CreateSubEntries()
        {
            switch (Params.Type)
            {
                case ExportType.Avi:
                    _subEntries.Add(new PictureExport(this, null, true));
                    _subEntries.Add(new AviExport(this));
                    break;
                case ExportType.Mkv:
                    _subEntries.Add(new PictureExport(this, null, true));
                    _subEntries.Add(new MkvExport(this));
                    break;
                case ExportType.Db:
                case ExportType.OriginDb:
                    _subEntries.Add(new PictureExport(this, null, true));
                    _subEntries.Add(new DbExport(this));
                    break;
#pragma warning disable 612
                case ExportType.Jpeg:
                    _subEntries.Add(new PictureExport(this));
                    break;
                case ExportType.Png:
                    _subEntries.Add(new PictureExport(this, new PictureConverter(ImageFormat.Png).Convert));
                    break;
#pragma warning restore 612
                case ExportType.Binary:
                    _subEntries.Add(new FileExport(this));
                    break;
                case ExportType.Aggregated:
                    _subEntries.Add(new ResourcePictureExportThumbnail(this, true));
                    _subEntries.Add(new AggregatedExport(this));
                    break;
                default:
                    _subEntries.Add(new DiskExport((int)ServerState.InvalidRequest));
                    break;
            }
        }

        public ExportParams Params { get; }
        public List<CameraRelatedItems> Cameras { get; }
        public Action<bool> OnCompletedExport { get; }

        /// <summary>
        /// The session that asked for the export (none for one read from disk).
        /// </summary>
        public SharedRef<ICommChannelUserContext> UserContext => _userContext;

        /// <summary>
        /// The queue's exports: each but a file export (fed by its uploads) and an aggregation (processed
        /// periodically while its sub-exports run).
        /// </summary>
        public bool Queueable => Params.Type != ExportType.Binary && !NeedsPeriodicProcessing;

        public bool NeedsPeriodicProcessing => Params.Type == ExportType.Aggregated;

        /// <summary>
        /// The progress: set by SetState or loaded, else the progress of the part that makes the export.
        /// </summary>
        public int State => _state ?? _subEntries.Last().State;

        public DateTime QueuedOnUTC { get; }
        public DateTime CompletedOnUTC { get; private set; }
        public string CameraName { get; }
        public string Username { get; }
        public string UserHash { get; }
        public string UserFullHash { get; }
        public bool UserAd { get; }
        public string FilePath { get; }
        public string FileName { get; private set; }
        public string Password => Params.Password;
        public string ThumbsName => ThumbnailFileName;
        public long SizeBytes { get; private set; }
        public string ExportLink => null;
        public string ThumbnailLink { get; }
        public string HashR { get; }
        public string HashU { get; }
        public string UserSid { get; }
        public string FullUserName { get; }
        public ExportInitType ExportInitType { get; }
        public Guid ProcessingServerId { get; }

        /// <summary>
        /// Runs the export: its thumbnail once (a thumbnail that fails fails nothing), then the part that makes
        /// the export, whose progress the export's is.
        /// </summary>
        public void Process(List<CameraRelatedItems> cameras, ISizeLimitation sizeLimitation,
            IExportOperations exportOperations)
        {
            if (!_thumbnailDone)
            {
                _thumbnailDone = true;
                _subEntries.Take(_subEntries.Count - 1).ToList()
                    .ForEach(subEntry => subEntry.Process(cameras, sizeLimitation, exportOperations));
            }

            _subEntries.Last().Process(cameras, sizeLimitation, exportOperations);
            OnSubEntriesProgress();
        }

        /// <summary>
        /// One chunk of an uploaded file (a file export).
        /// </summary>
        public void ProcessFileExport(IExportOperations exportOperations, byte[] data, long totalFileLength)
        {
            _fileBytesReceived += data.Length;
            var fileExport = (FileExport)_subEntries.Last();
            fileExport.Process(data, _fileBytesReceived, totalFileLength, exportOperations);
            OnSubEntriesProgress();
        }

        private void OnSubEntriesProgress()
        {
            var state = _subEntries.Last().State;
            if (state >= (int)ServerState.Completed)
            {
                FileName = _subEntries.Last().ExportName ?? FileName;
                SizeBytes = Utilities.DirectoryHelper.GetAllFilesSize(FilePath);
                SetState((int)ServerState.ProcessingSucceeded, true);
            }
            else if (state < 0)
            {
                SetState(state, true);
            }
        }

        /// <summary>
        /// Fixes the export's state (an error, or ready), and writes the entry file when asked.
        /// </summary>
        public void SetState(int state, bool save)
        {
            lock (_stateLocker)
            {
                _state = state;
                if (state < 0 || state >= (int)ServerState.ProcessingSucceeded)
                {
                    CompletedOnUTC = DateTime.UtcNow;
                }
            }

            if (save)
            {
                Save();
            }
        }

        public void SetState(ExportState state, bool save)
        {
            SetState((int)state, save);
        }

        private void Save()
        {
            ExportEntrySerializer.Serialize(this, _keyProvider.GetOrCreateKey());
        }

        public void Close()
        {
            _subEntries.ForEach(subEntry => subEntry.Close());
        }
    }

    /// <summary>
    /// The failure states an export ends with (below ServerState.Active).
    /// </summary>
    internal enum ExportState
    {
        Error = -1,
        Error_ExceededSize = -2
    }
}
