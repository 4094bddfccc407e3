/*
 * Wraps one existing file or directory on disk with a reference count, and deletes it from disk
 * once the count drops to zero or below. Callers add and release references through the increment
 * and decrement methods, and the release that reaches zero calls DeleteData. DeleteData removes
 * the file or the whole directory tree and then raises DataDeleted so listeners can forget the
 * instance. A failed deletion is only logged, and the event is not raised in that case.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using VideoOS.Platform.Util;

namespace VideoOS.Recorder
{
    internal sealed class Attachment
    {
        /// <summary>
        /// Fixed at construction from what exists on disk; later changes on disk are not checked
        /// again.
        /// </summary>
        private bool isDirectory;
        private Uri location;
        private int refCount;


        public event EventHandler<EventArgs> DataDeleted;


        private void OnDataDeleted(EventArgs e)
        {
            if (DataDeleted != null)
                DataDeleted(this, e);
        }


        /// <summary>
        /// Throws unless the location is non-null, is a file URI, and names something that exists;
        /// the directory check comes before the file check.
        /// </summary>
        public Attachment(Uri location)
        {
            if (location == null)
                throw new ArgumentNullException("location", "The parameter cannot be null");

            if (location.IsFile == false)
                throw new ArgumentException("An attachement location must be a file location", "location");

            if (Directory.Exists(location.LocalPath))
            {
                isDirectory = true;
            }
            else if (File.Exists(location.LocalPath))
            {
                isDirectory = false;
            }
            else
            {
                throw new FileNotFoundException("The specified file could not be found", location.LocalPath);
            }

            this.location = location;
            refCount = 0;
        }


        public bool IsDirectory
        {
            get { return isDirectory; }
        }


        public bool IsFile
        {
            get { return isDirectory == false; }
        }


        public Uri Location
        {
            get { return location; }
        }


        public int CurrentReferenceCount
        {
            get { return refCount; }
        }


        public void IncrementReferenceCount()
        {
            lock (stackTraces)
            {
                stackTraces.Add(new StackTrace());
            }
            Interlocked.Increment(ref refCount);
        }


        public void DecrementReferenceCount()
        {
            lock (stackTraces)
            {
                stackTraces.Add(new StackTrace());
            }
            Interlocked.Decrement(ref refCount);

            // Example: the count goes from 2 to 1 and nothing happens; the next release brings it
            // to 0 and the data is deleted.
            if (refCount <= 0)
            {
                DeleteData();
            }
        }


        /// <summary>
        /// Directories are removed recursively. DataDeleted fires only after the delete call
        /// returns. Out-of-memory is rethrown; any other failure is logged, with the full exception
        /// when debug logging is on and only the message otherwise.
        /// </summary>
        public void DeleteData()
        {
            try
            {
                if (isDirectory)
                {
                    Directory.Delete(location.LocalPath, true);
                }
                else
                {
                    File.Delete(location.LocalPath);
                }
                OnDataDeleted(new EventArgs());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (Recorder.Instance.Logger.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Debug))
                    Recorder.Instance.Logger.LogWarning("Attachment DeleteData() failed. Exception: {0}", ex);
                else
                    Recorder.Instance.Logger.LogWarning("Attachment DeleteData() failed. Error: {0}", ex.Message);
            }
        }


        private List<StackTrace> stackTraces = new List<StackTrace>();
    }
}
