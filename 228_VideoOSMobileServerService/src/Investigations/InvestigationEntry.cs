/*
 * Keeps one investigation's content and writes it to its encrypted entry file after every change.
 * The first constructor loads an investigation from its file; the second creates an empty one,
 * which ApplyParams then fills. StartExport, DeleteExport and CancelSaving create or remove
 * exports through the export manager. They record the export ids on each camera and on the
 * investigation itself, and the database kind also moves Status between Saving, Saved and Initial.
 * Save writes the file unless DeleteAferCreation is set, and Close drops the stored user context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.KeyManagement;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Export;
using VideoOS.Mobile.Server.Service.MetaChannel;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Investigations
{
    /// <summary>
    /// One investigation as the server keeps it: its time span and cameras, the exports made of them
    /// (one a camera and kind, aggregated when there are several cameras), and its entry file. Saving an
    /// investigation is its database export: Saving while that runs, Saved when it is ready.
    /// </summary>
    internal class InvestigationEntry : InvestigationEntryImplementerExt, IInvestigationEntryExt
    {
        /// <summary>
        /// Reading the entry file uses GetKey; Save uses GetOrCreateKey.
        /// </summary>
        private readonly IKeyProvider _keyProvider;
        private SharedRef<ICommChannelUserContext> _userContext;

        /// <summary>
        /// An investigation found in the investigations folder: read from its entry file.
        /// </summary>
        public InvestigationEntry(Guid id, string path, IKeyProvider keyProvider)
        {
            _keyProvider = keyProvider;
            var entry = InvestigationEntrySerializer.Deserialize(path, id, keyProvider.GetKey());
            InitFromEntry(entry);
            ExpirationTime = entry.ExpirationTime;
            Username = entry.Username;
            FullUserName = entry.FullUserName;
            UserSid = entry.UserSid;
            ServerId = entry.ServerId;
            FilePath = path;
            // The loaded cameras and exports are wrapped again as implementer types because
            // CameraImplementers, ExportImplementers and SetExportId cast to those types, and the
            // casts would throw otherwise. A file with no exports gets an empty set.
            Cameras = Cameras.Select(camera => new InvestigationCameraImplementer(camera)).ToList();
            Exports = Exports == null ? new InvestigationExportsImplementer() : new InvestigationExportsImplementer(Exports);
        }

        /// <summary>
        /// A new investigation; ApplyParams gives it its content.
        /// </summary>
        public InvestigationEntry(string path, IKeyProvider keyProvider)
        {
            _keyProvider = keyProvider;
            FilePath = path;
            // Both timestamps start out equal; each Save then moves ModifiedAt forward.
            CreatedAt = ModifiedAt = DateTime.UtcNow;
            Cameras = new List<InvestigationCameraImplementer>();
            Exports = new InvestigationExportsImplementer();
        }

        /// <summary>
        /// The investigation as its parameters describe it.
        /// </summary>
        public InvestigationParams Params
        {
            get
            {
                // A new parameters object is built on every read, so changes made to it never
                // reach this entry.
                var investigationParams = new InvestigationParams();
                investigationParams.InitFromEntry(this);
                return investigationParams;
            }
        }

        /// <summary>
        /// Set when the investigation was deleted before its folder was written: it is never written then.
        /// </summary>
        public bool DeleteAferCreation { get; set; }

        /// <summary>
        /// This cast holds because both constructors and ApplyParams only ever assign
        /// InvestigationCameraImplementer lists to Cameras.
        /// </summary>
        private IEnumerable<InvestigationCameraImplementer> CameraImplementers =>
            Cameras.Cast<InvestigationCameraImplementer>();

        private InvestigationExportsImplementer ExportImplementers => (InvestigationExportsImplementer)Exports;

        /// <summary>
        /// Takes the name, time span, state and cameras; a camera that stays with the same time span keeps
        /// its exports. The former content stays as PreviousParams.
        /// </summary>
        public ErrorCodes ApplyParams(InvestigationParams investigationParams, ItemRetriever cameraRetriever,
            ExportCredentials credentials, SharedRef<ICommChannelUserContext> userContext)
        {
            // The parameters are corrected first and then checked against the mask that creation
            // requires. On an error, the entry is left unchanged.
            investigationParams.CorrectParams();
            var error = investigationParams.CheckInvestigationParams((uint)InvestigationParamsHelper.ParamMask.CreateMandatory);
            if (error != ErrorCodes.NoError)
            {
                return error;
            }

            // sameTime decides whether existing exports survive. Only when both the start and end
            // times are unchanged does a camera that is already present keep its object and export
            // ids; otherwise every camera gets a fresh object and the investigation's own exports
            // are cleared below.
            var sameTime = investigationParams.StartTime == StartTime && investigationParams.EndTime == EndTime;
            var cameras = new List<InvestigationCameraImplementer>();
            // A null camera list gives an investigation with no cameras. The first camera the
            // retriever cannot find ends the method with CameraNotFound before any field has
            // changed.
            foreach (var cameraId in investigationParams.Cameras ?? Enumerable.Empty<Guid>())
            {
                var camera = cameraRetriever(cameraId, Kind.Camera);
                if (camera == null)
                {
                    return ErrorCodes.CameraNotFound;
                }

                var kept = sameTime ? CameraImplementers.FirstOrDefault(c => c.CameraId == cameraId) : null;
                cameras.Add(kept ?? new InvestigationCameraImplementer { CameraId = cameraId, CameraName = camera.Name });
            }

            // A new investigation still has an empty Id, so it gets no PreviousParams. Otherwise
            // the current content is copied with its own PreviousParams cleared, which keeps
            // history to one level.
            if (Id != Guid.Empty)
            {
                PreviousParams = new InvestigationEntryImplementer(this) { PreviousParams = null };
            }

            Id = investigationParams.InvestigationId;
            Name = investigationParams.Name;
            StartTime = investigationParams.StartTime;
            EndTime = investigationParams.EndTime;
            if (investigationParams.CheckForMask(InvestigationParamsHelper.ParamMask.State))
            {
                State = investigationParams.State;
            }

            Cameras = cameras;
            if (!sameTime)
            {
                Exports = new InvestigationExportsImplementer();
            }

            // CreatedBy is set only the first time; the full user name is preferred over the
            // username.
            CreatedBy = CreatedBy ?? credentials.FullUserName ?? credentials.Username;
            _userContext = userContext;
            // Save always returns NoError, so a call that passes the checks above reports success.
            return Save();
        }

        public void ChangeName(string name)
        {
            Name = name;
            Save();
        }

        public void ChangeState(InvestigationState state)
        {
            State = state;
            Save();
        }

        /// <summary>
        /// Exports the investigation's cameras as one kind: an export a camera, and an aggregated one of
        /// them all where there are several (its id is the investigation's export of that kind).
        /// </summary>
        public ErrorCodes StartExport(ExportType exportType, ItemRetriever cameraRetriever,
            SharedRef<ICommChannelUserContext> userContext, ExportCredentials credentials, out Guid exportId,
            bool includeAudio, string exportPassword, Action<bool> onExportCreated)
        {
            // Only one export of each kind is allowed: a kind that already has an id at
            // investigation level is refused with InvalidParams.
            exportId = Guid.Empty;
            if (Exports.GetExportId(exportType) != Guid.Empty)
            {
                return ErrorCodes.InvalidParams;
            }

            var cameras = CameraImplementers.ToList();
            if (cameras.Count == 0)
            {
                return ErrorCodes.CameraNotFound;
            }

            // Only the completion of a database export updates Status (Saved on success, Initial
            // otherwise) and saves the entry; the caller's callback runs afterwards for every
            // kind.
            var onCompleted = new Action<bool>(completed =>
            {
                if (exportType == ExportType.Db)
                {
                    Status = completed ? InvestigationSatus.Saved : InvestigationSatus.Initial;
                    Save();
                }

                onExportCreated?.Invoke(completed);
            });
            var error = ErrorCodes.NoError;
            // Each camera gets its own export. With one camera, that export carries the completion
            // callback. With three cameras, the three camera exports get no callback, and only the
            // aggregated export added below does. An error returns at once, without saving.
            foreach (var camera in cameras)
            {
                var cameraParams = CreateExportParams(exportType, includeAudio, exportPassword);
                cameraParams.SetCameras(new[] { new CameraRelatedIds { CameraId = camera.CameraId } });
                error = ExportManager.Instance.AddExport(cameraParams, cameraRetriever, userContext, credentials,
                    ExportInitType.Manual, cameras.Count == 1 ? onCompleted : null);
                if (error != ErrorCodes.NoError)
                {
                    return error;
                }

                SetExportId(camera, exportType, cameraParams.ExportId);
                // With a single camera, the last camera export is the result; with several, the
                // aggregated export replaces it below.
                exportId = cameraParams.ExportId;
            }

            if (cameras.Count > 1)
            {
                var aggregatedParams = CreateExportParams(exportType, includeAudio, exportPassword);
                aggregatedParams.Type = ExportType.Aggregated;
                aggregatedParams.ExportName = Name;
                aggregatedParams.SetCameras(cameras.Select(camera => camera.CameraId));
                // The aggregated export lists the camera export ids just recorded, in camera
                // order.
                aggregatedParams.SubExportIds = cameras.Select(camera => camera.GetExportId(exportType)).ToList();
                error = ExportManager.Instance.AddExport(aggregatedParams, cameraRetriever, userContext, credentials,
                    ExportInitType.Manual, onCompleted);
                exportId = aggregatedParams.ExportId;
            }

            // These steps run only on success. The investigation-level id is recorded,
            // ContainsAudio becomes true once any export includes audio and then stays true, and a
            // database export sets Status to Saving.
            if (error == ErrorCodes.NoError)
            {
                SetExportId(ExportImplementers, exportType, exportId);
                ContainsAudio |= includeAudio;
                if (exportType == ExportType.Db)
                {
                    Status = InvestigationSatus.Saving;
                }

                error = Save();
            }

            return error;
        }

        private ExportParams CreateExportParams(ExportType exportType, bool includeAudio, string exportPassword)
        {
            // Each call creates a new ExportId. A null password leaves ExportParams' own default
            // in place.
            var exportParams = new ExportParams
            {
                ExportId = Guid.NewGuid(),
                Type = exportType,
                StartTime = StartTime,
                EndTime = EndTime,
                InvestigationId = Id,
                IncludeAudio = includeAudio
            };
            if (exportPassword != null)
            {
                exportParams.Password = exportPassword;
            }

            return exportParams;
        }

        private static void SetExportId(InvestigationExportsImplementer exports, ExportType exportType, Guid exportId)
        {
            // ExportTypeIds pairs each kind with a getter and a setter for its id. First throws
            // InvalidOperationException when the kind has no pair.
            exports.ExportTypeIds.First(typeId => typeId.Key == exportType).Value.Setter(exportId);
        }

        /// <summary>
        /// Deletes the investigation's exports of one kind, its cameras' ones included.
        /// </summary>
        public ErrorCodes DeleteExport(ExportType exportType, ExportCredentials credentials)
        {
            // Gathers the investigation's own exports and each camera's exports, keeping only
            // those that hold an id of this kind.
            var exports = new IInvestigationExports[] { Exports }.Concat(Cameras)
                .Where(exports1 => exports1.GetExportId(exportType) != Guid.Empty).ToList();
            if (exports.Count == 0)
            {
                return ErrorCodes.ExportNotFound;
            }

            // Each holder is cast to InvestigationExportsImplementer, which works because cameras
            // are also passed to SetExportId as that type. Every export task is deleted, and then
            // its id is cleared.
            foreach (InvestigationExportsImplementer investigationExports in exports)
            {
                ExportManager.Instance.DeleteExportTask(investigationExports.GetExportId(exportType), Id, null);
                SetExportId(investigationExports, exportType, Guid.Empty);
            }

            // Deleting the database export returns the investigation to Initial whatever its
            // earlier status was.
            if (exportType == ExportType.Db)
            {
                Status = InvestigationSatus.Initial;
            }

            return Save();
        }

        public void DeleteExports()
        {
            // Deletes every kind in turn. Kinds without an export return ExportNotFound, and that
            // result is ignored.
            foreach (var exportType in ExportImplementers.ExportTypeIds.Select(typeId => typeId.Key).ToList())
            {
                DeleteExport(exportType, null);
            }
        }

        /// <summary>
        /// Stops saving the investigation: its database export is deleted.
        /// </summary>
        public void CancelSaving()
        {
            // Does nothing unless a save is in progress.
            if (Status == InvestigationSatus.Saving)
            {
                DeleteExport(ExportType.Db, null);
            }
        }

        /// <summary>
        /// The progress of the saving (the database export), 0 to 100.
        /// </summary>
        public new int StatusProgress => Status != InvestigationSatus.Saving
            ? 0
            : Math.Max(0, Math.Min(100, ExportManager.Instance.GetExport(Exports.DbExportId)?.State ?? 0));

        /// <summary>
        /// Collects every id of every kind from the investigation and its cameras, drops empty and
        /// repeated ids, and keeps only the exports the manager still knows. An aggregated export
        /// and its camera exports are all listed.
        /// </summary>
        public new IEnumerable<IExportEntry> ExportEntries => new IInvestigationExports[] { Exports }.Concat(Cameras)
            .SelectMany(exports => ExportImplementersOf(exports).ExportTypeIds.Select(typeId => typeId.Value.Getter()))
            .Where(id => id != Guid.Empty).Distinct()
            .Select(id => ExportManager.Instance.GetExport(id)).Where(entry => entry != null).ToList();

        private static InvestigationExportsImplementer ExportImplementersOf(IInvestigationExports exports)
        {
            return (InvestigationExportsImplementer)exports;
        }

        private ErrorCodes Save()
        {
            // While DeleteAferCreation is set, nothing is written and ModifiedAt stays as it was,
            // yet NoError is still returned.
            if (!DeleteAferCreation)
            {
                ModifiedAt = DateTime.UtcNow;
                InvestigationEntrySerializer.Serialize(this, _keyProvider.GetOrCreateKey());
            }

            return ErrorCodes.NoError;
        }

        public void Close()
        {
            // Only the stored user context is cleared; the exports and the entry file stay.
            _userContext = null;
        }
    }
}
