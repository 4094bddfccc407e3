using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.Export.Helpers
{
    /// <summary>
    /// The combined progress of an aggregation's sub-exports: ProcessingSucceeded once each has ended
    /// (ready or failed), else their mean progress, an ended one counting as Completed. An export that is
    /// gone counts as failed (InvalidRequest).
    /// </summary>
    internal static class ExportProgressRetriever
    {
        public static int GetProgress(Func<Guid, IExportEntry> getter, IEnumerable<Guid> exportIds,
            out IEnumerable<int> progresses)
        {
            var states = (exportIds ?? Enumerable.Empty<Guid>())
                .Select(id => getter(id)?.State ?? (int)ServerState.InvalidRequest).ToList();
            progresses = states;
            var ended = states.Select(state => state >= (int)ServerState.ProcessingSucceeded || state < (int)ServerState.Active).ToList();
            if (ended.All(done => done))
            {
                return (int)ServerState.ProcessingSucceeded;
            }

            return (int)states.Select((state, index) => ended[index] ? (int)ServerState.Completed : state).Average();
        }
    }

    /// <summary>
    /// The files of an aggregation's sub-exports that are ready.
    /// </summary>
    internal static class ExportFilesRetriever
    {
        public static IEnumerable<string> GetFiles(Func<Guid, IExportEntry> getter, IEnumerable<Guid> exportIds)
        {
            return (exportIds ?? Enumerable.Empty<Guid>()).Select(getter)
                .Where(entry => entry != null && entry.State >= (int)ServerState.ProcessingSucceeded)
                .Select(entry => Path.Combine(entry.FilePath, entry.FileName))
                .Where(File.Exists).ToList();
        }
    }
}
