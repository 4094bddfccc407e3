/*
 * Hands out file-backed storage entries under a root directory, tracks them in a case-insensitive
 * map keyed by entry id, and lets two cleanup services expire them. A new entry writes to a file
 * under the Temp subdirectory; Persist renames it to a caller-chosen id and moves the file into
 * the root, switching it from the temporary to the persisted lifetime. Any access through an entry
 * or its stream pushes its expiration forward, and the cleanup services, through proxies sharing
 * _storageLock, remove expired entries, deleting their files and freeing their quota.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Validation;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Storage implementation for server file storage, where the files are stored on the server.
	/// </summary>
	public class ServerFileStorage : IServerFileStorage
	{
		/// <summary>
		/// Name of the subdirectory of RootDirectory that holds the files of entries not yet
		/// persisted.
		/// </summary>
		private const string TemporarySubdirectoryPath = "Temp";

		/// <summary>
		/// Initializes a new instance of <see cref="ServerFileStorage"/>.
		/// </summary>
		/// <param name="fileAccess">The file access to use.</param>
		/// <param name="logger">The logger to use for logging.</param>
		/// <param name="rootDirectory">The file storage root directory.</param>
		/// <param name="quota">Storage quota to use.</param>
		/// <param name="persistedCleanupService">The storage cleanup service to use for persisted storage items.</param>
		/// <param name="temporaryCleanupService">The storage cleanup service to use for temporary storage items.</param>
		/// <param name="persistedEntryDuration">The duration for a persisted storage entry item.</param>
		/// <param name="temporaryEntryDuration">The duration for a temporary storage entry item.</param>
		public ServerFileStorage(IServerFileAccess fileAccess, ILog logger, string rootDirectory, IServerFileStorageQuota quota,
								 IServerFileStorageCleanupService persistedCleanupService, IServerFileStorageCleanupService temporaryCleanupService,
							     TimeSpan persistedEntryDuration, TimeSpan temporaryEntryDuration)
		{
			FileAccess = fileAccess ?? throw new ArgumentNullException("fileAccess");
			Logger = logger ?? throw new ArgumentNullException("logger");

			RootDirectory = rootDirectory ?? throw new ArgumentNullException("rootDirectory");
			Quota = quota ?? throw new ArgumentNullException("quota");
			TemporarySubdirectory = TemporarySubdirectoryPath;

			// Ids compare case-insensitively, so "ABC" and "abc" name the same entry, both for
			// lookups and when Persist checks for a clash.
			_storageMap = new Dictionary<string, StorageEntry>(StringComparer.OrdinalIgnoreCase);

			PersistedEntryDuration = persistedEntryDuration;
			TemporaryEntryDuration = temporaryEntryDuration;
			PersistedCleanupService = persistedCleanupService ?? throw new ArgumentNullException("persistedCleanupService");
			TemporaryCleanupService = temporaryCleanupService ?? throw new ArgumentNullException("temporaryCleanupService");

			// Both services start last, after every field they can reach through the proxies is
			// set; each proxy lists only entries of its own kind, persisted or not.
			PersistedCleanupService.Start(new PersistedCleanupProxy(this));
			TemporaryCleanupService.Start(new TemporaryCleanupProxy(this));
		}

		/// <inheritdoc />
		public string RootDirectory { get; }

		/// <inheritdoc />
		public string TemporarySubdirectory { get; }

		/// <inheritdoc />
		public IServerFileStorageQuota Quota { get; }

		/// <inheritdoc />
		public void PurgeDataFolder()
		{
			// Deletes only the files directly inside the root and the Temp folder, without
			// descending into other subdirectories; a missing folder contributes no files.
			var temporaryFolder = Path.Combine(RootDirectory, TemporarySubdirectory);
			foreach (var filePath in FileAccess.GetFiles(RootDirectory).Concat(FileAccess.GetFiles(temporaryFolder)))
			{
				FileAccess.Delete(filePath);
			}
		}

		/// <inheritdoc />
		public IServerFileStorageEntry CreateStorage()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(nameof(ServerFileStorage));
			}

			// The cleanup services enumerate and remove entries under this same lock from timer
			// threads.
			lock (_storageLock)
			{
				// Create the storage and temporary path and context.
				var storageInfo = new StorageEntry(this);
				AddStorageInternal(storageInfo);
				Logger.LogInfo("(ServerFileStorage) Created new storage with ID {0}", storageInfo.Id);
				return storageInfo;
			}
		}

		/// <inheritdoc />
		public void ReturnStorage(IServerFileStorageEntry storage)
		{
			storage.NullCheck(nameof(storage));

			if (_disposed)
			{
				throw new ObjectDisposedException(nameof(ServerFileStorage));
			}

			lock (_storageLock)
			{
				Logger.LogInfo("(ServerFileStorage) Returning storage with ID {0}", storage.Id);

				// An unknown id throws KeyNotFoundException from the dictionary indexer.
				var storageEntry = GetStorageInternal(storage.Id);

				// Passing false makes a still-open stream an error for the caller instead of
				// closing it underneath them.
				RemoveStorageInternal(storageEntry, forceDisposeStream: false);
			}
		}

		/// <inheritdoc />
		public IServerFileStorageEntry GetStorage(string id)
		{
			id.NullCheck(nameof(id));

			if (_disposed)
			{
				throw new ObjectDisposedException(nameof(ServerFileStorage));
			}

			lock (_storageLock)
			{
				// Unlike ReturnStorage, an unknown id gives null rather than throwing; a hit also
				// refreshes the entry's expiration.
				if (!StorageExists(id))
					return null;

				return GetStorageInternal(id);
			}
		}

		/// <inheritdoc />
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <inheritdoc />
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
				return;

			// Removes every entry with its stream forced closed, deleting files and freeing quota;
			// afterwards CreateStorage, ReturnStorage and GetStorage throw
			// ObjectDisposedException.
			if (disposing)
			{
				// Free any other managed objects here.
				Cleanup();
			}

			_disposed = true;
		}

		/// <summary>
		/// Every lookup through here counts as an access and pushes the entry's expiration forward;
		/// callers hold _storageLock and the id must exist.
		/// </summary>
		private StorageEntry GetStorageInternal(string storageId)
		{
			var storageInfo = _storageMap[storageId];
			storageInfo.Accessed();
			return storageInfo;
		}

		private void AddStorageInternal(StorageEntry storage)
		{
			_storageMap.Add(storage.Id, storage);
		}

		/// <summary>
		/// The entry is cleaned up before it leaves the map, so if Remove throws for an open stream
		/// the map still holds the entry.
		/// </summary>
		private void RemoveStorageInternal(StorageEntry storage, bool forceDisposeStream)
		{
			storage.Remove(forceDisposeStream);
			_storageMap.Remove(storage.Id);
		}

		private bool StorageExists(string storageId)
		{
			return _storageMap.ContainsKey(storageId);
		}

		/// <summary>
		/// Only the map key changes here; the entry's Id, path and file are updated by Persist
		/// after this returns, and a clash throws with the map unchanged.
		/// </summary>
		private void RenameStorage(StorageEntry storageEntry, string newId)
		{
			lock (_storageLock)
			{
				if (StorageExists(newId))
				{
					Logger.LogError("(ServerFileStorage) A storage with ID {0} already exists. Can not rename storage {1}", newId, storageEntry.Id);
					throw new InvalidOperationException("A storage with the same ID already exists.");
				}

				_storageMap.Remove(storageEntry.Id);
				_storageMap[newId] = storageEntry;
			}
		}

		private void Cleanup()
		{
			lock (_storageLock)
			{
				// ToArray takes a snapshot because each removal changes _storageMap, and changing
				// a Dictionary while enumerating it throws.
				foreach (var entry in _storageMap.Select(kv => kv.Value).ToArray())
				{
					RemoveStorageInternal(entry, forceDisposeStream: true);
				}
			}
		}

		private IServerFileAccess FileAccess { get; }
		private ILog Logger { get; }
		private IServerFileStorageCleanupService PersistedCleanupService { get; }
		private IServerFileStorageCleanupService TemporaryCleanupService { get; }
		private TimeSpan TemporaryEntryDuration { get; }
		private TimeSpan PersistedEntryDuration { get; }

		/// <summary>
		/// Gives a cleanup service access to this storage's entries and its _storageLock; the two
		/// subclasses differ only in which entries they list.
		/// </summary>
		private abstract class BaseCleanupProxy : IServerFileStorageCleanupProxy
		{
			public abstract IEnumerable<IServerFileStorageCleanupEntry> Entries { get; }

			protected BaseCleanupProxy(ServerFileStorage fileStorage)
			{
				FileStorage = fileStorage;
			}

			public bool LockEntries()
			{
				bool lockSucceeded = false;
				// Monitor.Enter with a ref flag sets lockSucceeded only once the lock is held;
				// paired with UnlockEntries, the service's scan and removals run as one locked
				// step against CreateStorage, ReturnStorage, GetStorage and Persist's rename.
				Monitor.Enter(FileStorage._storageLock, ref lockSucceeded);
				return lockSucceeded;
			}

			public void UnlockEntries()
			{
				Monitor.Exit(FileStorage._storageLock);
			}

			public void Remove(IServerFileStorageCleanupEntry entry)
			{
				entry.NullCheck(nameof(entry));
				// Removal forces any open stream closed, so an expired entry is removed even when
				// its user never disposed the stream; the lookup throws if the id is no longer in
				// the map.
				FileStorage.RemoveStorageInternal(FileStorage.GetStorageInternal(entry.Id), forceDisposeStream: true);
			}

			protected ServerFileStorage FileStorage { get; }
		}

		private class TemporaryCleanupProxy : BaseCleanupProxy
		{
			public TemporaryCleanupProxy(ServerFileStorage fileStorage) : base(fileStorage)
			{
			}

			public override IEnumerable<IServerFileStorageCleanupEntry> Entries
			{
				get
				{
					// Monitor is reentrant, so this lock succeeds while the caller already holds
					// it from LockEntries; the query is lazy and runs when the caller enumerates
					// it.
					lock (FileStorage._storageLock)
					{
						return FileStorage._storageMap.Where(kv => !kv.Value.Persisted).Select(kv => kv.Value);
					}
				}
			}
		}

		private class PersistedCleanupProxy : BaseCleanupProxy
		{
			public PersistedCleanupProxy(ServerFileStorage fileStorage) : base(fileStorage)
			{
			}

			public override IEnumerable<IServerFileStorageCleanupEntry> Entries
			{
				get
				{
					lock (FileStorage._storageLock)
					{
						return FileStorage._storageMap.Where(kv => kv.Value.Persisted).Select(kv => kv.Value);
					}
				}
			}
		}

		/// <summary>
		/// One storage slot: its file path, expiration, quota allocation and at most one open
		/// stream, seen both by callers and by the cleanup services.
		/// </summary>
		private class StorageEntry : IServerFileStorageEntry, IServerFileStorageCleanupEntry
		{
			/// <inheritdoc />
			public StorageEntry(ServerFileStorage fileStorage)
			{
				fileStorage.NullCheck(nameof(fileStorage));

				FileStorage = fileStorage;

				// The "N" format gives 32 hex digits without hyphens, used directly as the file
				// name.
				Id = Guid.NewGuid().ToString("N");
				// Persisted is still false here, so the file starts at RootDirectory/Temp/Id and
				// the first Accessed call below uses TemporaryEntryDuration.
				FilePath = GenerateStoragePath(Id, Persisted);

				// A separate id for the quota, fixed for the entry's life, so the quota allocation
				// survives the rename done by Persist.
				QuotaId = Guid.NewGuid();

				Accessed();
			}

			/// <inheritdoc />
			public string Id { get; private set; }

			/// <inheritdoc />
			public Stream CreateStream()
			{
				lock (_entryLock)
				{
					Accessed();

					// Only one stream per entry: StorageStream.Dispose clears this field, so a
					// second call before disposal throws.
					if (Stream != null)
					{
						Logger.LogError("(ServerFileStorage) An un-disposed stream already exists for storage with ID {0}. Storage will not be persisted.", Id);
						throw new StorageStreamAlreadyExistsException("A storage stream has already been created for this storage. Dispose the stream first.");
					}

					FileAccess.CreateDirectory(Path.GetDirectoryName(FilePath));
					// OpenOrCreate keeps any bytes already in the file, so reopening an entry
					// starts at position 0 over its earlier content.
					var innerStream = FileAccess.Open(FilePath, FileMode.OpenOrCreate);
					Stream = new StorageStream(innerStream, this);
					// The caller gets a synchronized wrapper, while the entry keeps the raw
					// StorageStream so it can track and force-close it.
					return System.IO.Stream.Synchronized(Stream);
				}
			}

			/// <inheritdoc />
			public void Persist(string newId)
			{
				newId.NullCheck(nameof(newId));

				lock (_entryLock)
				{
					if (Persisted)
					{
						Logger.LogError("(ServerFileStorage) Storage with ID {0} is already persisted.", Id);
						throw new InvalidOperationException("Can not persist an already persisted storage.");
					}

					if (Stream != null)
					{
						Logger.LogError("(ServerFileStorage) An un-disposed storage stream exists for storage with ID {0}", Id);
						throw new StorageStreamNotDisposedException("An un-disposed storage stream exists for this storage. Dispose the stream before persisting the storage.");
					}

					// A persisted file lives directly in RootDirectory under the new id, e.g.
					// newId "report" gives RootDirectory/report.
					var persistedPath = GenerateStoragePath(newId, true);

					// The map rename comes before the file move, so a duplicate id throws with
					// nothing moved on disk.
					FileStorage.RenameStorage(this, newId);

					if (FileAccess.Exists(FilePath))
					{
						FileAccess.Move(FilePath, persistedPath);
					}

					Id = newId;
					FilePath = persistedPath;

					// From here the entry is listed by the persisted cleanup proxy instead of the
					// temporary one, and Accessed uses PersistedEntryDuration.
					Persisted = true;
					Accessed();
				}
			}

			/// <summary>
			/// Shown callers hold _storageLock, not _entryLock. A forced removal closes a forgotten
			/// stream; an unforced one throws while a stream is open, leaving file and quota in
			/// place.
			/// </summary>
			internal void Remove(bool forceDisposeStream)
			{
				// If the user code just "forgot" returning, we try to recover safely.
				if (forceDisposeStream && Stream != null)
				{
					Stream.Dispose();
					Stream = null;
				}

				if (Stream != null)
				{
					Logger.LogError("(ServerFileStorage) An un-disposed storage stream exists for storage with ID {0}", Id);
					throw new StorageStreamNotDisposedException("An un-disposed storage stream exists for this storage. Dispose the stream first.");
				}

				if (FileAccess.Exists(FilePath))
				{
					FileAccess.Delete(FilePath);
				}

				// The quota allocation is released after the file is gone, whether or not a file
				// existed.
				Quota.Free(QuotaId);
			}

			private string GenerateStoragePath(string id, bool persisted)
			{
				if (!persisted)
				{
					return Path.Combine(FileStorage.RootDirectory, FileStorage.TemporarySubdirectory, id);
				}
				return Path.Combine(FileStorage.RootDirectory, id);
			}

			/// <summary>
			/// Sets expiration to now plus the duration for the entry's current kind, e.g. a
			/// 10-minute temporary duration touched at 12:00 expires at 12:10 unless touched again.
			/// </summary>
			internal void Accessed()
			{
				var duration = Persisted ? FileStorage.PersistedEntryDuration : FileStorage.TemporaryEntryDuration;
				UtcExpiration = DateTime.UtcNow + duration;
			}

			private StorageStream Stream { get; set; }
			private Guid QuotaId { get; }
			private ServerFileStorage FileStorage { get; }

			private ILog Logger => FileStorage.Logger;
			private IServerFileAccess FileAccess => FileStorage.FileAccess;
			private IServerFileStorageQuota Quota => FileStorage.Quota;

			public string FilePath { get; private set; }
			public bool Persisted { get; private set; }

			/// <summary>
			/// Guarded by its own lock because stream calls on user threads write it while cleanup
			/// timer threads read it.
			/// </summary>
			public DateTime UtcExpiration
			{
				get { lock (_expirationLock) { return _expiration; } }
				set { lock (_expirationLock) { _expiration = value; } }
			}

			/// <summary>
			/// Wraps the file stream to refresh the entry's expiration on every call, refuse
			/// positions at or beyond the current length, and charge growth to the quota before it
			/// reaches the file.
			/// </summary>
			private class StorageStream : Stream
			{
				public StorageStream(Stream innerStream, StorageEntry storageInfo)
				{
					_innerStream = innerStream;

					_storageEntry = storageInfo;
				}

				public override bool CanRead => _innerStream.CanRead;
				public override bool CanSeek => _innerStream.CanSeek;
				public override bool CanWrite => _innerStream.CanWrite;
				public override long Length => _innerStream.Length;

				public override long Position
				{
					get { return _innerStream.Position; }
					set
					{
						ThrowIfDisposed();
						_storageEntry.Accessed();
						// A position equal to the length is refused too, e.g. for a 10-byte stream
						// Position = 10 throws.
						if (value >= _innerStream.Length)
						{
							throw new InvalidOperationException("Can not set the position beyond the end of the stream.");
						}
						_innerStream.Position = value;
					}
				}

				public override void Flush()
				{
					ThrowIfDisposed();
					_storageEntry.Accessed();
					_innerStream.Flush();
				}

				public override int Read(byte[] buffer, int offset, int count)
				{
					ThrowIfDisposed();
					_storageEntry.Accessed();
					return _innerStream.Read(buffer, offset, count);
				}

				public override long Seek(long offset, SeekOrigin origin)
				{
					ThrowIfDisposed();
					_storageEntry.Accessed();

					// Each case checks the target position against the length before seeking, e.g.
					// with length 10 and position 4, Seek(6, Current) targets 10 and throws.
					switch (origin)
					{
						case SeekOrigin.Begin when offset >= _innerStream.Length:
							throw new InvalidOperationException("Can not set the position beyond the end of the stream.");
						case SeekOrigin.End when offset + _innerStream.Length >= _innerStream.Length:
							throw new InvalidOperationException("Can not set the position beyond the end of the stream.");
						case SeekOrigin.Current when offset + _innerStream.Position >= _innerStream.Length:
							throw new InvalidOperationException("Can not set the position beyond the end of the stream.");
					}

					return _innerStream.Seek(offset, origin);
				}

				public override void SetLength(long value)
				{
					ThrowIfDisposed();
					_storageEntry.Accessed();

					// The quota is given the new total size of this entry, not an increment; a
					// refusal throws before the file length changes.
					if (!_storageEntry.Quota.Update(_storageEntry.QuotaId, (ulong)value))
					{
						Logger.LogError("(StorageStream) The quota limit was hit while writing to storage with ID {0}", _storageEntry.Id);
						throw new StorageQuotaExceededException(
							string.Format(CultureInfo.InvariantCulture, "Extending the size of storage {0} failed as the quota {1} was exceeded.",
										  _storageEntry.Id, _storageEntry.FileStorage.Quota));
					}
					_innerStream.SetLength(value);
				}

				public override void Write(byte[] buffer, int offset, int count)
				{
					ThrowIfDisposed();
					_storageEntry.Accessed();

					// The size after writing, e.g. length 100 at position 90 writing 20 bytes
					// gives 110, while writing 5 bytes at position 10 keeps 100.
					var newLength = Math.Max(_innerStream.Length, _innerStream.Position + count);

					// Checking before the write means a refused write leaves the file unchanged.
					if (!Quota.Update(_storageEntry.QuotaId, (ulong)newLength))
					{
						Logger.LogError("(StorageStream) The quota limit was hit while writing to storage with ID {0}", _storageEntry.Id);
						throw new StorageQuotaExceededException(
							string.Format(CultureInfo.InvariantCulture, "Writing to the storage {0} failed as the quota {1} was exceeded.", 
										  _storageEntry.Id, Quota));
					}

					_innerStream.Write(buffer, offset, count);
				}

				private void ThrowIfDisposed()
				{
					if (_disposed)
					{
						throw new ObjectDisposedException("The stream is disposed.");
					}
				}

				protected override void Dispose(bool disposing)
				{
					if (_disposed)
						return;

					if (disposing)
					{
						_innerStream?.Dispose();
						// Clearing the entry's Stream lets it open a new stream, persist or be
						// returned; nulling _storageEntry means later calls must stop at
						// ThrowIfDisposed.
						_storageEntry.Stream = null;
						_storageEntry = null;
					}

					_disposed = true;
					base.Dispose(disposing);
				}

				private readonly Stream _innerStream;
				private StorageEntry _storageEntry;
				private VideoOS.Diagnostics.Logging.ILog Logger { get => _storageEntry.Logger; }

				private IServerFileStorageQuota Quota { get => _storageEntry.Quota; }

				private bool _disposed;
			}

			private readonly object _expirationLock = new object();
			private readonly object _entryLock = new object();
			private DateTime _expiration;
		}

		private readonly object _storageLock = new object();
		private readonly Dictionary<string, StorageEntry> _storageMap;

		private bool _disposed;
	}
}
