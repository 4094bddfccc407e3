using System.Collections.Generic;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// One kind of output of an export (video, pictures, files, database): processed for the export's
    /// cameras, with its progress as State (0 to 100, negative on failure).
    /// </summary>
    internal interface IExportSubEntry
    {
        void Process(IEnumerable<CameraRelatedItems> cameras, ISizeLimitation sizeLimitation, IExportOperations exportOperations);

        void Close();

        int State { get; }

        string ExportName { get; }
    }
}
