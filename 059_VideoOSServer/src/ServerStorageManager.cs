/*
 * Maps transfer ids to a storage entry and an open stream, so repeated calls for one transfer
 * share the same storage. GetStreamWithId creates the pair on first use under a lock. ReturnStream
 * disposes the stream and clears it but keeps the entry. Dispose closes any stream still open and
 * hands every storage back to the server file storage. The two exception types only declare the
 * standard constructor set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    /// <summary>
    /// Pairs a storage entry with the stream opened on it; after ReturnStream, FileStream is null
    /// while Storage stays set.
    /// </summary>
    internal sealed class StreamWithStorage
    {
        public IServerFileStorageEntry Storage { get; set; }

        public Stream FileStream { get; set; }
    }

    [Serializable]
    public class StorageManagerCannotCreateStorageException : Exception
    {
        public StorageManagerCannotCreateStorageException()
        {
        }

        public StorageManagerCannotCreateStorageException(string message)
            : base(message)
        {
        }

        public StorageManagerCannotCreateStorageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected StorageManagerCannotCreateStorageException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class StorageManagerCannotOpenStorageException : Exception
    {
        public StorageManagerCannotOpenStorageException()
        {
        }

        public StorageManagerCannotOpenStorageException(string message)
            : base(message)
        {
        }

        public StorageManagerCannotOpenStorageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected StorageManagerCannotOpenStorageException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    internal sealed class ServerStorageManager : IServerStorageManager, IDisposable
    {
        private IDictionary<Guid, StreamWithStorage> transferIdToStorageIdMap;
        private object _lock = new object();

        public ServerStorageManager()
        {
            // A ConcurrentDictionary lets the lock-free reads in ReturnStream and Dispose run
            // while GetStreamWithId adds entries.
            transferIdToStorageIdMap = new System.Collections.Concurrent.ConcurrentDictionary<Guid, StreamWithStorage>();
        }

        public StreamWithStorage GetStreamWithId(Guid transferId)
        {
            // The lock makes lookup and creation one step, so two callers passing the same new
            // transferId get one storage and stream, not two.
            lock (_lock)
            {
                if (!transferIdToStorageIdMap.TryGetValue(transferId, out StreamWithStorage streamWithStorage))
                {
                    IServerFileStorageEntry storage = Server.Instance.ServerFileStorage.CreateStorage();
                    Stream fileStream = storage.CreateStream();
                    streamWithStorage = new StreamWithStorage { Storage = storage, FileStream = fileStream };
                    // Later calls with this id get the same object back, even after ReturnStream
                    // has set its FileStream to null.
                    transferIdToStorageIdMap[transferId] = streamWithStorage;
                }
                return streamWithStorage;
            }
        }

        public void ReturnStream(Guid transferId)
        {
            if (!transferIdToStorageIdMap.TryGetValue(transferId, out StreamWithStorage streamWithStorage))
            {
                return;
            }
            // The entry stays in the map, so Dispose still returns this storage later; an unknown
            // id simply returns.
            streamWithStorage.FileStream.Dispose();
            streamWithStorage.FileStream = null;
        }

        public void Dispose()
        {
            foreach (StreamWithStorage streamWithStorage in transferIdToStorageIdMap.Values)
            {
                // The null-conditional skips streams that ReturnStream has already closed, while
                // each storage is returned whether or not its stream was closed.
                streamWithStorage.FileStream?.Dispose();
                Server.Instance.ServerFileStorage.ReturnStorage(streamWithStorage.Storage);
            }

            GC.SuppressFinalize(this);
        }
    }
}
