using System;

namespace VideoOS.Mobile.Server.Service.Export.Helpers
{
    /// <summary>
    /// The camera retriever of one export, closed when the export ends or is cancelled.
    /// </summary>
    internal interface IExportEntryCameraRetriever
    {
        Guid ExportId { get; }

        void Close();
    }
}
