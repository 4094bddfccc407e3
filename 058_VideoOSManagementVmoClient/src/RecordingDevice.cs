using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
	///<summary>Part of the view representing a server/Failover server service/Hardware - Input/Output</summary> 
    [EntityName("RecordingDevice")]
    public abstract class RecordingDevice : Device
    {
		#region Internal methods

		/// <summary>
		/// Abstract base for devices with recording settings. Concrete device types supply the
		/// permission handling.
		/// </summary>
		internal RecordingDevice(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

		/// <summary>
		/// Raw storage id as held in the cached properties. It is updated only when the object is
		/// refreshed.
		/// </summary>
		internal string RecordingStorageId
        {
            get
            {
                return GetPropertyValue<string>("RecordingStorageId");
            }
        }

		#endregion

		#region Public properties

		/// <summary>
		/// Recording storage containing the recorded data for this instance.
		/// </summary>
		public RecordingStorage RecordingStorage
        {
            get
            {
                // Resolved from the id on every read, so a stale id after a storage change gives
                // the old storage until Refresh.
                return GetObjectById<RecordingStorage>(this.RecordingStorageId);
            }
        }

		/// <summary>
		/// Recording.
		/// </summary>
		public bool RecordingEnabled
        {
            get
            {
				return GetPropertyValue<bool>("RecordingEnabled");
            }

            set
            {
                this.SetPropertyValue<bool>("RecordingEnabled", value);
            }
        }

		/// <summary>
		/// Pre-buffering.
		/// </summary>
		public bool PrebufferEnabled
        {
            get
            {
                return GetPropertyValue<bool>("PrebufferEnabled");
            }

            set
            {
                this.SetPropertyValue<bool>("PrebufferEnabled", value);
            }
        }

		/// <summary>
		/// Pre-buffering in memory.
		/// </summary>
		public bool PrebufferInMemory
        {
            get
            {
                // The version check guards both get and set, so even reading this on an older
                // server throws.
                ThrowIfCheckVersionFail(ServerVersions.v10_2);

                return GetPropertyValue<bool>("PrebufferInMemory");
            }

            set
            {
                ThrowIfCheckVersionFail(ServerVersions.v10_2);

                this.SetPropertyValue<bool>("PrebufferInMemory", value);
            }
        }

		/// <summary>
		/// Pre-buffering.
		/// </summary>
		public int PrebufferSeconds
        {
            get
            {
                return GetPropertyValue<int>("PrebufferSeconds");
            }

            set
            {
                this.SetPropertyValue<int>("PrebufferSeconds", value);
            }
        }

		/// <summary>
		/// Edge storage transfer.
		/// </summary>
		public bool EdgeStorageEnabled
        {
            get
            {
                return GetPropertyValue<bool>("EdgeStorageEnabled");
            }

            set
            {
                this.SetPropertyValue<bool>("EdgeStorageEnabled", value);
            }
        }
		
		/// <summary>
		/// Edge storage playback.
		/// </summary>
		public bool EdgeStoragePlaybackEnabled
        {
            get
            {
                return GetPropertyValue<bool>("EdgeStoragePlaybackEnabled");
            }

            set
            {
                this.SetPropertyValue<bool>("EdgeStoragePlaybackEnabled", value);
            }
        }

		/// <summary>
		/// Manual recording.
		/// </summary>
		public bool ManualRecordingTimeoutEnabled
        {
            get
            {
                // Both manual-recording properties require at least server version 7.0 for reading
                // as well as writing.
                ThrowIfCheckVersionFail(ServerVersions.v7_0);

                return GetPropertyValue<bool>("ManualRecordingTimeoutEnabled");
            }

            set
            {
                ThrowIfCheckVersionFail(ServerVersions.v7_0);

                this.SetPropertyValue<bool>("ManualRecordingTimeoutEnabled", value);
            }
        }

		/// <summary>
		/// Manual recording.
		/// </summary>
		public int ManualRecordingTimeoutMinutes
        {
            get
            {
                ThrowIfCheckVersionFail(ServerVersions.v7_0);

                return GetPropertyValue<int>("ManualRecordingTimeoutMinutes");
            }

            set
            {
                ThrowIfCheckVersionFail(ServerVersions.v7_0);

                this.SetPropertyValue<int>("ManualRecordingTimeoutMinutes", value);
            }
        }
        #endregion

		#region Public methods

        /// <summary>
        /// Delete all recordings plus their database records.
        /// </summary>
        public TruncateDeviceStorageTask TruncateStorage()
        {
            // Rejects unsaved or deleted devices before any task is started on the server.
            ThrowIfNotCreatedOrDeleted();
            return TruncateDeviceStorageTask.StartNew(this.Repositories, this.Id);
        }

		/// <summary>
		/// Delete all recordings plus their database records of another recording server that has recording
		/// storage change in progress for this object.
		/// </summary>
		/// <param name="recordingServerId">Indentifier of the recording server with active recording storage change</param>
		/// <returns>Task handler that manages the execution of the operation</returns>
		public TruncateDeviceStorageTask TruncateStorage(Guid recordingServerId)
        {
            // The version is checked before the object state, so an old server fails first even
            // for an unsaved device.
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            ThrowIfNotCreatedOrDeleted();
            return TruncateDeviceStorageTask.StartNew(this.Repositories, this.Id, recordingServerId);
        }

		/// <summary>
		/// Query all other recording servers with recording storage change in progress for this object.
		/// </summary>
		/// <returns>List of other recording servers with active recording storage change</returns>
		public Guid[] QueryOtherRecordingServersWithMedia()
        {
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            ThrowIfNotCreatedOrDeleted();
            VmoPropertyCollection serverTaskInput = new VmoPropertyCollection();
            serverTaskInput.Add("Id", this.InternalId);
            // Each returned object's Id is parsed as a Guid, and a malformed id throws
            // FormatException. No servers returned gives an empty array.
            return ((IServerFunctions)this.Repositories.ServerCommunication).Execute("QueryOtherRecordingServersWithMedia", serverTaskInput).Select(o => new Guid(o.Id)).ToArray();
        }

		/// <summary>
		/// Changes recording storage
		/// </summary>
		/// <param name="targetStorageId">storage id to which data should be moved</param>
		/// <returns>Task handler that manages the execution of the operation</returns>
		public MoveDeviceTask ChangeRecordingStorage(Guid targetStorageId)
        {
            ThrowIfNotCreatedOrDeleted();

            MoveDeviceTask moveTask = MoveDeviceTask.StartNew(this.Repositories, this.Id, targetStorageId);
            // Reloads cached properties such as RecordingStorageId right after the task starts.
            // The task may still be running, so values can still show the old storage.
            Refresh();
            return moveTask;
        }

		/// <summary>
		/// Changes recording storage
		/// </summary>
		/// <param name="targetStorageId">storage id to which data should be moved</param>
		/// <param name="moveData">not used</param>
		/// <returns>Task handler that manages the execution of the operation</returns>
		public MoveDeviceTask ChangeRecordingStorage(Guid targetStorageId, bool moveData)
        {
            ThrowIfNotCreatedOrDeleted();

            // moveData is ignored. This overload behaves exactly like the single-argument one.
            MoveDeviceTask moveTask = MoveDeviceTask.StartNew(this.Repositories, this.Id, targetStorageId);
            Refresh();
            return moveTask;
        }

		/// <summary>
		/// Retrieves edge storage data from device
		/// </summary>
		/// <param name="startTime">the start time of the date interval to be requested</param>
		/// <param name="endTime">the end time of the date interval to be requested</param>
		/// <param name="metadata">metadata regarding the edge storage recordings</param>
		/// <returns>Task handler that manages the execution of the operation</returns>
		public RequestEdgeStorageTask RequestEdgeStorageRetrieval(DateTime startTime, DateTime endTime, string metadata)
        {
            // Here the state check comes before the version check, the reverse of the other
            // version-gated methods.
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            // The interval and metadata are passed on without validation. An end before start is
            // left to the server.
            return RequestEdgeStorageTask.StartNew(this.Repositories, this.Id, startTime, endTime, metadata);
        }

		#endregion
    }
}
