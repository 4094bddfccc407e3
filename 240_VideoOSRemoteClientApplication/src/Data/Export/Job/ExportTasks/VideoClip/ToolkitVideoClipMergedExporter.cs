/*
 * Splits one device's export range into clip parts for a merged-media export. It asks the server
 * for recording sequences around the middle of the range and clips each sequence to the range.
 * Sequences whose gap is at most half a second are joined into one run. Each run becomes an
 * ExportFileDetail with a fresh GUID file name in the merge working folder. Audio-device lookup
 * and permission checks only happen when a merged format is selected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo;
using VideoOS.RemoteClient.Application.Logic;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Toolkit;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    // ReSharper disable once InconsistentNaming
    internal class ToolkitVideoClipMergedExporter : ToolkitVideoClipExporterBase
    {
        public ToolkitVideoClipMergedExporter([NotNull] ExportDeviceInformation deviceInformation, [NotNull] ExportJobData exportJobData, [NotNull] IControllerManager controllerManager, [NotNull] ExportResultCollection exportResult, [NotNull] ToolkitFactory toolkitFactory)
            : base(deviceInformation, exportJobData, controllerManager, exportResult, toolkitFactory)
        {
            // When no merged format is selected, the related microphone and speaker are not looked
            // up and permissions are not validated.
            if (_exportJobData.ExportData.VideoClipMergedFormatData.SelectedFormat != MergedMediaFormat.NotSelected)
            {
                FindDeviceRelatedMicrophoneAndSpeaker();
                ValidatePermissions();
            }
        }

        /// <summary>
        /// The export is allowed or refused based on the selected merged format.
        /// </summary>
        public override bool CanExport => PermissionsValidator.CanExport(_exportJobData.ExportData.VideoClipMergedFormatData.SelectedFormat);

        /// <summary>
        /// The begin time is ignored. Every call returns a new unique name with no extension, so
        /// parts never collide.
        /// </summary>
        protected override string GetValidFileName(DateTime beginTime)
        {
            return Path.Combine(MergeMediaExporter.MergeWorkingFolder, Guid.NewGuid().ToString());
        }

        protected override IEnumerable<ExportFileDetail> GetExportFileDetails()
        {
            // A device without data yields no parts and makes no server query.
            if (!_deviceInformation.ContainsData)
                return Enumerable.Empty<ExportFileDetail>();

            // The search is centred on the range. For example, 10:00 to 10:10 gives a halfRange of
            // 5 minutes and a middle of 10:05, so halfRange on each side covers the whole range.
            TimeSpan range = _deviceInformation.EndTime - _deviceInformation.StartTime;
            TimeSpan halfRange = TimeSpan.FromMilliseconds(range.TotalMilliseconds / 2.0);
            DateTime middleTime = _deviceInformation.StartTime.Add(halfRange);

            var cancellationTokenSource = new CancellationTokenSource();
            CancellationToken token = cancellationTokenSource.Token;
            ISequenceEntry[] sequences = _controllerManager.ServerCommandController.SequencesGetAroundWithSpan(_deviceInformation.Device.DeviceId,
                DataType.SequenceTypeGuids.RecordingSequence,
                middleTime,
                halfRange, 1000, halfRange, 1000, false, token);

            // These two values hold the bounds of the run being built. A null previousSequence
            // means no run has started yet.
            DateTime consecutiveSequenceBeginTime = DateTime.MinValue;
            DateTime consecutiveSequenceEndTime = DateTime.MinValue;
            ISequenceEntry previousSequence = null;
            var result = new List<ExportFileDetail>();

            foreach (ISequenceEntry sequence in sequences)
            {
                if (previousSequence == null)
                {
                    // The first sequence opens the run, clamped so that it never extends outside
                    // the device's start and end times.
                    consecutiveSequenceBeginTime = sequence.TimeBegin < _deviceInformation.StartTime ? _deviceInformation.StartTime : sequence.TimeBegin;
                    consecutiveSequenceEndTime = sequence.TimeEnd > _deviceInformation.EndTime ? _deviceInformation.EndTime : sequence.TimeEnd;
                }
                else
                {
                    DateTime beginTime = sequence.TimeBegin < _deviceInformation.StartTime ? _deviceInformation.StartTime : sequence.TimeBegin;
                    DateTime endTime = sequence.TimeEnd > _deviceInformation.EndTime ? _deviceInformation.EndTime : sequence.TimeEnd;
                    // The gap is measured from the clamped end of the current run to the clamped
                    // start of this sequence. Overlapping sequences give a negative gap and are
                    // merged.
                    double secondsBetweenSequences = (beginTime - consecutiveSequenceEndTime).TotalSeconds;
                    // if end of previous and start of this sequence is greater than XX milliseconds - than it is not one sequence
                    if (secondsBetweenSequences > 0.5)
                    {
                        result.Add(new ExportFileDetail
                        {
                            Owner = ExportFileOwner.VideoClipMergedExport,
                            FileName = GetValidFileName(_deviceInformation.StartTime),
                            StartTime = consecutiveSequenceBeginTime,
                            EndTime = consecutiveSequenceEndTime
                        });
                        consecutiveSequenceBeginTime = beginTime;
                        consecutiveSequenceEndTime = endTime;
                    }
                    else
                    {
                        consecutiveSequenceEndTime = endTime;
                    }
                }
                previousSequence = sequence;
            }
            // The last open run is added here, since the loop only adds a run when a later gap
            // closes it. With no sequences the result stays empty.
            if (previousSequence != null)
            {
                result.Add(new ExportFileDetail
                {
                    Owner = ExportFileOwner.VideoClipMergedExport,
                    FileName = GetValidFileName(_deviceInformation.StartTime),
                    StartTime = consecutiveSequenceBeginTime,
                    EndTime = consecutiveSequenceEndTime
                });
            }
            return result;
        }
    }
}
