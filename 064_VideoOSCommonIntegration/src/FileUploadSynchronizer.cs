using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Validation;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// A singleton synchronizer for file uploads. This ensures that only one instance uploads
	/// a file to a recorder/server while avoiding the same document being uploaded multiple times.
	/// </summary>
	public class FileUploadSynchronizer : IFileUploadSynchronizer
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FileUploadSynchronizer"/>.
		/// </summary>
		/// <param name="logger">The logger to use for logging.</param>
		/// <param name="cacheDuration">The amount of time a positive file exists check is cached for.</param>
		public FileUploadSynchronizer(ILog logger, TimeSpan cacheDuration)
		{
			Logger = logger ?? throw new ArgumentNullException("logger");
			CacheDuration = cacheDuration;
		}

		/// <inheritdoc />
		public bool Upload(Guid recorderId, string fileId, TimeSpan timeout, FileExistsFunction existsFunc, FileUploadFunction uploadFunc)
		{
			fileId.NullCheck(nameof(fileId));
			existsFunc.NullCheck(nameof(existsFunc));
			uploadFunc.NullCheck(nameof(uploadFunc));

			ThrowIfDisposed();

			// The countdown starts at 1 and each upload adds one; once Dispose has signalled the
			// initial count to zero, TryAddCount fails and new uploads return false instead of
			// starting.
			if (!_stopCountdown.TryAddCount())
			{
				// A stop event has been signalled.
				return false;
			}

			try
			{
				// Return early in case the stop event is set. Do not throw.
				if (_stopEvent.WaitOne(0))
				{
					return false;
				}

				var uploadEvent = GetOrCreateLock(recorderId, fileId);

				// Wait until either stop event or upload event is signaled, or shall we time out?
				var waitHandle = WaitHandle.WaitAny(new WaitHandle[] { _stopEvent, uploadEvent.UploadEvent }, timeout);
				if (waitHandle != 1)
				{
					// Something else than the upload event was signaled.
					Logger.LogWarning("(FileUploadSynchronizer) FileID: {0}, RecorderID: {1}, Failed to wait for the upload event.",
									  fileId, recorderId);

					return false;
				}

				// Upload event was signaled, either from file exists call or from an upload.
				try
				{
					// Test for file exist from cache.
					if (uploadEvent.FileExists && uploadEvent.LastChecked > DateTime.UtcNow - CacheDuration)
					{
						Logger.LogInfo("(FileUploadSynchronizer) FileID: {0}, RecorderID: {1}, File exists, read from cache.",
									   fileId, recorderId);
						return true;
					}

					// Test for file exist from server.
					bool fileExists = ExecuteExistsFuncAndCache(existsFunc, uploadEvent);
					if (fileExists)
					{
						Logger.LogInfo("(FileUploadSynchronizer) FileID: {0}, RecorderID: {1}, File exists, read from server and cached.",
									   fileId, recorderId);
						return true;
					}

					Logger.LogInfo("(FileUploadSynchronizer) FileID: {0}, RecorderID: {1}, File does not exist on server.", fileId, recorderId);

					// Check for stop event, such that we do not start uploading the file.
					if (_stopEvent.WaitOne(0))
					{
						return false;
					}

					// We need to upload the file
					if (!uploadFunc.Invoke())
					{
						Logger.LogError("(FileUploadSynchronizer) FileID: {0}, RecorderID: {1}, File upload failed.", fileId, recorderId);
						return false;
					}

					Logger.LogInfo("(FileUploadSynchronizer) FileID: {0}, RecorderID: {1}, File upload succeeded.", fileId, recorderId);

					// Verify that the file does indeed exist after an upload
					fileExists = ExecuteExistsFuncAndCache(existsFunc, uploadEvent);
					if (fileExists)
					{
						Logger.LogInfo("(FileUploadSynchronizer) FileID: {0}, RecorderID: {1}, File upload verified, read from server and cached.",
									   fileId, recorderId);
					}
					else
					{
						Logger.LogError("(FileUploadSynchronizer) FileID: {0}, RecorderID: {1}, File upload verification failed, file does not exist on server.",
										fileId, recorderId);
					}

					return fileExists;
				}
				finally
				{
					// Signal that we are done uploading/checking for existence.
					uploadEvent.UploadEvent.Set();
				}
			}
			finally
			{
				// Balances the TryAddCount above so Dispose's Wait can finish once every upload
				// has left.
				_stopCountdown.Signal();
			}
		}

		private static bool ExecuteExistsFuncAndCache(FileExistsFunction existsFunc, UploadEntryInfo uploadInfo)
		{
			bool fileExists = existsFunc.Invoke();
			uploadInfo.LastChecked = DateTime.UtcNow;
			uploadInfo.FileExists = fileExists;
			return fileExists;
		}

		private void ThrowIfDisposed()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(nameof(FileUploadSynchronizer));
			}
		}

		private UploadEntryInfo GetOrCreateLock(Guid recorderId, string fileId)
		{
			UploadEntryInfo uploadEvent;
			// The key combines recorder and file ID, e.g. "<guid>:report.pdf"; the dictionary
			// compares keys case-insensitively, so file IDs differing only in case share one lock.
			var key = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", recorderId.ToString(), fileId);
			lock (_entriesLock)
			{
				if (!_uploadLocks.TryGetValue(key, out uploadEvent))
				{
					uploadEvent = new UploadEntryInfo();
					_uploadLocks[key] = uploadEvent;
				}
			}

			return uploadEvent;
		}

		/// <inheritdoc />
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed) return;

			if (disposing)
			{
				// Signal stop and wait for all uploads to complete.
				_stopEvent.Set();
				_stopCountdown.Signal();
				// Signalling removes the initial count, then Wait blocks until every in-flight
				// upload has signalled, before the events are disposed.
				_stopCountdown.Wait();

				lock (_entriesLock)
				{
					foreach (var uploadEvent in _uploadLocks)
					{
						uploadEvent.Value.UploadEvent.Dispose();
					}

					_uploadLocks.Clear();
				}

				_stopEvent.Dispose();
			}

			_disposed = true;
		}

		/// <inheritdoc />
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private class UploadEntryInfo
		{
			public DateTime LastChecked { get; set; } = DateTime.MinValue;

			public bool FileExists { get; set; }

			public AutoResetEvent UploadEvent { get; } = new AutoResetEvent(true);
		}

		private ILog Logger { get; }
		private TimeSpan CacheDuration { get; }

		private readonly object _entriesLock = new object();
		private readonly Dictionary<string, UploadEntryInfo> _uploadLocks = new Dictionary<string, UploadEntryInfo>(StringComparer.OrdinalIgnoreCase);

		private readonly ManualResetEvent _stopEvent = new ManualResetEvent(false);
		private readonly CountdownEvent _stopCountdown = new CountdownEvent(1);
		private bool _disposed;
	}
}
