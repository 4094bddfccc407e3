/*
 * Keeps one process-wide table of attachments keyed by URI and gives each newly registered
 * attachment a one-minute lifetime reference. Registration adds the table entry, subscribes to the
 * attachment's DataDeleted event and takes one reference. A thread-pool wait on an event that this
 * class never sets releases that reference when the wait times out. When the last reference goes,
 * the attachment deletes its data and the event handler removes the entry, so later lookups return
 * null. The table lock guards every table access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using VideoOS.Platform.Util;

namespace VideoOS.Recorder
{
    internal sealed class AttachmentManager : IAttachmentManager
    {
        #region Private fields
        private static AttachmentManager instance;
        private AttachmentTable attachmentTable;
        private ManualResetEvent alwaysResetEvent;
        private string dataFolder;
        #endregion


        #region Constructors
        private AttachmentManager()
        {
            attachmentTable = new AttachmentTable();
            alwaysResetEvent = new ManualResetEvent(false);
            dataFolder = Path.Combine(RecorderConfig.Instance.Files.CommonApplicationDataFolder, "EventData");
        }
        #endregion


        #region Public static methods
        /// <summary>
        /// Double-checked locking: the lock is taken only while the instance is still unset, and
        /// the second check inside the lock stops two racing threads from both constructing it.
        /// </summary>
        public static AttachmentManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (typeof (AttachmentManager))
                    {
                        if (instance == null)
                        {
                            instance = new AttachmentManager();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion


        #region Public methods
        /// <summary>
        /// A URI already in the table returns the existing attachment without adding a reference or
        /// restarting its one-minute timer.
        /// </summary>
        public Attachment RegisterAttachment(Uri location)
        {
            lock (attachmentTable)
            {
                // Return already registered attachment
                Attachment attachment;
                if (attachmentTable.TryGetValue(location, out attachment))
                {
                    return attachment;
                }

                // Create new attachment
                attachment = new Attachment(location);
                attachmentTable.Add(attachment.Location, attachment);
                attachment.DataDeleted += Attachment_DataDeleted;

                // Keep attachment alive for 1 min
                attachment.IncrementReferenceCount();

                // Runs once, after one minute. Example: a fresh registration sits at 1; if no one
                // else took a reference, the callback drops it to 0 and the data is deleted.
                ThreadPool.RegisterWaitForSingleObject(alwaysResetEvent, DecrementAttachmentRefCountTimerCallBack, attachment, TimeSpan.FromMinutes(1), true);

                return attachment;
            }
        }


        public Attachment GetAttachment(Uri location)
        {
            lock (attachmentTable)
            {
                Attachment attachment;
                if (attachmentTable.TryGetValue(location, out attachment))
                {
                    return attachment;
                }
            }
            return null;
        }


        /// <summary>
        /// Values are copied to an array first because each successful DeleteData raises
        /// DataDeleted, whose handler removes the entry from this same table. The lock is
        /// re-entrant on this thread, so that handler does not block here.
        /// </summary>
        public void Clear()
        {
            lock (attachmentTable)
            {
                var attachmentArray = new Attachment[attachmentTable.Count];
                attachmentTable.Values.CopyTo(attachmentArray, 0);
                foreach (Attachment attachment in attachmentArray)
                {
                    attachment.DeleteData();
                }
            }
        }


        /// <summary>
        /// Deletes only the files directly inside the data folder; subdirectories and the
        /// attachment table are left as they are.
        /// </summary>
        public void PurgeDataFolder()
        {
            var dataFolderInfo = new DirectoryInfo(dataFolder);
            if (dataFolderInfo.Exists)
            {
                var files = dataFolderInfo.GetFiles("*");
                foreach (var fileInfo in files)
                {
                    fileInfo.Delete();
                }
            }
        }
        #endregion

        public string DataFolder
        {
            get
            {
                return dataFolder;
            }
            set
            {
                dataFolder = value;
            }
        }

        #region Private methods
        private void Attachment_DataDeleted(object sender, EventArgs e)
        {
            Attachment attachment = (Attachment) sender;
            lock (attachmentTable)
            {
                attachmentTable.Remove(attachment.Location);
            }
        }


        private void DecrementAttachmentRefCountTimerCallBack(object state, bool timedOut)
        {
            Attachment attachment = (Attachment) state;
            attachment.DecrementReferenceCount();
        }
        #endregion


        #region Private classes
        private class AttachmentTable : Dictionary<Uri, Attachment>
        {}
        #endregion
    }
}
