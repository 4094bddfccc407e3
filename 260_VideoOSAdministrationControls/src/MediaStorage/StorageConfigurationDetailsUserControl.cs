/*
 * Wraps a WPF storage details view in a WinForms control, builds its rows from one recording
 * storage and its archives, and re-raises the view's selection and double-click events as a
 * storage id plus a MediaStorageType. LoadContent reads the recording server's move tasks and
 * builds one item per archive, from longest to shortest retention, each pointing at the previous
 * item's path. It then adds the recording storage item and hands the whole list to the view sorted
 * by ascending retention. With includeDiskUsageInfo off, no storage information is queried and
 * every item is shown as unavailable with -1 sizes. Each item keeps its source storage object in
 * Tag, which SelectedItem returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using VideoOS.Administration.WpfControls.MediaStorage;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Formatting;

namespace VideoOS.Administration.Controls.MediaStorage
{
    /// <summary>
    /// User control for storage configuration details.
    /// </summary>
    public class StorageConfigurationDetailsUserControl : UserControl
    {
        /// <summary>
        /// Designer container; Dispose disposes it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hosts the WPF details control inside this WinForms control; InitializeComponent sets it
        /// as the host's Child.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        /// <summary>
        /// The WPF view that draws the storage items. Every content, selection and event member of
        /// this class goes through it, so it must exist (after InitializeComponent) before any of
        /// them is used.
        /// </summary>
        private VideoOS.Administration.WpfControls.MediaStorage.StorageConfigurationDetailsWpfUserControl storageConfigurationDetails;

        /// <summary>
        /// Data class for returning basic information about storages
        /// </summary>
        public class MediaStorageItemInfo
        {
            /// <summary>
            /// The id of the item
            /// </summary>
            public Guid Id { get; private set; }

            /// <summary>
            /// The name of the item
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// The constructor
            /// </summary>
            /// <param name="id">The id</param>
            /// <param name="name">The name</param>
            public MediaStorageItemInfo(Guid id, String name)
            {
                // Id and Name have private setters, and the shown code sets them only here, so an
                // instance does not change after construction.
                Id = id;
                Name = name;
            }
        }

        /// <summary>
        /// Occurs when a storage item has been double-clicked.
        /// </summary>
        public event EventHandler<StorageItemEventArgs> StorageItemDoubleClick;

        /// <summary>
        /// Raises StorageItemDoubleClick only when a handler is attached; e is passed on unchanged.
        /// </summary>
        private void OnStorageItemDoubleClick(StorageItemEventArgs e)
        {
            if (StorageItemDoubleClick != null)
                StorageItemDoubleClick(this, e);
        }

        /// <summary>
        /// Occurs when a storage item has been selected.
        /// </summary>
        public event EventHandler<StorageItemEventArgs> StorageItemSelected;

        /// <summary>
        /// Raises StorageItemSelected only when a handler is attached; e may be null when the view
        /// reports that nothing is selected.
        /// </summary>
        private void OnStorageItemSelected(StorageItemEventArgs e)
        {
            if (StorageItemSelected != null)
                StorageItemSelected(this, e);
        }

        /// <summary>
        /// Translates the WPF item's StorageType into MediaStorageType. Only RecorderStorage maps
        /// to RecorderStorage; any other value becomes Archive.
        /// </summary>
        private void storageConfigurationDetails_StorageItemDoubleClick(object sender, StorageItemUIEventArgs e)
        {
            MediaStorageType type = e.StorageItemUIDataInfo.StorageType == StorageType.RecorderStorage ? MediaStorageType.RecorderStorage : MediaStorageType.Archive;
            OnStorageItemDoubleClick(new StorageItemEventArgs(e.StorageItemUIDataInfo.Id, type));
        }

        /// <summary>
        /// A null StorageItemUIDataInfo means the view's selection was cleared. Subscribers then
        /// receive null event args instead of an id, so they must check e before reading Id.
        /// </summary>
        private void storageConfigurationDetails_SelectionChanged(object sender, StorageItemUIEventArgs e)
        {
            if (e.StorageItemUIDataInfo != null)
            {
                var type = e.StorageItemUIDataInfo.StorageType == StorageType.RecorderStorage ? MediaStorageType.RecorderStorage : MediaStorageType.Archive;
                OnStorageItemSelected(new StorageItemEventArgs(e.StorageItemUIDataInfo.Id, type));
            }
            else
            {
                // Passes null, not an empty StorageItemEventArgs, to signal that the selection was
                // cleared.
                OnStorageItemSelected(null);
            }

        }

        /// <summary>
        /// The currently selected item
        /// </summary>
        public object SelectedItem
        {
            get
            {
                // Returns the Tag that LoadContent set on the selected item: the ArchiveStorage or
                // RecordingStorage object. Returns null when nothing is selected.
                return storageConfigurationDetails.SelectedStorageItem?.Tag;
            }
        }

        /// <summary>
        /// The currently selected index
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // Returns -1 when nothing is selected; otherwise the view's index for the item,
                // which follows the retention-sorted order passed to SetContent.
                return storageConfigurationDetails.SelectedStorageItem?.Index ?? -1;
            }
        }

        /// <summary>
        /// Initializes a new instance of the StorageConfigurationDetailsUserControl class.
        /// </summary>
        public StorageConfigurationDetailsUserControl()
        {
            // Must run before the two subscriptions below, because it creates
            // storageConfigurationDetails.
            InitializeComponent();
            this.storageConfigurationDetails.StorageItemDoubleClick += storageConfigurationDetails_StorageItemDoubleClick;
            this.storageConfigurationDetails.SelectionChanged += storageConfigurationDetails_SelectionChanged;
        }

        /// <summary>
        /// Clears the displayed content.
        /// </summary>
        public void ClearContent()
        {
            storageConfigurationDetails.ClearContent();
        }

        /// <summary>
        /// Loads the displayed content.
        /// </summary>
        /// <param name="recordingStorage">The recording storage to load.</param>
        /// <param name="allowSelection">A value indicating if selection of items is allowed.</param>
        /// <param name="includeDiskUsageInfo">A value indicating if the caller wants information about actual disk and archive disk usage. Don't include this if it can take several seconds.</param>
        public void LoadContent(RecordingStorage recordingStorage, bool allowSelection, bool includeDiskUsageInfo)
        {
            // Filled front-first by Insert(0, …); its final order comes only from the
            // RetainMinutes sort at the end.
            List<StorageItemUIDataInfo> infosList = new List<StorageItemUIDataInfo>();

            // Both values are shared by every archive iteration and by the recording storage step.
            // -1 means unknown, and a -1 lockedUsedSpace suppresses the evidence lock row.
            long usedSpace = 0;
            long lockedUsedSpace = 0;
            // The archive handled in the previous iteration; its Path becomes the next item's
            // previous-path argument, and "" is used when there is none.
            ArchiveStorage prevItem = null;

            // The task list is fetched once and scanned for archive move tasks and for the move
            // task of this recording storage.
            var asyncTask = recordingStorage.RecordingServer.LoadTasks();
            // A deferred LINQ query over asyncTask, so each FirstOrDefault below enumerates it
            // again for the current archive.
            IEnumerable<MoveArchiveTask> moveArchiveTasks = asyncTask.Select(task => (task as MoveArchiveTask)).Where(task => task != null);
            // Only a MoveStorageTask whose StorageId equals this recording storage's Id counts;
            // the first match is used, and null means no move is in progress.
            MoveStorageTask moveStorageTask = asyncTask.Select(task => (task as MoveStorageTask)).Where(task => (task != null && task.StorageId.Equals(recordingStorage.Id))).FirstOrDefault();

            StorageItemUIDataInfo recordingStorageInfo;

            // Negating RetainMinutes sorts from longest to shortest retention. Example: archives
            // of 43200 and 10080 minutes are visited as 43200 (previous path "") then 10080
            // (previous path of the 43200 archive).
            foreach (ArchiveStorage archive in recordingStorage.ArchiveStorages.OrderBy(si => -si.RetainMinutes))
            {
                StorageItemUIDataInfo archiveInfo;

                //Schedule
                ScheduleData schedule = ScheduleData.FromManagementCommonSchedule(archive.ArchiveSchedule);

                //quota
                long usedQuota = archive.MaxSize * 1024L * 1024L;


                // Only this branch contacts the storage through GetStorageInformation, so the
                // potentially slow call is skipped when disk usage is not wanted.
                if (includeDiskUsageInfo)
                {
                    MoveArchiveTask moveTask = moveArchiveTasks.FirstOrDefault(arch => arch.ArchiveId.Equals(archive.Id));

                    //Get status
                    StorageState archiveState = StorageState.Normal;
                    int progressPercent = 0;

                    // An archive with a pending MoveArchiveTask is shown as Moving, with that
                    // task's PercentCompleted as its progress.
                    if (moveTask != null)
                    {
                        archiveState = StorageState.Moving;
                        progressPercent = moveTask.PercentCompleted;
                    }

                    try
                    {
                        // important to call this before getting Path. This initializes the connection and gets the actual physical path if FailoverStorage
                        StorageInformation storageInfo = archive.GetStorageInformation();
                        if (storageInfo != null)
                        {
                            usedSpace = storageInfo.UsedSpace;
                            lockedUsedSpace = storageInfo.LockedUsedSpace;

                            // Runs after the Moving check, so an unavailable storage shows
                            // Unavailable even while a move task exists.
                            if (!storageInfo.IsAvailable)
                            {
                                archiveState = StorageState.Unavailable;
                            }
                        }
                    }
                    catch (ArchiveStorageInformationException)
                    {
                        // -1 marks the sizes as unknown. Because lockedUsedSpace is -1, the
                        // evidence lock row is left out for this archive.
                        usedSpace = -1;
                        lockedUsedSpace = -1;
                    }

                    // The previous path is that of the archive with the next longer retention, or
                    // "" for the longest one.
                    archiveInfo = new StorageItemUIDataInfo(archive.Id, StorageType.Archive,
                                                            archive.Name, archive.Path, prevItem == null ? "" : prevItem.Path,
                                                            archiveState,
                                                            archive.RetainMinutes, usedQuota,
                                                            usedSpace, lockedUsedSpace, progressPercent);
                }
                else
                {
                    // Forces lockedUsedSpace to -1 so that the evidence lock row is skipped,
                    // matching the -1 sizes and Unavailable state passed below.
                    lockedUsedSpace = -1;
                    archiveInfo = new StorageItemUIDataInfo(archive.Id, StorageType.Archive,
                                                            archive.Name, archive.Path, prevItem == null ? "" : prevItem.Path, StorageState.Unavailable,
                                                            archive.RetainMinutes, usedQuota, -1, -1, -1);
                }

                // Front insertion only; the final display order is set by the sort before
                // SetContent.
                infosList.Insert(0, archiveInfo);

                // Keeps the ArchiveStorage object on the item, so SelectedItem can hand it back to
                // callers.
                archiveInfo.Tag = archive;

                // Equality means the ID row is added only while Ctrl alone is held at load time;
                // Ctrl combined with Shift or Alt does not match.
                if (ModifierKeys == Keys.Control)
                {
                    archiveInfo.Settings.Add(new StorageItemSetting("ID", archive.Id.ToString()));
                }

                archiveInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipName, archive.Name));
                archiveInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipPath, archive.Path));
                archiveInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipRetentionTime, StringFormatting.FormatTimeSpanString(archive.RetainMinutes, TimeUnit.Minutes)));

                // Checks the -1 first, so the license lookup only happens when a locked size is
                // known.
                if (lockedUsedSpace != -1 && IsEvidenceLockLicensed())
                {
                    archiveInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipEvidenceLock, StringFormatting.FormatByteSizeString(lockedUsedSpace)));
                }

                archiveInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipMaximumSize, StringFormatting.FormatByteSizeString(usedQuota)));

                // The ScheduleControl exists only to produce a text description of the schedule.
                // The finally block disposes it even if LoadData throws, and the null check covers
                // a failed construction.
                ScheduleControl userControlSchedule = null;
                try
                {
                    //Create a user contol to build a description string
                    userControlSchedule = new ScheduleControl();
                    userControlSchedule.LoadData(schedule);
                    archiveInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipSchedule, userControlSchedule.Description.Trim()));
                }
                finally
                {
                    userControlSchedule?.Dispose();
                }

                // When framerate reduction is on, the row text is built from the localized format
                // with the Enabled string and TargetFramerate; otherwise the row shows only the
                // Disabled string.
                if (archive.FramerateReductionEnabled)
                {
                    string strFrameReductionRate = string.Format(CultureInfo.CurrentUICulture, Properties.Forms.StorageConfigDetailsReduceFrameRate, Properties.Forms.EnabledString, archive.TargetFramerate);
                    archiveInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipReduceFramerate, strFrameReductionRate));
                }
                else
                {
                    archiveInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipReduceFramerate, Properties.Forms.DisabledString));
                }

                // Set last, so the next (shorter retention) archive and finally the recording
                // storage see this archive's path.
                prevItem = archive;
            }

            // MaxSize is scaled by 1024 × 1024 to get the byte count shown by
            // FormatByteSizeString; for example, 500 gives 524288000.
            long rsUsedQuota = recordingStorage.MaxSize * 1024L * 1024L;

            if (includeDiskUsageInfo)
            {
                //Get status
                StorageState recordingStorageState = StorageState.Normal;
                int progressPercent = 0;

                // Uses the MoveStorageTask matched by storage Id above; a match shows the
                // recording storage as Moving with its progress.
                if (moveStorageTask != null)
                {
                    recordingStorageState = StorageState.Moving;
                    progressPercent = moveStorageTask.PercentCompleted;
                }


                try
                {
                    // important to call this before getting Path. This initializes the connection and gets the actual physical path if FailoverStorage
                    StorageInformation storageInfo = recordingStorage.GetStorageInformation();
                    if (storageInfo != null)
                    {
                        usedSpace = storageInfo.UsedSpace;
                        lockedUsedSpace = storageInfo.LockedUsedSpace;

                        // Applied after the Moving check, so Unavailable wins over Moving here as
                        // well.
                        if (!storageInfo.IsAvailable)
                        {
                            recordingStorageState = StorageState.Unavailable;
                        }
                    }
                }
                catch (RecordingStorageInformationException)
                {
                    usedSpace = -1;
                    lockedUsedSpace = -1;
                }
                // After the loop, prevItem is the archive with the shortest retention, so the
                // recording storage points at that archive's path; with no archives it gets "".
                recordingStorageInfo = new StorageItemUIDataInfo(recordingStorage.Id, StorageType.RecorderStorage,
                                                                 Properties.Forms.StorageConfigDetailsRecordingStorageDisplayName, recordingStorage.Path, prevItem == null ? "" : prevItem.Path,
                                                                 recordingStorageState,
                                                                 recordingStorage.RetainMinutes, rsUsedQuota,
                                                                 usedSpace, lockedUsedSpace, progressPercent);
            }
            else
            {
                // Setting -1 here keeps the evidence lock row away when disk usage is not
                // requested, even if an archive iteration left a real value.
                lockedUsedSpace = -1;
                recordingStorageInfo = new StorageItemUIDataInfo(recordingStorage.Id, StorageType.RecorderStorage,
                                                                 Properties.Forms.StorageConfigDetailsRecordingStorageDisplayName, recordingStorage.Path, prevItem == null ? "" : prevItem.Path,
                                                                 StorageState.Unavailable, // status information not available without disk usage
                                                                 recordingStorage.RetainMinutes, rsUsedQuota,
                                                                 -1, -1, -1);
            }

            // Insert position does not matter here; the list is sorted by retention before it is
            // handed to the view.
            infosList.Insert(0, recordingStorageInfo);

            recordingStorageInfo.Tag = recordingStorage;

            if (ModifierKeys == Keys.Control)
            {
                recordingStorageInfo.Settings.Add(new StorageItemSetting("ID", recordingStorage.Id.ToString()));
            }

            // The item's display name is the fixed localized recording storage label; the
            // storage's own Name appears only in this row.
            recordingStorageInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipName, recordingStorage.Name));
            recordingStorageInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipPath, recordingStorage.Path));
            recordingStorageInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipRetentionTime, StringFormatting.FormatTimeSpanString(recordingStorage.RetainMinutes, TimeUnit.Minutes)));
            recordingStorageInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipMaximumSize, StringFormatting.FormatByteSizeString(rsUsedQuota)));

            // Unlike the archive rows, this row comes after the maximum size row, so the two kinds
            // of tooltip list their settings in different orders.
            if (lockedUsedSpace != -1 && IsEvidenceLockLicensed())
            {
                recordingStorageInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipEvidenceLock, StringFormatting.FormatByteSizeString(lockedUsedSpace)));
            }

            // Encryption and signing rows exist only for the recording storage item; archive items
            // have no such rows.
            recordingStorageInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipEncryption, GetEncryptionTooltipDisplayString(recordingStorage.Encryption)));
            // The recording storage is put through the same RetainMinutes sort as the archives.
            // OrderBy is stable, so items with equal retention keep their list order, where the
            // recording storage comes first.
            recordingStorageInfo.Settings.Add(new StorageItemSetting(Properties.Forms.StorageConfigDetailsToolTipSigning, recordingStorage.Signing ? Properties.Forms.EnabledString : Properties.Forms.DisabledString));

            //Need all items inserted to get correct index
            storageConfigurationDetails.SetContent(infosList.OrderBy(si => si.RetainMinutes).ToArray(), allowSelection);
        }

        /// <summary>
        /// Gets the license status of the evidence lock feature
        /// </summary>
        private bool IsEvidenceLockLicensed()
        {
            // Asks the application's feature manager for the EvidenceLock feature on every call.
            // No result is cached, so it runs once for each item whose locked size is known.
            return VideoOS.Administration.Client.StaticApp.App.FeatureManager.IsFeatureLicensed("EvidenceLock");
        }

        /// <summary>
        /// Any StorageEncryptionMethod value other than None, Light or Strong falls through to the
        /// Unknown display name.
        /// </summary>
        private static string GetEncryptionTooltipDisplayString(StorageEncryptionMethod encryptionMethod)
        {
            switch (encryptionMethod)
            {
                case StorageEncryptionMethod.None:
                    return Properties.Forms.EncryptionDisplayNameNone;
                case StorageEncryptionMethod.Light:
                    return Properties.Forms.EncryptionDisplayNameLight;
                case StorageEncryptionMethod.Strong:
                    return Properties.Forms.EncryptionDisplayNameStrong;
                default:
                    return Properties.Forms.EncryptionDisplayNameUnknown;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed explicitly. The hosted controls are children
            // in Controls, and the base Dispose handles those.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StorageConfigurationDetailsUserControl));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.storageConfigurationDetails = new VideoOS.Administration.WpfControls.MediaStorage.StorageConfigurationDetailsWpfUserControl();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = this.storageConfigurationDetails;
            // 
            // StorageConfigurationDetailsUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "StorageConfigurationDetailsUserControl";
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Event args class for storage item event.
    /// </summary>
    public class StorageItemEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the ID of the storage item.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets the type of the storage item.
        /// </summary>
        /// <value>The type of the storage item.</value>
        public MediaStorageType StorageType { get; private set; }

        /// <summary>
        /// Initializes a new instance of the StorageItemEventArgs class.
        /// </summary>
        /// <param name="id">The id of the storage item.</param>
        /// <param name="storageType">Type of the storage item.</param>
        public StorageItemEventArgs(Guid id, MediaStorageType storageType)
        {
            // Both properties have private setters and are set only in this constructor, so
            // handlers receive fixed values.
            Id = id;
            StorageType = storageType;
        }
    }
}
