/*
 * Combines several sub-exports into one archive. Each Process call reads the sub-exports' combined
 * progress. Once they have succeeded, it packs their files into a password-protected archive in
 * the export folder, optionally deletes the sub-exports, and stores the resulting state. The
 * caller reads State and ExportName after Process; ExportName starts as the entry's file name and
 * becomes the archive name once packing runs.
 */
namespace VideoOS.Mobile.Server.Service.Export.Implementers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Microsoft.Extensions.Logging;
    using VideoOS.Mobile.Portable;
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
    using VideoOS.Mobile.Portable.VideoChannel.Params;
    using VideoOS.Mobile.Server.Service.Export.Helpers;

    /// <summary>
    /// Download aggregation
    /// </summary>
    internal class AggregatedExport : IExportSubEntry
    {
        private readonly IExportEntry _entry;
        private int _state;

        public AggregatedExport(IExportEntry entry)
        {
            _entry = entry;
            ExportName = entry.FileName;
        }

        public void Process(IEnumerable<CameraRelatedItems> cameras, ISizeLimitation sizeLimitation, IExportOperations exportOperations)
        {
            IEnumerable<int> progresses;
            // The combined progress decides the branch below, while progresses keeps one state per
            // sub-export for choosing a failure state and for logging.
            int progress = ExportProgressRetriever.GetProgress(exportOperations.Getter, _entry.Params.SubExportIds, out progresses);

            // In case all child exports are finished, finalize the overall task
            if (progress >= (int)ServerState.ProcessingSucceeded)
            {
                progress = (int)ServerState.Completed;
                _state = progress;

                var files = ExportFilesRetriever.GetFiles(exportOperations.Getter, _entry.Params.SubExportIds);
                if (files.Any())
                {
                    // Turn the resulting file into a zip
                    ExportName = VideoExport.PutFilesToArchive(
                        files, // result to pack
                        null, // no temporary commands file
                        _entry.FilePath, // path to export directory
                        ExportName, // name of the aggregate export
                        true, // add to archive
                        _entry.Password); // password to use for archive
                }
                else
                {
                    // With no files, the first sub-state below Active is taken as the result; if
                    // none exists, FirstOrDefault yields 0.
                    progress = progresses.FirstOrDefault(status => status < (int)ServerState.Active);
                    LogNoFilesToAggregate(progresses);
                }

                // In case something went wrong, handle that
                if (progress == (int)ServerState.Active)
                {
                    // A result equal to Active is not kept; it is reported as InvalidRequest
                    // instead.
                    progress = (int)ServerState.InvalidRequest;
                }
                
                // In case we're done and the settings want us to delete the originals, do that.
                if (!_entry.Params.KeepOriginals)
                {
                    // Runs whenever the sub-exports reached success, even if no files were found,
                    // unless the entry asks to keep the originals.
                    ExportDeleter.DeletExports(exportOperations.Deleter, _entry.Params.SubExportIds, _entry.Params.InvestigationId);
                }
            }           
            else if (progress == (int)ServerState.Completed)
            {
                // Outside the finishing branch, a Completed value is lowered by one, so only that
                // branch reports the aggregate as Completed.
                progress--;
            }

            // Log error on failure
            if (progress < (int)ServerState.Active)
            {
                Log.Instance.LogError($"{nameof(AggregatedExport)}.{nameof(Process)}, Aggregated export {_entry.Params.ExportId} of investigation {_entry.Params.InvestigationId} failed with state {progress}. {DescribeSubExports(progresses)}");
            }

            _state = progress;
        }

        private void LogNoFilesToAggregate(IEnumerable<int> progresses)
        {
            Log.Instance.LogError($"{nameof(AggregatedExport)}.{nameof(Process)}, No files to aggregate for export {_entry.Params.ExportId} of investigation {_entry.Params.InvestigationId}. {DescribeSubExports(progresses)}");
        }

        /// <summary>
        /// Pairs each sub-export id with the state at the same index and shows "?" when the states
        /// run out; null lists count as empty, so ids A and B with states [40] give "A:40, B:?".
        /// </summary>
        private string DescribeSubExports(IEnumerable<int> progresses)
        {
            var subExportIds = _entry.Params.SubExportIds ?? new List<Guid>();
            var states = (progresses ?? new List<int>()).ToList();

            var statusList = subExportIds.Select((id, index) =>
                $"{id}:{(index < states.Count ? states[index].ToString(CultureInfo.InvariantCulture) : "?")}");

            return $"Sub-export states: [{string.Join(", ", statusList)}]";
        }

        public void Close()
        {
        }
        
        public int State => _state;

        public string ExportName { get; private set; }
    }
}
