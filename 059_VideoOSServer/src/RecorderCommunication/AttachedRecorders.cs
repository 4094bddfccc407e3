using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// The data structure for the collection of the attached recorders.
    /// </summary>
    internal sealed class AttachedRecorders : IAttachedRecorders, IEnumerable<IRecorderEntry>
    {
        #region Private fields

        /// <summary>
        /// The dictioray with recorder entries.
        /// </summary>
        private Dictionary<Guid, IRecorderEntry> recorderEntries = new Dictionary<Guid, IRecorderEntry>();

        /// <summary>
        /// Synchronization lock.
        /// </summary>
        private static readonly ReaderWriterLockSlim _dictionaryLock = new ReaderWriterLockSlim();
        #endregion

        #region Public methods

        /// <summary>
        /// Register the recorder entry.
        /// </summary>
        /// <param name="entry">The recorder entry.</param>
        void IAttachedRecorders.Register(IRecorderEntry entry)
        {
            // A null entry is rejected before the lock is taken. It throws
            // InvalidOperationException, not ArgumentNullException.
            if (entry == null)
            {
                throw new InvalidOperationException("Recorder entry of wrong type");
            }

            _dictionaryLock.EnterWriteLock();

            try
            {
                IRecorderEntry tempEntry;
                // Registering again under the same ServiceId disposes the old entry before
                // replacing it, so the registry owns each entry it holds.
                if (recorderEntries.TryGetValue(entry.ServiceId, out tempEntry))
                {
                    tempEntry.Dispose();
                }
                recorderEntries[entry.ServiceId] = entry;
            }
            finally
            {
                _dictionaryLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Unregister the recorder entry.
        /// </summary>
        /// <param name="serviceId">The unique identifier of the recording server service.</param>
        void IAttachedRecorders.UnRegisterByServiceId(Guid serviceId)
        {
            _dictionaryLock.EnterWriteLock();

            try
            {
                IRecorderEntry tempEntry;
                if (recorderEntries.TryGetValue(serviceId, out tempEntry))
                {
                    // The entry is disposed while the write lock is held, so readers never get an
                    // entry that is being disposed.
                    tempEntry.Dispose();
                    recorderEntries.Remove(serviceId);
                }
            }
            finally
            {
                _dictionaryLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Unregister the recorder entry.
        /// </summary>
        /// <param name="entry">The recorder entry.</param>
        void IAttachedRecorders.UnRegister(IRecorderEntry entry)
        {
            ((IAttachedRecorders)this).UnRegisterByServiceId(entry.ServiceId);
        }

        /// <summary>
        /// Get the recorder status.
        /// </summary>
        /// <param name="serviceId">The unique identifier of the recording server service.</param>
        /// <returns>The recorder status.</returns>
        RecorderStatusInfo IAttachedRecorders.GetRecorderStatus(Guid serviceId)
        {
            IRecorderEntry entry;

            _dictionaryLock.EnterReadLock();
            try
            {
                if (!recorderEntries.TryGetValue(serviceId, out entry))
                {
                    // A null return means the service is unknown; it is not an error.
                    return null;
                }
            }
            finally
            {
                _dictionaryLock.ExitReadLock();
            }

            // The snapshot is built after the lock is released, so its fields reflect the entry at
            // that moment and not at lookup time.
            return new RecorderStatusInfo(entry.RecorderId, entry.ServiceId, entry.Status, entry.ConnectionStatus, entry.AttachStatus);
        }

        /// <summary>
        /// Get the attached recorders status.
        /// </summary>
        /// <returns>Recorders status.</returns>
        RecorderStatusInfo[] IAttachedRecorders.GetRecorderStatus()
        {
            _dictionaryLock.EnterReadLock();
            try
            {
                List<RecorderStatusInfo> list = new List<RecorderStatusInfo>();
                foreach (IRecorderEntry tempEntry in recorderEntries.Values)
                {
                    RecorderStatusInfo entry = new RecorderStatusInfo(tempEntry.RecorderId, tempEntry.ServiceId, tempEntry.Status, tempEntry.ConnectionStatus, tempEntry.AttachStatus);
                    list.Add(entry);
                }
                return list.ToArray();
            }
            finally
            {
                _dictionaryLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Get the recorder compatibility status.
        /// </summary>
        /// <param name="serviceId">The unique identifier of the recording server service.</param>
        /// <returns>The recorder status.</returns>
        RecorderCompatibilityInfo IAttachedRecorders.GetRecorderCompatibilityStatus(Guid serviceId)
        {
            IRecorderEntry entry;

            _dictionaryLock.EnterReadLock();
            try
            {
                if (!recorderEntries.TryGetValue(serviceId, out entry))
                {
                    return null;
                }
            }
            finally
            {
                _dictionaryLock.ExitReadLock();
            }

            // Counted as connected only when the entry is both attached and connected.
            return new RecorderCompatibilityInfo(entry.RecorderId, entry.ServiceId, (entry.AttachStatus == RecorderAttachStatus.Attached) && (entry.ConnectionStatus == RecorderConnectionStatus.Connected), entry.IsConfigurationCompatible);
        }

        /// <summary>
        /// Find out the recorder entry from the recorderUri.
        /// </summary>
        /// <param name="recorderUri">Recording server Web service uri.</param>
        /// <returns>The recorder entry.</returns>
        IRecorderEntry IAttachedRecorders.GetRecorderEntryFromUri(string recorderUri)
        {
            _dictionaryLock.EnterReadLock();

            try
            {
                foreach (IRecorderEntry entry in recorderEntries.Values)
                {
                    // The URI comparison ignores case. The first match wins if more than one entry
                    // shares a URI. A null recorderUri throws inside the loop.
                    if (recorderUri.Equals(entry.RecorderUri, StringComparison.OrdinalIgnoreCase))
                    {
                        return entry;
                    }
                }

                return null;
            }
            finally
            {
                _dictionaryLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Try get the recorder entry by id.
        /// </summary>
        /// <param name="serviceId">The unique identifier of the recording server service.</param>
        /// <param name="entry">The recorder entry.</param>
        /// <returns><c>true</c> if recorder entry for recorderId was found.</returns>
        bool IAttachedRecorders.TryGetRecorderEntry(Guid serviceId, out IRecorderEntry entry)
        {
            _dictionaryLock.EnterReadLock();
            try
            {
                if (recorderEntries.TryGetValue(serviceId, out entry))
                {
                    return true;
                }

                entry = null;
                return false;
            }
            finally
            {
                _dictionaryLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Get the recorder entry by id.
        /// </summary>
        /// <param name="serviceId">The unique identifier of the recording server service.</param>
        /// <returns>The recorder entry.</returns>
        IRecorderEntry IAttachedRecorders.GetRecorderEntry(Guid serviceId)
        {
            _dictionaryLock.EnterReadLock();

            try
            {
                IRecorderEntry tempEntry;
                if (recorderEntries.TryGetValue(serviceId, out tempEntry))
                {
                    return tempEntry;
                }

                // Unlike TryGetRecorderEntry, a missing id throws here.
                throw new RecorderNotFoundException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "The recorder service with the id {0} was not found.", serviceId));
            }
            finally
            {
                _dictionaryLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Get all the services belonging to a recorder.
        /// </summary>
        /// <param name="recorderId">The unique identifier of the recorder.</param>
        /// <returns>The recorder entries.</returns>
        IEnumerable<IRecorderEntry> IAttachedRecorders.GetServices(Guid recorderId)
        {
            _dictionaryLock.EnterReadLock();
            try
            {
                // The query runs lazily, after the lock is released. It is safe only because
                // enumerating `this` takes its own read lock and copies the values.
                return from r in this where r.RecorderId == recorderId select r;
            }
            finally
            {
                _dictionaryLock.ExitReadLock();
            }
        }
        /// <summary>
        /// Returns an enumerator to enumerate the entries.
        /// </summary>
        /// <returns>An enumerator.</returns>
        public IEnumerator<IRecorderEntry> GetEnumerator()
        {
            _dictionaryLock.EnterReadLock();

            try
            {
                // Copying the values into a list under the read lock means later enumeration needs
                // no lock and cannot fail because of concurrent register or unregister calls.
                return new List<IRecorderEntry>(recorderEntries.Values).GetEnumerator();
            }
            finally
            {
                _dictionaryLock.ExitReadLock();
            }
        }
        /// <summary>
        /// Returns an enumerator to enumerate the entries.
        /// </summary>
        /// <returns>An enumerator.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
