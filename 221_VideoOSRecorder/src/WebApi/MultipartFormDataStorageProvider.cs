/*
 * Receives the file parts of a multipart form-data upload and writes each one into new recorder
 * storage, recording write failures instead of letting them escape. Each GetRemoteStream call
 * creates a storage entry, adds it to createdStorages, and returns a SafeStorageStream keyed by
 * that entry's Id. When a write or length change throws a quota or IO exception, the wrapper puts
 * a failure entry in the provider's shared failedStreams dictionary under the same Id and blocks
 * itself, so later flush, read, write and seek calls do nothing. StorageData and FailedStreams
 * expose that shared state as read-only views.
 */
using System.Collections.Generic;
using System.IO;

using System.Net.Http;
using System.Net.Http.Headers;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder.WebApi
{
    internal class MultipartFormDataStorageProvider : MultipartFormDataRemoteStreamProvider
    {
        private VideoOS.Common.Integration.IServerFileStorage recorderStorage;
        /// <summary>
        /// Keyed by storage Id and filled only by SafeStorageStream. Each wrapper adds at most one
        /// entry, because its first failure sets _blocked and every later call returns before the
        /// catch blocks.
        /// </summary>
        private Dictionary<string, (FileUploadError, string)> failedStreams = new Dictionary<string, (FileUploadError, string)>();
        private List<VideoOS.Common.Integration.IServerFileStorageEntry> createdStorages = new List<VideoOS.Common.Integration.IServerFileStorageEntry>();

        /// <summary>
        /// This returns the live list, which also holds entries whose stream later failed. To find
        /// the parts that were saved, subtract the Ids in FailedStreams.
        /// </summary>
        public IReadOnlyCollection<IServerFileStorageEntry> StorageData { get { return createdStorages; } }
        public IReadOnlyDictionary<string, (FileUploadError, string)> FailedStreams { get { return failedStreams; } }
        public MultipartFormDataStorageProvider(VideoOS.Common.Integration.IServerFileStorage recorderStorage)
        {
            this.recorderStorage = recorderStorage;
        }

        public override RemoteStreamInfo GetRemoteStream(HttpContent parent, HttpContentHeaders headers)
        {
            // A new storage is created for every part, and it is listed before any byte is
            // written. A part whose writes all fail still appears in StorageData.
            var storage = recorderStorage.CreateStorage();
            createdStorages.Add(storage);
            // The storage Id is passed both as the remote location and as the file name. The
            // wrapper also gets the Id and this provider, so it can report its failure under the
            // same key.
            return new RemoteStreamInfo(new SafeStorageStream(storage.CreateStream(), storage.Id, this), storage.Id, storage.Id);
        }

        private class SafeStorageStream : Stream
        {
            private MultipartFormDataStorageProvider _creator;
            private readonly string _id;
            private Stream _innerStream;
            /// <summary>
            /// Set on the first quota or IO failure and never cleared. From then on the stream
            /// swallows every operation.
            /// </summary>
            private bool _blocked;

            public SafeStorageStream(Stream stream, string Id, MultipartFormDataStorageProvider creator)
            {
                _creator = creator;
                _innerStream = stream;
                _id = Id;
            }

            public override bool CanRead => _innerStream.CanRead;
            public override bool CanSeek => _innerStream.CanSeek;
            public override bool CanWrite => _innerStream.CanWrite;
            public override long Length => _innerStream.Length;

            public override long Position
            {
                get
                {
                    return _innerStream.Position;
                }
                set
                {
                    _innerStream.Position = value;
                }
            }

            public override void Flush()
            {
                if (_blocked)
                {
                    return;
                }
                _innerStream.Flush();
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                if (_blocked)
                {
                    return 0;
                }
                return _innerStream.Read(buffer, offset, count);
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                if (_blocked)
                {
                    // When blocked, the stream reports its current position without moving.
                    return this.Position;
                }
                return _innerStream.Seek(offset, origin);
            }

            public override void SetLength(long value)
            {
                // A failure here counts the same as a write failure. The error is recorded under
                // this stream's Id and the stream blocks.
                if (!_blocked)
                {
                    try
                    {
                        _innerStream.SetLength(value);
                    }
                    catch (StorageQuotaExceededException)
                    {
                        // A quota exception maps to QuotaExceeded. Any other IOException maps to
                        // Unknown with a generic message.
                        _creator.failedStreams.Add(_id, (FileUploadError.QuotaExceeded, "The storage quota on the recording server has been exceeded."));
                        _blocked = true;
                    }
                    catch (IOException)
                    {
                        _creator.failedStreams.Add(_id, (FileUploadError.Unknown, "The file couldn't be saved on the recorder."));
                        _blocked = true;
                    }
                }
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                if (_blocked)
                {
                    return;
                }
                try
                {
                    _innerStream.Write(buffer, offset, count);
                }
                catch (StorageQuotaExceededException)
                {
                    _creator.failedStreams.Add(_id, (FileUploadError.QuotaExceeded, "The storage quota on the recording server has been exceeded."));
                    _blocked = true;
                }
                catch (IOException)
                {
                    _creator.failedStreams.Add(_id, (FileUploadError.Unknown, "The file couldn't be saved on the recorder."));
                    _blocked = true;
                }
            }

            /// <summary>
            /// The wrapper owns the inner storage stream and disposes it with itself.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _innerStream?.Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }
}
