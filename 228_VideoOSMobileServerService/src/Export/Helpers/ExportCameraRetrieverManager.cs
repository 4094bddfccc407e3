/*
 * Keeps a process-wide registry of export camera retrievers so they can be closed per export id,
 * or all at once when the service stops. A lock guards the list. Stop and CloseByExportId copy the
 * matching entries under the lock, then close them outside it, so list changes made during closing
 * don't disturb the loop. Closing doesn't remove an entry; only Unregister does.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;

namespace VideoOS.Mobile.Server.Service.Export.Helpers
{
    internal class ExportCameraRetrieverManager : IControl
    {
        private readonly object _retrieversLocker = new object();
        private readonly List<IExportEntryCameraRetriever> _retrievers = new List<IExportEntryCameraRetriever>();

        private ExportCameraRetrieverManager(){}

        public static ExportCameraRetrieverManager Instance = new ExportCameraRetrieverManager();

        public void Start()
        {
        }

        public void Stop()
        {
            IEnumerable<IExportEntryCameraRetriever> entries = null;
            lock (_retrieversLocker)
            {
                entries = new List<IExportEntryCameraRetriever>(_retrievers);
            }
            Close(entries);
        }

        public void Register(IExportEntryCameraRetriever retriever)
        {
            lock (_retrieversLocker)
            {
               // Duplicates are allowed; registering the same retriever twice adds two entries.
               _retrievers.Add(retriever);
            }
        }

        public void Unregister(IExportEntryCameraRetriever retriever)
        {
            lock (_retrieversLocker)
            {
                // RemoveAll removes every occurrence of the same instance, including duplicates.
                _retrievers.RemoveAll(entry => entry == retriever);
            }
        }

        public void CloseByExportId(Guid exportId)
        {
            IEnumerable<IExportEntryCameraRetriever> entries = null;
            lock (_retrieversLocker)
            {
                 // FindAll returns a new list, so the closing loop runs on a snapshot.
                 entries = _retrievers.FindAll(entry => entry.ExportId == exportId);
            }
            Close(entries);
        }

        /// <summary>
        /// A null collection is ignored. An exception from one entry is logged, and the remaining
        /// entries are still closed.
        /// </summary>
        public void Close(IEnumerable<IExportEntryCameraRetriever> entries)
        {
            if (entries != null)
            {
                foreach (IExportEntryCameraRetriever entry in entries)
                {
                    try
                    {
                        entry.Close();
                    }
                    catch (Exception exc)
                    {
                        Log.Instance.LogError(exc, "ExportCameraRetrieverManager.CloseByExportId");
                    }
                }
            }
        }
    }
}
