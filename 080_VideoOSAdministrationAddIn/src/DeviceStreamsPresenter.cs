/*
 * Edits the stream configuration of one or more selected camera devices through a grid, showing
 * them as a single merged set of rows. AcceptControls and Activate decide whether the selection
 * can be shown: too many devices, devices without stream-combination support, or devices with
 * differing stream definitions disable the grid with an error. RefreshData merges every device's
 * stream rows into one row per stream id, blanking values the devices disagree on.
 * StreamGridCellChange, ExecuteAddStream and ExecuteDeleteStream change only the grid rows and
 * keep each single-owner role (default live, primary recording, default playback) on one row.
 * ValidateAndSave then turns the rows into one configuration and writes it to every device in
 * _model.Devices.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using static VideoOS.Administration.AddIn.UserControlDeviceStreams;
using static VideoOS.Administration.AddIn.UserControlDeviceStreams.Constants;

namespace VideoOS.Administration.AddIn
{
    internal sealed class DeviceStreamsPresenter : IDeviceStreamsPresenter
    {
        /// <summary>
        /// Equality over every row field, using ordinal comparison for strings, so rows reported
        /// identically by several devices collapse into one before grouping.
        /// </summary>
        private sealed class StreamRowDataComparer : IEqualityComparer<StreamRowData>
        {
            /// <summary>
            /// The comparer holds no state, so one shared instance serves every call.
            /// </summary>
            public static StreamRowDataComparer Instance { get; } = new StreamRowDataComparer();

            public bool Equals(StreamRowData x, StreamRowData y)
            {
                // Covers the same instance and the case where both are null.
                if (ReferenceEquals(x, y))
                    return true;

                if (x is null || y is null)
                    return false;

                if (x.StreamId != y.StreamId)
                    return false;

                if (!StringComparer.Ordinal.Equals(x.Name, y.Name))
                    return false;

                if (x.LiveFeed != y.LiveFeed)
                    return false;

                if (!StringComparer.Ordinal.Equals(x.LiveMode, y.LiveMode))
                    return false;

                if (x.LiveDefault != y.LiveDefault)
                    return false;

                if (!StringComparer.Ordinal.Equals(x.RecordTo, y.RecordTo))
                    return false;

                if (x.MergeEdge != y.MergeEdge)
                    return false;

                if (x.Record != y.Record)
                    return false;

                if (x.DefaultPlayback != y.DefaultPlayback)
                    return false;

                return true;
            }

            /// <summary>
            /// Null rows are rejected with ArgumentNullException instead of being hashed.
            /// </summary>
            public int GetHashCode(StreamRowData obj)
            {
                if (obj is null)
                    throw new ArgumentNullException("obj");

                // Hashing only StreamId stays consistent with Equals, because equal rows always
                // share a StreamId. Rows that differ in other fields share a hash bucket and are
                // told apart by Equals.
                return obj.StreamId.GetHashCode();
            }
        }

        private readonly IDeviceStreamsView _view;

        private readonly IDeviceStreamsModel _model;

        /// <summary>
        /// Supplies the per-device stream rows, the secondary-recording checks and the current UTC
        /// time used when saving.
        /// </summary>
        private readonly IDeviceStreamsQuery _query;

        /// <summary>
        /// Each command's CanExecute reads its own Enabled flag, which SetButtonState and
        /// DisableAllAndSetError set.
        /// </summary>
        private readonly DeviceStreamsCommand _addStreamCommand;

        private readonly DeviceStreamsCommand _deleteStreamCommand;

        private readonly DeviceStreamsCommand _showStreamsXmlCommand;

        public IDeviceStreamsCommand AddStreamCommand => _addStreamCommand;

        public IDeviceStreamsCommand DeleteStreamCommand => _deleteStreamCommand;

        public IDeviceStreamsCommand ShowStreamsXmlCommand => _showStreamsXmlCommand;

        /// <summary>
        /// Builds the default query over the same model. The other constructor lets a different
        /// query be passed in.
        /// </summary>
        public DeviceStreamsPresenter(IDeviceStreamsView view, IDeviceStreamsModel model)
            : this(view, model, new DeviceStreamsQuery(model))
        {
        }

        public DeviceStreamsPresenter(IDeviceStreamsView view, IDeviceStreamsModel model, IDeviceStreamsQuery query)
        {
            _view = view;
            _model = model;
            _query = query;

            // The lambdas read the command fields only when they are invoked, after the
            // assignments here have run, so referring to the field being assigned is valid. The
            // command parameter p is ignored.
            _addStreamCommand = new DeviceStreamsCommand(p => ExecuteAddStream(), p => _addStreamCommand.Enabled);
            _deleteStreamCommand = new DeviceStreamsCommand(p => ExecuteDeleteStream(), p => _deleteStreamCommand.Enabled);
            _showStreamsXmlCommand = new DeviceStreamsCommand(p => ExecuteShowStreamsXml(), p => _showStreamsXmlCommand.Enabled);
        }

        public void Init()
        {
            // The secondary record target is offered only when MultistreamRecording is licensed.
            // The live mode list is always complete.
            bool multiStreamEnabled = _model.FeatureManager.IsFeatureLicensed("MultistreamRecording");
            List<KeyValuePair<string, string>> valueList = new List<KeyValuePair<string, string>>()
            {
                new (LiveModeWhenNeeded, Properties.DeviceStreamsResources.LiveModeRunWhenNeeded),
                new (LiveModeAlways, Properties.DeviceStreamsResources.LiveModeRunAlways),
                new (LiveModeNever, Properties.DeviceStreamsResources.LiveModeRunNever)
            };
            _view.StreamsGrid.RefreshValueList("LiveModeList", valueList);

            // The same list instance is cleared and refilled for the record-to choices.
            valueList.Clear();
            valueList.Add(new (RecordToPrimary, Properties.DeviceStreamsResources.RecordToPrimary));
            if (multiStreamEnabled)
                valueList.Add(new (RecordToSecondary, Properties.DeviceStreamsResources.RecordToSecondary));
            // The empty key means "not recorded". The rest of this class detects non-recording
            // rows by an ordinal comparison of RecordTo with "".
            valueList.Add(new ("", Properties.DeviceStreamsResources.RecordToNone));

            _view.StreamsGrid.RefreshValueList("RecordToList", valueList);
        }

        /// <summary>
        /// Accepts only device selections that have no hardware or recorder arrays, and only when
        /// the profile shows the tab. Only the first device's type is checked for being a camera.
        /// Over the limit it still returns true but nulls Devices, so Activate shows the
        /// too-many-devices error. For example, with a limit of 10 and 12 cameras selected, Devices
        /// becomes null and the method returns true.
        /// </summary>
        public bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            if (devices != null && hardware == null && recorders == null && _model.IsTabVisibleByProfile)
            {
                if (devices.Length > 0 && RegisteredDeviceType.IsCamera(devices[0].DeviceType))
                {
                    if (devices.Length > _model.MaxNoDevicesInCommonDisplay)
                        _model.Devices = null;

                    return true;
                }
            }

            return false;
        }

        public void Activate()
        {
            // A null Devices is the marker AcceptControls leaves for a selection larger than
            // MaxNoDevicesInCommonDisplay.
            if (_model.Devices is null)
            {
                DisableAllAndSetError(string.Format(CultureInfo.CurrentCulture, Properties.AddInResources.GeneralMessageTooManyDevSel, _model.MaxNoDevicesInCommonDisplay));
                return;
            }

            // Loads device data before any definition or stream combination below is read.
            _model.EnsureDataLoadedByDevices(_model.Devices);

            if (!_model.Devices.All(d => d.Definition.StreamCombinations.Supported))
            {
                DisableAllAndSetError(Properties.DeviceStreamsResources.StreamDisableNotStreamDevices);
                return;
            }

            // Compares each device against the first one. The stream counts must match, the
            // combination counts must match, and for every pair of the first device's stream types
            // the maximum count must agree. Only the first device's stream types are used as
            // lookup keys. Any exception thrown while reading combinations counts as a mismatch.
            bool CheckSameStreamSuppotForAllDevices()
            {
                var firstDevice = _model.Devices[0].Definition;
                var firstDeviceStreamTypeGuids = firstDevice.Streams.Select(s => s.StreamType).ToHashSet();

                for (int i = 1; i < _model.Devices.Length; i++)
                {
                    var otherDevice = _model.Devices[i].Definition;

                    if (firstDevice.Streams.Count != otherDevice.Streams.Count)
                        return false;

                    try
                    {
                        if (firstDevice.StreamCombinations.Count != otherDevice.StreamCombinations.Count)
                            return false;

                        foreach (var fromStreamTypeGuid in firstDeviceStreamTypeGuids)
                        {
                            var firstDeviceStreamCombination = firstDevice.StreamCombinations[fromStreamTypeGuid];
                            var otherDeviceStreamCombination = otherDevice.StreamCombinations[fromStreamTypeGuid];

                            foreach (var toStreamTypeGuid in firstDeviceStreamTypeGuids)
                            {
                                if (firstDeviceStreamCombination.FindStreamMaxCount(toStreamTypeGuid) != otherDeviceStreamCombination.FindStreamMaxCount(toStreamTypeGuid))
                                    return false;
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }

                return true;
            }

            // Empties the grid, shows the error and disables add, delete and the grid. The XML
            // command's visibility is left as it was.
            void DisableAllAndSetError(string errorText)
            {
                _view.RefreshStreamGridDataSource(Enumerable.Empty<StreamRowData>());
                _view.ErrorLabel.Text = errorText;
                _addStreamCommand.Enabled = false;
                _deleteStreamCommand.Enabled = false;
                _view.StreamsGrid.Enabled = false;
            }

            if (!CheckSameStreamSuppotForAllDevices())
            {
                DisableAllAndSetError(_view.ErrorLabel.Text = Properties.DeviceStreamsResources.StreamDisableMismatchInStreams);
                return;
            }

            // The error label is cleared before RefreshData, which may set the "not all devices
            // have all streams" warning.
            _view.ErrorLabel.Text = string.Empty;

            RefreshData();

            _view.StreamsGrid.Enabled = true;
            // The XML command is shown only when Ctrl was held at activation and exactly one
            // device is selected. Deactivate hides it again.
            _showStreamsXmlCommand.Visible = _model.ModifierKeys == System.Windows.Forms.Keys.Control && _model.Devices.Length == 1;
        }


        public void Deactivate()
        {
            _showStreamsXmlCommand.Visible = false;
        }

        /// <summary>
        /// Runs in a fixed order: the stream value list from the first device, then the merged
        /// rows, then the button state, which reads the new row count.
        /// </summary>
        public void RefreshData()
        {
            void RefreshStreamValueList()
            {
                // Keys are stream reference ids as strings and texts are resolved display names.
                // Only the first device is read, because Activate has already required every
                // device to match it.
                var valueList = _model.Devices[0].Definition.Streams.Select(s => new KeyValuePair<string, string>(s.ReferenceId.ToString(), s.Base.displayname.Resolve()));
                _view.StreamsGrid.RefreshValueList("StreamIds", valueList);
            }

            void RefreshStreamGrid()
            {
                var deviceStreams = _query.GetDeviceStreams();

                // Distinct removes identical rows, so a stream configured the same way on N
                // devices contributes one row instead of N.
                var typeStreamsRowData = _query.GetAllStreams(deviceStreams).Distinct(StreamRowDataComparer.Instance).ToArray();

                List<StreamRowData> result = new List<StreamRowData>();
                // Builds one row per stream id. A field keeps its value only when every distinct
                // row for that id agrees; otherwise it becomes null, meaning mixed. For example,
                // if stream A has LiveMode "always" on one device and "never" on another, its
                // group holds two rows and LiveMode becomes null.
                foreach (var typeGroup in typeStreamsRowData.GroupBy(s => s.StreamId))
                {
                    var streamId = typeGroup.Key;
                    var name = typeGroup.Select(s => s.Name).Distinct(StringComparer.Ordinal).Count() == 1 ? typeGroup.First().Name : null;
                    var liveFeed = typeGroup.Select(s => s.LiveFeed).Distinct().Count() == 1 ? typeGroup.First().LiveFeed : null;
                    var liveMode = typeGroup.Select(s => s.LiveMode).Distinct(StringComparer.Ordinal).Count() == 1 ? typeGroup.First().LiveMode : null;
                    var liveDefault = typeGroup.Select(s => s.LiveDefault).Distinct().Count() == 1 ? typeGroup.First().LiveDefault : null;
                    // Default live belongs to a single stream. If rows for another stream id also
                    // claim it, this row shows null rather than true, so the merged view never
                    // shows two defaults.
                    if (liveDefault == true && typeStreamsRowData.Any(s => s.StreamId != streamId && s.LiveDefault == true))
                        liveDefault = null;
                    var record = typeGroup.Select(s => s.Record).Distinct().Count() == 1 ? typeGroup.First().Record : null;
                    string? recordTo = typeGroup.Select(s => s.RecordTo).Distinct(StringComparer.Ordinal).Count() == 1 ? typeGroup.First().RecordTo : null;
                    // A non-empty record target may belong to only one stream id. If another
                    // stream also records to the same target, the value becomes null. The empty
                    // "not recorded" value can be shared by any number of streams.
                    if (!StringComparer.Ordinal.Equals(recordTo, "") && typeStreamsRowData.Any(s => s.StreamId != streamId && StringComparer.Ordinal.Equals(s.RecordTo, recordTo)))
                        recordTo = null;
                    var defaultPlayback = typeGroup.Select(s => s.DefaultPlayback).Distinct().Count() == 1 ? typeGroup.First().DefaultPlayback : null;
                    if (defaultPlayback == true && typeStreamsRowData.Any(s => s.StreamId != streamId && s.DefaultPlayback == true))
                        defaultPlayback = null;
                    var mergeEdge = typeGroup.Select(s => s.MergeEdge).Distinct().Count() == 1 ? typeGroup.First().MergeEdge : null;

                    result.Add(new StreamRowData(streamId, name, liveFeed, liveMode, liveDefault, record, recordTo, defaultPlayback, mergeEdge));
                }

                _view.RefreshStreamGridDataSource(result);

                // After binding, each row's playback and merge-edge editors are enabled or
                // disabled according to its record target.
                foreach (var r in _view.StreamsGrid.Rows)
                {
                    UpdateRecordingSettingsCellEnabled(r, r.Cells["RecordTo"].Value);
                }

                // Warns when devices have different stream counts, or when their count differs
                // from the merged row count. For example, one device with streams {A,B} and
                // another with {A,C} give counts {2} but 3 merged rows, so the warning is shown.
                var foundStreamCounts = deviceStreams.Select(e => e.Streams.Length).ToHashSet();
                if (foundStreamCounts.Count != 1 || foundStreamCounts.First() != result.Count)
                {
                    _view.ErrorLabel.Text = Properties.DeviceStreamsResources.NotAllDevicesHasAllStreamsDefined;
                }
            }

            RefreshStreamValueList();

            RefreshStreamGrid();

            SetButtonState();
        }

        /// <summary>
        /// Row limit: 1 when the definition lacks multiple-stream support, every defined stream
        /// when LiveMultiStreaming is licensed, and otherwise at most 2. For example, a 4-stream
        /// device without the license allows 2 rows. Delete needs exactly one selected row and more
        /// than one row, so at least one row always remains.
        /// </summary>
        private void SetButtonState()
        {
            if (_model.Devices == null)
                throw new InvalidOperationException("Not allowed to call this function when Devices is null.");

            int maxStreamCount = _model.Devices[0].Definition.IsMultipleStreamsSupported()
                ? _model.FeatureManager.IsFeatureLicensed("LiveMultiStreaming")
                    ? _model.Devices[0].Definition.Streams.Count
                    : Math.Min(2, _model.Devices[0].Definition.Streams.Count)
                : 1;

            _addStreamCommand.Enabled = _view.StreamsGrid.Rows.Count < maxStreamCount;
            _deleteStreamCommand.Enabled = _view.StreamsGrid.HasSingleRowSelected && _view.StreamsGrid.Rows.Count > 1;
        }

        public void SelectedStreamChanged()
        {
            SetButtonState();
        }

        /// <summary>
        /// With live multi-streaming, the single LiveFeed checkbox is replaced by the LiveMode and
        /// LiveDefault columns. With multistream recording, RecordEnabled is replaced by RecordTo
        /// and DefaultPlayback. MergeEdge needs the EdgeStorage license. The three grouping columns
        /// appear only when both multi-stream licenses are present.
        /// </summary>
        public void InitializeStreamGridLayout(object initializeLayoutEventArgs)
        {
            bool multiStreamEnabled = _model.FeatureManager.IsFeatureLicensed("LiveMultiStreaming");
            _view.SetColumnHidden("LiveFeed", multiStreamEnabled, initializeLayoutEventArgs);
            _view.SetColumnHidden("LiveMode", !multiStreamEnabled, initializeLayoutEventArgs);
            _view.SetColumnHidden("LiveDefault", !multiStreamEnabled, initializeLayoutEventArgs);

            bool multistreamRecordingEnabled = _model.FeatureManager.IsFeatureLicensed("MultistreamRecording");
            _view.SetColumnHidden("RecordEnabled", multistreamRecordingEnabled, initializeLayoutEventArgs);
            _view.SetColumnHidden("RecordTo", !multistreamRecordingEnabled, initializeLayoutEventArgs);
            _view.SetColumnHidden("DefaultPlayback", !multistreamRecordingEnabled, initializeLayoutEventArgs);

            bool edgeStorageEnabled = _model.FeatureManager.IsFeatureLicensed("EdgeStorage");
            _view.SetColumnHidden("MergeEdge", !edgeStorageEnabled, initializeLayoutEventArgs);

            _view.SetColumnHidden("StreamInformationColumn", !multiStreamEnabled || !multistreamRecordingEnabled, initializeLayoutEventArgs);
            _view.SetColumnHidden("LiveModeSettingsColumn", !multiStreamEnabled || !multistreamRecordingEnabled, initializeLayoutEventArgs);
            _view.SetColumnHidden("RecordingSettingsColumn", !multiStreamEnabled || !multistreamRecordingEnabled, initializeLayoutEventArgs);
        }

        public bool ValidateAndSave()
        {
            // An unchanged model counts as a successful save and no device is touched.
            if (!_model.IsDirty)
                return true;

            var streams = _view.GetStreamGridDataSourceRows();

            // Null fields come from merging devices that disagree. Saving is refused until the
            // user chooses a concrete value for every field and gives every row a name.
            if (streams.Any(s =>
                string.IsNullOrEmpty(s.Name) ||
                s.LiveFeed is null ||
                s.LiveMode is null ||
                s.LiveDefault is null ||
                s.RecordTo is null ||
                s.DefaultPlayback is null ||
                s.MergeEdge is null))
            {
                ShowIncorrectSelectionMessage();
                return false;
            }

            // LiveMode "always" maps to the always-on flag and any other mode to false. An empty
            // RecordTo becomes a null target; any other value is parsed as a Guid, so record-to
            // keys must be Guid strings.
            var streamsConfiguration = new StreamsConfiguration();
            streamsConfiguration.AddRange(streams.Select(s =>
            {
                Guid streamReferenceId = s.StreamId;
                string streamNameString = s.Name;
                bool isStreamUsed = s.LiveFeed.Value;
                bool defaultLiveStream = s.LiveDefault.Value;
                bool liveDefaultStreamAlways = StringComparer.Ordinal.Equals(s.LiveMode, LiveModeAlways);
                Guid? recordTo = StringComparer.Ordinal.Equals(s.RecordTo, "") ? null : new Guid(s.RecordTo);
                return new StreamInfo(streamReferenceId, null, streamNameString, isStreamUsed, defaultLiveStream, liveDefaultStreamAlways, recordTo);
            }));

            // One track per recording row, keyed by its record-to Guid. This is a deferred LINQ
            // query, so it runs again, with new TrackConfiguration objects, each time it is
            // enumerated below.
            var tracks = streams
                .Where(s => !StringComparer.Ordinal.Equals(s.RecordTo, ""))
                .Select(s => new TrackConfiguration(new Guid(s.RecordTo), s.DefaultPlayback.Value, s.MergeEdge.Value));

            // Validation uses only the first device's definition, relying on the match check in
            // Activate.
            DeviceDefinition deviceDefinition = _model.Devices[0].Definition;
            var streamValidationResult = streamsConfiguration.ValidateConfiguration(deviceDefinition, tracks);
            // Every error flag that is set adds its own line, so one warning lists all problems
            // found.
            if (streamValidationResult.HasError)
            {
                string errorMessage = Properties.DeviceStreamsResources.StreamErrorHeader;
                if (streamValidationResult.SameStreamsError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorSameStreams;
                if (streamValidationResult.SameStreamNamesError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorSameName;
                if (streamValidationResult.EmptyStreamNameError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorEmptyName;
                if (streamValidationResult.EmptySelectionError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorNoSelections;
                if (streamValidationResult.InvalidSelectionError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorInvalidSelection;
                if (streamValidationResult.StreamCombinationError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorCombinations;
                if (streamValidationResult.OnlyOneStreamAllowedError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorOnlyOne;
                if (streamValidationResult.OnlyOneDefaultLiveStreamError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorOnlyOneDefaultLiveStream;
                if (streamValidationResult.MustHaveOneDefaultLiveStreamError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorMustHaveOneDefaultLiveStream;
                if (streamValidationResult.OnlyOneDefaultPlaybackStreamError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorOnlyOneDefaultPlaybackStream;
                if (streamValidationResult.MustHaveOneDefaultPlaybackStreamError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorMustHaveOneDefaultPlaybackStream;
                if (streamValidationResult.OnlyOnePrimaryTrackStreamError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.ErrorOnlyOnePrimaryTrack;
                if (streamValidationResult.MustHaveOnePrimaryTrackStreamError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.ErrorMustHaveOnePrimaryTrack;
                if (streamValidationResult.TwoOrMoreStreamsWithSameTrackStreamError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.ErrorOneOrMoreStreamsWithSameTrack;
                if (streamValidationResult.UnknownTrackStreamError)
                    errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.ErrorUnknownTrack;

                _view.ShowMessageAsWarning(errorMessage);

                return false;
            }

            // Only when some row records to the secondary target and the query reports that old
            // data may exist is the user asked. Cancel aborts the save. No sets the flag that
            // later resets the secondary track's start of media. Yes keeps the existing dates.
            bool updateSecondaryTrackDates = false;
            bool MayOldRecordingOnSecondaryTrackExist()
            {
                if (!_query.RecordingTo(streams, RecordToSecondary))
                    return false;

                if (_query.MayHaveOldData())
                    return true;

                return false;
            }
            if (MayOldRecordingOnSecondaryTrackExist())
            {
                DialogResult result = _view.ShowMessageYesNoCancelButtons(Properties.DeviceStreamsResources.RecordToSecondaryReenabled);
                if (result == DialogResult.Cancel)
                    return false;

                if (result == DialogResult.No)
                    updateSecondaryTrackDates = true;
            }

            // A local function can be called anywhere in the method, so the earlier call made when
            // rows are ambiguous reaches this one.
            void ShowIncorrectSelectionMessage()
            {
                string errorMessage = Properties.DeviceStreamsResources.StreamErrorHeader;
                errorMessage += Environment.NewLine + Properties.DeviceStreamsResources.StreamErrorAmbiguous;
                _view.ShowMessageAsWarning(errorMessage);
            }

            // Each device gets its own copy of the configuration, so the per-device Hwid written
            // into the copy does not carry over to the next device. The Hwid is looked up by
            // reference id in that device's own definition.
            foreach (Device d in _model.Devices)
            {
                StreamsConfiguration xmlConfig = new StreamsConfiguration(streamsConfiguration);
                foreach (StreamInfo streamInfo in xmlConfig)
                {
                    // Update hwid from current device.
                    streamInfo.Hwid = d.Definition.Streams.FindByReferenceId(streamInfo.StreamReferenceId).Hwid;
                }
                d.Streams = xmlConfig.SaveXml();

                // Adds a track that the device lacks; otherwise it updates the playback and
                // merge-edge flags and marks the track in use. Each property is written only when
                // its value differs.
                foreach (TrackConfiguration track in tracks)
                {
                    DeviceTrack? deviceTrack = d.Tracks.FirstOrDefault(t => t.IDTrackDefinition == track.TrackDefinitionId);
                    if (deviceTrack is null)
                    {
                        d.Tracks.AddNew(track.TrackDefinitionId, track.DefaultPlayback, track.MergeEdge, true);
                        continue;
                    }

                    if (deviceTrack.DefaultPlayback != track.DefaultPlayback)
                        deviceTrack.DefaultPlayback = track.DefaultPlayback;

                    if (deviceTrack.MergeEdge != track.MergeEdge)
                        deviceTrack.MergeEdge = track.MergeEdge;

                    if (!deviceTrack.InUse)
                        deviceTrack.InUse = true;
                }

                // Every track not in the new configuration, other than the Edge track, has its
                // flags cleared and is marked unused.
                foreach (var deviceTrack in d.Tracks.Where(t1 => t1.IDTrackDefinition != WellKnownDeviceTrackDefinition.Edge && !tracks.Any(t2 => t2.TrackDefinitionId == t1.IDTrackDefinition)))
                {
                    if (deviceTrack.DefaultPlayback)
                        deviceTrack.DefaultPlayback = false;
                    if (deviceTrack.MergeEdge)
                        deviceTrack.MergeEdge = false;
                    if (deviceTrack.InUse)
                        deviceTrack.InUse = false;
                }

                // Sets the secondary track's start of media to the query's current UTC time for
                // each device.
                if (updateSecondaryTrackDates)
                    d.Tracks.FirstOrDefault(t => t.IDTrackDefinition == WellKnownDeviceTrackDefinition.Secondary).SetStartOfMedia(_query.UtcNow);
            }

            // Leaves edit mode once all devices have been updated.
            _view.StreamsGrid.ExitEditMode();

            return true;
        }

        /// <summary>
        /// Applies one edited cell. Early returns skip SetDirty, so rejected or ignored edits never
        /// mark the model dirty. The finally block leaves edit mode for every column except
        /// StreamName.
        /// </summary>
        public void StreamGridCellChange(int rowIndex, string columnName)
        {
            // Assigns the committed value back to the cell. Callers use it after rejecting an
            // edit, just before returning.
            static void Revert(IGridCellView cell)
            {
                cell.Value = cell.Value;
            }

            var changedRow = _view.StreamsGrid.Rows[rowIndex];

            try
            {
                if (columnName == "StreamId")
                {
                    var streamIdCell = changedRow.Cells["StreamId"];
                    var streamNameCell = changedRow.Cells["StreamName"];

                    // An index of -1 means no list entry is selected, so there is nothing to
                    // apply.
                    if (streamIdCell.SelectedListItemIndex == -1)
                        return;

                    // If the current name equals one of the stream display names, it is treated as
                    // an automatic name and replaced by the newly selected stream's name. For
                    // example, a name of X that appears in the list becomes Y when stream Y is
                    // chosen. A custom name is kept.
                    if (!Convert.IsDBNull(streamNameCell.Value))
                    {
                        string currentName = ((string)changedRow.Cells["StreamName"].Value).Trim();

                        if (streamIdCell.ValueListTexts.Any(t => StringComparer.Ordinal.Equals(t, currentName)))
                        {
                            streamNameCell.Value = streamIdCell.ValueListTexts.ElementAt(streamIdCell.SelectedListItemIndex);
                        }
                    }
                }
                else if (columnName is "LiveDefault" or "DefaultPlayback")
                {
                    // Works like a radio button: only the edited row keeps true in this column and
                    // every other row is set to false.
                    foreach (var row in _view.StreamsGrid.Rows)
                    {
                        row.Cells[columnName].Value = row.Index == rowIndex;
                    }

                    // The default live stream must be fed live, so LiveFeed is set on and a
                    // "never" mode is raised to "when needed".
                    if (columnName == "LiveDefault")
                    {
                        changedRow.Cells["LiveFeed"].Value = true;
                        if ((string)changedRow.Cells["LiveMode"].Value == LiveModeNever)
                            changedRow.Cells["LiveMode"].Value = LiveModeWhenNeeded;
                    }
                }
                else if (columnName == "LiveFeed")
                {
                    // Without multi-streaming only one stream is live. The edited row becomes
                    // live, default and "always", and every other row becomes not live and
                    // "never".
                    foreach (var row in _view.StreamsGrid.Rows)
                    {
                        row.Cells["LiveFeed"].Value = row.Index == rowIndex;
                        row.Cells["LiveDefault"].Value = row.Index == rowIndex;
                        row.Cells["LiveMode"].Value = row.Index == rowIndex ? LiveModeAlways : LiveModeNever;
                    }
                }
                else if (columnName == "LiveMode")
                {
                    // EditorValue holds the pending choice while Value still holds the old one. If
                    // the default live stream is being set to "never", the default moves to the
                    // first other row that is not "never". If no such row exists, a warning is
                    // shown and the edit is reverted.
                    string newValue = (string)changedRow.Cells["LiveMode"].EditorValue;
                    bool changedFeedLiveValue = newValue != LiveModeNever;
                    var didChangeDefaultStream = changedRow.Cells["LiveDefault"].Value.AsNullableBool() == true;
                    if (!changedFeedLiveValue && didChangeDefaultStream)
                    {
                        var streamWithNewDefault = _view.StreamsGrid.Rows.FirstOrDefault(r => r.Index != changedRow.Index && !StringComparer.Ordinal.Equals((string)r.Cells["LiveMode"].Value, LiveModeNever));
                        if (streamWithNewDefault is null)
                        {
                            _view.ShowMessageAsWarning(string.Format(CultureInfo.InvariantCulture, Properties.DeviceStreamsResources.StreamNoLiveStream, LiveModeNever));
                            Revert(changedRow.Cells["LiveMode"]);
                            return;
                        }

                        changedRow.Cells["LiveDefault"].Value = false;
                        streamWithNewDefault.Cells["LiveDefault"].Value = true;
                    }
                    changedRow.Cells["LiveFeed"].Value = changedFeedLiveValue;
                    changedRow.Cells["LiveMode"].Value = newValue;
                }
                else if (columnName == "RecordEnabled")
                {
                    foreach (var row in _view.StreamsGrid.Rows)
                    {
                        var newRecordTo = row.Index == rowIndex ? RecordToPrimary : "";
                        var newRecordEnabled = row.Index == rowIndex;
                        row.Cells["RecordEnabled"].Value = newRecordEnabled;
                        row.Cells["RecordTo"].Value = newRecordTo;
                        row.Cells["DefaultPlayback"].Value = newRecordEnabled;
                        row.Cells["MergeEdge"].Value = newRecordEnabled;
                        UpdateRecordingSettingsCellEnabled(row, newRecordTo);
                    }
                }
                else if (columnName == "RecordTo")
                {
                    // A row that is the primary recorder cannot be switched to another target. A
                    // non-primary target is allowed only when another row already records to
                    // primary.
                    var previousRecordTo = changedRow.Cells["RecordTo"].Value;
                    var newRecordToValue = changedRow.Cells["RecordTo"].EditorValue;
                    var changedToText = changedRow.Cells["RecordTo"].EditorText;
                    if (StringComparer.Ordinal.Equals(previousRecordTo, RecordToPrimary))
                    {
                        _view.ShowMessageAsWarning(string.Format(CultureInfo.InvariantCulture, Properties.DeviceStreamsResources.ErrorChangePrimaryRecordingNotAllowed, changedToText));
                        Revert(changedRow.Cells["RecordTo"]);
                        return;
                    }

                    if (!StringComparer.Ordinal.Equals(newRecordToValue, RecordToPrimary))
                    {
                        bool changedToPrimaryRecording = _view.StreamsGrid.Rows.FirstOrDefault(r => r.Index != changedRow.Index && StringComparer.Ordinal.Equals(r.Cells["RecordTo"].Value, RecordToPrimary)) is not null;
                        if (!changedToPrimaryRecording)
                        {
                            _view.ShowMessageAsWarning(string.Format(CultureInfo.InvariantCulture, Properties.DeviceStreamsResources.ErrorMustSelectPrimaryRecordingFirst, changedToText));
                            Revert(changedRow.Cells["RecordTo"]);
                            return;
                        }
                    }

                    // When another row already owns the new target, the two rows swap. For
                    // example, if row 1 (not recording) picks the primary target held by row 0,
                    // then row 0 takes row 1's old RecordEnabled, RecordTo, playback and
                    // merge-edge values, and row 1 takes row 0's playback and merge-edge values
                    // and becomes primary.
                    var otherRow = _view.StreamsGrid.Rows.FirstOrDefault(r => r.Index != changedRow.Index && StringComparer.Ordinal.Equals(r.Cells["RecordTo"].Value, newRecordToValue));
                    if (!StringComparer.Ordinal.Equals(newRecordToValue, ""))
                    {
                        if (otherRow is not null)
                        {
                            void SwapValues(IGridRowView row, object recordToValue, IGridRowView otherRow)
                            {
                                var defaultPlayback = otherRow.Cells["DefaultPlayback"].Value;
                                var mergeEdge = otherRow.Cells["MergeEdge"].Value;

                                otherRow.Cells["RecordEnabled"].Value = row.Cells["RecordEnabled"].Value;
                                otherRow.Cells["RecordTo"].Value = row.Cells["RecordTo"].Value;
                                otherRow.Cells["DefaultPlayback"].Value = row.Cells["DefaultPlayback"].Value;
                                otherRow.Cells["DefaultPlayback"].EditorEnabled = row.Cells["DefaultPlayback"].EditorEnabled;
                                otherRow.Cells["MergeEdge"].Value = row.Cells["MergeEdge"].Value;
                                otherRow.Cells["MergeEdge"].EditorEnabled = row.Cells["MergeEdge"].EditorEnabled;

                                row.Cells["DefaultPlayback"].Value = defaultPlayback;
                                row.Cells["DefaultPlayback"].EditorEnabled = true;
                                row.Cells["MergeEdge"].Value = mergeEdge;
                                row.Cells["MergeEdge"].EditorEnabled = true;
                            };
                            SwapValues(changedRow, newRecordToValue, otherRow);
                        }
                        else
                        {
                            // When the target is unowned and the row was not recording before,
                            // merge edge is switched on.
                            void AdjustDefaultMergeEdgeForIntegratedEdge(IGridRowView row, object changedFrom)
                            {
                                if (StringComparer.Ordinal.Equals(changedFrom, ""))
                                {
                                    row.Cells["MergeEdge"].Value = true;
                                }
                            }
                            AdjustDefaultMergeEdgeForIntegratedEdge(changedRow, previousRecordTo);
                        }
                        // Editors are updated before the new target is committed to the cell,
                        // using the pending value.
                        UpdateRecordingSettingsCellEnabled(changedRow, newRecordToValue);
                        changedRow.Cells["RecordEnabled"].Value = true;
                        changedRow.Cells["RecordTo"].Value = newRecordToValue;
                    }
                    else if (StringComparer.Ordinal.Equals(newRecordToValue, ""))
                    {
                        // If this row held default playback, the role is handed to another row:
                        // first the primary recorder, then any row whose target is not "", then a
                        // row with a mixed (DBNull) target.
                        var isDefaultPlayback = changedRow.Cells["DefaultPlayback"].Value.AsNullableBool();
                        var existsOtherRowsWithDefaultPlayback = isDefaultPlayback is null && _view.StreamsGrid.Rows.Any(r => r.Index != changedRow.Index && r.Cells["DefaultPlayback"].Value.AsNullableBool() != false);
                        if (!existsOtherRowsWithDefaultPlayback && isDefaultPlayback == true)
                        { // if this was set by default playback, set it to another row
                            var nextDefaultPlayback =
                                _view.StreamsGrid.Rows.FirstOrDefault(r => r.Index != changedRow.Index && StringComparer.Ordinal.Equals((string)r.Cells["RecordTo"].Value, RecordToPrimary)) ??
                                _view.StreamsGrid.Rows.FirstOrDefault(r => r.Index != changedRow.Index && !StringComparer.Ordinal.Equals((string)r.Cells["RecordTo"].Value, "")) ??
                                _view.StreamsGrid.Rows.First(r => r.Index != changedRow.Index && Convert.IsDBNull(r.Cells["RecordTo"].Value));
                            nextDefaultPlayback.Cells["DefaultPlayback"].Value = true;
                        }

                        // A row that stops recording drops default playback and merge edge, and
                        // its editors are disabled.
                        UpdateRecordingSettingsCellEnabled(changedRow, newRecordToValue);
                        changedRow.Cells["DefaultPlayback"].Value = false;
                        changedRow.Cells["MergeEdge"].Value = false;
                        changedRow.Cells["RecordEnabled"].Value = false;
                        changedRow.Cells["RecordTo"].Value = newRecordToValue;
                    }
                    else
                    {
                        throw new InvalidOperationException("How did we end here?");
                    }
                }

                SetDirty();
            }
            finally
            {
                if (columnName != "StreamName")
                {
                    _view.StreamsGrid.ExitEditMode();
                }
            }
        }

        /// <summary>
        /// A row counts as recording only when its target is neither DBNull (mixed) nor "". Mixed
        /// rows therefore get disabled playback and merge-edge editors.
        /// </summary>
        private static void UpdateRecordingSettingsCellEnabled(IGridRowView row, object recordToValue)
        {
            var isRecordingStream = !Convert.IsDBNull(recordToValue) && !StringComparer.Ordinal.Equals(recordToValue, "");

            row.Cells["DefaultPlayback"].EditorEnabled = isRecordingStream;
            row.Cells["MergeEdge"].EditorEnabled = isRecordingStream;
        }

        /// <summary>
        /// Every accepted edit clears the error label before the model is marked dirty.
        /// </summary>
        private void SetDirty()
        {
            _view.ErrorLabel.Text = string.Empty;
            _model.SetDirty();
        }

        /// <summary>
        /// The new row uses the first entry of the StreamIds value list: Item1 becomes the name and
        /// Item2 the id.
        /// </summary>
        private void ExecuteAddStream()
        {
            _model.CheckServerGenericReadPermission();

            var deviceStreams = _view.StreamsGrid.GetValueListItems("StreamIds");
            string? streamName = deviceStreams.ElementAt(0).Item1;
            string streamReferenceId = deviceStreams.ElementAt(0).Item2;

            // Only the first row added to an empty grid becomes default live, primary recorder,
            // default playback and merge edge. Later rows start with none of these roles.
            bool hasNoAddedStreams = _view.StreamsGrid.Rows.Count == 0;

            var row = _view.StreamsGrid.AddNewRow();
            row.Cells["StreamId"].Value = streamReferenceId;
            row.Cells["StreamName"].Value = streamName;
            // With live multi-streaming every new row is live "when needed". Without it, only the
            // first row is live ("always") and later rows are "never".
            if (_model.FeatureManager.IsFeatureLicensed("LiveMultiStreaming"))
            {
                row.Cells["LiveFeed"].Value = true;
                row.Cells["LiveMode"].Value = LiveModeWhenNeeded;
                row.Cells["LiveDefault"].Value = hasNoAddedStreams;
            }
            else
            {
                row.Cells["LiveFeed"].Value = hasNoAddedStreams;
                row.Cells["LiveMode"].Value = hasNoAddedStreams ? LiveModeAlways : LiveModeNever;
                row.Cells["LiveDefault"].Value = hasNoAddedStreams;
            }
            row.Cells["RecordEnabled"].Value = hasNoAddedStreams;
            row.Cells["RecordTo"].Value = hasNoAddedStreams ? RecordToPrimary : "";
            row.Cells["DefaultPlayback"].Value = hasNoAddedStreams;
            row.Cells["MergeEdge"].Value = hasNoAddedStreams;

            UpdateRecordingSettingsCellEnabled(row, row.Cells["RecordTo"].Value);

            // Button state is recomputed so Add disables itself once the row limit is reached.
            SetButtonState();
            SetDirty();
        }

        /// <summary>
        /// After rows are deleted, each single-owner role is reassigned if no remaining row holds
        /// it. A mixed DBNull value counts as possibly holding a role, so it blocks reassignment.
        /// </summary>
        private void ExecuteDeleteStream()
        {
            // If no row is or might be default live, the first row becomes the default, is fed
            // live, and has "never" raised to "always".
            void ConfigureDefaultLiveStream()
            {
                if (!_view.StreamsGrid.Rows.Any(r => Convert.IsDBNull(r.Cells["LiveDefault"].Value) || (bool)r.Cells["LiveDefault"].Value))
                {
                    _view.StreamsGrid.Rows[0].Cells["LiveDefault"].Value = true;
                    _view.StreamsGrid.Rows[0].Cells["LiveFeed"].Value = true;
                    if (!Convert.IsDBNull(_view.StreamsGrid.Rows[0].Cells["LiveMode"].Value) && (string)_view.StreamsGrid.Rows[0].Cells["LiveMode"].Value == LiveModeNever)
                        _view.StreamsGrid.Rows[0].Cells["LiveMode"].Value = LiveModeAlways;
                }
            }

            // If no row is or might be primary, the first non-recording row is chosen, then a
            // mixed row, then the first row. A row that was not recording also gets merge edge
            // switched on.
            void ConfigurePrimaryRecordingStream()
            {
                if (!_view.StreamsGrid.Rows.Any(r => Convert.IsDBNull(r.Cells["RecordTo"].Value) || StringComparer.Ordinal.Equals(r.Cells["RecordTo"].Value, RecordToPrimary)))
                {
                    var row = _view.StreamsGrid.Rows.FirstOrDefault(r => StringComparer.Ordinal.Equals(r.Cells["RecordTo"].Value, "")) ??
                        _view.StreamsGrid.Rows.FirstOrDefault(r => Convert.IsDBNull(r.Cells["RecordTo"].Value)) ??
                        _view.StreamsGrid.Rows.First();

                    if (row.Cells["RecordTo"].Value is null || StringComparer.Ordinal.Equals(row.Cells["RecordTo"].Value, ""))
                    {
                        row.Cells["MergeEdge"].Value = true;
                    }

                    row.Cells["RecordEnabled"].Value = true;
                    row.Cells["RecordTo"].Value = RecordToPrimary;
                    UpdateRecordingSettingsCellEnabled(row, RecordToPrimary);
                }
            }

            // If no row is or might be default playback, the role goes to the primary row, then to
            // any row whose target is not "" (DBNull included), then to a mixed row, if one
            // exists.
            void ConfigureDefaultPlaybackStream()
            {
                if (!_view.StreamsGrid.Rows.Any(r => Convert.IsDBNull(r.Cells["DefaultPlayback"].Value) || (bool)r.Cells["DefaultPlayback"].Value))
                {
                    var row = _view.StreamsGrid.Rows.FirstOrDefault(r => StringComparer.Ordinal.Equals(r.Cells["RecordTo"].Value, RecordToPrimary)) ??
                    _view.StreamsGrid.Rows.FirstOrDefault(r => !StringComparer.Ordinal.Equals(r.Cells["RecordTo"].Value, "")) ??
                    _view.StreamsGrid.Rows.FirstOrDefault(r => Convert.IsDBNull(r.Cells["RecordTo"].Value));
                    if (row is not null)
                        row.Cells["DefaultPlayback"].Value = true;
                }
            }

            _model.CheckServerGenericReadPermission();

            _view.StreamsGrid.DeleteSelectedRows();
            SetButtonState();
            SetDirty();

            // With no rows left there is nothing to repair. Button state was already updated after
            // the delete.
            if (_view.StreamsGrid.Rows.Count == 0)
                return;

            ConfigureDefaultLiveStream();
            ConfigurePrimaryRecordingStream();
            ConfigureDefaultPlaybackStream();
        }

        /// <summary>
        /// Writes the first device's raw Streams value to a new temp path with ".xml" appended and
        /// opens that file with Process.Start.
        /// </summary>
        private void ExecuteShowStreamsXml()
        {
            _model.CheckServerGenericReadPermission();

            string file = Path.GetTempFileName() + ".xml";

            using (StreamWriter writer = File.CreateText(file))
            {
                writer.Write(_model.Devices[0].Streams);
            }
            Process.Start(file);
        }
    }
}
