/*
 * Groups an export's results, output location, state and input data in one settable object.
 */
namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    public class ExportDetails
    {
        public IExportResults ExportResults { get; set; }
        public string ExportLocation { get; set; }
        public ExportJob.ExportStates ExportState { get; set; }
        public IExportData ExportData { get; set; }
    }
}
