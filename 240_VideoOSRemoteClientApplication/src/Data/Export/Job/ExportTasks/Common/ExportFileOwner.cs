namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common {
    /// <summary>
    /// The export that wrote a file (<see cref="ExportFileDetail.Owner"/>): the merged export takes its source files from the
    /// video clip export's.
    /// </summary>
    public enum ExportFileOwner {
        VideoClipExport,
        VideoClipMergedExport
    }
}
