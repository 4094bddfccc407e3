using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Database;
using VideoOS.Platform.Background;

namespace VideoOS.Recorder.ObjectModel
{
	/// <summary>
	/// Class representing storage for recorded items (live video, past video...) in the Recorder service.
	/// </summary>
	internal class RecordingStorage : DatabaseStorageBase
	{
		/// <summary>
		/// Null until the first orphan table check is started; afterwards it holds the most recent
		/// check, whether it is still running or already finished.
		/// </summary>
		private Task _checkOrphanTablesTask;

		/// <summary>
		/// To be used from tests only.
		/// </summary>
		internal Task CheckOrphanTablesTask => _checkOrphanTablesTask;

		/// <summary>
		/// Returns StorageType.RecordingStorage.
		/// </summary>
		public override StorageType StorageType
		{
			get { return StorageType.RecordingStorage; }
		}

		/// <summary>
		/// Returns the Id of the storage.
		/// </summary>
		public override string InstanceFolderName
		{
			get
			{
				return Id.ToString();
			}
		}

		/// <summary>
		/// Synchronization object for the MediaDB.
		/// Extensions using storage.MediaDb should lock this object during usage
		/// to ensure the proper alias usage.
		/// </summary>
		public object MediaDbSync { get; } = new object();

		/// <summary>
		/// Creates an instance of a recording storage.
		/// </summary>
		/// <param name="id">The system wide unique ID of the storage.</param>
		/// <param name="name"></param>
		/// <param name="path"></param>
		/// <param name="bankId">Id of the bank containing this storage.</param>
		/// <param name="monitorOption"></param>
		/// <param name="mediaDb"></param>
		/// <param name="database"></param>
		internal RecordingStorage(Guid id, string name, string path, Guid bankId, StorageMonitorOption monitorOption, IMediaDb mediaDb, IDatabase database)
			: base(id, name, path, bankId, StorageState.Initial, monitorOption, mediaDb, database)
		{
		}

		/// <summary>
		/// Updates the correct aliases/paths in the MediaDB based on the given storage configuration.
		/// It creates two aliases, one for recording storage and one for archive storages.
		/// Locks the <see cref="MediaDbSync"/> object during its operation.
		/// </summary>
		public void ApplyConfiguration(StorageConfigurationFull configuration)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException(nameof(configuration));
			}

			lock (MediaDbSync)
			{
				// In this method the configuration is built inside the lock, whereas
				// ApplyBankConfigurations builds it before taking the lock; only the apply call
				// needs to be serialized against other MediaDb users.
				var storageConfiguration = MediaDbConfigurationWriter.GetDatabaseConfiguration(configuration.RecordingStorage, configuration.ArchiveStorages);
				MediaDb.ApplyStorageConfiguration(storageConfiguration);
			}
		}

		/// <summary>
		/// Updates the correct aliases/paths in the MediaDB based on the given storage configuration.
		/// It creates an alias for each storage in the bank (based on their IDs) and one for archive storages.
		/// Locks the <see cref="MediaDbSync"/> object during its operation.
		/// </summary>
		public void ApplyBankConfigurations(StorageConfigurationBanks configuration)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException(nameof(configuration));
			}

			// The configuration is built outside the lock so that the lock is held only for the
			// MediaDb call.
			var storageConfiguration = MediaDbConfigurationWriter.GetDatabaseConfiguration(configuration.RecordingStorage, configuration.ArchiveStorages);

			lock (MediaDbSync)
			{
				MediaDb.ApplyStorageConfiguration(storageConfiguration);
			}
		}

		/// <summary>
		/// Builds a single failover storage entry from the recording storage's path, id, size limit
		/// and retention, then applies it under the same lock as the other configuration methods.
		/// </summary>
		public void ApplyFailoverStorageConfiguration(StorageConfigurationFailover configuration)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException(nameof(configuration));
			}

			lock (MediaDbSync)
			{
				string storagePath = MediaDb.BuildStoragePath(configuration.RecordingStorage.Path, configuration.RecordingStorage.Id);
				var storageConfiguration = MediaDbConfigurationWriter.GetFailoverStorageConfiguration(
					configuration.RecordingStorage.Name,
					storagePath,
					configuration.RecordingStorage.MaxSizeMB,
					configuration.RecordingStorage.RetainMinutes);
				MediaDb.ApplyStorageConfiguration(storageConfiguration);
			}
		}

		/// <summary>
		/// Starts the check on a long running task, passing tempLiveTables as the task state. A
		/// call made while a previous check is still running is ignored, and that call's tables are
		/// not queued for later.
		/// </summary>
		public void RunOrphanTableCheckUsingStorageTaskIfNotRunning(Action<object> action, IEnumerable<string> tempLiveTables)
		{
			// So far it is heavy load operation only once per instance (through all retries)
			// If the recorder was shutted down before finishing orphan table check, it finish when next recorder is started
			if(_checkOrphanTablesTask == null || _checkOrphanTablesTask.IsCompleted)
			{
				// Only a completed task reaches this point, and Task.Dispose is valid only on a
				// completed task.
				_checkOrphanTablesTask?.Dispose();
				_checkOrphanTablesTask = Task.Factory.StartNew(action, tempLiveTables, TaskCreationOptions.LongRunning);
			}
		}

		/// <summary>
		/// Release resources used by the storage.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					// Blocks disposal until a running check has finished, so the storage is never
					// released underneath it. A fault in the check surfaces here as an
					// AggregateException and is ignored.
					_checkOrphanTablesTask?.Wait();
				}
				catch (AggregateException)
				{
					// --wait for it to complete, maybe it was started during this storage lifetime
				}

				_checkOrphanTablesTask?.Dispose();
				_checkOrphanTablesTask = null;
			}

			base.Dispose(disposing);
		}
	}
}
