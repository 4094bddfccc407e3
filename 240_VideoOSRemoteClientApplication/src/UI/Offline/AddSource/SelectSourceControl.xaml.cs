/*
 * A wizard page that lets the user browse folders, find MediaStorage database folders and pick one
 * of their tables or archive tables as an offline source. Expanding a tree node asks the database
 * utility whether the folder is a MediaStorage bank, and if so adds one child node per key table;
 * expanding a key table node lists that table and its archives. Selecting a table node reads its
 * time slices and metadata into the list and name boxes, builds the OfflineSourceInfo and
 * DeviceInformation that SourceInformation returns, and reports the page state through
 * WizardPageStateUpdate. Load must run to hook the tree events, and Loaded must run before any
 * selection because it supplies the time zone the time slices are converted to. The splitter
 * position is kept between openings in the AddDatabaseDialogState, and the last selected folder is
 * kept in a static field shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.UI.Common.WPF.IO;

using Drawing = System.Drawing;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.DatabaseUtility.MediaStorage;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.DatabaseUtility;
using VideoOS.UI.Common.WPF.IO;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.RemoteClient.Application.UI.Offline.AddSource
{
    /// <summary>
    /// Interaction logic for SelectSourceControl.xaml
    /// </summary>
    internal partial class SelectSourceControl : UserControl, ISelectDatabaseUserControl
    {
        /// <summary>
        /// Static, so it outlives this control: Load passes it to the tree as the starting
        /// selection, and the next time the page opens it reopens at the folder chosen last.
        /// </summary>
        private static string _lastSelectedPath = "";
        private readonly Microsoft.Extensions.Logging.ILogger _logger = global::VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        /// <summary>
        /// Both are set together when a table is analyzed and reset to null when a non-table node
        /// is selected; SourceInformation hands them out.
        /// </summary>
        private OfflineSourceInfo _offlineSourceInfo;
        private DeviceInformation _deviceInformation;

        /// <summary>
        /// Percentage the tree column had when the control was loaded; Unloaded compares against it
        /// so the state is written back only when the user moved the splitter.
        /// </summary>
        private double _originalSplitterPosition;

        /// <summary>
        /// Cached on first use by GetMediaStorageIcon.
        /// </summary>
        private ImageSource _mediaStorageIcon;

        /// <summary>
        /// Stays null until Loaded runs; AddTimeSliceInfo passes it to TimeZoneInfo.ConvertTime,
        /// which needs a non-null destination zone.
        /// </summary>
        private TimeZoneInfo _uiTimeZone = null;

        public SelectSourceControl()
        {
            InitializeComponent();
        }

        public event EventHandler<WizardPageStateUpdateEventArgs> WizardPageStateUpdate;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // set these here since the Application.Controller may not be initialized in the constructor

            // finish initializing

            _uiTimeZone = Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;

            _treeFolderStructure.Focus();

            // get the settings from last time

            AddDatabaseDialogState state = Application.ControllerManager.ApplicationController.StateManager.GetState(StateTypes.AddDatabaseDialogState) as AddDatabaseDialogState;

            // Only a value strictly between 0 and 100 is used. The two star widths always add up
            // to 100, so a stored 30 gives 30* and 70*, and the tree gets 30% of the width.
            if (state != null && state.SplitterPosition > 0 && state.SplitterPosition < 100)
            {
                _treeFolderColumn.Width = new GridLength(state.SplitterPosition, GridUnitType.Star);
                _contentColumn.Width = new GridLength(100 - state.SplitterPosition, GridUnitType.Star);
            }

            // Records the width actually in use, which is the column's own width value when no
            // stored position was applied.
            _originalSplitterPosition = _treeFolderColumn.Width.Value;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            AddDatabaseDialogState state = Application.ControllerManager.ApplicationController.StateManager.GetState(StateTypes.AddDatabaseDialogState) as AddDatabaseDialogState;

            if (state != null)
            {
                double folderWidth = _treeFolderColumn.ActualWidth;
                double contentWidth = _contentColumn.ActualWidth;

                // Example: 300 and 700 pixels give 0.3, rounded to 30 below. If both columns have
                // zero width the ratio is NaN, and Loaded's range check later ignores such a
                // value.
                double folderPct = folderWidth / (folderWidth + contentWidth);

                folderPct = Math.Round(folderPct * 100);

                // Skips the state write when the rounded percentage equals the one recorded on
                // load.
                if (folderPct != _originalSplitterPosition)
                {
                    state.SplitterPosition = folderPct;

                    Application.ControllerManager.ApplicationController.StateManager.SetState(state);
                }
            }
        }

        /// <summary>
        /// Builds a new object on each read from the current fields; either member may be null when
        /// no table is selected.
        /// </summary>
        public SourceInformation SourceInformation
        {
            get
            {
                SourceInformation state = new SourceInformation();
                state.OfflineSource = _offlineSourceInfo;
                state.DeviceInformation = _deviceInformation;
                return state;
            }
        }

        /// <summary>
        /// Hooked to the tree's NodeExpanding event in Load. A table node gets its key table and
        /// archive children; a folder is tested for a database type, and only a MediaStorage bank
        /// produces children. Plain folders, other database types and empty results leave e.Handled
        /// false.
        /// </summary>
        private void TreeFolderStructure_NodeExpanded(object sender, NodeExpandedEventArgs e)
        {
            List<DisplayInfo> children = null;

            MediaStorageTableDisplayInfo mediaStorageTable = e.Info as MediaStorageTableDisplayInfo;

            if (mediaStorageTable != null)
            {
                children = ExpandMediaStorageTableNode(mediaStorageTable);
            }
            else
            {
                string path = e.Info.FullPath;

                DatabaseUtility.DatabaseUtility.DatabaseType dbType = DatabaseUtility.DatabaseUtility.DatabaseType.NotDatabase;

                try
                {
                    dbType = DatabaseUtility.DatabaseUtility.IsDatabase(path);
                }
                catch (Exception ex)
                {
                    // A failed check leaves dbType at NotDatabase, so the folder expands as an ordinary
                    // folder.
                    _logger?.LogError(ex, "An error occurred while checking folder fro database type [{Path}], {ExceptionMessage}", path, ex.Message);
                }

                if (dbType != DatabaseUtility.DatabaseUtility.DatabaseType.NotDatabase)
                {
                    if (dbType == DatabaseUtility.DatabaseUtility.DatabaseType.MediaStorage)
                    {
                        children = ExpandMediaStorageDatabaseFolder(path);
                    }
                }
            }

            // Handled is set only when nodes were added, so a bank with no usable tables is left
            // to the tree's own expansion.
            if (children != null && children.Any())
            {
                foreach (DisplayInfo child in children)
                {
                    e.Children.Add(child);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the bank and adds one node per key of ArchiveMap whose table exists, with
        /// IncludeArchives true so that selecting it covers the table and its archives. A failure
        /// on one table is logged and skips only that table; a failure opening the bank is logged
        /// and yields the nodes gathered so far. Nodes are sorted by their display text.
        /// </summary>
        private List<DisplayInfo> ExpandMediaStorageDatabaseFolder(string path)
        {
            List<DisplayInfo> children = new List<DisplayInfo>();

            ImageSource icon = GetMediaStorageIcon();

            try
            {
                using (BankInfo bank = new BankInfo(path))
                {
                    foreach (TableInfo table in bank.ArchiveMap.Keys)
                    {
                        try
                        {
                            if (bank.TableExists(table))
                            {
                                MediaStorageTableDisplayInfo child = new MediaStorageTableDisplayInfo(table, true);
                                child.IncludeArchives = true;
                                // Runs the encryption check once for each table, with the same
                                // bank and path every time.
                                child.IsEncrypted = GetEncryptedFlag(bank, path);
                                child.IconCollapsed = icon;
                                children.Add(child);
                            }
                        }
                        catch (Exception ex)
                        {
                            _logger?.LogError(ex, "An error occurred while analyzing MediaStorage database folder [{Path}], {ExceptionMessage}", path, ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "An error occurred while analyzing MediaStorage database folder [{Path}], {ExceptionMessage}", path, ex.Message);
            }

            IOrderedEnumerable<DisplayInfo> ordered = children.OrderBy(delegate (DisplayInfo child)
            {
                return child.DisplayText;
            });

            return ordered.ToList();
        }

        /// <summary>
        /// Probes the bank with an empty password: if the utility throws BankNotEncrypted the bank
        /// is taken as unencrypted, otherwise the bank's own Encrypted flag decides. The probe's
        /// return value is ignored, and any other exception goes up to the caller's catch.
        /// </summary>
        private static bool GetEncryptedFlag(BankInfo bank, string path)
        {
            try
            {
                BankInfo.IsPasswordValid(path, string.Empty);
            }
            catch (MediaStorageUtilityException ex) when (ex.Error == MediaStorageUtilityException.ErrorCode.BankNotEncrypted)
            {
                return false;
            }

            return bank.Encrypted;
        }

        /// <summary>
        /// Expands a key table node into leaf nodes with IncludeArchives false: the key table
        /// itself plus every table listed for it in ArchiveMap, each kept only if CanBeFixed
        /// returns true. Nodes are sorted by the end time of their time slice, earliest first. An
        /// error while reading the bank is logged, and whatever was collected before it is
        /// returned.
        /// </summary>
        private List<DisplayInfo> ExpandMediaStorageTableNode(MediaStorageTableDisplayInfo mediaStorageTableDisplayInfo)
        {
            List<MediaStorageTableDisplayInfo> children = new List<MediaStorageTableDisplayInfo>();

            ImageSource icon = GetMediaStorageIcon();

            try
            {
                using (BankInfo bank = new BankInfo(mediaStorageTableDisplayInfo.BankPath))
                {
                    TableInfo table = bank.FindKeyTable(mediaStorageTableDisplayInfo.TableName);
                    // Checked once here and shared by the key table node and all of its archive
                    // nodes.
                    bool isEncrypted = GetEncryptedFlag(bank, mediaStorageTableDisplayInfo.BankPath);

                    if (table.CanBeFixed())
                    {
                        MediaStorageTableDisplayInfo child = new MediaStorageTableDisplayInfo(table, false);

                        child.IncludeArchives = false;
                        child.IsEncrypted = isEncrypted;
                        child.IconCollapsed = icon;
                        child.SortTime = table.TimeSlice.EndTime;

                        children.Add(child);
                    }

                    foreach (TableInfo archiveTable in bank.ArchiveMap[table])
                    {
                        if (archiveTable.CanBeFixed())
                        {
                            MediaStorageTableDisplayInfo child = new MediaStorageTableDisplayInfo(archiveTable, false);

                            child.IncludeArchives = false;
                            child.IsEncrypted = isEncrypted;
                            child.IconCollapsed = icon;
                            child.SortTime = archiveTable.TimeSlice.EndTime;

                            children.Add(child);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "An error occurred while analyzing MediaStorage database table [{BankPath}], {ExceptionMessage}", mediaStorageTableDisplayInfo.BankPath, ex.Message);
            }

            IOrderedEnumerable<MediaStorageTableDisplayInfo> ordered = children.OrderBy(delegate (MediaStorageTableDisplayInfo child)
            {
                return child.SortTime;
            });

            // The type argument widens the list to DisplayInfo, the element type the expand
            // handler adds to the tree.
            return ordered.ToList<DisplayInfo>();
        }

        /// <summary>
        /// A null argument means a non-table node was selected: the boxes, list and both result
        /// fields are cleared and Processing is reported. If the table cannot be read, no event is
        /// raised and the fields and controls keep what the previous selection set.
        /// </summary>
        private void AnalyzeMediaStorageDisplayInfo(MediaStorageTableDisplayInfo info)
        {
            if (info == null)
            {
                _cameraNameTextBox.Clear();
                _microphoneNameTextBox.Clear();
                _speakerNameTextBox.Clear();
                _metadataDeviceNameTextBox.Clear();
                _deviceSourcesFound.ItemsSource = null;
                _deviceInformation = null;
                _offlineSourceInfo = null;
                FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState.Processing);
                return;
            }

            List<SelectDatabaseListViewItem> timeSliceInfos = new List<SelectDatabaseListViewItem>();

            TableInfo foundTable = FindMediaStorageTableAndExtractTimeSlices(info, timeSliceInfos);

            if (foundTable != null)
            {
                // The source is built before the device information; both must be set before
                // Succeeded is reported, since a listener may read SourceInformation on that
                // event.
                SetOfflineSourceFromMediaStorageTable(foundTable, info.IncludeArchives, info.IsEncrypted, timeSliceInfos);
                SetDeviceInformationFromMediaStorageTable(foundTable);
                FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState.Succeeded);
            }
        }

        /// <summary>
        /// Fills the time slice list and builds the source record. Missing metadata values become
        /// empty strings, and each call creates a new SourceId, so selecting the same table twice
        /// yields two different ids.
        /// </summary>
        private void SetOfflineSourceFromMediaStorageTable(TableInfo foundTable, bool includeArchives, bool isEncrypted, List<SelectDatabaseListViewItem> timeSliceInfos)
        {
            // sort by end time not start time, since it looks best that way
            IOrderedEnumerable<SelectDatabaseListViewItem> sortedTimeSlices = timeSliceInfos.OrderBy(delegate (SelectDatabaseListViewItem timeSlice)
            {
                return timeSlice.EndTime;
            });

            _deviceSourcesFound.ItemsSource = sortedTimeSlices.ToList();

            string deviceComment = foundTable.GetMetaDataValue("deviceComment") ?? "";
            string panoramicLensInfo = foundTable.GetMetaDataValue("panoramicLensInformation") ?? "";
            string ipixInfo = foundTable.GetMetaDataValue("ipixInformation") ?? "";

            _offlineSourceInfo = new OfflineSourceInfo()
            {
                SourceId = Guid.NewGuid(),
                DatabaseType = OfflineDatabaseType.MediaStorage,
                BankPath = foundTable.BankPath,
                TableNames = new string[] { foundTable.Name },
                IsEncrypted = isEncrypted,
                SigningStatus = foundTable.SignStatus.ConvertSigningStatus(),
                DeviceComment = deviceComment,
                IncludeArchives = includeArchives,
                ReExportPossible = foundTable.ReexportPossible,
                SerializedPanoramicLensInfo = panoramicLensInfo,
                SerializedIpixInfo = ipixInfo,
            };
        }

        /// <summary>
        /// With no device_type, the description goes into all four names. A known type fills only
        /// its own name, and an unrecognised type fills none, so every box then shows the
        /// not-available text.
        /// </summary>
        private void SetDeviceInformationFromMediaStorageTable(TableInfo foundTable)
        {
            DeviceInformation deviceInfo = new DeviceInformation();

            string type = foundTable.GetMetaDataValue("device_type");

            if (String.IsNullOrWhiteSpace(type))
            {
                deviceInfo.CameraName = foundTable.Description;
                deviceInfo.MicrophoneName = foundTable.Description;
                deviceInfo.SpeakerName = foundTable.Description;
                deviceInfo.MetadataDeviceName = foundTable.Description;
            }
            else
            {
                if (type == "Camera")
                {
                    deviceInfo.CameraName = foundTable.Description;
                }
                else if (type == "Microphone")
                {
                    deviceInfo.MicrophoneName = foundTable.Description;
                }
                else if (type == "Speaker")
                {
                    deviceInfo.SpeakerName = foundTable.Description;
                }
                else if (type == "Metadata")
                {
                    deviceInfo.MetadataDeviceName = foundTable.Description;
                }
            }

            _deviceInformation = deviceInfo;

            AssignText(_cameraNameTextBox, deviceInfo.CameraName);
            AssignText(_microphoneNameTextBox, deviceInfo.MicrophoneName);
            AssignText(_speakerNameTextBox, deviceInfo.SpeakerName);
            AssignText(_metadataDeviceNameTextBox, deviceInfo.MetadataDeviceName);
        }

        /// <summary>
        /// Only null is replaced by the not-available text; an empty string is shown as empty.
        /// </summary>
        private static void AssignText(TextBox textBox, string text)
        {
            if (text == null)
            {
                textBox.Text = VideoOS.RemoteClient.Application.UI.Offline.AddSource.resources.Strings.SelectSourceCtrlDeviceNA;
            }
            else
            {
                textBox.Text = text;
            }
        }

        /// <summary>
        /// With IncludeArchives true, it collects the table and each of its archives that can be
        /// fixed; with false, only the named table itself. The table is returned even when no slice
        /// was added. Any error, including one from the time zone conversion, is logged and yields
        /// null, which AnalyzeMediaStorageDisplayInfo treats as nothing found.
        /// </summary>
        private TableInfo FindMediaStorageTableAndExtractTimeSlices(MediaStorageTableDisplayInfo info, List<SelectDatabaseListViewItem> timeSliceInfos)
        {
            try
            {
                using (BankInfo bank = new BankInfo(info.BankPath))
                {
                    TableInfo foundTable = bank.FindTable(info.TableName);

                    if (info.IncludeArchives)
                    {
                        if (foundTable.CanBeFixed())
                        {
                            AddTimeSliceInfo(foundTable, timeSliceInfos);
                        }

                        // Guards the indexer below, since the found table may not be a key in
                        // ArchiveMap.
                        if (bank.ArchiveMap.ContainsKey(foundTable))
                        {
                            foreach (TableInfo archiveMapTable in bank.ArchiveMap[foundTable])
                            {
                                if (archiveMapTable.CanBeFixed())
                                {
                                    AddTimeSliceInfo(archiveMapTable, timeSliceInfos);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (foundTable != null && foundTable.Name == info.TableName && foundTable.CanBeFixed())
                        {
                            AddTimeSliceInfo(foundTable, timeSliceInfos);
                        }
                    }

                    return foundTable;
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "An error occurred while analyzing MediaStorage database table end time slices [{BankPath}], {ExceptionMessage}", info.BankPath, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Appends one list row per table, with begin and end times converted to the zone read in
        /// Loaded and NeedsRepair shown as corruption.
        /// </summary>
        private void AddTimeSliceInfo(TableInfo keyTable, List<SelectDatabaseListViewItem> timeSliceInfos)
        {
            SelectDatabaseListViewItem item = new SelectDatabaseListViewItem();

            item.IsCorrupted = keyTable.NeedsRepair;
            item.StartTime = TimeZoneInfo.ConvertTime(keyTable.TimeSlice.BeginTime, _uiTimeZone);
            item.EndTime = TimeZoneInfo.ConvertTime(keyTable.TimeSlice.EndTime, _uiTimeZone);
            item.SigningStatus = keyTable.SignStatus.ConvertSigningStatus();
            
            timeSliceInfos.Add(item);
        }

        /// <summary>
        /// TryFindResource returns null when the key is missing, so the lookup is repeated on each
        /// call until it succeeds.
        /// </summary>
        private ImageSource GetMediaStorageIcon()
        {
            if (_mediaStorageIcon == null)
            {
                _mediaStorageIcon = TryFindResource("ImgOfflineAddSourceDatabase") as ImageSource;
            }

            return _mediaStorageIcon;
        }

        private void FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState pageState)
        {
            // Does nothing when no one has subscribed.
            if (WizardPageStateUpdate != null)
            {
                WizardPageStateUpdate(this, new WizardPageStateUpdateEventArgs(pageState));
            }
        }

        /// <summary>
        /// Analyzes the selection first, then remembers a folder to reopen: the path itself when it
        /// is a real directory, or the parent directory when a table node is selected.
        /// </summary>
        private void TreeFolderStructure_FolderSelectionChanged(object sender, FolderSelectionChangedEventArgs e)
        {
            AnalyzeMediaStorageDisplayInfo(e.Info as MediaStorageTableDisplayInfo);

            if (System.IO.Directory.Exists(e.Info.FullPath))
            {
                _lastSelectedPath = e.Info.FullPath;
            }
            else if (System.IO.Directory.Exists(e.ParentPath) && e.Info is MediaStorageTableDisplayInfo)
            {
                // If they select a virtual table, we can use the physical parent, this makes it visually easier for the user
                // They can see what is selected and also what the previously selected folder was.
                _lastSelectedPath = e.ParentPath;
            }
        }

        #region ISelectDatabaseUserControl Members

        /// <summary>
        /// Reports Processing, then sets up the tree with the allowed drive types, Hidden as a
        /// folder filter, and the remembered path. Each call adds the two handlers again, so a
        /// second call would make every event run twice.
        /// </summary>
        public void Load()
        {
            FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState.Processing);

            List<DriveType> driveTypeFilter = new List<DriveType>();
            driveTypeFilter.Add(DriveType.CDRom);
            driveTypeFilter.Add(DriveType.Fixed);
            driveTypeFilter.Add(DriveType.Network);
            driveTypeFilter.Add(DriveType.Removable);

            List<FileAttributes> folderFilter = new List<FileAttributes>();
            folderFilter.Add(FileAttributes.Hidden);

            _treeFolderStructure.ShowDesktop = true;
            _treeFolderStructure.ShowMyDocuments = true;
            _treeFolderStructure.FolderSelectionChanged += TreeFolderStructure_FolderSelectionChanged;
            _treeFolderStructure.NodeExpanding += TreeFolderStructure_NodeExpanded;

            _treeFolderStructure.Initialize(driveTypeFilter, folderFilter, _lastSelectedPath);
        }

        /// <summary>
        /// Nothing needs undoing: results live only in this control's fields.
        /// </summary>
        public void Cancel()
        {
        }

        /// <summary>
        /// Always true, so the wizard may move on even when no table has been selected.
        /// </summary>
        public bool ReadyForNextState()
        {
            return true;
        }

        /// <summary>
        /// Localized header and instruction text shown in the wizard bar for this page.
        /// </summary>
        public string WizardBarHeader
        {
            get
            {
                return VideoOS.RemoteClient.Application.UI.Offline.AddSource.resources.Strings.SelectSourceCtrlWizardBarHeader;
            }
        }

        public string WizardBarInstruction
        {
            get
            {
                return VideoOS.RemoteClient.Application.UI.Offline.AddSource.resources.Strings.SelectSourceCtrlWizardBarInstruction;
            }
        }

        #endregion
    }

    /// <summary>
    /// Snapshot handed out by SelectSourceControl.SourceInformation; the two flags only test their
    /// member for null.
    /// </summary>
    internal class SourceInformation
    {
        public OfflineSourceInfo OfflineSource { get; set; }
        public DeviceInformation DeviceInformation { get; set; }

        public bool HasOfflineSource
        {
            get { return OfflineSource != null; }
        }

        public bool HasDeviceInformation
        {
            get { return DeviceInformation != null; }
        }
    }

    /// <summary>
    /// Carries the page state raised through WizardPageStateUpdate; the state is set only by the
    /// constructor.
    /// </summary>
    internal class WizardPageStateUpdateEventArgs : EventArgs
    {
        public enum PageState
        {
            Processing,
            Succeeded,
            Failed
        }
        public PageState State { get; private set; }

        public WizardPageStateUpdateEventArgs(PageState state)
        {
            State = state;
        }
    }
}
